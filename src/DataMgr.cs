using UnityEngine;

namespace datamanager
{
    /// <summary>
    /// Holds the game's Setting. The saved one is loaded when the manager is first created; a first
    /// run gets the defaults.
    /// </summary>
    public class DataMgr
    {
        public const string KEY_SETTING = "key_setting";

        private static DataMgr sInstance = null;

        public static DataMgr GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = new DataMgr();
            }
            return sInstance;
        }

        public Setting mSetting;

        public DataMgr()
        {
            string json = PlayerPrefs.GetString(KEY_SETTING, "");
            mSetting = json.Length > 0 ? JsonUtility.FromJson<Setting>(json) : new Setting();
        }
    }
}
