/*
 * Rewarded video through a Java class on Android. InitVideoReward registers a MaioListener that
 * receives native events, and ShowVideoReward stores the callback in a static field. The
 * listener's OnVideoRewardClosed then calls that callback and clears it.
 */
using System;
using UnityEngine;

public class MaioModule : IBaseAd
{

	private const string CLASS_NAME = "jp.rentero.module.ads.maio.MaioModule";

	private static AndroidJavaObject jo = null;

	private static AndroidJavaObject GetJO ()
	{
		if (jo == null) {
			jo = new AndroidJavaObject (CLASS_NAME);
		}

		return jo;
	}
    /// <summary>
    /// There is one slot for the pending callback. A second ShowVideoReward before the first video
    /// closes replaces the earlier callback.
    /// </summary>
    private static IBaseAd.VideoDelegate fVideoCallBack;



    private static void MaioModule_InitVideoReward(String videoRewardId)
    {
        GetJO().CallStatic("InitVideoReward", videoRewardId);
    }
    private static bool MaioModule_IsVideoReady(String videoRewardId)
    {
        return GetJO().CallStatic<bool>("IsVideoReady");
    }
    private static void MaioModule_ShowVideoReward(String videoRewardId)
    {
        GetJO().CallStatic("ShowVideoReward");
    }


    public class MaioListener : IBaseAdListener
    {
        public static void RegisterListener()
        {
            BaseUtils.RegisterListener<MaioListener>("MaioListener");
        }
        /// <summary>
        /// isReward arrives as text and goes through bool.Parse, so it must read true or false, in
        /// any letter case. The callback is cleared afterwards, so later close events for the same
        /// show are ignored.
        /// </summary>
        public void OnVideoRewardClosed(string isReward)
        {
            if (MaioModule.fVideoCallBack != null)
            {
                MaioModule.fVideoCallBack(bool.Parse(isReward));
                MaioModule.fVideoCallBack = null;

            }
        }
    }


    public override void InitVideoReward(string videoRewardId)
    {
        MaioListener.RegisterListener();
        MaioModule_InitVideoReward(videoRewardId);
    }
    public override bool IsVideoReady(string videoRewardId)
    {
        return MaioModule_IsVideoReady(videoRewardId);
    }
    public override void ShowVideoReward(string videoRewardId, VideoDelegate callback)
    {
        fVideoCallBack = callback;
        MaioModule_ShowVideoReward(videoRewardId);
    }
}
