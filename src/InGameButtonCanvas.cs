/*
 * Drives the in-game home and hint buttons and a short hint notice text, and turns taps into
 * observables that other code subscribes to. Start wires the buttons, and taps pass only while
 * IsDisplayedMenu is true, which SwitchMenu sets while sliding the buttons in or out. Each call to
 * ToggleHintButton advances a counter that moves the label from the first hint to the second and
 * then hides the button. When SmartPassUtil reports the smart-pass app, a ticket icon and count
 * are shown, and the hint button is dimmed and disabled once HintTicketManager has no tickets.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System;

public class InGameButtonCanvas : MonoBehaviour
{
    [SerializeField]
    private Button homeButton;

    [SerializeField]
    private Image homeButtonImage;

    [SerializeField]
    private Button hintButton;

    [SerializeField]
    private Text hintButtonText;

    [SerializeField]
    private Image hintTicketImage;

    [SerializeField]
    private Text hintTicketNumPrefixText;

    [SerializeField]
    private Text hintTicketNumText;

    [SerializeField]
    private Text hintAttensionText;

    [SerializeField]
    private Button hintAttensionButton;

    public IObservable<Unit> OnClickHome
    {
        get { return homeButtonClickSubject; }
    }
        
    public IObservable<Unit> OnClickHint
    {
        get { return hintButtonClickSubject; }
    }

    /// <summary>
    /// Number of ToggleHintButton steps taken: 0 shows the first label, 1 the second, and 2 means
    /// the button is hidden; calls after that change nothing.
    /// </summary>
    private int hintButtonToggleCount = 0;

    /// <summary>
    /// Gates both button streams wired in Start; SwitchMenu sets it before moving the buttons.
    /// </summary>
    public bool IsDisplayedMenu { get; set; }

    private const string firstHintLabel = "HINT①";

    private const string secondHintLabel = "HINT②";

    private Subject<Unit> homeButtonClickSubject = new Subject<Unit>();

    private Subject<Unit> hintButtonClickSubject = new Subject<Unit>();

    /// <summary>
    /// One theme colour from UISettings.InGameUIColor goes to the home image and every text, and
    /// the ticket icon sprite is reloaded for the theme.
    /// </summary>
    public void UpdateViewForTheme(UISettings.ColorTheme theme)
    {
        Color32 toBeCommonColor = UISettings.InGameUIColor(theme);

        homeButtonImage.color = toBeCommonColor;
        hintButtonText.color = toBeCommonColor;

        hintTicketImage.sprite = UISettings.InGameTicketIconRes(theme).LoadThisResourcePathAsSprite();
        hintTicketNumPrefixText.color = toBeCommonColor;
        hintTicketNumText.color = toBeCommonColor;
        hintAttensionText.color = toBeCommonColor;
    }

    public void SwitchMenu(bool isDisplayed, bool isAnimated)
    {
        IsDisplayedMenu = isDisplayed;

        // A duration of 0 makes the tween jump straight to its target, which gives the
        // non-animated switch.
        float targetTime = isAnimated ? 0.2f : 0;
        // Anchor Y targets: shown puts home at -16 and hint at 18; hidden moves them to 25 and
        // -40.
        float homeY = isDisplayed ? -16 : 25;
        float hintY = isDisplayed ? 18 : -40;

        Sequence sequence = DOTween.Sequence();

        // Join runs the hint button's move at the same time as the home button's.
        sequence
            .Append(homeButton.GetComponent<RectTransform>().DOAnchorPosY(homeY, targetTime))
            .Join(hintButton.GetComponent<RectTransform>().DOAnchorPosY(hintY, targetTime))
            .Play();
    }

    void Start()
    {
        ShowHintTicketViewIfNeeded();

        // 何もない状態に見えるのを防ぐため
        hintAttensionText.gameObject.SetActive(false);


        // Homeボタン押下
        homeButton
            .OnClickAsObservable()
            .Where(_ => IsDisplayedMenu)
            .Subscribe(_ =>
            {
                // The subject completes right after the first event, so subscribers get at most
                // one home event and later taps reach no one.
                homeButtonClickSubject.OnNext(Unit.Default);
                homeButtonClickSubject.OnCompleted();
            })
            .AddTo(gameObject);


        // ヒントボタン押下
        hintButton
            .OnClickAsObservable()
            .Where(_ => IsDisplayedMenu)
            .ThrottleFirst(TimeSpan.FromSeconds(0.10f))
            .Subscribe(_ =>
            {
                // ThrottleFirst above passes a tap and drops any others within the next 0.1 s, so
                // a double tap asks for one hint.
                hintButtonClickSubject.OnNext(Unit.Default);
            })
            .AddTo(gameObject);

        // ヒント注意書きボタン
        hintAttensionButton
            .OnClickAsObservable()
            .Subscribe(_ => 
            {
                // DOComplete first jumps any running tween on the notice text to its end, so the
                // fade from ShowHintAttension doesn't overlap this fade.
                hintAttensionText.DOComplete();
                hintAttensionText
                    .DOFade(0, 0.2f)
                    .OnComplete(() => 
                        { 
                            hintAttensionText.gameObject.SetActive(false);
                        });
                
                // Closing the notice also slides the menu buttons back in, with animation.
                SwitchMenu(true, true);
            });
            

        // Start shows the first-hint label; ToggleHintButton swaps it later.
        hintButtonText.text = firstHintLabel;
        hintAttensionText.text = firstHintLabel;

        UpdateHintView();
    }

    public void ShowHintAttension()
    {
        // In the smart-pass app the notice is skipped when no tickets remain; in other builds it
        // always plays.
        if (SmartPassUtil.IsSmartPassApp())
        {
            if (!HintTicketManager.HasTickets())
            {
                return;
            }
        }

        Sequence seq = DOTween.Sequence();
        seq
            .OnStart(() =>
                {
                    // Alpha is set to 0 as the sequence starts, so the fade-in begins from
                    // invisible even if an earlier fade stopped partway.
                    hintAttensionText.color = hintAttensionText.color.ChangeAlpha(0);
                    hintAttensionText.gameObject.SetActive(true);
                })
            .Append(
                hintAttensionText.DOFade(1, 0.2f))
            .AppendInterval(1.0f)
            .Append(
                hintAttensionText.DOFade(0, 0.2f))
            .OnComplete(() => 
                { 
                    hintAttensionText.gameObject.SetActive(false);
                })
            .Play();
    }

    public void ToggleHintButton()
    {
        // The label change or hiding waits 0.2 s after the call.
        Observable
            .Timer(System.TimeSpan.FromSeconds(0.20f))
            .Subscribe(_ =>
            {
                if (hintButtonToggleCount == 0)
                {
                    hintButtonText.text = secondHintLabel;
                    hintAttensionText.text = secondHintLabel;

                    UpdateHintView();

                    hintButtonToggleCount += 1;
                }
                else if (hintButtonToggleCount == 1)
                {
                    hintButton.gameObject.SetActive(false);
                    hintAttensionText.gameObject.SetActive(false);

                    UpdateHintView();

                    hintButtonToggleCount += 1;
                }
            });
    }


    private void UpdateHintView()
    {
        if (!SmartPassUtil.IsSmartPassApp())
        {
            return;
        }
        
        // PadLeft(2) right-aligns the count in two characters: 5 shows as " 5", 12 as "12".
        hintTicketNumText.text = HintTicketManager.CurrentTicketNum().ToString().PadLeft(2);

        // With no tickets left the button is disabled and its image and label drop to 30% alpha;
        // this method never turns it back on.
        if (!HintTicketManager.HasTickets())
        {
            hintButton.interactable = false;

            hintButton.image.color = hintButton.image.color.ChangeAlpha(0.3f);
            hintButtonText.color = hintButtonText.color.ChangeAlpha(0.3f);
        }
    }

    private void ShowHintTicketViewIfNeeded()
    {
        bool isSmartPass = SmartPassUtil.IsSmartPassApp();

        // Ticket icon is shown only in the smart-pass app.
        hintTicketImage.gameObject.SetActive(isSmartPass);
    }
}
