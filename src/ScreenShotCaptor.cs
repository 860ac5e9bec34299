/*
 * Saves a screenshot and waits for the file to appear before calling back.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public static class ScreenshotCaptor {
    public static IEnumerator Capture(string imageName = "image.png", System.Action callback = null) {
        string imagePath = Path.Combine(Application.persistentDataPath, imageName);
        File.Delete(imagePath);
        Application.CaptureScreenshot(imageName);

        float latency = 0;
        float latencyLimit = 2;

        // Checks once per frame for up to 2 seconds of frame time, about 120 frames at 60 fps. The
        // old file was deleted first, so a stale copy cannot end the wait early. The callback runs
        // even on timeout.
        while (latency < latencyLimit) {
            if (File.Exists(imagePath)) {
                break;
            }

            latency += Time.deltaTime;

            yield return null;
        }

        if (latency >= latencyLimit) {
            Debug.LogWarning("待機時間が上限に達しました！正常にスクリーンショットが保存できていません！");
        }

        if (callback != null) {
            callback();
        }
    }
}
