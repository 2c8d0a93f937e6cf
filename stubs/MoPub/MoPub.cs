// Stand-in for the MoPub ad SDK (MoPub): a blank banner that keeps where it was put and whether it is hidden.
using UnityEngine;

public enum MoPubPosType
{
    BottomLeft
}

public static class MoPub
{
    public static bool HasAd { get; private set; }
    public static int BannerX { get; private set; }
    public static int BannerY { get; private set; }
    public static bool IsHidden { get; private set; }

    public static void CreateBanner()
    {
        HasAd = true;
        MoPubCrossManager.RaiseAdLoaded();
    }

    public static int GetPlacementCoordX(MoPubPosType position, Transform target, Camera camera)
    {
        return Mathf.RoundToInt(camera.WorldToScreenPoint(target.position).x);
    }

    public static int GetPlacementCoordY(MoPubPosType position, Transform target, Camera camera)
    {
        return Mathf.RoundToInt(camera.WorldToScreenPoint(target.position).y);
    }

    public static void Reposition(int adIndex, int x, int y)
    {
        BannerX = x;
        BannerY = y;
    }

    public static void HideBanner(bool hide)
    {
        IsHidden = hide;
    }
}
