using System;
using UnityEngine;
using UniRx;

/// <summary>
/// Letterboxes the camera to the design aspect of UISettings, with bars at the sides on screens
/// relatively wider than it and at the top and bottom otherwise; AdArrangementUtil mirrors this
/// fitting.
/// </summary>
[RequireComponent(typeof(Camera))]
public class AspectFitableCamera : MonoBehaviour
{
    Camera fittedCamera;
    ReactiveProperty<Rect> cameraRect = new ReactiveProperty<Rect>();

    /// <summary>
    /// Gives the current rect on subscribing, then each change, e.g. when the screen turns.
    /// </summary>
    public IObservable<Rect> OnCameraRectChanged
    {
        get { return cameraRect; }
    }

    void Awake()
    {
        fittedCamera = GetComponent<Camera>();
        FitCameraRect();
    }

    void Update()
    {
        FitCameraRect();
    }

    void FitCameraRect()
    {
        float expectedAspectRate = UISettings.height / UISettings.width;
        float currentAspectRate = (float)Screen.height / (float)Screen.width;
        Rect rect;
        if (expectedAspectRate > currentAspectRate)
        {
            float rate = currentAspectRate / expectedAspectRate;
            rect = new Rect((1f - rate) * 0.5f, 0f, rate, 1f);
        }
        else
        {
            float rate = expectedAspectRate / currentAspectRate;
            rect = new Rect(0f, (1f - rate) * 0.5f, 1f, rate);
        }
        fittedCamera.rect = rect;
        cameraRect.Value = rect;
    }
}
