/*
 * Shows the stage number on a themed banner and slides it off to the left. PlaySweepAnimation
 * returns an observable that starts the move on subscribe and signals once when the move ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class StageNumberCanvas : MonoBehaviour
{
    [SerializeField]
    private Image backgroundLayer;

    [SerializeField]
    private Image sweeper;

    [SerializeField]
    private Image oval;

    [SerializeField]
    private Text stageNumberText;

    [SerializeField]
    private RectTransform rectTransform;


    #region Public Methods
    public void SetStageNumber(int stageNo)
    {
        // Zero-padded to three digits, so 5 shows "005".
        stageNumberText.text = stageNo.ToString().PadLeft(3, '0');
    }

    public void UpdateViewForTheme(UISettings.ColorTheme theme)
    {
        backgroundLayer.color = UISettings.InGameStageNumberBgColor(theme);
        // The sweeper shares the background colour, and the oval shares the text colour.
        sweeper.color = UISettings.InGameStageNumberBgColor(theme);
        oval.color = UISettings.InGameStageNumberTextColor(theme);
        stageNumberText.color = UISettings.InGameStageNumberTextColor(theme);
    }
    #endregion

    #region Method Caller
    public IObservable<Unit> PlaySweepAnimation()
    {
        return Observable.Create<Unit>(observer =>
        {
            // Moves the world X to -(UISettings.width + sweeper width) over 0.5 s; with width 320
            // and a 100-wide sweeper it ends at -420.
            rectTransform
                .DOMoveX(-(UISettings.width + sweeper.rectTransform.rect.width), 0.5f)
                .OnComplete(() =>
                    {
                        // One Unit and then completion, so a subscriber can chain the next step
                        // after the sweep.
                        observer.OnNext(Unit.Default);
                        observer.OnCompleted();
                    });

            return Disposable.Create(() => { });
        });
    }

    void Start()
    {
    }
    #endregion
}
