using UnityEngine;

namespace datamanager
{
    /// <summary>
    /// The values the game keeps between launches, saved as JSON in PlayerPrefs by Backup. Unlock
    /// lists hold bracketed ids like "[1][2]".
    /// </summary>
    public class Setting
    {
        public string list_stage_unlock = "";
        public string list_achievement_unlock = "";

        public string new_version_url = "YOUR_STORE_URL";

        /// <summary>
        /// The ad types are ints of AdsManager.AdSDKType. ad_interstital_type is a weighted list as
        /// "type:rate:delay", and time_show_ad the percentage of interstitial calls that show one.
        /// </summary>
        public int ad_banner_type = (int)AdsManager.AdSDKType.ADMOB;
        public int ad_bigbanner_type = (int)AdsManager.AdSDKType.ADMOB;
        public int ad_videoreward_type = (int)AdsManager.AdSDKType.ADFURIKUN;
        public string ad_interstital_type = "4:2,6:1,1";
        public int time_show_ad = 30;

        public string ad_admob_banner1 = "YOUR_ADMOB_BANNER1_ID";
        public string ad_admob_banner2 = "YOUR_ADMOB_BANNER2_ID";
        public string ad_adgeneration_banner1 = "YOUR_ADGENERATION_BANNER1_ID";
        public string ad_adgeneration_banner2 = "YOUR_ADGENERATION_BANNER2_ID";
        public string ad_admob_bigbanner = "YOUR_ADMOB_BIGBANNER_ID";
        public string ad_adgeneration_bigbanner = "YOUR_ADGENERATION_BIGBANNER_ID";
        public string ad_admob_interstital = "YOUR_ADMOB_INTERSTITIAL_ID";
        public string ad_furikun_interstital = "YOUR_ADFURIKUN_INTERSTITIAL_ID";
        public string ad_adgeneration_interstital = "YOUR_ADGENERATION_INTERSTITIAL_ID";
        public string ad_furikun_video = "YOUR_ADFURIKUN_VIDEO_ID";
        public string ad_maio_video = "YOUR_MAIO_VIDEO_ID";

        /// <summary>
        /// The house-ad portal.
        /// </summary>
        public string server_url = "https://ads.portal.example";

        /// <summary>
        /// 1 while the app is in store review: house ads are then not loaded.
        /// </summary>
        public int apply_mode = 0;

        public bool IsApplyMode()
        {
            return apply_mode == 1;
        }

        public void Backup()
        {
            PlayerPrefs.SetString(DataMgr.KEY_SETTING, JsonUtility.ToJson(this));
            PlayerPrefs.Save();
        }
    }
}
