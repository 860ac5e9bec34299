/*
 * Slides a sweep image across the screen in the given direction and color, reporting its x
 * position as it moves and completing when the slide ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class Sweeper : MonoBehaviour
{
  public enum Direction
  {
    toLeft, toRight
  }

  public enum Color
  {
    light, dark
  }

  [SerializeField] RawImage rawImage = null;
  [SerializeField] RectTransform rectTransform = null;
  [SerializeField] float duration = 0.5f;

  public IObservable<float> PlayAnimation(Direction direction, Color color)
  {
    // Nothing loads or moves until something subscribes. For example, position.x 0 and
    // UISettings.width 1080 give halfWidth 540: toLeft moves from 540 to -540, and toRight moves
    // from -540 to 540 with the image flipped 180 degrees about y.
    return Observable.Create<float>(observer =>
    {
      bool toRight = (direction == Direction.toRight);
      rawImage.texture = Resources.Load("Textures/SweepEffect/sweeper_" + color.ToString()) as Texture2D;
      rectTransform.localRotation = Quaternion.Euler(0f, toRight ? 180 : 0, 0f);
      float halfWidth = (rectTransform.position.x + UISettings.width) * 0.5f;
      float fromX = toRight ? halfWidth * (-1f) : halfWidth * (+1f);
      float toX = fromX * (-1f);
      rectTransform.position = new Vector3(fromX, rectTransform.position.y, rectTransform.position.z);

      Tween animation = DOTween.
          To(() => rectTransform.position, value => rectTransform.position = value,
             new Vector3(toX, rectTransform.position.y, rectTransform.position.z), duration).
          OnUpdate(() => observer.OnNext(rectTransform.position.x)).
          OnComplete(() => observer.OnCompleted());

      // Disposing completes the tween, which snaps the image to its end point and signals
      // completion.
      return Disposable.Create(() => animation.Complete());
    });
  }
}
