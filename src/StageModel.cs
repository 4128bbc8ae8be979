/*
 * Records unlocked stages as bracketed indices in the shared settings string and saves them
 * through Backup. Init must run first, because it assigns the settings object.
 */
using UnityEngine;

public class StageModel
{

    public class StageItem
    {
        public int stageIndex;


        public bool isUnlock;
    }

    private static StageModel sInstance = null;

    public static StageModel GetInstance()
    {
        if (sInstance == null)
            sInstance = new StageModel();

        return sInstance;
    }

    private datamanager.Setting mSetting;

    public void Init()
    {
        mSetting = datamanager.DataMgr.GetInstance().mSetting;
    }

    public void UnlockStage(int stageIndex)
    {
        // Indices above MAX_STAGE (50) are ignored; 50 itself is accepted.
        if (stageIndex > GlobalConfig.MAX_STAGE)
            return;

        if (!this.CheckUnlock(stageIndex))
        {
            // Brackets keep matches exact, so stage 1 being unlocked does not make stage 10 look
            // unlocked.
            mSetting.list_stage_unlock += "[" + stageIndex + "]";
            mSetting.Backup();
        }
    }

    public bool CheckUnlock(int stageIndex)
    {
        return mSetting.list_stage_unlock.Contains("[" + stageIndex + "]");
    }
}
