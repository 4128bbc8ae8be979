// The host's part of a Unity player, which is not on this machine: it registers the game's scenes and
// prefabs (engine data, built here as object trees holding the game's own components and the
// inspector fields they read), answers the phone's Java side, and starts the house-ad portal
// stand-in, pointing the setting server_url at it. The tests boot the game through it too.
using System;
using System.Collections.Generic;
using System.IO;
using AdPortal;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene and prefab as a fresh object tree when the engine asks for it. Boot must run
/// before PortalUrl is read, since sPortal is null until the first Boot and the getter would throw.
/// </summary>
public static class Host
{
    private static AdPortalServer sPortal;
    /// <summary>
    /// Holds the Java class names whose InitVideoReward ran since the last Boot. IsVideoReady
    /// answers from this set, and Boot empties it, so a new boot starts with no video loaded.
    /// </summary>
    private static readonly HashSet<string> sVideoLoaded = new HashSet<string>();

    /// <summary>The ad network that the TestAds scene drives.</summary>
    public static AdsManager.AdSDKType TestAdsType = AdsManager.AdSDKType.ADMOB;

    public static string PortalUrl { get { return sPortal.Url; } }

    /// <summary>A fresh engine saving into saveFolder, with the scenes, prefabs, Java side and portal.</summary>
    public static void Boot(string saveFolder)
    {
        Engine.Reset();
        // Porting.GetWritablePath returns Application.persistentDataPath, so the game's save files
        // land in saveFolder. The folder is created here because the caller may have just deleted
        // it.
        Application.persistentDataPath = saveFolder;
        Directory.CreateDirectory(saveFolder);
        RegisterScenes();
        RegisterPrefabs();
        sVideoLoaded.Clear();
        AndroidJavaObject.hook = AnswerJava;
        // The portal starts only on the first Boot in a process, and later boots reuse it, so its
        // URL does not change between boots.
        if (sPortal == null)
        {
            sPortal = AdPortalServer.Start();
        }
        // The setting is changed in place on the DataMgr instance, and Backup writes it as JSON to
        // PlayerPrefs under KEY_SETTING, so a DataMgr built later also reads the portal URL.
        // ServerMgr copies server_url only in its Init, so it needs to run after this for "/"
        // addresses to reach the portal.
        datamanager.Setting setting = datamanager.DataMgr.GetInstance().mSetting;
        setting.server_url = sPortal.Url;
        setting.Backup();
    }

    /// <summary>
    /// The Java plugins: a video is loaded once InitVideoReward ran, and showing it tells the
    /// module's listener object "True" by message, as the plugin does.
    /// </summary>
    private static object AnswerJava(string className, string method, object[] args)
    {
        // Only the method name picks the answer; className tells the modules apart. Any other
        // method returns null.
        switch (method)
        {
            case "InitVideoReward":
                sVideoLoaded.Add(className);
                return null;
            case "IsVideoReady":
                return sVideoLoaded.Contains(className);
            case "ShowVideoReward":
                // The listener's name comes from the module's class name: "pkg.SomeVideoModule"
                // gives "SomeVideoModule" after the last dot, then "SomeVideoListener". A name
                // with no dot is used whole, because LastIndexOf gives -1. Every "Module" in the
                // name is replaced.
                string listener = className.Substring(className.LastIndexOf('.') + 1).Replace("Module", "Listener");
                GameObject listenerGo = GameObject.Find(listener);
                // When no object has that name, the show does nothing and the game gets no reply.
                if (listenerGo != null)
                {
                    listenerGo.SendMessage("OnVideoRewardClosed", "True");
                }
                return null;
        }
        return null;
    }

    private static void RegisterScenes()
    {
        Engine.RegisterScene("Empty", () => new GameObject("EmptyScreen").AddComponent<EmptyScreen>());
        Engine.RegisterScene("Splash", () => new GameObject("GameManager").AddComponent<GameManager>());
        // MainMenu builds no objects at all.
        Engine.RegisterScene("MainMenu", () => { });
        Engine.RegisterScene("GamePlay", BuildGamePlay);
        Engine.RegisterScene("Loading", () =>
        {
            GameObject canvas = Canvas();
            LoadingScreen loading = UI("MainObject", canvas).AddComponent<LoadingScreen>();
            loading.mProgress = UI("Progress", canvas).AddComponent<OTProgress>();
            // The Image goes on the progress object itself, because OTProgress.SetValue fills
            // mImgProgress.
            loading.mProgress.mImgProgress = loading.mProgress.gameObject.AddComponent<Image>();
            loading.mAdRect = Rect("AdRect", canvas, 540, 960, 600, 500);
        });
        Engine.RegisterScene("Help", () =>
        {
            GameObject canvas = Canvas();
            HelpScreen help = UI("MainObject", canvas).AddComponent<HelpScreen>();
            // The animation and the Help object are created at the root, not under the canvas.
            help.mAnimation = new GameObject("HelpAnimation").AddComponent<SkeletonAnimation>();
            help.mObjHelp = new GameObject("Help");
            help.mBtnOK = Button("BtnOK", canvas, "OK");
        });
        Engine.RegisterScene("TestAds", () =>
        {
            GameObject canvas = Canvas();
            TestAds test = UI("TestAds", canvas).AddComponent<TestAds>();
            test.mRootLayout = canvas.GetComponent<Canvas>();
            test.mAdRectBound = Rect("AdRectBound", canvas, 540, 960, 600, 500);
            // TestAdsType is read when the scene is built, so it must be set before TestAds loads.
            test.type = TestAdsType;
            test.idBanner = "TEST_BANNER";
            test.idBigBanner = "TEST_BIGBANNER";
            test.idInterstitial = "TEST_INTERSTITIAL";
            test.idVideoReward = "TEST_VIDEO";
        });
    }

    private static void BuildGamePlay()
    {
        // Tagged MainCamera so the scene has a main camera.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        GameObject canvas = Canvas();
        // The name MainObject matters, because Ball.Start finds the GamePlayScreen through an
        // object of that name.
        GamePlayScreen screen = UI("MainObject", canvas).AddComponent<GamePlayScreen>();
        screen.mLbLevel = UI("LbLevel", canvas).AddComponent<Text>();

        // Both result popups start hidden.
        screen.mWinPopup = UI("WinPopup", canvas);
        screen.mWinPopup.SetActive(false);
        ResultPopup win = screen.mWinPopup.AddComponent<ResultPopup>();
        win.result = ResultPopup.ResultType.WIN;
        win.mParticleWin = UI("ParticleWin", screen.mWinPopup);
        // Program finds BtnNext by name and invokes it, which calls screen.NextGame.
        Button("BtnNext", screen.mWinPopup, "Next").onClick.AddListener(screen.NextGame);

        screen.mFailPopup = UI("FailPopup", canvas);
        screen.mFailPopup.SetActive(false);
        ResultPopup fail = screen.mFailPopup.AddComponent<ResultPopup>();
        fail.result = ResultPopup.ResultType.LOSE;
        fail.mAdRect = Rect("AdRect", screen.mFailPopup, 540, 700, 600, 500);
        fail.mBtnVideo = Button("BtnVideo", screen.mFailPopup, "Video");
        Button("BtnRetry", screen.mFailPopup, "Retry").onClick.AddListener(screen.RetryGame);
        Button("BtnMenu", screen.mFailPopup, "Menu").onClick.AddListener(screen.GoToMainMenu);
        fail.mListShopItem = new List<UIShopItem>();
        // Ids 1 to 4 are both shop item ids and spoon types: a tap passes mId to ShopModel.UseItem
        // and LevelObj.SetSpoonType.
        for (int id = 1; id <= 4; id++)
        {
            UIShopItem item = Button("Item" + id, screen.mFailPopup, "").gameObject.AddComponent<UIShopItem>();
            item.mId = id;
            // Child 0 is the Label that Button creates, so this finds its Text, which
            // UIShopItem.UpdateUI fills with "x" and the amount.
            item.mLbAmount = item.transform.GetChild(0).GetComponent<Text>();
            fail.mListShopItem.Add(item);
        }
        // The gift popup sits inside FailPopup and starts hidden. Its image is two levels down,
        // under Content.
        GameObject gift = UI("ReceivedGiftPopup", screen.mFailPopup);
        gift.SetActive(false);
        fail.mRecievedGiftPopup = gift.AddComponent<ReceivedGiftPopup>();
        fail.mRecievedGiftPopup.mImage = UI("GiftImage", UI("Content", gift)).AddComponent<Image>();
    }

    private static void RegisterPrefabs()
    {
        Engine.RegisterPrefab("Prefabs/OTDefault/DefaultPopup", () =>
        {
            // A null parent leaves the popup at the root.
            GameObject popupGo = UI("DefaultPopup", null);
            OTPopup popup = popupGo.AddComponent<OTPopup>();
            popup.title = UI("Title", popupGo).AddComponent<Text>();
            popup.msg = UI("Msg", popupGo).AddComponent<Text>();
            popup.btnOK = Button("BtnOK", popupGo, "OK").gameObject;
            // Yes and No get empty labels.
            popup.btnYes = Button("BtnYes", popupGo, "").gameObject;
            popup.btnNo = Button("BtnNo", popupGo, "").gameObject;
            return popupGo;
        });
        Engine.RegisterPrefab("Prefabs/Popups/AchievementPopup", () =>
        {
            GameObject popupGo = UI("AchievementPopup", null);
            AchievementPopup popup = popupGo.AddComponent<AchievementPopup>();
            GameObject item = UI("Item", UI("Content", popupGo));
            item.transform.localPosition = new Vector3(-200, 400, 0);
            AchievementObject achievement = item.AddComponent<AchievementObject>();
            achievement.mIcon = UI("Icon", item).AddComponent<Image>();
            achievement.mIcon.gameObject.AddComponent<Animator>();
            achievement.mTitle = UI("Title", item).AddComponent<Text>();
            achievement.mDescription = UI("Description", item).AddComponent<Text>();
            popup.item1Go = achievement;
            popup.itemDistance = new Vector2(400, 250);
            return popupGo;
        });
        for (int n = 1; n <= GlobalConfig.MAX_STAGE; n++)
        {
            // The copy is needed because a for loop variable is shared by every lambda. Without
            // it, each stage would be built with n's final value, MAX_STAGE + 1.
            int stageIndex = n;
            Engine.RegisterPrefab("Prefabs/Stages/Stage" + n, () => BuildStage(stageIndex));
        }
        Engine.RegisterPrefab("Ads/OTInterstitial", () =>
        {
            GameObject adGo = UI("OTInterstitial", null);
            AdRenteRo ad = adGo.AddComponent<AdRenteRo>();
            ad.mCanvasGroup = adGo.AddComponent<CanvasGroup>();
            // Program finds BtnAd by name to tap the house ad.
            ad.mBtnAd = Button("BtnAd", adGo, "");
            ad.mBtnClose = Button("BtnClose", adGo, "Close");
            return adGo;
        });
    }

    /// <summary>Every stage: the spoon low in the screen, a ball above it and a rock beside it.</summary>
    private static GameObject BuildStage(int stageIndex)
    {
        GameObject stage = new GameObject("Stage" + stageIndex);
        LevelObj level = stage.AddComponent<LevelObj>();
        // The spoon's y range is 200 to 1400, and the spoon's start y of 400 lies inside it.
        level.mLineLimit1 = 1400;
        level.mLineLimit2 = 200;

        // The spoon must stay a direct child, because LevelObj.Awake finds it with
        // GetComponentInChildren. Its mId stays at the default unless a spoon type was chosen.
        GameObject spoonGo = Child(new GameObject("Spoon") { tag = "Spoon" }, stage, 540, 400);
        spoonGo.AddComponent<Rigidbody2D>();
        spoonGo.AddComponent<TargetJoint2D>();
        spoonGo.AddComponent<Animator>();
        spoonGo.AddComponent<Spoon>().mSize = 1;

        // The ball starts at y 1500, above the spoon. Ball.Start registers it with MainObject's
        // GamePlayScreen, so a stage only works in a scene that has that object.
        GameObject ballGo = Child(new GameObject("Ball") { tag = "Ball" }, stage, 540, 1500);
        ballGo.AddComponent<Rigidbody2D>();
        ballGo.AddComponent<Collider2D>();
        ballGo.AddComponent<Ball>();

        GameObject rockGo = Child(new GameObject("Rock"), stage, 300, 900);
        rockGo.AddComponent<Collider2D>();
        rockGo.AddComponent<RockObj>();
        return stage;
    }

    private static GameObject Child(GameObject go, GameObject parent, float x, float y)
    {
        // The object is parented first and then placed, so x and y are in the stage's own space.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    private static GameObject Canvas()
    {
        // The canvas is a root object. BaseUtils.GetRootCanvas takes the topmost Canvas above a
        // rect.
        GameObject canvas = UI("Canvas", null);
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    private static GameObject UI(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // Rect casts transform to RectTransform, so it relies on this step running right after
        // creation.
        go.AddComponent<RectTransform>();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    private static RectTransform Rect(string name, GameObject parent, float x, float y, float width, float height)
    {
        RectTransform rect = (RectTransform)UI(name, parent).transform;
        rect.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    /// <summary>A button with its Image and a Text label child.</summary>
    private static OTButton Button(string name, GameObject parent, string label)
    {
        GameObject go = UI(name, parent);
        go.AddComponent<Image>();
        // The Label is created before any other child, which makes it child 0.
        UI("Label", go).AddComponent<Text>().text = label;
        return go.AddComponent<OTButton>();
    }
}
