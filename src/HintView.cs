/*
 * Draws two kinds of in-game hint around the object this component sits on. The first hint turns
 * on a mark, grows it from zero to scale 14, spins it forever and, once grown, pulses it every six
 * seconds. The second hint spawns a row of pulsing dots along a given direction, one every 0.2
 * seconds, each parented to this object. Both hints use UISettings.InGameHintColor.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;
using System;
using Random = UnityEngine.Random;

public class HintView : MonoBehaviour
{
    [SerializeField]
    private GameObject dotPrefab;

    [SerializeField]
    private GameObject hintMark;

    public void ShowFirstHint()
    {
        hintMark.SetActive(true);
        hintMark.transform.localScale = Vector3.zero;

        hintMark.GetComponent<SpriteRenderer>().color = UISettings.InGameHintColor;

        // Resting scale of the mark; each pulse goes up to 17 and back to 14.
        float basicScale = 14;

        // Adds 360 degrees on the world Z axis every 4 seconds with linear ease and endless loops,
        // so the spin speed stays steady.
        hintMark.transform.DORotate(new Vector3(0, 0, 360), 4, RotateMode.WorldAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1);

        hintMark.transform.DOScale(basicScale, 0.5f)
                .OnComplete(() =>
                    {
                        // Started only after the grow-in finishes, so the pulse tweens don't
                        // overlap the first DOScale; each loop waits 6 s, then scales up for 0.1 s
                        // and back down for 0.1 s.
                        var seqeunce = DOTween.Sequence();

                        seqeunce
                            .AppendInterval(6.0f)
                            .Append(hintMark.transform.DOScale(basicScale + 3, 0.1f).SetEase(Ease.Linear))
                            .Append(hintMark.transform.DOScale(basicScale, 0.1f).SetEase(Ease.Linear))
                            .SetLoops(-1)
                            .Play();
                    });

    }

    public void ShowSecondHint(Vector2 direction)
    {
        float intervalDistance = 4.0f;
        int spawnNum = 10;

        // Timer fires at once and then every 0.2 s, Take stops it after 10 ticks, and Select with
        // Scan turns the ticks into a running count 1, 2, ..., 10, so i is never 0.
        Observable
            .Timer(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(0.20f))
            .Take(spawnNum)
            .Select(_ => 1)
            .Scan(0, (element, acc) => element + acc)
            .Subscribe(i =>
            {
                GameObject dot = MonoBehaviourExtension.InstantiateInMyScene(this, dotPrefab);

                dot.transform.localScale = new Vector3(2,2,1);
                dot.GetComponent<SpriteRenderer>().color = UISettings.InGameHintColor;

                // オブジェクト生成～拡大縮小のアニメーション追加
                Sequence sequence = DOTween.Sequence();

                sequence
                    .Append(dot.transform.DOScale(4, 0.1f))
                    .Append(dot.transform.DOScale(2, 0.1f))
                    .AppendInterval(4.0f)
                    .Play()
                    .SetLoops(-1);

                // With intervalDistance 4, the dot for i = 3 lands 12 units from this object along
                // the normalized direction, and the first dot lands 4 units away.
                dot.transform.position =
                    (Vector2)gameObject.transform.position + 
                    direction.normalized * intervalDistance * i;

                // Parenting is done after placing, so the world position set above is kept.
                dot.transform.parent = gameObject.transform;
            });
    }
}
