/*
 * Abstract base for stage blocks. It gives subclasses a collision filter for balls already in
 * flight, a fade-in of the material alpha, and a vanishing effect built from a copy of the block.
 * Subclasses push to readyForPlaySESubject when a hit should play a sound, and they implement
 * reset, clear state and texture handling.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(PolygonCollider2D))]
public abstract class Block : MonoBehaviour
{
    protected readonly Subject<Unit> readyForPlaySESubject = new Subject<Unit>();
    public IObservable<Unit> OnReadyForPlaySE { get { return readyForPlaySESubject; } }
    [SerializeField]
    protected MeshRenderer meshRenderer = default;
    [SerializeField]
    protected PolygonCollider2D polygonCollider2D = default;

    protected bool IsBallAndItAlreadyShot(Collision2D collision)
    {
        var ball = collision.gameObject.GetComponent<Ball>();
        // A ball that is still aiming has IsReadyToShoot true, so its touches are ignored.
        return ball && !ball.IsReadyToShoot;
    }

    protected void PlayFadeInAnimation(float toAlpha = 1.0f)
    {
        var m = meshRenderer.material.color;
        // Alpha drops to 0 and then rises to toAlpha over 0.5 seconds. The tween's setter edits
        // this local copy and writes it back to the material on each step.
        var currentColor = new Color(m.r, m.g, m.b, 0);
        meshRenderer.material.color = currentColor;

        DOTween.To(() => currentColor.a, (value) => {
            currentColor.a = value;
            meshRenderer.material.color = currentColor;
        }, toAlpha, 0.5f);
    }

    protected void PlayVanishingAnimation()
    {
        // The copy is parented at the block's origin, so it follows the block's motion. Its
        // collider is off and its Block component is removed, so it only plays the effect: it
        // grows to 1.2 local scale and fades out over 0.3 seconds, then it is destroyed.
        var copiedObj = this.InstantiateInMyScene(gameObject);
        copiedObj.transform.parent = gameObject.transform;
        copiedObj.transform.localPosition = Vector3.zero;
        copiedObj.GetComponent<PolygonCollider2D>().enabled = false;
        Destroy(copiedObj.GetComponent<Block>());
        DOTween.Sequence()
            .Append(copiedObj.transform.DOScale(1.2f, 0.3f))
            .Join(copiedObj.GetComponent<MeshRenderer>().material.DOFade(0, 0.3f))
            .OnComplete(() => Destroy(copiedObj))
            .Play();
    }

    public abstract void ResetStatus();

    public abstract bool IsCleared();

    public abstract void SetTexture(Texture2D texture);
}
