/*
 * Routes every ad request in the game to one of several ad network modules, chosen by integer
 * codes in the shared settings object. Init reads those settings once and sets up banners, the big
 * banner, a weighted list of interstitial networks and rewarded video, so it has to run before any
 * other method. Banner, big banner and video calls each switch on their own setting type.
 * ShowInterstitial makes two random draws: whether to show an ad at all, and which network shows
 * it. It then runs the show after that entry's delay as a coroutine on GameManager, which
 * StopInterstitial can cancel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager
{

    /// <summary>
    /// Settings hold these integer values. ad_banner_type, ad_bigbanner_type, ad_videoreward_type
    /// and the first field of each interstitial entry are cast to this enum, so renumbering a
    /// member changes which network a stored setting picks.
    /// </summary>
    public enum AdSDKType
    {
        NONE = 0,
        ADRENTERO = 1,
        NEND = 2,
        AMOAD = 3,
        ADMOB = 4,
        ADGENERATION = 5,
        ADFURIKUN = 6,
        MAIO = 7,
    }

    private static AdsManager sInstance;

    /// <summary>
    /// One weighted entry of the interstitial list. Its rate starts as the entry's own weight and
    /// Init turns it into a running total; its delay is handed to BaseUtils.RunAction before the ad
    /// is shown.
    /// </summary>
    public class AdConfig
    {
        public AdSDKType type;
        public float rate;
        public float delay;
        /// <summary>
        /// These defaults apply when an entry leaves fields out: the entry "4" alone gets weight 1
        /// and delay 0.1.
        /// </summary>
        public AdConfig()
        {
            rate = 1.0f;
            delay = 0.1f;
        }
    }     

    private datamanager.Setting mSetting;

    /// <summary>
    /// Init fills this in settings order. Because rates are cumulative, the last entry's rate is
    /// the total weight that ShowInterstitial draws against.
    /// </summary>
    private List<AdConfig> mListInterstialAdConfig;

    private AdmobModule mAdmobModule = new AdmobModule();
    private AdfurikunModule mAdfurikunModule = new AdfurikunModule();
    private MaioModule mMaio = new MaioModule();
    private AdGenerationModule mAdGenerationModule = new AdGenerationModule();

    /// <summary>
    /// Holds only the most recently started interstitial coroutine, which is the one
    /// StopInterstitial cancels.
    /// </summary>
    private IEnumerator mInterstitialAction;
    /// <summary>
    /// Whether the game wants the big banner shown. It changes only on calls with isTrigger true,
    /// so a temporary hide for an interstitial leaves it set.
    /// </summary>
    private bool bigBannerEnable;
    private Rect lastRectBigBanner;

    public AdsManager()
    {
    }

    public static AdsManager GetInstance()
    {
        if (sInstance == null)
        {
            sInstance = new AdsManager();
        }
        return sInstance;
    }

    /// <summary>
    /// Every other method here reads mSetting, which is taken from DataMgr at this point, so this
    /// must run first.
    /// </summary>
    public void Init()
    {
        mSetting = datamanager.DataMgr.GetInstance().mSetting;
        
        mListInterstialAdConfig = new List<AdConfig>();
        mListInterstialAdConfig.Clear();
        
        float ratio = 0;

        // ad_interstital_type is a comma-separated list of entries of the form type:rate:delay,
        // where rate and delay are optional.
        string[] interstitalDetail = BaseUtils.split(mSetting.ad_interstital_type, ',');

        for (int i = 0; i < interstitalDetail.Length; i++)
        {
            string[] pairInfo = BaseUtils.split(interstitalDetail[i], ':');

            AdConfig adCfg = new AdConfig();
            adCfg.type = (AdSDKType)BaseUtils.atoi(pairInfo[0]);

            if (pairInfo.Length > 1)
                adCfg.rate = BaseUtils.atof(pairInfo[1]);

            // Rates are stored cumulatively. For "4:2,6:1,1" the stored rates are 2, 3, 4, so
            // ADMOB gets 2/4 of picks and ADFURIKUN and ADRENTERO get 1/4 each.
            ratio += adCfg.rate;
            adCfg.rate = ratio;

            if (pairInfo.Length > 2)
                adCfg.delay = BaseUtils.atof(pairInfo[2]);

            mListInterstialAdConfig.Add(adCfg);
        }

        //init banner
        switch ((AdSDKType)mSetting.ad_banner_type)
        {
            // Any banner type other than ADMOB, NONE included, goes to AdGeneration. Both banner
            // slots are created hidden, and the Show methods make them visible.
            case AdSDKType.ADMOB:
                {
                    mAdmobModule.InitBanner(mSetting.ad_admob_banner1, false);
                    mAdmobModule.InitBanner(mSetting.ad_admob_banner2, false);
                }
                break;
            default:
                {
                    mAdGenerationModule.InitBanner(mSetting.ad_adgeneration_banner1, false);
                    mAdGenerationModule.InitBanner(mSetting.ad_adgeneration_banner2, false);
                }
                break;
        }

        //init bigbanner
        switch ((AdSDKType)mSetting.ad_bigbanner_type)
        {
            case AdSDKType.ADMOB:
                {
                    mAdmobModule.InitBigBanner(mSetting.ad_admob_bigbanner, false);
                }
                break;
            default:
                {
                    mAdGenerationModule.InitBigBanner(mSetting.ad_adgeneration_bigbanner, false);
                }
                break;
        }

        //init interstitial
        for (int i = 0; i < mListInterstialAdConfig.Count; i++)
        {
            // Runs once per list entry, so a network listed twice is initialized twice. Every type
            // other than ADMOB and ADFURIKUN, ADRENTERO included, initializes the AdGeneration
            // interstitial, while ADRENTERO entries are shown through AdRenteRo.
            switch (mListInterstialAdConfig[i].type)
            {
                case AdSDKType.ADMOB:
                    {
                        mAdmobModule.InitInterstitial(mSetting.ad_admob_interstital);
                    }
                    break;
                case AdSDKType.ADFURIKUN:
                    {
                        mAdfurikunModule.InitInterstitial(mSetting.ad_furikun_interstital);
                    }
                    break;
                default:
                    {
                        mAdGenerationModule.InitInterstitial(mSetting.ad_adgeneration_interstital);
                    }
                    break;
            }
        }

        //init video reward
        switch ((AdSDKType)mSetting.ad_videoreward_type)
        {
            // Only ADFURIKUN and MAIO have rewarded video. For any other type nothing is
            // initialized and IsVideoReady returns false.
            case AdSDKType.ADFURIKUN:
                {
                    mAdfurikunModule.InitVideoReward(mSetting.ad_furikun_video);
                }
                break;
            case AdSDKType.MAIO:
                {
                    mMaio.InitVideoReward(mSetting.ad_maio_video);
                }
                break;
        }

		AdRenteRo.Init ();
        AdcropWriteModule.Init("YOUR_ADCROP_APP_KEY","YOUR_ADCROP_APP_ID");
    }

    /// <summary>
    /// The current volume is read before it is set to 0. The wrapper callback puts that value back
    /// before the caller's callback runs with the reward flag.
    /// </summary>
    public void ShowVideo(IBaseAd.VideoDelegate callback)
    {
        AudioManager.StopBackgroundMusic();
        float volumn = AudioManager.GetVolumnBackgroundMusic();
        AudioManager.SetVolumnBackgroundMusic(0);

        IBaseAd.VideoDelegate videoCallback = (bool isReward) =>
        {
            AudioManager.SetVolumnBackgroundMusic(volumn);
            if (callback != null)
                callback(isReward);
        };

        switch ((AdSDKType)mSetting.ad_videoreward_type)
        {
            case AdSDKType.ADFURIKUN:
                {
                    mAdfurikunModule.ShowVideoReward(mSetting.ad_furikun_video, videoCallback);
                }
                break;
            case AdSDKType.MAIO:
                {
                    mMaio.ShowVideoReward(mSetting.ad_maio_video, videoCallback);
                }
                break;
            // No video network is configured, so no ad will run: the volume is restored at once
            // and the caller learns that there was no reward.
            default:
                videoCallback(false);
                break;
        }
    }

    public bool IsVideoReady()
    {
        switch ((AdSDKType)mSetting.ad_videoreward_type)
        {
            case AdSDKType.ADFURIKUN:
                return mAdfurikunModule.IsVideoReady(mSetting.ad_furikun_video);
            case AdSDKType.MAIO:
                return mMaio.IsVideoReady(mSetting.ad_maio_video);
        }
        return false;
    }

    /// <summary>
    /// The game-play banner is slot 1 of the configured network and the other banner is slot 2.
    /// These four methods only toggle the visibility of slots that Init created.
    /// </summary>
    public void ShowGamePlayBanner()
    {
        switch ((AdSDKType)mSetting.ad_banner_type)
        {
            case AdSDKType.ADMOB:
                {
                    mAdmobModule.SetVisibleBanner(mSetting.ad_admob_banner1, true);
                }
                break;
            default:
                {
                    mAdGenerationModule.SetVisibleBanner(mSetting.ad_adgeneration_banner1, true);
                }
                break;
        }
    }

    public void ShowOtherBanner()
    {
        switch ((AdSDKType)mSetting.ad_banner_type)
        {
            case AdSDKType.ADMOB:
                {
                    mAdmobModule.SetVisibleBanner(mSetting.ad_admob_banner2, true);
                }
                break;
            default:
                {
                    mAdGenerationModule.SetVisibleBanner(mSetting.ad_adgeneration_banner2, true);
                }
                break;
        }
    }

    public void HideGamePlayBanner()
    {
        switch ((AdSDKType)mSetting.ad_banner_type)
        {
            case AdSDKType.ADMOB:
                {
                    mAdmobModule.SetVisibleBanner(mSetting.ad_admob_banner1, false);
                }
                break;
            default:
                {
                    mAdGenerationModule.SetVisibleBanner(mSetting.ad_adgeneration_banner1, false);
                }
                break;
        }
    }

    public void HideOtherBanner()
    {
        switch ((AdSDKType)mSetting.ad_banner_type)
        {
            case AdSDKType.ADMOB:
                {
                    mAdmobModule.SetVisibleBanner(mSetting.ad_admob_banner2, false);
                }
                break;
            default:
                {
                    mAdGenerationModule.SetVisibleBanner(mSetting.ad_adgeneration_banner2, false);
                }
                break;
        }
    }

    public void ShowInterstitial(bool alwayShow = false)
    {
        float randomLevel = UnityEngine.Random.Range(0f, 100f);

        // time_show_ad acts as a percentage. With 30, any draw above 30 skips, so about 30 of
        // every 100 calls go on. Passing alwayShow bypasses this check.
        float showAdPercentage = mSetting.time_show_ad;

        if ((randomLevel > showAdPercentage) && !alwayShow)//skip
            return;

        float maxRate = 1;
        int count = mListInterstialAdConfig.Count;
        if (count > 0)
        {
            maxRate = mListInterstialAdConfig[count - 1].rate;

            // Unity's float Random.Range includes its upper bound. With totals 2, 3 and 4, a draw
            // of 2.5 picks the second entry, the first whose total exceeds the draw. A draw of
            // exactly 4 matches no entry, so finalAd keeps the fresh AdConfig of type NONE, which
            // is shown through AdGeneration.
            float rateSelect = Random.Range(0f, maxRate);

            AdConfig finalAd = new AdConfig();
            for (int i = 0; i < count; i++)
            {
                if (mListInterstialAdConfig[i].rate > rateSelect)
                {
                    finalAd = mListInterstialAdConfig[i];
                    break;
                }
            }

            // The coroutine runs on GameManager, so GameManager.Start must already have set its
            // instance.
            mInterstitialAction = BaseUtils.RunAction(finalAd.delay, () =>
            {
                switch (finalAd.type)
                {
                    case AdSDKType.ADMOB:
                        {
                            mAdmobModule.ShowInterstitial(mSetting.ad_admob_interstital);
                        }
                        break;
                    case AdSDKType.ADFURIKUN:
                        {
                            mAdfurikunModule.ShowInterstitial(mSetting.ad_furikun_interstital);
                        }
                        break;
				case AdSDKType.ADRENTERO:
				{
					// When AdRenteRo shows, the big banner is hidden without clearing
					// bigBannerEnable. On close it is shown again at the last rect if still
					// wanted. If nothing is shown, the whole draw runs again, percentage check
					// included.
					if(AdRenteRo.ShowInterstitial (true, (isClicked) => {
						if(bigBannerEnable)
							ShowBigBanner(new Rect(0,0,0,0), true);
					}, null)){
						HideBigBanner(false);
					}
					else {
						ShowInterstitial(false);
					}
				}
				break;
                    default:
                        {
                            mAdGenerationModule.ShowInterstitial(mSetting.ad_adgeneration_interstital);
                        }
                        break;
                }
            });
            GameManager.GetInstance().StartCoroutine(mInterstitialAction);
        }
    }

    /// <summary>
    /// Cancels the delayed show if it is still waiting. It then asks each of the AdMob, Adfurikun
    /// and AdGeneration modules to stop, whichever one was picked; AdRenteRo is not called.
    /// </summary>
    public void StopInterstitial()
    {
        if (mInterstitialAction != null)
            GameManager.GetInstance().StopCoroutine(mInterstitialAction);
        
        mAdmobModule.StopInterstitial(mSetting.ad_admob_interstital);
        mAdfurikunModule.StopInterstitial(mSetting.ad_furikun_interstital);
        mAdGenerationModule.StopInterstitial(mSetting.ad_adgeneration_interstital);
    }

    /// <summary>
    /// The stored rect is applied before the banner is made visible, so the banner is positioned on
    /// every show. Passing isTrigger false shows the banner without marking it as wanted.
    /// </summary>
    public void ShowBigBanner(Rect rect, bool isTrigger = true)
    {
        // A zero-width rect keeps the previous position. The redisplay after an AdRenteRo
        // interstitial relies on this.
        if (rect.width>0)
            lastRectBigBanner = rect;
        if (isTrigger)
            bigBannerEnable = true;
        
        switch ((AdSDKType)mSetting.ad_bigbanner_type)
        {
            case AdSDKType.ADMOB:
                {
                    mAdmobModule.SetRectBigBanner(mSetting.ad_admob_bigbanner, lastRectBigBanner.x, lastRectBigBanner.y, lastRectBigBanner.width, lastRectBigBanner.height);
                    mAdmobModule.SetVisibleBigBanner(mSetting.ad_admob_bigbanner, true);
                }
                break;
            default:
                {
                    mAdGenerationModule.SetRectBigBanner(mSetting.ad_adgeneration_bigbanner, lastRectBigBanner.x, lastRectBigBanner.y, lastRectBigBanner.width, lastRectBigBanner.height);
                    mAdGenerationModule.SetVisibleBigBanner(mSetting.ad_adgeneration_bigbanner, true);
                }
                break;
        }

    }

    /// <summary>
    /// Passing isTrigger false hides the banner but keeps bigBannerEnable set, so the banner can be
    /// brought back later. The stored rect is kept in either case.
    /// </summary>
    public void HideBigBanner(bool isTrigger = true)
    {
        if (isTrigger)
            bigBannerEnable = false;
        
        switch ((AdSDKType)mSetting.ad_bigbanner_type)
        {
            case AdSDKType.ADMOB:
                {
                    mAdmobModule.SetVisibleBigBanner(mSetting.ad_admob_bigbanner, false);
                }
                break;
            default:
                {
                    mAdGenerationModule.SetVisibleBigBanner(mSetting.ad_adgeneration_bigbanner, false);
                }
                break;
        }
    }
}
