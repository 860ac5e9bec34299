/*
 * Drives a white overlay. Start makes it transparent, and the two methods return sequences that
 * fade it in from 70% opacity or out from full opacity over the given duration.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FlashCanvas : MonoBehaviour {

    [SerializeField]
    private Image flash = null;
    
    void Start () {
        flash.color = new Color(1, 1, 1, 0);
    }

    public Sequence FlashInAnimation(float duration) {
        var animation = DOTween.Sequence()
            .OnStart(() => {
                flash.color = new Color(1, 1, 1, 0.7f);
            })
            .Append(flash.DOFade(1, duration).SetEase(Ease.Linear));

        return animation;
    }
    
    public Sequence FlashOutAnimation(float duration) {
        // The camera sound plays as soon as this is called, not when the returned sequence starts.
        SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(SoundPlayer.AudioType.SECamera);
        var animation = DOTween.Sequence()
            .OnStart(() => { flash.color = new Color(1, 1, 1, 1); })
            .Append(flash.DOFade(0, duration).SetEase(Ease.Linear));

        return animation;
    }
}
