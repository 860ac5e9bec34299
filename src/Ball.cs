/*
 * Aims and fires a 2D ball toward the pointer. While IsReadyToShoot is true, each frame lays ten
 * guide dots along the vector from origin to the pointer, measured from the ball's own position.
 * Shoot either destroys the ball when CanShoot fails, or applies one impulse, starts the
 * BallTrajectoryFactory trail and publishes the normalized direction on OnBallShoot. Any collision
 * clears the guide dots. A collision while the ball is still unshot also deactivates it, which
 * makes CanShoot false.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using System.Collections.Generic;
using UniRx.Triggers;

public class Ball : MonoBehaviour
{
    [SerializeField]
    GameObject directionDotPrefab = default;
    [SerializeField]
    BallTrajectoryFactory ballTrajectoryFactory = default;
    [SerializeField]
    Rigidbody2D rigidbody2d = default;
    [SerializeField]
    Sprite whiteSprite = default;
    [SerializeField]
    Sprite blackSprite = default;

    const float speed = 300.0f;
    const int directionGuideDotNum = 10;

    readonly Subject<Vector2> ballShootSubject = new Subject<Vector2>();
    Vector2 origin = Vector2.zero;
    Color dotColor;
    readonly List<GameObject> dirDots = new List<GameObject>();

    public IObservable<Vector2> OnBallShoot { get { return ballShootSubject; } }
    public bool IsReadyToShoot { get; set; }
    public bool CanShoot { get { return IsReadyToShoot && !ShouldCancelToShoot() && gameObject.activeSelf;  } }

    public void SetOrigin(Vector2 origin)
    {
        this.origin = origin;
    }

    public void SetTheme(UISettings.ColorTheme theme)
    {
        dotColor = UISettings.InGameBallDotColor(theme);
        ballTrajectoryFactory.DotColor = dotColor;
        // Dots created later in Start read dotColor, so the theme applies whether this runs before
        // or after Start.
        dirDots.ToList().ForEach(dot => dot.GetComponent<SpriteRenderer>().color = dotColor);
        GetComponent<SpriteRenderer>().sprite = theme == UISettings.ColorTheme.Dark ? blackSprite : whiteSprite;
    }

    void Start()
    {
        IsReadyToShoot = true;

        for (int i = 0; i < directionGuideDotNum; i++)
        {
            var dir = this.InstantiateInMyScene(directionDotPrefab);
            dir.GetComponent<SpriteRenderer>().color = dotColor;
            dir.SetActive(false);
            dirDots.Add(dir);
        }

        // Once Shoot clears IsReadyToShoot, this stops updating the guide, so the dots stay where
        // the final aim left them.
        this.UpdateAsObservable()
            .Where(_ => IsReadyToShoot)
            .Subscribe(_ =>
            {
                PlaceDirectionalGuide();
            });

        // Only the first OuterLane trigger reaches ExcuteJudging; further triggers during the next
        // frame are dropped.
        this.OnTriggerEnter2DAsObservable()
            .Where(collider => collider.gameObject.GetComponent<OuterLane>())
            .Select(collider => collider.gameObject.GetComponent<OuterLane>())
            .ThrottleFirstFrame(1)
            .Subscribe(outerLane =>
            {
                outerLane.ExcuteJudging(this);
            });

        this.OnCollisionEnter2DAsObservable()
            .ThrottleFirstFrame(1)
            .Subscribe(_ =>
            {
                RemoveAllDirectionGuideDots();
            });

        // A touch before the shot hides the ball; CanShoot then reads false, and the next Shoot
        // call destroys the ball instead of firing it.
        this.OnCollisionEnter2DAsObservable()
            .Where(_ => IsReadyToShoot)
            .ThrottleFirstFrame(1)
            .Subscribe(_ =>
            {
                gameObject.SetActive(false);
            });
    }

    void OnDestroy()
    {
        RemoveAllDirectionGuideDots();
    }

    public void Shoot()
    {
        if (!CanShoot)
        {
            Destroy(gameObject);
            return;
        }

        IsReadyToShoot = false;
        // This gives the guide a last refresh, because the Update subscription no longer runs
        // after the line above.
        PlaceDirectionalGuide();
        rigidbody2d.AddForce(CalcShootVector().normalized * speed, ForceMode2D.Impulse);
        SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(SoundPlayer.AudioType.SEBall);
        ballTrajectoryFactory.StartToEmitDot();
        ballShootSubject.OnNext(CalcShootVector().normalized);
    }

    bool ShouldCancelToShoot()
    {
        float cancelDistance = 10.0f;
        return CalcShootVector().magnitude <= cancelDistance;
    }

    Vector2 CalcShootVector()
    {
        Vector2 clickPos = PointerUtil.GetMousePositionOnWordPoint(0f);
        return ReviseDirection(clickPos - origin);
    }

    /// <summary>
    /// Snaps a vector that lies within 5 degrees of an axis onto that axis and keeps its length.
    /// For example, (100, 5) is about 2.9 degrees from right, so it becomes about (100.12, 0). A
    /// vector farther than that from every axis comes back unchanged.
    /// </summary>
    Vector2 ReviseDirection(Vector2 direction)
    {
        var directions = new Vector2[] { Vector2.up, Vector2.right, Vector2.down, Vector2.left };
        float reviseAngle = 5.0f;

        foreach (Vector2 dir in directions)
        {
            if (Vector2.Angle(direction, dir) < reviseAngle){
                return dir * direction.magnitude;
            }
        }

        return direction;
    }

    void PlaceDirectionalGuide()
    {
        Vector3 createdDir = CalcShootVector();
        // Dot i sits at fraction i/count of the shoot vector from the ball. With a vector of (100,
        // 0) and 10 dots, dot 1 is 10 units right and dot 10 is 100 units right. Entries destroyed
        // by DirectionDot or RemoveAllDirectionGuideDots compare equal to null and are skipped.
        for (int i = 1; i <= dirDots.Count; i++)
        {
            var dot = dirDots[i - 1];
            if (dot != null)
            {
                dirDots[i - 1].SetActive(true);
                dirDots[i - 1].transform.position = transform.position + createdDir * ((float)i / dirDots.Count);
            }
        }
    }

    void RemoveAllDirectionGuideDots() {
        dirDots.ForEach(dot => { if (dot != null) { Destroy(dot); } });
    }
}
