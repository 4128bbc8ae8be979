/*
 * Bridges banner, rectangle banner, interstitial and rewarded video calls to a native Android
 * class through AndroidJavaObject; each public override forwards to a private static helper that
 * calls a static Java method by name. The Java object is created lazily only by the Init helpers
 * through GetJO, and the other helpers use the field directly, so an Init call must come first.
 * InitVideoReward registers the AdmobListener receiver before the native init. ShowVideoReward
 * stores the caller's callback in a static field, which the listener calls once when the video
 * closes and then clears.
 */
using UnityEngine;

public class AdmobModule : IBaseAd {

    /// <summary>
    /// Java class name given to AndroidJavaObject; it must match the class in the native plugin.
    /// </summary>
    private const string CLASS_NAME = "jp.rentero.module.ads.admob.AdmobModule";

    private static VideoDelegate fVideoCallBack;

    // BANNER
    private static AndroidJavaObject jo = null;

    /// <summary>
    /// Creates the Java object once; later calls reuse the same instance.
    /// </summary>
    private static AndroidJavaObject GetJO()
    {
        if (jo == null)
            jo = new AndroidJavaObject(CLASS_NAME);
        return jo;
    }

    private static void AdmobModule_InitBanner(string bannerId,  bool isShowRightNow)
    {
        GetJO().CallStatic("InitBanner", bannerId, isShowRightNow);
    }

    private static void AdmobModule_SetBannerVisible(string bannerId, bool visible)
    {
        // Relies on an earlier Init helper having created the object, since this uses the field
        // directly.
        jo.CallStatic("SetBannerVisible", bannerId, visible);
    }

    // BIG BANNER
    private static void AdmobModule_InitBigBanner(string bannerId, bool isShowRightNow)
    {
        // The Java side calls the big banner a rectangle, so the method names here are
        // InitRectangle, SetRectangleVisible and SetRect.
        GetJO().CallStatic("InitRectangle", bannerId, isShowRightNow);
    }

    private static void AdmobModule_SetVisibleBigBanner(string bannerId, bool visible)
    {
        jo.CallStatic("SetRectangleVisible", bannerId, visible);
    }

    static void AdmobModule_SetRectBigBanner(string rectId, float x, float y, float width, float height)
    {
        jo.CallStatic("SetRect", rectId, x, y, width, height);
    }
    
    // INTERSTITIAL
    private static void AdmobModule_InitInterstitial(string interstitialId)
    {
        GetJO().CallStatic("InitInterstitial", interstitialId);
    }

    private static void AdmobModule_ShowInterstitial(string interstitialId)
    {
        jo.CallStatic("ShowInterstitial", interstitialId);
    }

    private static void AdmobModule_StopInterstitial(string interstitialId)
    {
        jo.CallStatic("StopInterstitial", interstitialId);
    }

    // VIDEO REWARD
    private static void AdmobModule_InitVideoReward(string videoRewardId)
    {
        GetJO().CallStatic("InitVideoReward", videoRewardId);
    }

    private static bool AdmobModule_IsVideoReady(string videoRewardId)
    {
        // Asks the Java side whether the video for this id has loaded.
        return jo.CallStatic<bool>("IsVideoReady", videoRewardId);
    }

    private static void AdmobModule_ShowVideoReward(string videoRewardId)
    {
        jo.CallStatic("ShowVideoReward", videoRewardId);
    }

    private static void AdmobModule_StopVideoReward(string videoRewardId)
    {
        jo.CallStatic("StopVideoReward", videoRewardId);
    }

    override public void InitBanner(string bannerId, bool isShowRightNow)
    {
        AdmobModule_InitBanner(bannerId, isShowRightNow);
    }

    override public void SetVisibleBanner(string bannerId, bool visible)
    {
        AdmobModule_SetBannerVisible(bannerId, visible);
    }

    override public void InitBigBanner(string bannerId, bool isShowRightNow)
    {      
        AdmobModule_InitBigBanner(bannerId, isShowRightNow);
    }

    override public void SetVisibleBigBanner(string bannerId, bool visible)
    {
        AdmobModule_SetVisibleBigBanner(bannerId, visible);
    }

    public override void SetRectBigBanner(string bannerId, float x, float y, float width, float height)
    {
        // Coordinates are converted by UIUtils.FixScreenRect, and only the converted rect is sent
        // to Java.
        Rect fixRect = UIUtils.FixScreenRect(x, y, width, height);
        AdmobModule_SetRectBigBanner(bannerId, fixRect.x, fixRect.y, fixRect.width, fixRect.height);
    }

    override public void InitInterstitial(string interstitialId)
    {
        AdmobModule_InitInterstitial(interstitialId);
    }

    override public void ShowInterstitial(string interstitialId)
    {
        AdmobModule_ShowInterstitial(interstitialId);
    }

    override public void StopInterstitial(string interstitialId)
    {
        AdmobModule_StopInterstitial(interstitialId);
    }

    override public void InitVideoReward(string videoRewardId)
    {
        // The listener is registered before the native init, so it is in place before any video
        // can close.
        AdmobListener.RegisterListener();
        AdmobModule_InitVideoReward(videoRewardId);
    }

    override public bool IsVideoReady(string videoRewardId)
    {
        return AdmobModule_IsVideoReady(videoRewardId);
    }

    override public void ShowVideoReward(string videoRewardId, VideoDelegate callback)
    {
        // Only one pending callback is kept; showing again before the close replaces it.
        fVideoCallBack = callback;
        AdmobModule_ShowVideoReward(videoRewardId);
    }

    public class AdmobListener : IBaseAdListener {

        public static void RegisterListener()
        {
            BaseUtils.RegisterListener<AdmobListener>("AdmobListener");
        }

        /// <summary>
        /// Like the Adfurikun listener, the native side sends the result as a string, parsed as
        /// "True" or "False".
        /// </summary>
        public void OnVideoRewardClosed(string isReward)
        {
            if (AdmobModule.fVideoCallBack != null)
            {
                AdmobModule.fVideoCallBack(bool.Parse(isReward));
                // Clearing the field stops a repeated close event from calling the same callback
                // twice.
                AdmobModule.fVideoCallBack = null;
            }
        }

    }
}
