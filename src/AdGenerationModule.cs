/*
 * Bridges banner, rectangle banner and interstitial calls to a native Android class through
 * AndroidJavaObject, with each public override forwarding to a private static helper that calls a
 * static Java method by name. The shared Java object is created lazily only by the Init helpers
 * through GetJO, while the visibility, rect, show and stop helpers use the field directly, so an
 * Init call for that ad kind must come first. Rectangle positions pass through
 * UIUtils.FixScreenRect before crossing to Java.
 */
using UnityEngine;

public class AdGenerationModule : IBaseAd {
    /// <summary>
    /// Java class name handed to AndroidJavaObject; it has to match the class shipped in the native
    /// plugin.
    /// </summary>
    private const string CLASS_NAME = "jp.rentero.module.ads.adgeneration.AdGenerationModule";

    private static VideoDelegate fVideoCallBack;

    // BANNER
    private static AndroidJavaObject jo = null;

    /// <summary>
    /// Creates the Java object on first use and reuses it afterwards; CallStatic on it invokes
    /// static methods of that Java class.
    /// </summary>
    private static AndroidJavaObject GetJO()
    {
        if (jo == null)
            jo = new AndroidJavaObject(CLASS_NAME);
        return jo;
    }

    private static void AdGenerationModule_InitBanner(string bannerId,  bool isShowRightNow)
    {
        GetJO().CallStatic("InitBanner", bannerId, isShowRightNow);
    }

    /// <summary>
    /// Uses the field directly, so it relies on InitBanner (or another Init helper) having already
    /// created the object.
    /// </summary>
    private static void AdGenerationModule_SetBannerVisible(string bannerId, bool visible)
    {
        jo.CallStatic("SetBannerVisible", bannerId, visible);
    }

    // BIG BANNER
    private static void AdGenerationModule_InitBigBanner(string bannerId, bool isShowRightNow)
    {
        // On the Java side the big banner is called a rectangle, hence InitRectangle here and
        // SetRectangleVisible and SetRect below.
        GetJO().CallStatic("InitRectangle", bannerId, isShowRightNow);
    }

    private static void AdGenerationModule_SetVisibleBigBanner(string bannerId, bool visible)
    {
        jo.CallStatic("SetRectangleVisible", bannerId, visible);
    }

    static void AdGenerationModule_SetRectBigBanner(string rectId, float x, float y, float width, float height)
    {
        jo.CallStatic("SetRect", rectId, x, y, width, height);
    }
    
    //INTERSTITIAL
    private static void AdGenerationModule_InitInterstitial(string interstitialId)
    {
        // Like the other Init helpers, this goes through GetJO and so can be the first call made
        // on this class.
        GetJO().CallStatic("InitInterstitial", interstitialId);
    }

    private static void AdGenerationModule_ShowInterstitial(string interstitialId)
    {
        jo.CallStatic("ShowInterstitial", interstitialId);
    }

    private static void AdGenerationModule_StopInterstitial(string interstitialId)
    {
        jo.CallStatic("StopInterstitial", interstitialId);
    }

    //VIDEO REWARD
    private static void AdGenerationModule_InitVideoReward(string videoRewardId)
    {
        GetJO().CallStatic("InitVideoReward", videoRewardId);
    }

    private static bool AdGenerationModule_IsVideoReady(string videoRewardId)
    {
        return jo.CallStatic<bool>("InitVideoReward", videoRewardId);
    }

    private static void AdGenerationModule_ShowVideoReward(string videoRewardId)
    {
        jo.CallStatic("ShowVideoReward", videoRewardId);
    }

    private static void AdGenerationModule_StopVideoReward(string videoRewardId)
    {
        jo.CallStatic("StopVideoReward", videoRewardId);
    }

    override public void InitBanner(string bannerId, bool isShowRightNow)
    {
        AdGenerationModule_InitBanner(bannerId, isShowRightNow);
    }

    override public void SetVisibleBanner(string bannerId, bool visible)
    {
        AdGenerationModule_SetBannerVisible(bannerId, visible);
    }

    override public void InitBigBanner(string bannerId, bool isShowRightNow)
    {      
        AdGenerationModule_InitBigBanner(bannerId, isShowRightNow);
    }

    override public void SetVisibleBigBanner(string bannerId, bool visible)
    {
        AdGenerationModule_SetVisibleBigBanner(bannerId, visible);
    }

    public override void SetRectBigBanner(string bannerId, float x, float y, float width, float height)
    {
        // The rect is converted by UIUtils.FixScreenRect and only the converted values are sent to
        // Java.
        Rect fixRect = UIUtils.FixScreenRect(x, y, width, height);
        AdGenerationModule_SetRectBigBanner(bannerId, fixRect.x, fixRect.y, fixRect.width, fixRect.height);
    }

    override public void InitInterstitial(string interstitialId)
    {
        AdGenerationModule_InitInterstitial(interstitialId);
    }

    override public void ShowInterstitial(string interstitialId)
    {
        AdGenerationModule_ShowInterstitial(interstitialId);
    }

    override public void StopInterstitial(string interstitialId)
    {
        AdGenerationModule_StopInterstitial(interstitialId);
    }
}
