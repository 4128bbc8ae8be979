/*
 * Bridges interstitial and rewarded video calls to a native Android class through
 * AndroidJavaObject. InitVideoReward registers a listener named AdfurikunListener before the
 * native init, so the native side can report when a video closes. ShowVideoReward keeps the
 * caller's callback in a static field, and the listener calls it once with the parsed reward flag
 * and then clears it. The Java object is created only by the Init helpers, so an Init call must
 * come before show, stop or readiness checks.
 */
using UnityEngine;

public class AdfurikunModule : IBaseAd {
    private const string CLASS_NAME = "jp.rentero.module.ads.adfurikun.AdfurikunModule";

    private static VideoDelegate fVideoCallBack;

    // INTERSTITIAL
    private static AndroidJavaObject jo = null;

    private static AndroidJavaObject GetJO()
    {
        if (jo == null)
            jo = new AndroidJavaObject(CLASS_NAME);
        return jo;
    }

    private static void AdfurikunModule_InitInterstitial(string interstitialId)
    {
        GetJO().CallStatic("InitInterstitial", interstitialId);
    }

    private static void AdfurikunModule_ShowInterstitial(string interstitialId)
    {
        jo.CallStatic("ShowInterstitial", interstitialId);
    }

    private static void AdfurikunModule_StopInterstitial(string interstitialId)
    {
        jo.CallStatic("StopInterstitial", interstitialId);
    }

    // VIDEO REWARD
    private static void AdfurikunModule_InitVideoReward(string videoRewardId)
    {
        GetJO().CallStatic("InitVideoReward", videoRewardId);
    }

    private static bool AdfurikunModule_IsVideoReady(string videoRewardId)
    {
        // The video id is not passed to Java here or in ShowVideoReward; only InitVideoReward
        // sends it.
        return jo.CallStatic<bool>("IsVideoReady");
    }

    private static void AdfurikunModule_ShowVideoReward(string videoRewardId)
    {
        jo.CallStatic("ShowVideoReward");
    }

    override public void InitInterstitial(string interstitialId)
    {
        AdfurikunModule_InitInterstitial(interstitialId);
    }

    override public void ShowInterstitial(string interstitialId)
    {
        AdfurikunModule_ShowInterstitial(interstitialId);
    }

    override public void StopInterstitial(string interstitialId)
    {
        AdfurikunModule_StopInterstitial(interstitialId);
    }

    override public void InitVideoReward(string videoRewardId)
    {
        AdfurikunListener.RegisterListener();
        AdfurikunModule_InitVideoReward(videoRewardId);
    }

    override public bool IsVideoReady(string videoRewardId)
    {
        return AdfurikunModule_IsVideoReady(videoRewardId);
    }

    override public void ShowVideoReward(string videoRewardId, VideoDelegate callback)
    {
        // Only one callback is held at a time; a second show before the close replaces the first
        // callback.
        fVideoCallBack = callback;
        AdfurikunModule_ShowVideoReward(videoRewardId);
    }

    public class AdfurikunListener : IBaseAdListener
    {

        public static void RegisterListener()
        {
            BaseUtils.RegisterListener<AdfurikunListener>("AdfurikunListener");
        }

        public void OnVideoRewardClosed(string isReward)
        {
            if (AdfurikunModule.fVideoCallBack != null)
            {
                // bool.Parse accepts "True" or "False" in any letter case and throws
                // FormatException for any other text.
                AdfurikunModule.fVideoCallBack(bool.Parse(isReward));
                // Cleared so that each show's callback fires at most once.
                AdfurikunModule.fVideoCallBack = null;
            }
        }

    }
}
