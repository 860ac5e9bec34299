/*
 * Makes the ball blink forever with one looping DOTween sequence. After a 0.5 s pause the ball
 * squashes to 0.8 in Y while the white eye closes. At the closed moment the black eye jumps to the
 * next of four corner offsets. The ball then stretches to 1.1, settles at 1 and rests 1 s.
 */
using DG.Tweening;
using UnityEngine;

public class NavigatorBall : MonoBehaviour {
    [SerializeField] RectTransform blackEye  = null;
    [SerializeField] RectTransform whiteEye  = null;
    [SerializeField] RectTransform rectTransform = null;

    // MARK: - Lifecycle
    void Start() {

    }

    // MARK: - PlayAnimation
    public void PlayBlickAnimation() {

        var toggleCounter = 0;
        var blackEyeOffset = new Vector2[] {
            new Vector2(-0.5f, -0.5f),
            new Vector2(0.5f, -0.5f),
            new Vector2(0.5f, 0.5f),
            new Vector2(-0.5f, 0.5f)
        };
        DOTween.Sequence()
            .AppendInterval(0.5f)
            .Append(rectTransform.DOScaleY(0.8f, 0.166f).SetEase(Ease.Linear))
            .Join(whiteEye.DOScaleY(0, 0.1f))
            .AppendCallback(() => {
                // toggleCounter lives in the closure, so it survives loops: counts 0,1,2,3,4 give
                // offsets 0,1,2,3,0, walking the eye round the corners.
                blackEye.transform.localPosition = blackEyeOffset[toggleCounter++ % blackEyeOffset.Length];
            })
            .Append(rectTransform.DOScaleY(1.1f, 0.133f).SetEase(Ease.Linear))
            .Join(whiteEye.DOScaleY(1, 0.199f))
            .Append(rectTransform.DOScaleY(1, 0.066f).SetEase(Ease.Linear))
            .AppendInterval(1f)
            .Play()
            .SetLoops(-1);
    }

}
