/*
 * A block that disappears after one hit from a shot ball. It fades in on start. A hit signals the
 * sound subject, spawns the vanishing copy, hides the block and marks it cleared.
 */
using UnityEngine;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

public class NormalBlock : Block
{
    private bool isCleared;

    void Start()
    {
        PlayFadeInAnimation();
        this.OnCollisionEnter2DAsObservable()
            .Where(collision => IsBallAndItAlreadyShot(collision))
            .Subscribe(_ => VanishMe())
            .AddTo(gameObject);
    }

    public override void SetTexture(Texture2D texture)
    {
        meshRenderer.material.color = Color.white;
        meshRenderer.material.mainTexture = texture;
    }

    public override void ResetStatus()
    {
        // Only a cleared block was hidden, so only it fades back in; a block that was never hit
        // keeps its look.
        if (isCleared)
        {
            PlayFadeInAnimation();
        }
        isCleared = false;
        meshRenderer.enabled = true;
        polygonCollider2D.enabled = true;
    }

    public override bool IsCleared()
    {
        return isCleared;
    }

    void VanishMe()
    {
        readyForPlaySESubject.OnNext(Unit.Default);
        isCleared = true;
        // Cloning before HideSelf makes the vanishing copy keep an enabled renderer.
        PlayVanishingAnimation();
        HideSelf();
    }

    void HideSelf()
    {
        meshRenderer.enabled = false;
        polygonCollider2D.enabled = false;
    }
}
