/*
 * Fades a loading overlay in or out over 0.2 seconds while a spinner turns one full circle every 2
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingView : SingletonMonoBehaviour<LoadingView>
{
  static readonly float duration = 0.2f; 
  [SerializeField] RectTransform spinner = null;
  [SerializeField] CanvasGroup  canvasGroup = null;

  void Start()
  {
  }

  public void Show()
  {
    // Completing first runs any pending Hide callback now, so its deactivate and spinner kill
    // happen before this Show reactivates the overlay and restarts the spinner.
    canvasGroup.DOComplete();
    canvasGroup.alpha = 0.0f;
    canvasGroup.gameObject.SetActive(true);
    canvasGroup.DOFade(1f, duration);
    // Rotation loops forever; on Hide the spinner tween is killed once the fade ends.
    spinner.transform.DORotate(new Vector3(0, 0, 360), 2, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
  }

  public void Hide()
  {
    canvasGroup.DOComplete();
    canvasGroup.alpha = 1.0f;
    canvasGroup.DOFade(0f, duration).OnComplete(() =>
      {
      canvasGroup.gameObject.SetActive(false);
      spinner.DOKill();
      });
  }
}
