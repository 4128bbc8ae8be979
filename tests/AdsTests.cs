/*
 * Exercises the game's ad layer end to end. Each test boots through Play.Start, often overriding
 * ad settings, and moves time on with Engine.Run or Engine.Step. It then counts, through
 * Play.Calls, the native calls the ad modules left in AndroidJavaObject.calls, or reads what was
 * printed into Play.Output.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests
{
    [Fact]
    public void TheAdsManagerDrivesTheConfiguredNetworks()
    {
        // With both banner slots set to 5, banner and rectangle start on AdGenerationModule, and
        // AdmobModule must see no banner init at all.
        Play.Start(s => { s.ad_banner_type = 5; s.ad_bigbanner_type = 5; });
        Assert.Equal(1, Play.Calls("AdGenerationModule.InitBanner(YOUR_ADGENERATION_BANNER2_ID, False)"));
        Assert.Equal(1, Play.Calls("AdGenerationModule.InitRectangle(YOUR_ADGENERATION_BIGBANNER_ID, False)"));
        Assert.Equal(0, Play.Calls("AdmobModule.InitBanner"));
        // The substring matches every module's interstitial init, so 3 is the total across all
        // modules.
        Assert.Equal(3, Play.Calls(".InitInterstitial("));
        AdsManager.GetInstance().ShowOtherBanner();
        AdsManager.GetInstance().HideOtherBanner();
        Assert.Equal(1, Play.Calls("AdGenerationModule.SetBannerVisible(YOUR_ADGENERATION_BANNER2_ID, True)"));
        Assert.Equal(1, Play.Calls("AdGenerationModule.SetBannerVisible(YOUR_ADGENERATION_BANNER2_ID, False)"));
    }

    [Fact]
    public void InterstitialRatesAddUpSoEachEntryGetsItsShare()
    {
        // Boot leaves time_show_ad at 0, and 100 lets every call through, so 40 calls give 40
        // shows. With two entries of rate 1, the chance that one network takes all 40 is 2 ×
        // 0.5^40, about 2 in a trillion.
        Play.Start(s => { s.ad_interstital_type = "4:1,6:1"; s.time_show_ad = 100; });
        for (int i = 0; i < 40; i++)
        {
            AdsManager.GetInstance().ShowInterstitial();
            Engine.Run(0.15f);
        }
        int admob = Play.Calls("AdmobModule.ShowInterstitial"), adfurikun = Play.Calls("AdfurikunModule.ShowInterstitial");
        Assert.Equal(40, admob + adfurikun);
        Assert.InRange(admob, 1, 39);
    }

    [Fact]
    public void InterstitialsPassThePercentageGateOnlyWhenForcedAndStopCancelsTheDelay()
    {
        Play.Start(s => s.ad_interstital_type = "4:1:1");
        for (int i = 0; i < 20; i++)
        {
            AdsManager.GetInstance().ShowInterstitial();
        }
        Engine.Run(1.1f);
        // With time_show_ad still 0 from Boot, none of the 20 unforced calls gets through.
        Assert.Equal(0, Play.Calls("AdmobModule.ShowInterstitial"));
        AdsManager.GetInstance().ShowInterstitial(true);
        Engine.Run(0.9f);
        // A forced show is delayed: there is none after 0.9 s, and there is one once 1.1 s have
        // passed.
        Assert.Equal(0, Play.Calls("AdmobModule.ShowInterstitial"));
        Engine.Run(0.2f);
        Assert.Equal(1, Play.Calls("AdmobModule.ShowInterstitial"));
        AdsManager.GetInstance().ShowInterstitial(true);
        // Stopping straight after a forced call drops the pending show, so the count stays 1.
        AdsManager.GetInstance().StopInterstitial();
        Engine.Run(1.1f);
        Assert.Equal(1, Play.Calls("AdmobModule.ShowInterstitial"));
    }

    [Fact]
    public void TheBigBannerKeepsItsRectAndComesBackAfterAHouseAdOnlyWhileWanted()
    {
        Play.Start(s => s.ad_interstital_type = "1");
        AdsManager ads = AdsManager.GetInstance();
        ads.ShowBigBanner(new Rect(10, 20, 300, 250));
        ads.ShowBigBanner(new Rect(0, 0, 0, 0), false);
        // 1650 fits Screen.height 1920 − y 20 − height 250, so the y measured from the top is sent
        // measured from the bottom. The second call, with a zero rect, sent the first rect again.
        Assert.Equal(2, Play.Calls("SetRect(YOUR_ADMOB_BIGBANNER_ID, 10, 1650, 300, 250)"));
        ads.ShowInterstitial(true);
        Engine.Run(0.2f);
        Assert.Equal(1, Play.Calls("SetRectangleVisible(YOUR_ADMOB_BIGBANNER_ID, False)"));
        Play.Click("BtnClose");
        Engine.Run(0.1f);
        // The house ad hid the big banner while shown, and closing it sends the kept rect a third
        // time.
        Assert.Equal(3, Play.Calls("SetRect(YOUR_ADMOB_BIGBANNER_ID, 10, 1650, 300, 250)"));

        ads.HideBigBanner();
        ads.ShowInterstitial(true);
        Engine.Run(0.2f);
        Play.Click("BtnClose");
        Engine.Run(0.1f);
        // After HideBigBanner the close no longer restores the banner, so the count stays 3.
        Assert.Equal(3, Play.Calls("SetRect(YOUR_ADMOB_BIGBANNER_ID, 10, 1650, 300, 250)"));
    }

    [Fact]
    public void TheVideoMutesTheMusicUntilItClosesThenGivesItsResult()
    {
        Play.Start();
        AudioManager.SetVolumnBackgroundMusic(0.8f);
        AndroidJavaObject.hook = (className, method, args) => null;
        bool? rewarded = null;
        AdsManager.GetInstance().ShowVideo(isReward => rewarded = isReward);
        // The video drops the music volume to 0, and the listener's close message with "False"
        // both restores 0.8 and reports no reward.
        Assert.Equal(0, AudioManager.GetVolumnBackgroundMusic());
        GameObject.Find("AdfurikunListener").SendMessage("OnVideoRewardClosed", "False");
        Assert.False(rewarded);
        Assert.Equal(0.8f, AudioManager.GetVolumnBackgroundMusic());

        // With ad_videoreward_type 0 no video is ready, so the callback gets false at once and the
        // music is left alone.
        datamanager.DataMgr.GetInstance().mSetting.ad_videoreward_type = 0;
        rewarded = null;
        AdsManager.GetInstance().ShowVideo(isReward => rewarded = isReward);
        Assert.False(rewarded);
        Assert.Equal(0.8f, AudioManager.GetVolumnBackgroundMusic());
        Assert.False(AdsManager.GetInstance().IsVideoReady());
    }

    [Fact]
    public void HouseAdsShowEverySecondCallAndReportAClickOrAClose()
    {
        Play.Start();
        bool? clicked = null;
        // The first call shows nothing yet still calls back with false, and the second one shows.
        Assert.False(AdRenteRo.ShowInterstitial(false, isClick => clicked = isClick));
        Assert.False(clicked);
        Assert.True(AdRenteRo.ShowInterstitial(false, isClick => clicked = isClick));
        Engine.Run(0.4f);
        AdRenteRo ad = GameObject.Find("OTInterstitial").GetComponent<AdRenteRo>();
        Assert.Equal(320, ad.mBtnAd.image.sprite.texture.width);
        // After 0.4 s the canvas group is fully opaque and the 320-wide image is loaded.
        Assert.Equal(1, ad.mCanvasGroup.alpha, 3);
        clicked = null;
        Play.Click("BtnAd");
        Engine.Step(0.1f);
        Assert.True(clicked);
        Assert.Single(Application.openedURLs);
        Assert.StartsWith("https://play.example/store/apps/", Application.openedURLs[0]);

        Engine.Run(0.1f);
        // Passing true shows this third call, and closing it reports false.
        Assert.True(AdRenteRo.ShowInterstitial(true, isClick => clicked = isClick));
        Engine.Run(0.1f);
        Play.Click("BtnClose");
        Engine.Step(0.1f);
        Assert.False(clicked);
    }

    [Fact]
    public void HouseAdsPastTheirShowLimitLeaveTheListAndNoneLoadInReviewMode()
    {
        Play.Start();
        // The private static list of loaded house ads is read by reflection, and it holds two
        // after boot.
        IList ads = (IList)typeof(AdRenteRo).GetField("mListInterstitialAds", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.Equal(2, ads.Count);
        for (int i = 0; i < 8; i++)
        {
            AdRenteRo.ShowInterstitial(true);
            Engine.Run(0.1f);
            Play.Click("BtnClose");
            Engine.Run(0.1f);
        }
        // Eight forced shows push at least one ad past its limit, which drops it from the list.
        Assert.InRange(ads.Count, 0, 1);

        Play.Start(s => s.apply_mode = 1);
        // With apply_mode 1 no house ad loads, so even a forced show returns false.
        Assert.False(AdRenteRo.ShowInterstitial(true));
    }

    [Fact]
    public void VideoModulesRegisterListenersThatOutliveScenesAndAnswerTheShow()
    {
        Play.Start(s => s.ad_videoreward_type = (int)AdsManager.AdSDKType.MAIO);
        Engine.Step(0.1f);
        SceneManager.LoadScene("MainMenu");
        Engine.Step(0.1f);
        // The listener object survives loading MainMenu and still carries its MaioListener.
        Assert.NotNull(GameObject.Find("MaioListener").GetComponent<MaioModule.MaioListener>());
        Assert.True(AdsManager.GetInstance().IsVideoReady());
        bool? rewarded = null;
        AdsManager.GetInstance().ShowVideo(isReward => rewarded = isReward);
        // With MAIO the callback runs with true during ShowVideo itself.
        Assert.True(rewarded);
        Assert.Equal(1, Play.Calls("MaioModule.ShowVideoReward()"));

        new AdfurikunModule().InitBanner("B", false);
        Assert.Contains("Don't supportAdfurikunModule", Play.Output.ToString());
    }

    [Fact]
    public void TheAdTestScreenDrivesOneModuleFromItsButtons()
    {
        Play.Start();
        SceneManager.LoadScene("TestAds");
        Engine.Step(0.1f);
        GUILayout.Click("InitBanner");
        GUILayout.Click("SetRectBigBanner");
        Engine.Step(0.1f);
        Assert.Equal(1, Play.Calls("AdmobModule.InitBanner(TEST_BANNER, False)"));
        // This is the same centred big-banner rect that the Loading scene sends.
        Assert.Equal(1, Play.Calls("AdmobModule.SetRect(TEST_BIGBANNER, 240, 710, 600, 500)"));
        GUILayout.Click("InitVideoReward");
        GUILayout.Click("Check VideoReady");
        GUILayout.Click("ShowVideoReward");
        Engine.Step(0.1f);
        string output = Play.Output.ToString().Replace("\r", "");
        Assert.Contains("AdmobModule.IsVideoReady(TEST_VIDEO)\nTrue\n", output);
        Assert.Contains("\nIsReward:True\n", output);
        Assert.Empty(Engine.Errors);

        // The type is taken when TestAds loads, so switching to ADMOB afterwards leaves the loaded
        // screen on NONE, and its video reports no reward.
        Host.TestAdsType = AdsManager.AdSDKType.NONE;
        SceneManager.LoadScene("TestAds");
        Engine.Step(0.1f);
        Host.TestAdsType = AdsManager.AdSDKType.ADMOB;
        GUILayout.Click("ShowVideoReward");
        Engine.Step(0.1f);
        Assert.Contains("IsReward:False", Play.Output.ToString());
    }

    [Fact]
    public void TheLeaderboardOpensAndSignsInThroughPlayGames()
    {
        Play.Start();
        GameCenterModule.SignInGameCenter();
        GameCenterModule.ShowLeaderboard();
        Assert.Equal(1, Play.Calls("GameCenterModule.signinGameCenter()"));
        Assert.Equal(1, Play.Calls("GameCenterModule.showLeaderboard(YOUR_LEADERBOARD_ID)"));
    }
}
