/*
 * A block that swallows shot balls. A hit from a ball already in flight signals the sound subject
 * and destroys the ball object. The block always counts as cleared and has no state to reset.
 */
using UnityEngine;
using System.Linq;
using UniRx;
using UniRx.Triggers;

public class HoleBlock : Block
{
    [SerializeField]
    Outline outline = default;

    void Start()
    {
        this.OnCollisionEnter2DAsObservable()
            .Where(collision => IsBallAndItAlreadyShot(collision))
            .Subscribe(collision => PlayHoleAnimaton(collision))
            .AddTo(gameObject);
    }

    public override void SetTexture(Texture2D texture)
    {
        //nullの時はoutlineを生やす
        if (texture == null)
        {
            // Alpha 0 hides the mesh so that only the outline shows; the outline must be a direct
            // child named Outline for Find to reach it.
            meshRenderer.material.color = meshRenderer.material.color.ChangeAlpha(0);
            GetComponent<Outline>().CreateOutline();
            transform.Find("Outline").gameObject.SetActive(true);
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

    void PlayHoleAnimaton(Collision2D collision)
    {
        readyForPlaySESubject.OnNext(Unit.Default);
        Destroy(collision.gameObject);
    }
}
