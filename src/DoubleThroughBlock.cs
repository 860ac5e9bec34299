/*
 * A block the ball first passes through and must then hit. It starts as a trigger at 0.65 alpha.
 * When any collider leaves the trigger, it becomes opaque and solid, and the next hit from a shot
 * ball vanishes it and marks it cleared. ResetStatus returns it to the see-through trigger state
 * and re-enables its renderer and collider.
 */
using UnityEngine;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

public class DoubleThroughBlock : Block
{
    private bool isCleared;
    private static float alpha = 0.65f;
    bool isNormalBlock;

    void Start()
    {
        isCleared = false;
        isNormalBlock = false;
        // Both flags are false here, so the color is set directly, and the next line then fades it
        // in from 0 to 0.65.
        MakeTransparentBlock();
        PlayFadeInAnimation(alpha);

        this.OnTriggerExit2DAsObservable()
            .Where(_ => isNormalBlock == false)
            .Subscribe(_ => MakeNormalBlock())
            .AddTo(gameObject);

        this.OnCollisionEnter2DAsObservable()
            .Where(collision => IsBallAndItAlreadyShot(collision))
            .Where(_ => isNormalBlock)
            .Subscribe(_ => VanishMe())
            .AddTo(gameObject);
    }

    public override void SetTexture(Texture2D texture)
    {
        meshRenderer.material.mainTexture = texture;
    }

    public override void ResetStatus()
    {
        MakeTransparentBlock();
        isCleared = false;
        meshRenderer.enabled = true;
        polygonCollider2D.enabled = true;
    }

    public override bool IsCleared()
    {
        return isCleared;
    }

    void MakeTransparentBlock()
    {
        // The block fades back in only if it had been solid or hidden as cleared; a block still in
        // its first transparent state just has its color set.
        if (isNormalBlock || isCleared)
        {
            PlayFadeInAnimation(alpha);
        }
        else
        {
            meshRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
        }
        isNormalBlock = false;
        polygonCollider2D.isTrigger = true;
    }

    void MakeNormalBlock()
    {
        isNormalBlock = true;
        polygonCollider2D.isTrigger = false;
        meshRenderer.material.color = Color.white;
    }

    void VanishMe()
    {
        readyForPlaySESubject.OnNext(Unit.Default);
        isCleared = true;
        // The copy is made before HideSelf, so it clones the block while its renderer is still
        // enabled.
        PlayVanishingAnimation();
        HideSelf();
    }

    void HideSelf()
    {
        meshRenderer.enabled = false;
        polygonCollider2D.enabled = false;
    }
}
