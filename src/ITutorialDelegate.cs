/*
 * Declares one stream of bool values, as System's IObservable, for implementers to expose.
 */
using System;

public interface ITutorialDelegate
{
    IObservable<bool> OnSwitchTutorialVisibility { get; }
}
