/*
 * A dialog that reports one bonus claim from its button and, when closed, fades out over 0.3
 * seconds before destroying itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class LoginBonusDialog : MonoBehaviour
{
  [SerializeField] CanvasGroup canvasGroup = null;
  [SerializeField] Button recieveButton = null;
  Subject<Unit> bonusRecieveSubject = new Subject<Unit>();
  public IObservable<Unit> OnRecieveBonus
  {
    get
    {
      return bonusRecieveSubject;
    }
  }

  void Start()
  {
    recieveButton.OnClickAsObservable().Subscribe(_ => ReviecveTicket()).AddTo(gameObject);
  }

  public void Close()
  {
    canvasGroup.DOFade(0f, 0.3f).OnComplete(() => Destroy(gameObject));
  }

  void ReviecveTicket()
  {
    bonusRecieveSubject.OnNext(Unit.Default);
    // Because the stream completes after the first value, later clicks reach no subscriber.
    bonusRecieveSubject.OnCompleted();
  }
}
