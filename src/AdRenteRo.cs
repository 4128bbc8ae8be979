/*
 * Runs a house interstitial: it fetches a list of ad popups from the server's /listadpopup
 * endpoint, drops ads whose per-URL show limit is used up, and preloads one random ad along with
 * its image. ShowInterstitial gates display with a counter taken modulo popup_option, waits
 * ad_house_delay seconds and then instantiates the Ads/OTInterstitial prefab. An instance's Start
 * shows the preloaded texture and records clicks, and its OnDestroy reports the click result and
 * preloads the next ad. All of this state is static and shared between the static request and
 * preload path and the instance lifecycle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

class AdRenteRo : MonoBehaviour
{
    private const int TIME_REQUEST_NEW_ADS = 30;       // request new ads each 30 session

    public OTButton mBtnClose;
    public OTButton mBtnAd;
    public CanvasGroup mCanvasGroup;
    bool mIsClicked = false;

    /// <summary>
    /// Counts PreLoadAd calls since the last fetch; RequestPopupData resets it to zero.
    /// </summary>
    private static int sCountShow = 0;
    /// <summary>
    /// Frequency counter used by ShowInterstitial; RequestPopupData seeds it so that the first show
    /// comes soon.
    /// </summary>
    private static int sCountCallShow = 0;
    /// <summary>
    /// True while a list request is in flight; PreLoadAd does nothing during that time.
    /// </summary>
    private static bool sIsRequesting = false;

    private enum AdType
    {
        /// <summary>
        /// Default type given to a popup whose JSON has no "type" field.
        /// </summary>
        INTERSTITIAL = 3
    }

    class AdRenteRoPopup
    {
        public string title;
        public string description;
        public string img;
        public string url;
        public int max_show;
        public int max_show_viewed;
        public float ad_house_delay;
        public int popup_option;
        public int type;     
    }

    class AdRenteRoStatus
    {
        public int countShow;
        public bool isClick;

        public AdRenteRoStatus()
        {
            this.countShow = 0;
            this.isClick = false;
        }
    }

    private static List<AdRenteRoPopup> mListInterstitialAds = new List<AdRenteRoPopup>();
    /// <summary>
    /// Show and click state is keyed by ad URL and kept across refetches for as long as the process
    /// runs; nothing here saves it.
    /// </summary>
    private static Dictionary<string, AdRenteRoStatus> mListAdsStatus = new Dictionary<string, AdRenteRoStatus>();     

    void Start()
    {
        this.mIsClicked = false;

        this.mBtnClose.onClick.AddListener(() => { Destroy(this.gameObject); });

        // If the download has not finished the texture is null, and the button keeps the sprite
        // from the prefab.
        if (sPreTexture != null)
        {

            Sprite sprite = Sprite.Create(sPreTexture, new Rect(0f, 0f, sPreTexture.width, sPreTexture.height), Vector2.zero);
            this.mBtnAd.image.sprite = sprite;
        }
            
        this.mBtnAd.onClick.AddListener(() =>
        {           
            this.mIsClicked = true;     

            if (sPreInterstitial != null)
            {
                AdRenteRoStatus status;
                // Marking the click switches this ad's limit from max_show to max_show_viewed.
                if (mListAdsStatus.TryGetValue(sPreInterstitial.url, out status ))
                {
                    status.isClick = true;
                }

                Application.OpenURL(sPreInterstitial.url);
                Destroy(this.gameObject);
            } 

        });

        this.mCanvasGroup.alpha = 0;
        // Fades in from alpha 0 to 1 over 0.3 seconds; iTween calls FadeUpdate by name with each
        // value.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "FadeUpdate"));
    }

    void FadeUpdate(float value)
    {
        this.mCanvasGroup.alpha = value;        
    }

    void OnDestroy()
    {
        // Both the close button and an ad click destroy the object, so the stored callback always
        // receives whether the ad was clicked.
        if (sCallBack != null)
            sCallBack(this.mIsClicked);

        // Each closed ad triggers preloading of the next one.
        PreLoadAd();
    }

    public delegate void InterstitialDelegate(bool isClick);

    static AdRenteRoPopup sPreInterstitial = null;
    static Texture2D sPreTexture;
    static InterstitialDelegate sCallBack = null;

    public static void Init()
    {	
        sIsRequesting = false;
        RequestPopupData();
    }

    private static void AddAd(string url)
    {
        if (!mListAdsStatus.ContainsKey(url))
        {
            mListAdsStatus.Add(url, new AdRenteRoStatus());
        }
    }

    private static void RequestPopupData()
    {
        AdRenteRo.sCountShow = 0;
        sIsRequesting = true;

        string url = datamanager.DataMgr.GetInstance().mSetting.server_url + "/listadpopup";

        GameManager.GetInstance().StartCoroutine(server.ServerMgr.GetInstance().Request(url, null, (server.DataStruct serverData) =>
        {
            sIsRequesting = false;

            if (serverData.resultRequest == server.ResultRequest.R_SUCCESS)
            {
                if (serverData.result != null && serverData.result.Count > 0)
                {
                    mListInterstitialAds.Clear();

                    for (int i = 0; i < serverData.result.Count; i++)
                    {
                        var item = serverData.result[i];                
                       
                        AdRenteRoPopup popup = new AdRenteRoPopup();
                        popup.img = BaseUtils.Json_GetString(item, "img");
                        popup.url = BaseUtils.Json_GetString(item, "url");
                        popup.title = BaseUtils.Json_GetString(item, "title");
                        // Entries with an empty title are skipped before any status entry is
                        // created for them.
                        if (popup.title.Length <= 0)
                            continue;


                        popup.description = BaseUtils.Json_GetString(item, "description");
                        // Defaults used when fields are missing: popup_option 10, max_show_viewed
                        // 2, and type INTERSTITIAL.
                        popup.popup_option = BaseUtils.Json_GetInt(item, "popup_option", 10);
                        popup.max_show = BaseUtils.Json_GetInt(item, "max_show");
                        popup.max_show_viewed = BaseUtils.Json_GetInt(item, "max_show_viewed", 2);
                        popup.ad_house_delay = BaseUtils.Json_GetInt(item, "ad_house_delay");
                        popup.type = BaseUtils.Json_GetInt(item, "type", (int)AdType.INTERSTITIAL);

                        // Every kept item overwrites this value, so the last one processed wins.
                        // With popup_option 10 it becomes 8; the next two ShowInterstitial calls
                        // raise it to 9 (skipped) and then 0 (shown).
                        AdRenteRo.sCountCallShow = popup.popup_option - 2;

                        AdRenteRoStatus status;
                        if (mListAdsStatus.TryGetValue(popup.url, out status))
                        {
                            // An ad that has already passed its limit is left out: clicked ads are
                            // held to max_show_viewed, unclicked ones to max_show.
                            if ( (status.isClick && status.countShow > popup.max_show_viewed) || 
                                 (!status.isClick && status.countShow > popup.max_show))
                            {
                                continue;
                            }
                        }   

                        mListInterstitialAds.Add(popup);
                        AddAd(popup.url);                                                    
                    }
                }
                // Runs after every successful response, even when the list came back empty or was
                // not replaced.
                PreLoadAd();
            }
        }, false));
    }

    private static void PreLoadAd()
    {
        if (sIsRequesting)
            return;

        if (datamanager.DataMgr.GetInstance().mSetting.IsApplyMode())
            return;

        sCountShow += 1;

        // The refetch only sets sIsRequesting; the rest of this call still picks from the current
        // list.
        if (sCountShow >= TIME_REQUEST_NEW_ADS)
        {            
            RequestPopupData();           
        }

        if (mListInterstitialAds.Count <= 0)
            return;

        // Picks uniformly among all remaining ads; the int overload of Random.Range excludes the
        // upper bound.
        sPreInterstitial = mListInterstitialAds[UnityEngine.Random.Range(0, mListInterstitialAds.Count)];

        // Clearing the texture makes ShowInterstitial refuse until this download completes.
        sPreTexture = null;
        if (GameManager.GetInstance())
        {
            GameManager.GetInstance().StartCoroutine(server.ServerMgr.GetInstance().DownloadImageFromUrl(sPreInterstitial.img, delegate(Texture2D tex)
            {
                sPreTexture = tex;
            }));
        }          
    }

    private static void RemoveUnusedAds(string url)
    {
        for (int i = 0; i < mListInterstitialAds.Count; i++)
        {
            // Removes only the first entry with a matching URL.
            if (mListInterstitialAds[i].url.CompareTo(url) == 0)
            {
                mListInterstitialAds.RemoveAt(i);
                break;
            }
        }
    }

    public static void ShowMoreApp()
    {

    }

    /// <summary>
    /// Returns true only when a display has been scheduled; every refusal path reports false to the
    /// callback. alwayShow skips both the frequency gate and the delay.
    /// </summary>
    public static bool ShowInterstitial(bool alwayShow = false, InterstitialDelegate callBack = null, MonoBehaviour target = null)
    {
        sCallBack = null;
        if (sPreInterstitial == null )
        {
            if(callBack != null)
                callBack(false);
            PreLoadAd();
            return false;
        }            

        if (sPreTexture == null)
        {
            if (callBack != null)
                callBack(false);
            return false;
        }
        
        if (!alwayShow)
        {
            // Example: with popup_option 10 and the counter at 0, nine calls return false and the
            // tenth shows the ad.
            sCountCallShow = (sCountCallShow+1) % sPreInterstitial.popup_option;
            if (sCountCallShow != 0)
            {
                if (callBack != null)
                    callBack(false);

                return false;
            }              
        }


        if (target == null)
        {
            target = GameManager.GetInstance();
        }

        // The delay value comes from the JSON as an int and is stored as a float number of
        // seconds.
        target.StartCoroutine(BaseUtils.RunAction(alwayShow ? 0 : sPreInterstitial.ad_house_delay, () =>
        {

            AdRenteRoStatus status;
            if (mListAdsStatus.TryGetValue(sPreInterstitial.url, out status))
            {
                // The count goes up when the ad is displayed; once it passes the limit, the ad
                // leaves the pool, though sPreInterstitial keeps pointing at it until the next
                // PreLoadAd.
                status.countShow += 1;
                if ((status.isClick && status.countShow > sPreInterstitial.max_show_viewed) ||
                    (!status.isClick && status.countShow > sPreInterstitial.max_show))
                {
                    RemoveUnusedAds(sPreInterstitial.url);
                }
            }            

            // The callback is stored only at this point, so the destroyed instance reports to the
            // caller whose show actually ran.
            sCallBack = callBack;
            var ui = Resources.Load<GameObject>("Ads/OTInterstitial");
            Instantiate(ui);

        }));

        return true;
    }

    public void StopInterstitial()
    {

    }
}
