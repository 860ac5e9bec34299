/*
 * Runs the stage 1 tutorial as a click-driven sequence. One second after StartTutorial, a ball
 * drops in with an exclamation mark. Each click on the background then runs the next of four
 * speech steps, and a fifth click starts a looping finger hint. The shared isPlayingAnimation flag
 * blocks clicks while a tween runs. SetDelegate separately fades the whole canvas in or out on
 * request.
 */
using System;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialCanvasForStage1 : MonoBehaviour
{
    [SerializeField]
    CanvasGroup canvasGroup;
    [SerializeField]
    GameObject backgroundLayer;
    [SerializeField]
    RectTransform ball;
    [SerializeField]
    RectTransform exclamationMark;
    [SerializeField]
    RectTransform serif1;
    [SerializeField]
    RectTransform serif2;
    [SerializeField]
    RectTransform serif3;
    [SerializeField]
    RectTransform serif4;
    [SerializeField]
    RectTransform monsterFinger;

    /// <summary>
    /// Starts true, so clicks are ignored until the ball's intro finishes.
    /// </summary>
    bool isPlayingAnimation = true;

    public void SetDelegate(ITutorialDelegate tutorialDelegate)
    {
        // The subscription is bound to this GameObject and ends when it is destroyed.
        tutorialDelegate.OnSwitchTutorialVisibility
            .Subscribe(isVisible => SwitchVisibility(isVisible))
            .AddTo(gameObject);
    }

    public void StartTutorial()
    {
        // Captured by the click handler's closure, so the count persists across clicks within one
        // StartTutorial call.
        int tutorialProgress = 0;
        var tutorialActions = new UnityAction[]
        {
            PlaySerifAnimation1,
            PlaySerifAnimation2,
            PlaySerifAnimation3,
            PlaySerifAnimation4,
            PlayMonsterFingerAnimation,
        };

        // Runs at most once per frame and only while idle. It stops once all five actions have
        // run: the progress count reaches 5 and the length check then fails.
        backgroundLayer
            .GetComponent<Image>()
            .OnPointerClickAsObservable()
            .ThrottleFrame(1)
            .Where(_ => !isPlayingAnimation)
            .Where(_ => tutorialActions.Length > tutorialProgress)
            .Subscribe(_ =>
            {
                // The post-increment runs the current step and advances in one go, so the first
                // click runs PlaySerifAnimation1.
                tutorialActions[tutorialProgress++].Invoke();
            });

        Observable.Timer(TimeSpan.FromSeconds(1f))
            .Subscribe(_ =>
            {
                PlayBallAppearAnimation();
            });
    }

    void PlayBallAppearAnimation()
    {
        isPlayingAnimation = true;

        // Initial state is set in OnStart so the mark and ball appear already reset when the
        // sequence begins.
        DOTween.Sequence()
            .OnStart(() =>
            {
                exclamationMark.gameObject.SetActive(true);
                exclamationMark.localScale = Vector3.zero;

                ball.gameObject.SetActive(true);
                ball.position = new Vector3(ball.position.x,
                                            -300f,
                                            ball.position.z);
            })
            .Append(ball.DOMoveY(-237f, 0.5f)
                .SetEase(Ease.OutQuart))
            .Join(ball.DOScaleY(0.8f, 0.15f)
                  .SetDelay(0.35f))
            .Append(ball.DOMoveY(-240f, 0.1f))
            .Append(ball.DOScaleY(1f, 0.1f))
            .Join(exclamationMark.DOScale(1f, 0.1f))
            .OnComplete(() =>
            {
                ball.GetComponent<NavigatorBall>().PlayBlickAnimation();
                // Clicks are accepted only from here on.
                isPlayingAnimation = false;
            })
            .Play();
    }

    /// <summary>
    /// Each speech step hides what it replaces, scales its bubble up from zero over 0.15 s, and
    /// unlocks clicks when done. Steps 1 and 2 stack, and step 3 clears both.
    /// </summary>
    void PlaySerifAnimation1()
    {
        isPlayingAnimation = true;

        exclamationMark.gameObject.SetActive(false);

        serif1.gameObject.SetActive(true);
        serif1.localScale = Vector3.zero;

        serif1.DOScale(1f, 0.15f)
            .OnComplete(() =>
            {
                isPlayingAnimation = false;
            });
    }

    void PlaySerifAnimation2()
    {
        isPlayingAnimation = true;

        serif2.gameObject.SetActive(true);
        serif2.localScale = Vector3.zero;

        serif2.DOScale(1f, 0.15f)
            .OnComplete(() =>
            {
                isPlayingAnimation = false;
            });
    }

    void PlaySerifAnimation3()
    {
        isPlayingAnimation = true;

        serif1.gameObject.SetActive(false);
        serif2.gameObject.SetActive(false);

        serif3.gameObject.SetActive(true);
        serif3.localScale = Vector3.zero;

        serif3.DOScale(1f, 0.15f)
            .OnComplete(() =>
            {
                isPlayingAnimation = false;
            });
    }

    void PlaySerifAnimation4()
    {
        isPlayingAnimation = true;

        serif3.gameObject.SetActive(false);

        serif4.gameObject.SetActive(true);
        serif4.localScale = Vector3.zero;

        serif4.DOScale(1f, 0.15f)
            .OnComplete(() =>
            {
                isPlayingAnimation = false;
            });
    }

    void PlayMonsterFingerAnimation()
    {
        isPlayingAnimation = true;

		// Hiding the background stops its clicks; the flag is not reset here, so the click chain
		// stays closed.
		backgroundLayer.gameObject.SetActive(false);

        serif4.gameObject.SetActive(false);

        monsterFinger.gameObject.SetActive(true);
        var color = monsterFinger.GetComponent<Image>().color;
        color.a = 0f;
        monsterFinger.GetComponent<Image>().color = color;

        // The start position is captured once. Each loop snaps back to it, fades in over 0.5 s,
        // rises 120 over 1.5 s and fades out over 0.5 s.
        var monsterFingerOrigin = monsterFinger.position;

        DOTween.Sequence()
            .AppendCallback(() =>
            {
                monsterFinger.position = monsterFingerOrigin;
            })
            .Append(monsterFinger.GetComponent<Image>().DOFade(1f, 0.5f))
            .Append(monsterFinger.DOMoveY(monsterFingerOrigin.y + 120f, 1.5f))
            .Append(monsterFinger.GetComponent<Image>().DOFade(0f, 0.5f))
            .Play()
            .SetLoops(-1);

    }

    void SwitchVisibility(bool isVisible)
    {
        var alpha = isVisible ? 1f : 0f;
        // The fade is not cancelled if another starts, so fast toggles run overlapping tweens.
        canvasGroup.DOFade(alpha, 0.5f);
    }
}
