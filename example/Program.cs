// The start: boots the game through Host and plays one session as a player would, printing what
// happens: Empty -> Splash, a won stage 1, Next through Loading to stage 2, a lost stage 2, the video
// and its gift, saved, a house ad, and the ad test screen's AdMob video.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        // The save folder is deleted first so that each run starts without save files; Boot
        // creates it again.
        string saveFolder = Path.Combine(Path.GetTempPath(), "spoon-example-save");
        if (Directory.Exists(saveFolder))
        {
            Directory.Delete(saveFolder, true);
        }
        Host.Boot(saveFolder);

        Say("Boot: Empty -> Splash");
        SceneManager.LoadScene("Empty");
        Engine.Run(0.2f);
        Say("Scene " + Engine.ActiveScene + ", GameManager running: " + (GameManager.GetInstance() != null));

        Say("Stage 1");
        SceneManager.LoadScene("GamePlay");
        Engine.Run(0.2f);
        // Host's GamePlay builder names the screen object MainObject.
        GamePlayScreen screen = GameObject.Find("MainObject").GetComponent<GamePlayScreen>();
        Say("Level label " + screen.mLbLevel.text);

        GameObject spoon = GameObject.Find("Spoon");
        // The press lands at (540, 400), the spoon's place in every stage. One frame is stepped so
        // the press registers, then the held pointer moves to (600, 900) for a second before it is
        // released.
        Input.mousePosition = new Vector3(540, 400, 0);
        Input.SetMouseButton(true);
        Engine.Step(1f / 60);
        Input.mousePosition = new Vector3(600, 900, 0);
        Engine.Run(1f);
        Input.SetMouseButton(false);
        Say("Dragged the spoon: joint target " + spoon.GetComponent<TargetJoint2D>().target);

        GameObject ball = GameObject.Find("Ball");
        // The catch is sent as a message, with the ball's collider, instead of coming from
        // physics.
        spoon.SendMessage("OnCollisionEnter2D", new Collision2D(ball.GetComponent<Collider2D>(), new Vector2(0, -3)));
        Say("The spoon holds the ball");
        Engine.Run(3.5f);
        Say("Win panel shown: " + screen.mWinPopup.activeSelf + ", stage 1 unlocked: " + StageModel.GetInstance().CheckUnlock(1));
        foreach (AchievementModel.AchievementItem item in AchievementModel.GetInstance().GetListAchievement())
        {
            Say("Achievement " + item.name + (item.isUnlock ? ": unlocked" : ": locked"));
        }

        Say("Next -> Loading -> stage 2");
        // BtnNext's listener is screen.NextGame, set in Host.
        GameObject.Find("BtnNext").GetComponent<OTButton>().onClick.Invoke();
        Engine.Run(0.5f);
        Say("Scene " + Engine.ActiveScene);
        Engine.Run(3.5f);
        // The GamePlay scene was rebuilt, so the old screen reference is replaced.
        screen = GameObject.Find("MainObject").GetComponent<GamePlayScreen>();
        Say("Scene " + Engine.ActiveScene + ", level label " + screen.mLbLevel.text);

        Say("The ball falls out of view");
        // Sent directly. Ball.OnBecameInvisible removes the ball from the screen.
        GameObject.Find("Ball").SendMessage("OnBecameInvisible");
        Engine.Run(2f);
        ResultPopup fail = screen.mFailPopup.GetComponent<ResultPopup>();
        Say("Lose panel shown: " + screen.mFailPopup.activeSelf + ", video button shown: " + fail.mBtnVideo.gameObject.activeSelf);

        // The item count is compared three times: before the video, after the gift, and after
        // ShopModel re-reads its save. This checks that the gift was written to disk.
        int before = TotalItems();
        Say("Watch the video");
        // The video's answer comes back through Host.AnswerJava, which sends "True" to the
        // module's listener.
        fail.mBtnVideo.onClick.Invoke();
        Engine.Run(4f);
        Say("Items before the gift " + before + ", after " + TotalItems());
        ShopModel.GetInstance().Init();
        Say("Items read back from the save file " + TotalItems());

        Say("A house ad, tapped");
        AdRenteRo.ShowInterstitial(true, isClick => Say("House ad closed, clicked: " + isClick));
        Engine.Run(0.5f);
        GameObject.Find("BtnAd").GetComponent<OTButton>().onClick.Invoke();
        Engine.Run(0.1f);

        Say("The ad test screen: AdMob video");
        // TestAds uses Host.TestAdsType, which is AdMob unless changed. The clicks must run in
        // this order, since Host reports a video as ready only after InitVideoReward ran for that
        // class.
        SceneManager.LoadScene("TestAds");
        Engine.Run(0.1f);
        GUILayout.Click("InitVideoReward");
        GUILayout.Click("Check VideoReady");
        GUILayout.Click("ShowVideoReward");
        Engine.Run(0.1f);
        Say("Errors: " + Engine.Errors.Count);
    }

    private static int TotalItems()
    {
        int total = 0;
        // Sums amount over every item the list returns, so an empty list gives 0.
        foreach (ShopModel.ShopItem item in ShopModel.GetInstance().GetListAchievement())
        {
            total += item.amount;
        }
        return total;
    }

    private static void Say(string text)
    {
        Console.WriteLine("== " + text);
    }
}
