/*
 * Drives looping motions on one UI RectTransform using DOTween sequences, with X and Y scale
 * moving in opposite directions. A caller picks a motion with Play, which builds one of three
 * keyframe sequences. Each keyframe tweens pivot, anchored position and X/Y scale together over a
 * fixed step time with linear easing. Keyframe coordinates are written as fractions whose y grows
 * downward; GetAnchorPos and GetPivod convert them into Unity units before any tween sees them.
 * Each sequence snaps the rect to a start pose and ends on that same pose, so endless looping
 * shows no jump.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component animates only the one RectTransform assigned in the Inspector; every pattern reads
/// and tweens that field.
/// </summary>
public class MonsterMotion : MonoBehaviour
{
	/// <summary>
	/// Selects the keyframe table Play uses; a value outside these three makes Play do nothing.
	/// </summary>
	public enum Type
	{
		Pattern1,
		Pattern2,
		Pattern3,
	}

	/// <summary>
	/// Target of all tweens and OnStart snaps. It must be set before Play is called, since every
	/// pattern reads it while building its tweens.
	/// </summary>
	[SerializeField]
	private RectTransform rect;

	/// <summary>
	/// Side length, in anchored-position units, of the square that fractional keyframe positions
	/// are mapped onto. GetAnchorPos multiplies both axes by it, so 0.5 becomes 120.
	/// </summary>
	private static readonly float parentRectSize = 240f;

	/// <summary>
	/// Builds and starts the chosen pattern's sequence, then returns at once. The sequence is not
	/// stored on this component, and each call builds a fresh looping sequence on the same rect.
	/// </summary>
	public void Play(Type type)
	{
		// The three checks are independent, but a value can match only one, so at most one pattern
		// starts per call.
		if (type == Type.Pattern1)
		{
			PlayPattern1();
		}

		if (type == Type.Pattern2)
		{
			PlayPattern2();
		}

		if (type == Type.Pattern3)
		{
			PlayPattern3();
		}
	}

	/// <summary>
	/// Sixteen keyframes of 0.1 seconds each make one loop last 1.6 seconds. The pivot stays
	/// centered while the vertical position and both scales change: the frame scaled 0.97 by 0.73
	/// sits high at 0.62, and two frames later the 0.7 by 1 frame sits at 0.5.
	/// </summary>
	private void PlayPattern1()
	{
		// Append starts a new keyframe after the previous one finishes, and each following Join
		// runs alongside it. Each group of four calls therefore forms one 0.1-second keyframe.
		Sequence sequence = DOTween.Sequence();
		// Snaps the rect to the start pose when the sequence first starts playing, so the first
		// keyframe tweens from a known state rather than whatever the rect held before.
		sequence.OnStart(delegate
		{
			rect.pivot = GetPivod(new Vector2(0.5f, 0.5f));
			rect.anchoredPosition = GetAnchorPos(new Vector2(0.5f, 0.566f));
			rect.localScale = new Vector3(0.85f, 0.85f, 1f);
		});
		// This first keyframe repeats the OnStart pose, so the opening 0.1 seconds hold still.
		// Every pivot tween here targets the same center value, so it only keeps the pivot fixed.
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		// The 0.595 position becomes (120, 97.2): larger fractional y gives a smaller anchored y
		// than the starting 104.16.
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.595f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.91f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.79f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.62f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.97f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.73f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.588f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.9f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.8f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.7f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(1f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.403f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.78f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.93f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.377f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.393f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.442f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.52f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.599f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.93f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.78f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.614f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.95f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.75f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.547f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.8f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.9f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.56f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.83f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.87f, 0.1f).SetEase(Ease.Linear));
		// This final keyframe equals the OnStart pose (0.566, scaled 0.85 by 0.85), so each loop
		// ends where the next one begins.
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		// SetLoops(-1) repeats the sequence without end, and each loop restarts from the first
		// keyframe.
		sequence.Play().SetLoops(-1);
	}

	/// <summary>
	/// Nine keyframes at 0.1 seconds give a 0.9-second loop, using the same center pivot and start
	/// pose as pattern 1.
	/// </summary>
	private void PlayPattern2()
	{
		Sequence sequence = DOTween.Sequence();
		sequence.OnStart(delegate
		{
			rect.pivot = GetPivod(new Vector2(0.5f, 0.5f));
			rect.anchoredPosition = GetAnchorPos(new Vector2(0.5f, 0.566f));
			rect.localScale = new Vector3(0.85f, 0.85f, 1f);
		});
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.595f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.91f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.79f, 0.1f).SetEase(Ease.Linear));
		// Repeats the previous keyframe exactly, so the rect holds the 0.91 by 0.79 pose for an
		// extra 0.1 seconds.
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.595f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.91f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.79f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.63f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(1f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.69f, 0.1f).SetEase(Ease.Linear));
		// The drop to 0.449 becomes anchored y (1 - 0.449) * 240 = 132.24. At the same time the
		// scale flips to narrow and tall at 0.67 by 0.91.
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.449f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.67f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.91f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.545f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.78f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.79f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.641f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.9f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.67f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		// This keyframe and the first one both match the start pose, so the rect rests for 0.2
		// seconds across each loop boundary.
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		// Loops without end, like pattern 1.
		sequence.Play().SetLoops(-1);
	}

	/// <summary>
	/// Uses a bottom pivot and sixteen keyframes of 0.2 seconds, so one loop lasts 3.2 seconds. The
	/// horizontal fraction walks from 0.48 to 0.52 and back while vertical position and scales
	/// trade off, giving a side-to-side sway.
	/// </summary>
	private void PlayPattern3()
	{
		// Every tween in this pattern shares this value. Changing it rescales the loop length,
		// which is sixteen times this value.
		float stepDuration = 0.2f;
		Sequence sequence = DOTween.Sequence();
		sequence.OnStart(delegate
		{
			// GetPivod flips (0.5, 1) to (0.5, 0), the bottom-center pivot in Unity, so scale
			// changes grow and shrink the rect from its bottom edge.
			rect.pivot = GetPivod(new Vector2(0.5f, 1f));
			// A fractional y above 1 yields a negative anchored y: 1.032 gives (1 - 1.032) * 240 =
			// -7.68, and x 0.487 gives 116.88.
			rect.anchoredPosition = GetAnchorPos(new Vector2(0.487f, 1.032f));
			rect.localScale = new Vector3(0.93f, 0.88f, 1f);
		});
		// Unlike patterns 1 and 2, this first keyframe already moves away from the start pose,
		// toward the leftmost point at x 0.48.
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.48f, 1.049f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.95f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.487f, 1.032f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.93f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.88f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.493f, 1.015f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.9f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.9f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.498f, 1.002f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.88f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.93f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		// Midpoint of the sway: centered at x 0.5, at the lowest fractional y of 0.996, with the
		// narrowest, tallest scale of 0.85 by 0.95. The path from here to 0.52 mirrors the path
		// back.
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.996f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.95f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.502f, 1.002f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.86f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.93f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.507f, 1.015f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.89f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.9f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.513f, 1.032f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.92f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.88f, stepDuration).SetEase(Ease.Linear));
		// The rightmost point at x 0.52 mirrors the leftmost 0.48 of the first keyframe, with the
		// same 0.95 by 0.85 scale.
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.52f, 1.049f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.95f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.85f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.513f, 1.032f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.93f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.88f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.507f, 1.015f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.9f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.9f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.502f, 1.002f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.88f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.93f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.996f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.85f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.95f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.498f, 1.002f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.88f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.93f, stepDuration).SetEase(Ease.Linear));
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.493f, 1.015f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.9f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.9f, stepDuration).SetEase(Ease.Linear));
		// Ends on the OnStart pose, so each repeat begins without a jump.
		sequence.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.487f, 1.032f)), stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleX(0.93f, stepDuration).SetEase(Ease.Linear));
		sequence.Join(rect.DOScaleY(0.88f, stepDuration).SetEase(Ease.Linear));
		sequence.Play().SetLoops(-1);
	}

	/// <summary>
	/// Converts a fractional position into anchored-position units. X is scaled directly, and y is
	/// flipped before scaling, so a larger input y gives a smaller output y; for (0.5, 0.566) the
	/// result is (120, 104.16).
	/// </summary>
	private Vector2 GetAnchorPos(Vector2 anchoredPos)
	{
		return new Vector2(anchoredPos.x, 1f - anchoredPos.y) * parentRectSize;
	}

	/// <summary>
	/// Flips only the y component, so pivots can be written with the same downward y as positions.
	/// X passes through unchanged, and no scaling is applied because pivots are already normalized.
	/// </summary>
	private Vector2 GetPivod(Vector2 anchor)
	{
		return new Vector2(anchor.x, 1f - anchor.y);
	}
}
