/*
 * A guide dot that destroys itself when a moving ball overlaps it, clearing the guide behind the
 * shot.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class DirectionDot : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.GetComponent<Ball>())
        {
            if (other.GetComponent<Rigidbody2D>().velocity.magnitude > 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
