/*
 * Central scene-change service kept as one persistent instance. MoveTo stores an optional data
 * packer for the next scene to fetch by type, then either loads the target directly, or loads the
 * sweep-effect scene and the target additively and wipes between old and new with two screen masks
 * driven by the Sweeper's animation values. Either way, the target scene's BaseSceneManager
 * objects then receive OnTransitionDone. IsLoadingNextScene turns away a new MoveTo while a
 * sweeping transition runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class TransitionManager : SingletonMonoBehaviour<TransitionManager>
{
    public enum Scene
    {
        StartScene,
        StageSelectScene,
        EditScene,
        SweepEfectScene,
        MenuScene,
        WebViewScene,
        PlayScene,
        PlayResultScene,
    }

    SceneDataPacker sceneDataPacker;
    GameObject screenMaskPrefab;

    /// <summary>
    /// Null when nothing was stored or the stored packer is another type, so callers must check.
    /// </summary>
    public T GetSceneDataPacker<T>() where T : class, SceneDataPacker
    {
        return sceneDataPacker as T;
    }

    string currentSceneName
    {
        get
        {
            return SceneManager.GetActiveScene().name;
        }
    }

    public bool IsLoadingNextScene { get; private set; }

    void Start()
    {
        // Loaded in Start, so a sweeping transition needs Start to have run first.
        screenMaskPrefab = Resources.Load<GameObject>("Prefabs/ScreenMask");
    }

    public void MoveTo(Scene sceneType, SceneDataPacker dataPacker = null )
    {
        if (IsLoadingNextScene)
        {
            return;
        }
        IsLoadingNextScene = true;

        this.sceneDataPacker = dataPacker;
        // LoadScene finishes on the next frame, so the notification waits one frame for the new
        // scene's managers to exist.
        SceneManager.LoadScene(sceneType.ToString());
        Observable.TimerFrame(1)
            .Subscribe(_ =>
            {
                NotifyTransitionDoneToNextScene(sceneType);
            });
        IsLoadingNextScene = false;
            
    }

    public void MoveTo(Scene sceneType, Sweeper.Direction direction,  Sweeper.Color color, SceneDataPacker dataPacker = null)
    {
        if (IsLoadingNextScene)
        {
            return;
        }
        IsLoadingNextScene = true;

        sceneDataPacker = dataPacker;
        // Old event systems go first so that only those from the newly loaded scenes remain.
        RemoveAllEventSystem();
        StartLoading(sceneType.ToString()).
            Subscribe(progress =>
            {
                Debug.Log("Scene: " + sceneType.ToString() + " loaded " + (progress* 100f).ToString() + "%");
            },
            onCompleted: () =>
            {
                // One more frame lets the activated scenes' objects, including the Sweeper, appear
                // before the wipe.
                Observable.TimerFrame(1)
                    .Subscribe(_ =>
                    {
                        PlaySweepingAnimation(sceneType, direction, color);
                    });
            });
    }

    void PlaySweepingAnimation(Scene sceneType, Sweeper.Direction direction, Sweeper.Color color)
    {
        GameObject fromMask = SceneUtil.InstantiateToTheScene(screenMaskPrefab, currentSceneName);
        GameObject toMask = SceneUtil.InstantiateToTheScene(screenMaskPrefab, sceneType.ToString());

        // With W = UISettings.width and direction toRight, baseValue is +W/2: fromMask spans from
        // the sweeper's x to the right edge, toMask from the left edge to x; toLeft mirrors this.
        // For W = 640 and x = 0 each mask is 320 wide, centred at +160 and -160.
        float baseValue = direction == Sweeper.Direction.toRight ? UISettings.width * 0.5f : UISettings.width * -0.5f;
        fromMask.transform.localScale = new Vector3(0, UISettings.height, 1);
        fromMask.transform.position = new Vector3(0, 0, -100f);
        toMask.transform.localScale = new Vector3(UISettings.width, UISettings.height, 1);
        toMask.transform.position = new Vector3(0, 0, -100f);
        GameObject sweeperObj = GameObject.Find("Sweeper");
        if (sweeperObj == null)
        {
            // Without a Sweeper object the wipe cannot run, so this falls back to a plain load with
            // the same data.
            IsLoadingNextScene = false;
            // The flag is cleared first because MoveTo returns at once while it is set.
            MoveTo(sceneType, sceneDataPacker);
            return;
        }
        // Sweeperアニメーションスタート
        sweeperObj.GetComponent<Sweeper>().PlayAnimation(direction, color).
            Subscribe(x =>
            {
                fromMask.transform.localScale = new Vector3(Mathf.Abs(baseValue - x), UISettings.height, 1);
                fromMask.transform.position = new Vector3((baseValue + x)* 0.5f, 0, -100f);
                toMask.transform.localScale = new Vector3(Mathf.Abs(x + baseValue), UISettings.height, 1);
                toMask.transform.position = new Vector3((x - baseValue) * 0.5f, 0, -100f);
            }, () =>
            {
                NotifyTransitionDoneToNextScene(sceneType);
                SceneManager.UnloadSceneAsync(Scene.SweepEfectScene.ToString());
                // Additive loads leave the active scene unchanged, so this still names the scene
                // being left.
                SceneManager.UnloadSceneAsync(currentSceneName);
                IsLoadingNextScene = false;
            });
    }

    IObservable<float> StartLoading(string sceneName)
    {
        var targetLoading = Observable.FromCoroutine<float>((observer) => Loading(observer, sceneName));
        var effectLoading = Observable.FromCoroutine<float>((observer) => Loading(observer, Scene.SweepEfectScene.ToString()));

        // Concat loads the effect scene first and drops its progress values, so MoveTo sees only
        // the target's progress and completion comes after both loads.
        return Observable.Concat(
            effectLoading.Where(p => false),
            targetLoading);
    }

    IEnumerator Loading(IObserver<float> observer, string sceneName)
    {
        AsyncOperation targetSceneAsync = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        targetSceneAsync.allowSceneActivation = false;

        // With activation held back, progress stops at 0.9 once data is loaded, which is why the
        // loop waits for 0.9 instead of 1.
        while(targetSceneAsync.progress < 0.9f)
        {
            observer.OnNext(targetSceneAsync.progress);
            yield return null;
        }
        targetSceneAsync.allowSceneActivation = true;

        observer.OnNext(1);
        observer.OnCompleted();
    }

    void RemoveAllEventSystem()
    {
        EventSystem[] eventSystems = FindObjectsOfType<EventSystem>();
        foreach(EventSystem es in eventSystems)
        {
            Destroy(es.gameObject);
        }
    }

    void NotifyTransitionDoneToNextScene(Scene sceneType)
    {
        BaseSceneManager[] baseSceneManagers = FindObjectsOfType<BaseSceneManager>();
        foreach (BaseSceneManager manager in baseSceneManagers)
        {
            // Only managers rooted in the target scene are told, not those of the scene being
            // left.
            if (SceneUtil.GetSceneNameByObject(manager.gameObject) == sceneType.ToString())
            {
                manager.OnTransitionDone();
            }
        }
    }
}
