/*
 * Runs a two-step overlay after stage 1 is cleared. One second after StartTutorial, a ball drops
 * in and the first speech bubble pops up. Taps on the background then advance through a fixed list
 * of actions: the second bubble, then a fade-out. isPlayingAnimation begins true and each
 * animation clears it at its end, so taps count only between steps. When the fade ends, the
 * tutorial is marked as passed and OnFinishTutorial emits once and completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

public class TutorialCanvasForPlayResultStage1 : MonoBehaviour
{
    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField] GameObject backgroundLayer;

    [SerializeField] RectTransform ball;
    [SerializeField] RectTransform serif1;
    [SerializeField] RectTransform serif2;

    public IObservable<Unit> OnFinishTutorial { get { return tutorialFinishSubject; } }

    private Subject<Unit> tutorialFinishSubject = new Subject<Unit>();

    private bool isPlayingAnimation = true;

    public void StartTutorial()
    {
        int tutorialProgress = 0;
        // tutorialProgress is captured by the tap handler; once it reaches the array length, the
        // Where filter drops every later tap.
        Action[] tutorialActions = new Action[] {
            () => SerifAnimation2(),
            () => FadeOutAnimation(),
        };
        backgroundLayer.GetComponent<Image>()
            .OnPointerClickAsObservable()
            .ThrottleFrame(1)
            .Where(_ => !isPlayingAnimation)
            .Where(_ => tutorialActions.Length > tutorialProgress)
            .Subscribe(_ => {
                // Taps are ignored again until the step's animation ends.
                isPlayingAnimation = true;
                tutorialActions[tutorialProgress++]();
            })
            .AddTo(this.gameObject);

        Observable.Timer(TimeSpan.FromSeconds(1))
            .Subscribe(_ => {
                PlayBallAppearAnimation();
            });
    }

    public void PlayBallAppearAnimation()
    {
        DOTween.Sequence()
            .Append(BallAppearSequence())
            .AppendInterval(0.2f)
            .Append(SerifAnimationSequence1())
            .OnComplete(() => {
                isPlayingAnimation = false;
            });
    }

    /// <summary>
    /// The ball starts at y -300 and rises to -237 in 0.5 s; a squash to 0.8 height starts at 0.35
    /// s and ends with the rise. It then settles 3 units lower while returning to full height in
    /// 0.1 s. The ad lift is read once, when the sequence is built.
    /// </summary>
    private Sequence BallAppearSequence()
    {
        return DOTween.Sequence()
            .OnStart(() => {
                    ball.gameObject.SetActive(true);
                    ball.position = new Vector3(ball.position.x, -300f, ball.position.z);
                })
            .Append(ball.DOMoveY(-237f + ListYForAdIfNeeded(), 0.5f).SetEase(Ease.OutQuart))
            .Join(ball.DOScaleY(0.8f, 0.15f)
                    .SetDelay(0.35f))
            .Append(ball.DOMoveY(-240f + ListYForAdIfNeeded(), 0.1f))
            .Join(ball.DOScaleY(1f, 0.1f))
            .OnComplete(() => {
                    ball.GetComponent<NavigatorBall>().PlayBlickAnimation();
                });
    }

    private Sequence SerifAnimationSequence1()
    {
        return DOTween.Sequence()
            .OnStart(() => {
                serif1.gameObject.SetActive(true);
                serif1.localScale = Vector3.zero;
                // The lift is added to the bubble's current position, so it assumes the bubble
                // starts at its layout position.
                serif1.position = serif1.position.OffsetBy(0, ListYForAdIfNeeded(), 0);
            })
            .Append(serif1.DOScale(1f, 0.15f));
    }

    private void SerifAnimation2()
    {
        DOTween.Sequence()
            .OnStart(() => {
                serif1.gameObject.SetActive(false);
                serif2.gameObject.SetActive(true);
                serif2.localScale = Vector3.zero;
                // Hides the first bubble and pops the second from zero scale in 0.15 s, then
                // re-enables taps for the final step.
                serif2.position = serif2.position.OffsetBy(0, ListYForAdIfNeeded(), 0);
            })
            .Append(serif2.DOScale(1f, 0.15f))
            .OnComplete(() => {
                isPlayingAnimation = false;
            })
            .Play();
    }

    private void FadeOutAnimation()
    {
        // Fades out over 0.5 s and waits another 0.5 s. OnNext comes before OnCompleted, so
        // subscribers see exactly one value; after completion, the subject ignores any further
        // OnNext.
        DOTween.Sequence()
            .Append(canvasGroup.DOFade(0f, 0.5f))
            .AppendInterval(0.5f)
            .OnComplete(() => {
                UserData.IsTutorialPassed = true;
                SendLTVtoFox();
                isPlayingAnimation = false;
                tutorialFinishSubject.OnNext(Unit.Default);
                tutorialFinishSubject.OnCompleted();
            })
            .Play();
    }

    private void SendLTVtoFox()
    {
        // Guarded by a stored flag, so the completion event goes out only while IsSentTutorialLTV
        // is false, and the flag is set right after.
        if (!UserData.IsSentTutorialLTV)
        {
            Cyz.FoxEvent evt = new Cyz.FoxEvent("TutorialComplete", FoxSetting.tuotrialLtvId);
            Cyz.Fox.trackEvent(evt);
            UserData.IsSentTutorialLTV = true;
        }
    }

    private float ListYForAdIfNeeded()
    {
        // Gives 0 when IsSmartPassApp is true, or else the lift for 30 that shifts the ball and
        // bubbles above the ad.
        if (SmartPassUtil.IsSmartPassApp())
        {
            return 0f;
        }
        return AdArrangementUtil.GetTrueLiftValue(30f);
    }
}
