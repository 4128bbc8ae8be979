/*
 * Loads achievement definitions from the bundled JSON resource Databases/achivement_config and
 * tracks which ones are unlocked through a string of bracketed ids kept in the shared settings
 * object. Init must run before any other member, because it captures the settings object and
 * builds the list that every other method reads. SubmitScore unlocks each still-locked achievement
 * whose score threshold the given score reaches, saves the settings, and shows one popup if
 * anything was unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class AchievementModel
{
    private static AchievementModel sInstance = null;
    
    public static AchievementModel GetInstance()
    {
        if (sInstance == null)
            sInstance = new AchievementModel();

        return sInstance;
    }

    private datamanager.Setting mSetting;


    private List<AchievementItem> mListAchievement;


    public void Init()
    {
        mSetting = datamanager.DataMgr.GetInstance().mSetting;

        this.mListAchievement = new List<AchievementItem>();
        this.mListAchievement.Clear();

        TextAsset jsonFile = Resources.Load<TextAsset>("Databases/achivement_config");

        JSONNode jsonObj = JSONNode.Parse(jsonFile.text);
        if (jsonObj != null)
        {
            JSONNode achievments = jsonObj["Achievements"];
            
            for (int i = 0; i < achievments.Count; i++)
            {
                AchievementItem item = new AchievementItem();
                item.id = achievments[i]["id"].AsInt;
                item.name = achievments[i]["name"];
                item.description = achievments[i]["description"];
                item.score = achievments[i]["score"].AsInt;
                // Unlock state is read back from the saved settings string, so unlocks survive a
                // restart; isJusUnlock starts false here and is only set by UnlockAchievement.
                item.isUnlock = this.CheckUnlock(item.id);
                item.isJusUnlock = false;

                this.mListAchievement.Add(item);
            }
        }
    }

    public List<AchievementItem> GetListAchievement()
    {
        return this.mListAchievement;
    }

    private void UnlockAchievement(int achievementId)
    {
        if (!this.CheckUnlock(achievementId))
        {
            // Wrapping each id in brackets lets Contains match whole ids only, so after unlocking
            // 1 the string "[1]" does not make CheckUnlock(12) look for a match inside "[12]".
            mSetting.list_achievement_unlock += "[" + achievementId + "]";
            mSetting.Backup();

            for (int i = 0; i < this.mListAchievement.Count; i++)
            {
                if (this.mListAchievement[i].id == achievementId)
                {
                    this.mListAchievement[i].isUnlock = true;
                    this.mListAchievement[i].isJusUnlock = true;
                }
            }
        }
    }

    public bool CheckUnlock(int achievementId)
    {
        // Needs Init to have run, since mSetting is only assigned there.
        return mSetting.list_achievement_unlock.Contains("[" + achievementId + "]");
    }

    public bool SubmitScore(int score)
    {
        List<AchievementItem> listAchievementState = new List<AchievementItem>();
        for (int i = 0; i < this.mListAchievement.Count; i++)
        {
            // Example: with thresholds 100 and 500 and nothing unlocked, SubmitScore(300) unlocks
            // only the first; a later SubmitScore(600) unlocks the second and skips the first
            // because isUnlock is already true.
            if (!this.mListAchievement[i].isUnlock && score >= this.mListAchievement[i].score)
            {
                listAchievementState.Add(this.mListAchievement[i]);
                this.UnlockAchievement(this.mListAchievement[i].id);
            }
        }

        if (listAchievementState.Count > 0)
        {
            // The popup is shown once per call, no matter how many achievements were unlocked.
            AchievementPopup popup = OTBasePopup.CreatePopup<AchievementPopup>("AchievementPopup");
            popup.Show();

            return true;
        }

        return false;
    }

    public class AchievementItem
    {
        public int id;
        public string name;
        public string description;
        public int score;

        public bool isUnlock;
        public bool isJusUnlock;
    }
}
