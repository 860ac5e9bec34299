/*
 * Shows the monster screen for a stage: stage number, monster name, description and image, theme
 * colours, and back and play buttons. Start moves parts of the layout upward for ad space outside
 * the smart-pass app, then sends each button to a subject that fires once and completes. Other
 * code fills in content through SetStageNumber and SetMonsterInfo and listens on OnClickPlayStage
 * or OnClickBack. It can call PlayHideAnimation to fade the whole canvas out before moving on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class MonsterPictureCanvas : MonoBehaviour
{
    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Button playButton;

    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Image backLayerImage;

    [SerializeField]
    private Image planetImage;

    [SerializeField]
    private Text stageNumberText;

    [SerializeField]
    private Text monsterNameTitle;

    [SerializeField]
    private Text monsterName;

    [SerializeField]
    private Text monsterDescription;

    [SerializeField]
    private Text playText;

    [SerializeField]
    private Image playButtonImage;

    [SerializeField]
    private Image backButtonImage;

    [SerializeField]
    private Image monsterImage;

    #region Subscriptions
    /// <summary>
    /// Emits at most one value and then completes, since PlayStage completes the subject on the
    /// first tap.
    /// </summary>
    public IObservable<Unit> OnClickPlayStage
    {
        get { return playButtonClickSubject; }
    }

    public IObservable<Unit> OnClickBack
    {
        get { return backButtonClickSubject; }
    }

    private Subject<Unit> playButtonClickSubject = new Subject<Unit>();

    private Subject<Unit> backButtonClickSubject = new Subject<Unit>();
    #endregion

    #region Public Methods
    /// <summary>
    /// Each element gets its own colour getter from UISettings for the theme, and the planet sprite
    /// is loaded from the theme's resource path.
    /// </summary>
    public void UpdateViewForTheme(UISettings.ColorTheme theme)
    {
        backLayerImage.color = UISettings.MonsterCanvasBgColor(theme);
        planetImage.sprite = UISettings.MonsterCanvasPlanetResName(theme).LoadThisResourcePathAsSprite();

        stageNumberText.color = UISettings.MonsterCanvasStageNumberColor(theme);
        monsterNameTitle.color = UISettings.MonsterCanvasMonsterNameTitleColor(theme);
        monsterName.color = UISettings.MonsterCanvasMonsterNameColor(theme);
        monsterDescription.color = UISettings.MonsterCanvasMonsterDescriptionColor(theme);
        playText.color = UISettings.MonsterCanvasPlayTextColor(theme);

        playButtonImage.color = UISettings.MonsterCanvasPlayButtonColor(theme);
        backButtonImage.color = UISettings.MonsterCanvasBackButtonColor(theme);
    }

    public void SetStageNumber(int number)
    {
        // Zero-pads to three digits: 7 shows "007" and 42 shows "042"; numbers of three or more
        // digits are left as they are.
        stageNumberText.text = number.ToString().PadLeft(3, '0');
    }

    public void SetMonsterInfo(string name, string description, string imageResName)
    {
        monsterName.text = name;
        monsterDescription.text = description;
        // imageResName is a resource path, turned into a sprite by LoadThisResourcePathAsSprite.
        monsterImage.sprite = imageResName.LoadThisResourcePathAsSprite();
    }
    #endregion

    #region Method Caller
    void Start()
    {
        // Offsets are added to wherever the elements sit at Start, so the shift happens once per
        // canvas.
        AdjustLayoutForAdIfNeeded();

        backButton.OnClickAsObservable().Subscribe(_ => BackToHome()).AddTo(gameObject);
        playButton.OnClickAsObservable().Subscribe(_ => PlayStage()).AddTo(gameObject);
    }

    public IObservable<Unit> PlayHideAnimation()
    {
        // The fade starts only on subscribe, and each subscription starts its own 0.5 s fade of
        // the canvas group alpha to 0, then emits one Unit and completes when the fade ends.
        return Observable.Create<Unit>(observer =>
            {

                var sequence = DOTween.Sequence();

                sequence
                    .Append(canvasGroup.DOFade(0, 0.5f))
                    .OnComplete(() =>
                    {
                        observer.OnNext(Unit.Default);
                        observer.OnCompleted();
                    })
                    .Play();

                return Disposable.Create(() => { });
            });
    }
    #endregion


    #region Listeners
    private void BackToHome()
    {
        // Fires and then completes, so a second back tap sends nothing to subscribers.
        backButtonClickSubject.OnNext(Unit.Default);
        backButtonClickSubject.OnCompleted();
    }

    private void PlayStage()
    {
        playButtonClickSubject.OnNext(Unit.Default);
        playButtonClickSubject.OnCompleted();
    }
    #endregion

    #region Private Methods
    private void AdjustLayoutForAdIfNeeded()
    {
        // The smart-pass app keeps the layout as designed; other builds lift the elements.
        if (SmartPassUtil.IsSmartPassApp())
        {
            return;
        }

        // Each element's world position is raised by AdArrangementUtil.GetTrueLiftValue of a base
        // amount: 14 for the planet, 24 for name, title, image and description, and 44 for the
        // play text and button.
        planetImage.GetComponent<RectTransform>().position = planetImage.GetComponent<RectTransform>().position.OffsetBy(y: AdArrangementUtil.GetTrueLiftValue(14));
        monsterName.GetComponent<RectTransform>().position = monsterName.GetComponent<RectTransform>().position.OffsetBy(y: AdArrangementUtil.GetTrueLiftValue(24));
        monsterNameTitle.GetComponent<RectTransform>().position = monsterNameTitle.GetComponent<RectTransform>().position.OffsetBy(y: AdArrangementUtil.GetTrueLiftValue(24));
        monsterImage.GetComponent<RectTransform>().position = monsterImage.GetComponent<RectTransform>().position.OffsetBy(y: AdArrangementUtil.GetTrueLiftValue(24));
        monsterDescription.GetComponent<RectTransform>().position = monsterDescription.GetComponent<RectTransform>().position.OffsetBy(y: AdArrangementUtil.GetTrueLiftValue(24));
        playText.GetComponent<RectTransform>().position = playText.GetComponent<RectTransform>().position.OffsetBy(y: AdArrangementUtil.GetTrueLiftValue(44));
        playButtonImage.GetComponent<RectTransform>().position = playButtonImage.GetComponent<RectTransform>().position.OffsetBy(y: AdArrangementUtil.GetTrueLiftValue(44));
    }
    #endregion
}
