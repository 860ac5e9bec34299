/*
 * A terms agreement dialog that reports a single agreement, made only while the checkbox is on,
 * and then ends its stream. Viewing the terms opens a web view canvas with the footer banner
 * hidden, and the banner shows again when the back button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class TermDialog : MonoBehaviour
{
  [SerializeField] Button showTermsButton = null;
  [SerializeField] Text showTermsButtonText = null;
  [SerializeField] Button agreeTermsButton = null;
  [SerializeField] Toggle checkBox = null;
  [SerializeField] GameObject webViewCanvasPrefab = null;

  Subject<Unit> agreeTermsSubject = new Subject<Unit>();
  public IObservable<Unit> OnAgreeTerms
  {
    get
    {
      return agreeTermsSubject;
    }
  }

  void Start()
  {
    showTermsButton.OnClickAsObservable().Subscribe(_ => ShowTerms()).AddTo(gameObject);

    // The Where check is a second gate besides interactable, so an unchecked box never emits an
    // agreement.
    agreeTermsButton.
        OnClickAsObservable().
        Where(_ => checkBox.isOn).
        Subscribe(_ => AgreeTerm()).
        AddTo(gameObject);

    // UniRx emits the toggle's current value on subscribe, so the button state matches the
    // checkbox from the start.
    checkBox.OnValueChangedAsObservable().Subscribe(isChecked => UpdateButtonActive(isChecked));
  }

  void AgreeTerm()
  {
    agreeTermsSubject.OnNext(Unit.Default);
    agreeTermsSubject.OnCompleted();
  }

  void UpdateButtonActive(bool isActive)
  {
    agreeTermsButton.interactable = isActive;
    // Unchecking dims both the agree button and the show-terms text to 30 percent alpha.
    float alpha = isActive ? 1f : 0.3f;
    agreeTermsButton.image.color = agreeTermsButton.image.color.ChangeAlpha(alpha);
    showTermsButtonText.color = showTermsButtonText.color.ChangeAlpha(alpha);
  }

  void ShowTerms()
  {
    var webViewCanvas = this.InstantiateInMyScene(webViewCanvasPrefab).GetComponent<WebViewCanvas>();
    SingletonMonoBehaviour<BannerAdLoader>.Instance.HideFooterBanner();
    webViewCanvas.Show("terms.html", "利用規約");
    webViewCanvas.OnbackButtonClicked.Subscribe(_ =>
      {
        SingletonMonoBehaviour<BannerAdLoader>.Instance.ShowFooterBanner();
      })
    .AddTo(gameObject);
  }
}
