/*
 * A test screen for one ad module. Start builds the module chosen by the inspector's type, and
 * OnGUI draws buttons that call it with the ids set in the inspector.
 */
using UnityEngine;

public class TestAds : MonoBehaviour {

    public Canvas mRootLayout;
    public RectTransform mAdRectBound;

    /// <summary>
    /// Read only in Start, so changing it once the scene is running has no effect.
    /// </summary>
    public AdsManager.AdSDKType type;
    private IBaseAd mAd;
    /// <summary>
    /// An empty id hides the whole group of buttons for that ad kind.
    /// </summary>
    public string idBanner, idBigBanner, idInterstitial, idVideoReward;
	// Use this for initialization
	void Start () {
	    // NONE, ADRENTERO, NEND and AMOAD get the base IBaseAd, whose buttons only log. Its
	    // ShowVideoReward reports false.
	    switch(type)
        {
            case AdsManager.AdSDKType.ADMOB: mAd = new AdmobModule();break;
            case AdsManager.AdSDKType.ADGENERATION: mAd = new AdGenerationModule(); break;
            case AdsManager.AdSDKType.ADFURIKUN: mAd = new AdfurikunModule(); break;
            case AdsManager.AdSDKType.MAIO: mAd = new MaioModule(); break;
            default: mAd = new IBaseAd();break;
        }
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// Unity calls this for each GUI event, so the layout and button checks run several times per
    /// frame. A button's action runs on the event in which it is clicked.
    /// </summary>
    void OnGUI()
    {
        // mAdRectBound is converted to screen coordinates each time this runs. Only the
        // SetRectBigBanner button uses the result, passing its position and size.
        Rect bound = BaseUtils.GetScreenRect(mAdRectBound, mRootLayout);

        // Sizes follow the screen width. At 1080 pixels a button is at least 515 wide and 108
        // high, and the font set below is 43.
        GUILayoutOption[] opts = new GUILayoutOption[]{ GUILayout.MinWidth((Screen.width - 50) / 2), GUILayout.MinHeight((int)(Screen.width * 0.1f)) };
        GUI.skin.button.fontSize = (int)(Screen.width * 0.04f);
        // Lays out two rows of two boxes each: banner and big banner on top, interstitial and
        // video below.
        GUILayout.BeginHorizontal("label");
        GUILayout.BeginVertical("box");
        if (idBanner.Length > 0)
        {
            if (GUILayout.Button("InitBanner", opts))
            {
                mAd.InitBanner(idBanner,false);
            }
            if (GUILayout.Button("SetVisibleBanner true", opts))
            {
                mAd.SetVisibleBanner(idBanner, true);
            }
            if (GUILayout.Button("SetVisibleBanner false", opts))
            {
                mAd.SetVisibleBanner(idBanner, false);
            }
        }
        GUILayout.EndVertical();
        GUILayout.Space(10);
        GUILayout.BeginVertical("box");
        if (idBigBanner.Length > 0)
        {
            if (GUILayout.Button("InitBigBanner", opts))
            {
                mAd.InitBigBanner(idBigBanner,false);
            }
            if (GUILayout.Button("SetVisibleBigBanner true", opts))
            {
                mAd.SetVisibleBigBanner(idBigBanner, true);
            }
            if (GUILayout.Button("SetVisibleBigBanner false", opts))
            {
                mAd.SetVisibleBigBanner(idBigBanner, false);
            }
            if (GUILayout.Button("SetRectBigBanner", opts))
            {
                mAd.SetRectBigBanner(idBigBanner, bound.x, bound.y, bound.size.x, bound.size.y);
            }
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal("label");
        GUILayout.BeginVertical("box");
        if (idInterstitial.Length > 0)
        {
            if (GUILayout.Button("InitInterstitial", opts))
            {
                mAd.InitInterstitial(idInterstitial);
            }
            if (GUILayout.Button("ShowInterstitial", opts))
            {
                mAd.ShowInterstitial(idInterstitial);
            }
            if (GUILayout.Button("StopInterstitial", opts))
            {
                mAd.StopInterstitial(idInterstitial);
            }
        }
        GUILayout.EndVertical();
        GUILayout.Space(10);
        GUILayout.BeginVertical("box");
        if (idVideoReward.Length > 0)
        {
            if (GUILayout.Button("InitVideoReward", opts))
            {
                mAd.InitVideoReward(idVideoReward);
            }
            if (GUILayout.Button("Check VideoReady", opts))
            {
                // Writes the readiness result to the log. A base IBaseAd module logs false here.
                Debug.Log(mAd.IsVideoReady(idVideoReward));
            }
            if (GUILayout.Button("ShowVideoReward", opts))
            {
                // The reward flag only goes to the log, and nothing else reacts to it.
                mAd.ShowVideoReward(idVideoReward, (isReward) =>
                {
                    Debug.Log("IsReward:"+isReward);
                });
            }
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }
}
