/*
 * Plays the stage-clear presentation. Start hides the background, the monster and the clear text.
 * Animation then builds a DOTween sequence that brings them back while a beam behind the monster
 * spins. Callers may set the theme color and the monster sprite first. AdjustLayoutForAdIfNeeded
 * should run before Animation, because Animation records the text's position when it is called and
 * tweens the text back to that spot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClearCanvas : MonoBehaviour {

    [SerializeField]
    private Image backgroundImage;

    [SerializeField]
    private RectTransform monster;

    [SerializeField]
    private RectTransform backBeam;

    [SerializeField]
    private Text clearText;

    [SerializeField]
    private Image monsterImage;

    public void UpdateViewForTheme(UISettings.ColorTheme theme) {
        clearText.color = UISettings.ClearTextColor(theme);
    }
    
    public void SetMonsterRes(string imageResName) {
        monsterImage.sprite = imageResName.LoadThisResourcePathAsSprite();
    }

    void Start() {
        Color color = backgroundImage.color;
        color.a = 0;
        backgroundImage.color = color;
        monster.localScale = Vector3.zero;
        clearText.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// The returned sequence lasts 1.8 seconds, its longest joined part. The text part takes 1
    /// second, and the monster part ends when the beam's 1.8-second scale tween does.
    /// </summary>
    public Sequence Animation(MonsterMotion.Type motionType) {
        // This endless rotation, 45 degrees every 0.6 seconds, is not added to the returned
        // sequence, so pausing or killing that sequence leaves it running.
        var beamTween = backBeam
            .DORotate(new Vector3(0.0f, 0.0f, 45.0f), 0.6f, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1);

        var textPositon = clearText.GetComponent<RectTransform>().position;
        var textTween = DOTween.Sequence()
            .OnStart(() => {
                // The text starts 20 units below its resting position and slides back up to it
                // while fading in.
                var fromPosision = textPositon -  new Vector3(0, 20, 0);
                clearText.gameObject.SetActive(true);
                clearText.color = clearText.color.ChangeAlpha(0);
                clearText.GetComponent<RectTransform>().position = fromPosision;
            })
            .Append(clearText.DOFade(1, 1f))
            .Join(clearText.GetComponent<RectTransform>().DOMove(textPositon, 1f))
            .Join(backgroundImage.DOFade(1, 1f));

        var monsterTween = DOTween.Sequence()
            .Append(monster.DOScale(1, 1f).SetEase(Ease.OutBounce))
            .Join(backBeam.DOScale(1, 1.8f).SetEase(Ease.InOutElastic))
            .InsertCallback(0.6f, () => {
                // Fires 0.6 seconds into the monster part, while the bounce scale is still
                // running.
                monsterImage.GetComponent<MonsterMotion>().Play(motionType);
            });

        var animation = DOTween.Sequence()
            .Append(textTween)
            .Join(monsterTween);

        return animation;
    }

    public void AdjustLayoutForAdIfNeeded() {
        if (SmartPassUtil.IsSmartPassApp()) {
            return;
        }

        float lift = AdArrangementUtil.GetTrueLiftValue(30f);
        monster.position = monster.position.OffsetBy(0, lift, 0);
        var clearTextTransform = clearText.GetComponent<RectTransform>();
        clearTextTransform.position = clearTextTransform.position.OffsetBy(0, lift, 0);
    }
}
