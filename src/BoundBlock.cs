/*
 * A solid block that is never removed and always counts as cleared. When a shot ball hits it, it
 * signals the sound subject and pulses to 1.04 scale and back, taking 0.05 seconds each way.
 */
using UnityEngine;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using System;

public class BoundBlock : Block
{
    void Start()
    {
        this.OnCollisionEnter2DAsObservable()
            .Where(collision => IsBallAndItAlreadyShot(collision))
            .Subscribe(_ => PlayBoundAnimaton())
            .AddTo(gameObject);
    }

    public override void SetTexture(Texture2D texture) {
        // Without a stage texture, the block shows as plain black.
        if (texture == null)
        {
            meshRenderer.material.color = Color.black;
            return;
        }
        meshRenderer.material.color = Color.white;
        meshRenderer.material.mainTexture = texture;
    }

    public override void ResetStatus()
    {
    }

    public override bool IsCleared()
    {
        return true;
    }

    void PlayBoundAnimaton()
    {
        readyForPlaySESubject.OnNext(Unit.Default);

        var seq = DOTween.Sequence()
            .OnStart(() =>
            {
                // Scale is reset at the start so that a new pulse never builds on a block that is
                // still partly scaled by an earlier one.
                transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            })
            .Append(transform.DOScale(new Vector3(1.04f, 1.04f, 1.04f), 0.05f).SetEase(Ease.Linear))
            .Append(transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.05f).SetEase(Ease.Linear));
        seq.Play();
    }
}
