/*
 * A yes/no dialog that destroys itself on either button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class HintRecordDialog : MonoBehaviour {

    [SerializeField]
    Button yesButton = null;

    [SerializeField]
    Button noButton = null;

    // -------------------- Privates --------------------
    protected Subject<Unit> yesClickSubjcect = new Subject<Unit>();

    // -------------------- Publics --------------------
    public IObservable<Unit> OnClickYes { get { return yesClickSubjcect; } }

    void Start() {
        yesButton.OnClickAsObservable().Subscribe(_ => {
            // Yes emits once and completes the stream before destroying the dialog; No destroys it
            // without emitting or completing, so subscribers to OnClickYes hear nothing.
            yesClickSubjcect.OnNext(Unit.Default);
            yesClickSubjcect.OnCompleted();
            Destroy(gameObject);
        }).AddTo(gameObject);

        noButton.OnClickAsObservable().Subscribe(_ => { Destroy(gameObject); }).AddTo(gameObject);
    }
}
