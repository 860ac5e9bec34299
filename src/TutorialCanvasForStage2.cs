/*
 * Plays the stage 2 tutorial without any clicks. One second after StartTutorial, the ball drops
 * in; when it lands, the background is hidden and a finger hint loops diagonally. SetDelegate
 * fades the whole canvas on request, as in the stage 1 tutorial.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class TutorialCanvasForStage2 : MonoBehaviour
{
    [SerializeField]
    CanvasGroup canvasGroup;
    [SerializeField]
    GameObject backgroundLayer;
    [SerializeField]
    RectTransform monsterFinger;
    [SerializeField]
    RectTransform ball;

    public void SetDelegate(ITutorialDelegate tutorialDelegate)
    {
        tutorialDelegate.OnSwitchTutorialVisibility
            .Subscribe(isVisible => SwitchVisibility(isVisible))
            .AddTo(gameObject);
    }

    public void StartTutorial()
    {
        // The one-second delay runs on a UniRx timer; the subscription is not kept or tied to the
        // object.
        Observable.Timer(TimeSpan.FromSeconds(1f))
            .Subscribe(_ =>
            {
                PlayBallAppearAnimation();
            });
    }

    void PlayBallAppearAnimation()
    {
        DOTween.Sequence()
            .OnStart(() =>
            {
                ball.gameObject.SetActive(true);
                ball.position = new Vector3(ball.position.x,
                                            -300f,
                                            ball.position.z);
            })
            .Append(ball.DOMoveY(-187f, 0.5f)
                .SetEase(Ease.OutQuart))
            .Join(ball.DOScaleY(0.8f, 0.15f)
                  .SetDelay(0.35f))
            .Append(ball.DOMoveY(-190f, 0.1f))
            .Append(ball.DOScaleY(1f, 0.1f))
            .OnComplete(() =>
            {
				// Hiding the background lets input pass once the ball has landed and before the
				// hint starts.
				backgroundLayer.SetActive(false);
                ball.GetComponent<NavigatorBall>().PlayBlickAnimation();
                PlayMonsterFingerAnimation();
            })
            .Play();
    }

    void PlayMonsterFingerAnimation()
    {
        monsterFinger.gameObject.SetActive(true);
        var color = monsterFinger.GetComponent<Image>().color;
        color.a = 0f;
        monsterFinger.GetComponent<Image>().color = color;

        // Each loop restarts from this captured position and moves 120 right and 150 up over 1.5 s
        // between the fades.
        var monsterFingerOrigin = monsterFinger.position;

        DOTween.Sequence()
            .AppendCallback(() =>
            {
                monsterFinger.position = monsterFingerOrigin;
            })
            .Append(monsterFinger.GetComponent<Image>().DOFade(1f, 0.5f))
            .Append(monsterFinger.DOMove(monsterFingerOrigin + new Vector3(120f, 150f, 0f), 1.5f))
            .Append(monsterFinger.GetComponent<Image>().DOFade(0f, 0.5f))
            .Play()
            .SetLoops(-1);

    }

    void SwitchVisibility(bool isVisible)
    {
        var alpha = isVisible ? 1f : 0f;
        canvasGroup.DOFade(alpha, 0.5f);
    }
}
