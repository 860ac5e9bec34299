/*
 * Leaves a fading dotted trail behind the ball once Ball.Shoot calls StartToEmitDot. Each frame
 * fills the gap since the last dot with dots spaced 3 units apart. Each ball collision also drops
 * a dot at the ball's exact position, so the trail marks the bounce point. A dot starts fading
 * after 0.3 seconds, reaches zero alpha 0.4 seconds later, and is then destroyed.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System.Linq;
using DG.Tweening;

public class BallTrajectoryFactory : MonoBehaviour
{
    [SerializeField]
    GameObject ballTrajectoryDotPrefab = default;
    [SerializeField]
    Ball ball = default;

    static readonly float dotInterval = 3.0f;
    static readonly float checkTimeInterval = 0.05f;
    Vector2 lastPlacePoint;
    bool isEmitting;

    public Color DotColor { get; set; }

    void Start()
    {
        ball.OnCollisionEnter2DAsObservable()
            .Where(c => isEmitting)
            .Subscribe(_ =>
            {
                MakeTrajectoryDotByLastPosToThisPos(isBound: true);
            });

        this.UpdateAsObservable()
            .Where(_ => isEmitting)
            .Subscribe(_ =>
            {
                MakeTrajectoryDotByLastPosToThisPos(isBound: false);
            });
    }

    public void StartToEmitDot()
    {
        isEmitting = true;
        // The first dot lands one interval from the point where the ball was when shooting began.
        lastPlacePoint = ball.transform.position;
    }

    void MakeTrajectoryDotByLastPosToThisPos(bool isBound)
    {
        // Direction and the loop bound are fixed on entry, and any remainder under 3 units carries
        // over to the next call. For example, 7.5 units gives dots at 3 and 6 and leaves 1.5 for
        // the next frame.
        Vector2 dir = (ball.transform.position - ((Vector3)lastPlacePoint)).normalized;
        float distance = (ball.transform.position - ((Vector3)lastPlacePoint)).magnitude;

        // One dot per 3 units covered; after 7 units, 2 dots. Each goes one interval along the path
        // from the last dot, and MakeDot moves lastPlacePoint.
        for (int i = 1; dotInterval * i <= distance; i++)
        {
            MakeDot(lastPlacePoint + dir * dotInterval);
        }

        if (isBound)
        {
            MakeDot(ball.transform.position);
        }
    }

    void MakeDot(Vector2 position)
    {
        var dot = this.InstantiateInMyScene(ballTrajectoryDotPrefab);
        dot.GetComponent<SpriteRenderer>().color = DotColor;
        dot.transform.position = position;
        dot.GetComponent<SpriteRenderer>()
            .DOFade(0, 0.40f)
            .SetDelay(0.3f)
            .OnComplete(() => Destroy(dot));
        lastPlacePoint = dot.transform.position;
    }
}
