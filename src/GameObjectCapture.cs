using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renders one object alone to a texture: for the moment of the capture its hierarchy is moved to
/// the CaptureTarget layer, the only layer this object's camera sees.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GameObjectCapture : MonoBehaviour
{
    Camera captureCamera;

    void Awake()
    {
        captureCamera = GetComponent<Camera>();
        // It renders only when asked, never with the frame.
        captureCamera.enabled = false;
    }

    /// <summary>
    /// With transparent set, everything around the target is left with alpha 0.
    /// </summary>
    public Texture2D Capture(GameObject target, bool transparent)
    {
        var originalLayers = new Dictionary<GameObject, int>();
        MoveToCaptureLayer(target.transform, originalLayers);

        var renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        var backgroundColor = captureCamera.backgroundColor;
        captureCamera.cullingMask = LayerDefine.Mask_CaptureTarget;
        captureCamera.clearFlags = CameraClearFlags.SolidColor;
        if (transparent)
        {
            captureCamera.backgroundColor = Color.clear;
        }
        captureCamera.targetTexture = renderTexture;
        captureCamera.Render();

        var activeTexture = RenderTexture.active;
        RenderTexture.active = renderTexture;
        var texture = new Texture2D(renderTexture.width, renderTexture.height, transparent ? TextureFormat.ARGB32 : TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture.Apply();
        RenderTexture.active = activeTexture;

        captureCamera.targetTexture = null;
        captureCamera.backgroundColor = backgroundColor;
        Destroy(renderTexture);
        foreach (var pair in originalLayers)
        {
            pair.Key.layer = pair.Value;
        }
        return texture;
    }

    void MoveToCaptureLayer(Transform target, Dictionary<GameObject, int> originalLayers)
    {
        originalLayers[target.gameObject] = target.gameObject.layer;
        target.gameObject.layer = LayerDefine.CaptureTarget;
        foreach (Transform child in target)
        {
            MoveToCaptureLayer(child, originalLayers);
        }
    }
}
