// Stand-in for DOTween's shortcut extension methods (DOMove, DOScale, DORotate, DOFade, DOAnchorPos,
// DOPivot, DOComplete...): each builds a tweener on the called object, which is the tween's target.
// Single-axis shortcuts change only their axis and leave the others as they are at each step.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener Float(object target, Func<float> get, Action<float> set, float endValue, float duration)
		{
			return DOTween.Make(target, get, set, endValue, duration, DOTween.Lerp);
		}

		// Transform

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.x, v => { Vector3 s = target.localScale; s.x = v; target.localScale = s; }, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);
		}

		// Fast turns the world rotation to the given angles by the shortest way on each axis; the Add
		// modes turn by the given angles around the world axes or the object's own axes.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Quaternion start = Quaternion.identity;
			Vector3 startAngles = Vector3.zero, delta = Vector3.zero;
			Action capture = () =>
			{
				start = target.rotation;
				startAngles = start.eulerAngles;
				delta = new Vector3(Shortest(startAngles.x, endValue.x), Shortest(startAngles.y, endValue.y), Shortest(startAngles.z, endValue.z));
			};
			Action<float> apply = p =>
			{
				if (mode == RotateMode.WorldAxisAdd) target.rotation = Quaternion.Euler(endValue * p) * start;
				else if (mode == RotateMode.LocalAxisAdd) target.rotation = start * Quaternion.Euler(endValue * p);
				else target.rotation = Quaternion.Euler(startAngles + delta * p);
			};
			return DOTween.Launch(new Tweener(target, duration, capture, apply));
		}

		static float Shortest(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			if (d < -180f) d += 360f;
			return d;
		}

		// RectTransform

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return DOTween.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return Float(target, () => target.anchoredPosition.y, v => { Vector2 a = target.anchoredPosition; a.y = v; target.anchoredPosition = a; }, endValue, duration);
		}

		public static Tweener DOPivot(this RectTransform target, Vector2 endValue, float duration)
		{
			return DOTween.Make(target, () => target.pivot, v => target.pivot = v, endValue, duration, DOTween.Lerp);
		}

		// Fades: the alpha of a colour or a canvas group

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Float(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Float(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			return Float(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Float(target, () => target.alpha, v => target.alpha = v, endValue, duration);
		}

		// Completes every playing tween whose target is this component; returns how many.
		public static int DOComplete(this Component target)
		{
			return DOTween.EndTarget(target, false);
		}

		// Kills every playing tween whose target is this component; returns how many.
		public static int DOKill(this Component target)
		{
			return DOTween.EndTarget(target, true);
		}
	}
}
