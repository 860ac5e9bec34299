/*
 * Works out how far to lift content so it clears a 50 dp footer ad banner. It rebuilds the
 * letterboxed camera viewport from the screen and the UI design aspect, converts the banner to
 * pixels, and rescales the requested lift by the part of the banner that overlaps the viewport.
 */
using UnityEngine;

public class AdArrangementUtil
{
    static readonly float footerBannerHeight = 50; // in dp
    static readonly float expectedAspectRate = UISettings.height / UISettings.width;

    public static float GetTrueLiftValue(float expectedLiftValue)
    {
        Rect currentCamRect = CalcCurrentCameraRect();
        float footerBannerHeightInPx = footerBannerHeight * GetScaleFactor();
        // Bottom letterbox pixels already absorb part of the banner; a 100 px banner above a 50 px
        // band leaves 50 px.
        float estimatedBannerHeight = footerBannerHeightInPx - (currentCamRect.position.y * Screen.height);
        if(estimatedBannerHeight <= 0)
        {
            return 0;
        }

        float LogicalHeightPerPixel = UISettings.height / (Screen.height * currentCamRect.size.y);
        float bannerHeightInLogicalPixel = LogicalHeightPerPixel * estimatedBannerHeight;
        return bannerHeightInLogicalPixel * (expectedLiftValue / footerBannerHeight);
    }

    static Rect CalcCurrentCameraRect()
    {
        float currentAspectRate = (float)Screen.height / (float)Screen.width;

        if (expectedAspectRate > currentAspectRate)
        {
            float rate = currentAspectRate / expectedAspectRate;
            return new Rect((1f - rate) * 0.5f, 0f, rate, 1f);
        }
        float rate2 = expectedAspectRate / currentAspectRate;
        return new Rect(0f, (1f - rate2) * 0.5f, 1f, rate2);
    }

    static float GetScaleFactor()
    {
        float dpi = Screen.dpi;
        return dpi / 160;
    }
}
