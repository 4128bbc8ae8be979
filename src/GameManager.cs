/*
 * A persistent MonoBehaviour that starts the game's managers in order and hosts coroutines for
 * them.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	private static int countShowReview = 0;

	/// <summary>
	/// This is set in Start, not Awake, so GetInstance returns null until Start has run;
	/// AdsManager's delayed interstitials depend on it.
	/// </summary>
	private static GameManager sInstance = null; 
	public static GameManager GetInstance()
	{
		return sInstance;
	}
	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (this);
	}

	void Start () {
		
		sInstance = this;

		server.ServerMgr.GetInstance().Init();

		LocalizeManager.GetInstance().Init();
		StageModel.GetInstance().Init();
		AchievementModel.GetInstance().Init();
		AdsManager.GetInstance().Init();
		
		Application.targetFrameRate = 60;

        
	}

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            datamanager.DataMgr.GetInstance().mSetting.Backup();
            TapjoyModule.Stop();
        }
        else
            TapjoyModule.Connect();
    }

	// Update is called once per frame
	void Update () {

	}

	public void Exit(){
		Application.Quit();
	}

	public void ShowReviewPopup(){

        int isShowed = PlayerPrefs.GetInt("KEY_REVIEW",0);
        if (isShowed == 1)
            {
            return;
        }
        // The counter is static and starts at 0, so only the 3rd, 6th, 9th call and so on reach
        // the popup.
        if ((++countShowReview) % 3 != 0)
        {
            return;
        }

		OTPopup popup = OTPopup.CreateYesNoPopup (LocalizeManager.GetText (TextKey.POPUP_TITLE_REVIEW), LocalizeManager.GetText (TextKey.POPUP_MSG_REVIEW), LocalizeManager.GetText (TextKey.BUTTON_RIGHT_NOW), LocalizeManager.GetText (TextKey.BUTTON_LATER));
		popup.SetCallBack ((PopupResult result) => {
			if (result == PopupResult.YES) {
				
				Application.OpenURL (datamanager.DataMgr.GetInstance ().mSetting.new_version_url);
                // The flag is saved only on YES. Choosing later keeps the popup coming back on
                // every third call.
                PlayerPrefs.SetInt("KEY_REVIEW", 1);
			}
		});
		popup.Show ();
	}

}
