using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays looping idle animations on one monster image by tweening its pivot, anchored position and
/// scale. Each pattern is a chain of equal-length linear steps. In every step the pivot, position,
/// X scale and Y scale tweens are joined, so all four change together.
/// </summary>
public class MonsterMotion : MonoBehaviour
{
	/// <summary>
	/// Play only acts on these three values. Any other value cast to Type plays nothing.
	/// </summary>
	public enum Type
	{
		Pattern1,
		Pattern2,
		Pattern3,
	}

	/// <summary>
	/// This must be assigned in the inspector. Every pattern reads it both in OnStart and while
	/// building its tweens.
	/// </summary>
	[SerializeField]
	private RectTransform rect;

	/// <summary>
	/// Side length, in UI units, of the square that GetAnchorPos maps normalized coordinates onto.
	/// For example, 0.5 maps to 120.
	/// </summary>
	private static readonly float parentRectSize = 240f;

	/// <summary>
	/// Each call builds and starts a new infinite sequence on rect. The tweens from earlier calls
	/// are not stopped here.
	/// </summary>
	public void Play(Type type)
	{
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
	/// A 16-step loop of 0.1 s per step, so 1.6 s per cycle. The pivot stays centered while the
	/// image squashes wide and short, stretches tall and bobs. Y goes from 0.377 to 0.62 in
	/// normalized units.
	/// </summary>
	private void PlayPattern1()
	{
		Sequence sequence = DOTween.Sequence();
		// Snaps rect to the first pose when the sequence starts. This keeps the opening step from
		// tweening from whatever pose rect held before.
		Sequence sequence2 = sequence.OnStart(delegate
		{
			rect.pivot = GetPivod(new Vector2(0.5f, 0.5f));
			rect.anchoredPosition = GetAnchorPos(new Vector2(0.5f, 0.566f));
			rect.localScale = new Vector3(0.85f, 0.85f, 1f);
		});
		// The first step targets the same pose OnStart sets, so the cycle opens with a 0.1 s hold.
		sequence2.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence3 = sequence2;
		sequence3.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence4 = sequence3;
		sequence4.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence5 = sequence4;
		// Y scale drops as X scale rises (0.91 x 0.79, then 0.97 x 0.73), which gives a wider,
		// flatter squash.
		sequence5.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence6 = sequence5;
		sequence6.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence7 = sequence6;
		sequence7.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.595f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence8 = sequence7;
		sequence8.Join(rect.DOScaleX(0.91f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence9 = sequence8;
		sequence9.Join(rect.DOScaleY(0.79f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence10 = sequence9;
		sequence10.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence11 = sequence10;
		sequence11.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.62f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence12 = sequence11;
		sequence12.Join(rect.DOScaleX(0.97f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence13 = sequence12;
		sequence13.Join(rect.DOScaleY(0.73f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence14 = sequence13;
		sequence14.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence15 = sequence14;
		sequence15.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.588f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence16 = sequence15;
		sequence16.Join(rect.DOScaleX(0.9f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence17 = sequence16;
		sequence17.Join(rect.DOScaleY(0.8f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence18 = sequence17;
		sequence18.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence19 = sequence18;
		// Y 0.5 maps to 120 and is the only step where X scale (0.7) is below Y scale (1.0). This
		// is the tallest stretch.
		sequence19.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence20 = sequence19;
		sequence20.Join(rect.DOScaleX(0.7f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence21 = sequence20;
		sequence21.Join(rect.DOScaleY(1f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence22 = sequence21;
		sequence22.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence23 = sequence22;
		sequence23.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.403f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence24 = sequence23;
		sequence24.Join(rect.DOScaleX(0.78f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence25 = sequence24;
		sequence25.Join(rect.DOScaleY(0.93f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence26 = sequence25;
		sequence26.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence27 = sequence26;
		sequence27.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.377f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence28 = sequence27;
		sequence28.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence29 = sequence28;
		sequence29.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence30 = sequence29;
		sequence30.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence31 = sequence30;
		sequence31.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.393f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence32 = sequence31;
		sequence32.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence33 = sequence32;
		sequence33.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence34 = sequence33;
		sequence34.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence35 = sequence34;
		sequence35.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.442f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence36 = sequence35;
		sequence36.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence37 = sequence36;
		sequence37.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence38 = sequence37;
		sequence38.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence39 = sequence38;
		sequence39.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.52f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence40 = sequence39;
		sequence40.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence41 = sequence40;
		sequence41.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence42 = sequence41;
		sequence42.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence43 = sequence42;
		sequence43.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.599f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence44 = sequence43;
		sequence44.Join(rect.DOScaleX(0.93f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence45 = sequence44;
		sequence45.Join(rect.DOScaleY(0.78f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence46 = sequence45;
		sequence46.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence47 = sequence46;
		sequence47.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.614f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence48 = sequence47;
		sequence48.Join(rect.DOScaleX(0.95f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence49 = sequence48;
		sequence49.Join(rect.DOScaleY(0.75f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence50 = sequence49;
		sequence50.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence51 = sequence50;
		sequence51.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence52 = sequence51;
		sequence52.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence53 = sequence52;
		sequence53.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence54 = sequence53;
		sequence54.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence55 = sequence54;
		sequence55.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.547f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence56 = sequence55;
		sequence56.Join(rect.DOScaleX(0.8f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence57 = sequence56;
		sequence57.Join(rect.DOScaleY(0.9f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence58 = sequence57;
		sequence58.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence59 = sequence58;
		sequence59.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.56f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence60 = sequence59;
		sequence60.Join(rect.DOScaleX(0.83f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence61 = sequence60;
		sequence61.Join(rect.DOScaleY(0.87f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence62 = sequence61;
		// The last step returns to the OnStart pose (0.566, scale 0.85). Because of this, looping
		// does not jump between cycles. Keep these values equal if either end changes.
		sequence62.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence63 = sequence62;
		sequence63.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence64 = sequence63;
		sequence64.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence65 = sequence64;
		sequence65.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence66 = sequence65;
		// Passing -1 to SetLoops repeats the sequence without end.
		sequence66.Play().SetLoops(-1);
	}

	/// <summary>
	/// A 9-step loop of 0.1 s per step, so 0.9 s per cycle. It starts from the same pose as
	/// Pattern1.
	/// </summary>
	private void PlayPattern2()
	{
		Sequence sequence = DOTween.Sequence();
		Sequence sequence2 = sequence.OnStart(delegate
		{
			rect.pivot = GetPivod(new Vector2(0.5f, 0.5f));
			rect.anchoredPosition = GetAnchorPos(new Vector2(0.5f, 0.566f));
			rect.localScale = new Vector3(0.85f, 0.85f, 1f);
		});
		sequence2.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence3 = sequence2;
		sequence3.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence4 = sequence3;
		sequence4.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence5 = sequence4;
		sequence5.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence6 = sequence5;
		sequence6.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence7 = sequence6;
		sequence7.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.595f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence8 = sequence7;
		sequence8.Join(rect.DOScaleX(0.91f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence9 = sequence8;
		sequence9.Join(rect.DOScaleY(0.79f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence10 = sequence9;
		// Repeats the previous pose, so the squash at 0.595 holds for an extra 0.1 s.
		sequence10.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence11 = sequence10;
		sequence11.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.595f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence12 = sequence11;
		sequence12.Join(rect.DOScaleX(0.91f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence13 = sequence12;
		sequence13.Join(rect.DOScaleY(0.79f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence14 = sequence13;
		sequence14.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence15 = sequence14;
		sequence15.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.63f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence16 = sequence15;
		sequence16.Join(rect.DOScaleX(1f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence17 = sequence16;
		sequence17.Join(rect.DOScaleY(0.69f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence18 = sequence17;
		sequence18.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence19 = sequence18;
		sequence19.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.449f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence20 = sequence19;
		sequence20.Join(rect.DOScaleX(0.67f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence21 = sequence20;
		sequence21.Join(rect.DOScaleY(0.91f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence22 = sequence21;
		sequence22.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence23 = sequence22;
		sequence23.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.545f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence24 = sequence23;
		sequence24.Join(rect.DOScaleX(0.78f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence25 = sequence24;
		sequence25.Join(rect.DOScaleY(0.79f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence26 = sequence25;
		sequence26.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence27 = sequence26;
		sequence27.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.641f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence28 = sequence27;
		sequence28.Join(rect.DOScaleX(0.9f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence29 = sequence28;
		sequence29.Join(rect.DOScaleY(0.67f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence30 = sequence29;
		// The last two steps both sit at the start pose. The cycle therefore ends with a 0.2 s
		// hold that runs into the 0.1 s opening hold, for 0.3 s of stillness per loop.
		sequence30.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence31 = sequence30;
		sequence31.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence32 = sequence31;
		sequence32.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence33 = sequence32;
		sequence33.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence34 = sequence33;
		sequence34.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 0.5f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence35 = sequence34;
		sequence35.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.566f)), 0.1f).SetEase(Ease.Linear));
		Sequence sequence36 = sequence35;
		sequence36.Join(rect.DOScaleX(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence37 = sequence36;
		sequence37.Join(rect.DOScaleY(0.85f, 0.1f).SetEase(Ease.Linear));
		Sequence sequence38 = sequence37;
		sequence38.Play().SetLoops(-1);
	}

	/// <summary>
	/// A 16-step loop of 0.2 s per step, so 3.2 s per cycle. The flipped pivot (0.5, 1) becomes
	/// (0.5, 0), the bottom center. Scaling therefore grows and shrinks the image upward from its
	/// bottom edge.
	/// </summary>
	private void PlayPattern3()
	{
		// Shared step duration. Changing it rescales the whole cycle, at 16 steps times this
		// value.
		float num = 0.2f;
		Sequence sequence = DOTween.Sequence();
		Sequence sequence2 = sequence.OnStart(delegate
		{
			rect.pivot = GetPivod(new Vector2(0.5f, 1f));
			// Y 1.032 maps to (1 - 1.032) * 240 = -7.68, so the base sits slightly below the
			// anchor. X 0.487 maps to 116.88, which is left of center.
			rect.anchoredPosition = GetAnchorPos(new Vector2(0.487f, 1.032f));
			rect.localScale = new Vector3(0.93f, 0.88f, 1f);
		});
		// Unlike Pattern1 and Pattern2, the first step already moves, to (0.48, 1.049) with scale
		// 0.95 x 0.85. There is no opening hold.
		sequence2.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence3 = sequence2;
		sequence3.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.48f, 1.049f)), num).SetEase(Ease.Linear));
		Sequence sequence4 = sequence3;
		sequence4.Join(rect.DOScaleX(0.95f, num).SetEase(Ease.Linear));
		Sequence sequence5 = sequence4;
		sequence5.Join(rect.DOScaleY(0.85f, num).SetEase(Ease.Linear));
		Sequence sequence6 = sequence5;
		sequence6.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence7 = sequence6;
		sequence7.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.487f, 1.032f)), num).SetEase(Ease.Linear));
		Sequence sequence8 = sequence7;
		sequence8.Join(rect.DOScaleX(0.93f, num).SetEase(Ease.Linear));
		Sequence sequence9 = sequence8;
		sequence9.Join(rect.DOScaleY(0.88f, num).SetEase(Ease.Linear));
		Sequence sequence10 = sequence9;
		sequence10.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence11 = sequence10;
		sequence11.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.493f, 1.015f)), num).SetEase(Ease.Linear));
		Sequence sequence12 = sequence11;
		sequence12.Join(rect.DOScaleX(0.9f, num).SetEase(Ease.Linear));
		Sequence sequence13 = sequence12;
		sequence13.Join(rect.DOScaleY(0.9f, num).SetEase(Ease.Linear));
		Sequence sequence14 = sequence13;
		sequence14.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence15 = sequence14;
		sequence15.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.498f, 1.002f)), num).SetEase(Ease.Linear));
		Sequence sequence16 = sequence15;
		sequence16.Join(rect.DOScaleX(0.88f, num).SetEase(Ease.Linear));
		Sequence sequence17 = sequence16;
		sequence17.Join(rect.DOScaleY(0.93f, num).SetEase(Ease.Linear));
		Sequence sequence18 = sequence17;
		sequence18.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence19 = sequence18;
		// The midpoint of the sway: X 0.5 is centered, Y is highest at 0.996, and the image is
		// tallest at 0.85 x 0.95. The later steps mirror X across 0.5 to sway to the right.
		sequence19.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.996f)), num).SetEase(Ease.Linear));
		Sequence sequence20 = sequence19;
		sequence20.Join(rect.DOScaleX(0.85f, num).SetEase(Ease.Linear));
		Sequence sequence21 = sequence20;
		sequence21.Join(rect.DOScaleY(0.95f, num).SetEase(Ease.Linear));
		Sequence sequence22 = sequence21;
		sequence22.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence23 = sequence22;
		sequence23.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.502f, 1.002f)), num).SetEase(Ease.Linear));
		Sequence sequence24 = sequence23;
		sequence24.Join(rect.DOScaleX(0.86f, num).SetEase(Ease.Linear));
		Sequence sequence25 = sequence24;
		sequence25.Join(rect.DOScaleY(0.93f, num).SetEase(Ease.Linear));
		Sequence sequence26 = sequence25;
		sequence26.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence27 = sequence26;
		sequence27.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.507f, 1.015f)), num).SetEase(Ease.Linear));
		Sequence sequence28 = sequence27;
		sequence28.Join(rect.DOScaleX(0.89f, num).SetEase(Ease.Linear));
		Sequence sequence29 = sequence28;
		sequence29.Join(rect.DOScaleY(0.9f, num).SetEase(Ease.Linear));
		Sequence sequence30 = sequence29;
		sequence30.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence31 = sequence30;
		sequence31.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.513f, 1.032f)), num).SetEase(Ease.Linear));
		Sequence sequence32 = sequence31;
		sequence32.Join(rect.DOScaleX(0.92f, num).SetEase(Ease.Linear));
		Sequence sequence33 = sequence32;
		sequence33.Join(rect.DOScaleY(0.88f, num).SetEase(Ease.Linear));
		Sequence sequence34 = sequence33;
		sequence34.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence35 = sequence34;
		// The right-hand extreme, 0.52 and 1.049. It mirrors the left-hand extreme 0.48 of the
		// first step.
		sequence35.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.52f, 1.049f)), num).SetEase(Ease.Linear));
		Sequence sequence36 = sequence35;
		sequence36.Join(rect.DOScaleX(0.95f, num).SetEase(Ease.Linear));
		Sequence sequence37 = sequence36;
		sequence37.Join(rect.DOScaleY(0.85f, num).SetEase(Ease.Linear));
		Sequence sequence38 = sequence37;
		sequence38.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence39 = sequence38;
		sequence39.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.513f, 1.032f)), num).SetEase(Ease.Linear));
		Sequence sequence40 = sequence39;
		sequence40.Join(rect.DOScaleX(0.93f, num).SetEase(Ease.Linear));
		Sequence sequence41 = sequence40;
		sequence41.Join(rect.DOScaleY(0.88f, num).SetEase(Ease.Linear));
		Sequence sequence42 = sequence41;
		sequence42.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence43 = sequence42;
		sequence43.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.507f, 1.015f)), num).SetEase(Ease.Linear));
		Sequence sequence44 = sequence43;
		sequence44.Join(rect.DOScaleX(0.9f, num).SetEase(Ease.Linear));
		Sequence sequence45 = sequence44;
		sequence45.Join(rect.DOScaleY(0.9f, num).SetEase(Ease.Linear));
		Sequence sequence46 = sequence45;
		sequence46.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence47 = sequence46;
		sequence47.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.502f, 1.002f)), num).SetEase(Ease.Linear));
		Sequence sequence48 = sequence47;
		sequence48.Join(rect.DOScaleX(0.88f, num).SetEase(Ease.Linear));
		Sequence sequence49 = sequence48;
		sequence49.Join(rect.DOScaleY(0.93f, num).SetEase(Ease.Linear));
		Sequence sequence50 = sequence49;
		sequence50.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence51 = sequence50;
		sequence51.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.5f, 0.996f)), num).SetEase(Ease.Linear));
		Sequence sequence52 = sequence51;
		sequence52.Join(rect.DOScaleX(0.85f, num).SetEase(Ease.Linear));
		Sequence sequence53 = sequence52;
		sequence53.Join(rect.DOScaleY(0.95f, num).SetEase(Ease.Linear));
		Sequence sequence54 = sequence53;
		sequence54.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence55 = sequence54;
		sequence55.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.498f, 1.002f)), num).SetEase(Ease.Linear));
		Sequence sequence56 = sequence55;
		sequence56.Join(rect.DOScaleX(0.88f, num).SetEase(Ease.Linear));
		Sequence sequence57 = sequence56;
		sequence57.Join(rect.DOScaleY(0.93f, num).SetEase(Ease.Linear));
		Sequence sequence58 = sequence57;
		sequence58.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence59 = sequence58;
		sequence59.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.493f, 1.015f)), num).SetEase(Ease.Linear));
		Sequence sequence60 = sequence59;
		sequence60.Join(rect.DOScaleX(0.9f, num).SetEase(Ease.Linear));
		Sequence sequence61 = sequence60;
		sequence61.Join(rect.DOScaleY(0.9f, num).SetEase(Ease.Linear));
		Sequence sequence62 = sequence61;
		sequence62.Append(rect.DOPivot(GetPivod(new Vector2(0.5f, 1f)), num).SetEase(Ease.Linear));
		Sequence sequence63 = sequence62;
		// The last step ends at the OnStart pose (0.487, 1.032, scale 0.93 x 0.88), so each loop
		// joins the next without a jump.
		sequence63.Join(rect.DOAnchorPos(GetAnchorPos(new Vector2(0.487f, 1.032f)), num).SetEase(Ease.Linear));
		Sequence sequence64 = sequence63;
		sequence64.Join(rect.DOScaleX(0.93f, num).SetEase(Ease.Linear));
		Sequence sequence65 = sequence64;
		sequence65.Join(rect.DOScaleY(0.88f, num).SetEase(Ease.Linear));
		Sequence sequence66 = sequence65;
		sequence66.Play().SetLoops(-1);
	}

	/// <summary>
	/// Turns a normalized point with y measured downward into an anchored position with y measured
	/// upward, scaled by parentRectSize. For example, (0.5, 0.566) becomes (120, 0.434 * 240) =
	/// (120, 104.16). A y above 1 gives a negative result.
	/// </summary>
	private Vector2 GetAnchorPos(Vector2 anchoredPos)
	{
		return new Vector2(anchoredPos.x, 1f - anchoredPos.y) * parentRectSize;
	}

	/// <summary>
	/// Flips only y, so pivots use the same downward-y convention as GetAnchorPos. For example,
	/// (0.5, 1) becomes (0.5, 0), and (0.5, 0.5) is unchanged.
	/// </summary>
	private Vector2 GetPivod(Vector2 anchor)
	{
		return new Vector2(anchor.x, 1f - anchor.y);
	}
}
