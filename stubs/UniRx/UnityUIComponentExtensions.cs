// Stand-in for UniRx's UnityUIComponentExtensions: streams over the UnityEvents of UI controls.
// A subscription adds a listener and disposing it removes the listener again.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
	public static class UnityUIComponentExtensions
	{
		public static IObservable<Unit> OnClickAsObservable(this Button button)
		{
			return Observable.Create<Unit>(o =>
			{
				UnityAction listener = () => o.OnNext(Unit.Default);
				button.onClick.AddListener(listener);
				return Disposable.Create(() => button.onClick.RemoveListener(listener));
			});
		}

		// Starts with the current isOn, then every change.
		public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
		{
			return Observable.Create<bool>(o =>
			{
				o.OnNext(toggle.isOn);
				UnityAction<bool> listener = o.OnNext;
				toggle.onValueChanged.AddListener(listener);
				return Disposable.Create(() => toggle.onValueChanged.RemoveListener(listener));
			});
		}

		// Starts with the current text, then every change.
		public static IObservable<string> OnValueChangedAsObservable(this InputField inputField)
		{
			return Observable.Create<string>(o =>
			{
				o.OnNext(inputField.text);
				UnityAction<string> listener = o.OnNext;
				inputField.onValueChanged.AddListener(listener);
				return Disposable.Create(() => inputField.onValueChanged.RemoveListener(listener));
			});
		}
	}
}
