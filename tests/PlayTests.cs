/*
 * Plays stages end to end. Each test boots through Play.Start and loads a level with Play.Stage.
 * It drives the spoon with the pointer, collision and visibility messages and popup buttons while
 * Engine time runs on. The asserts check labels, popups, saved unlocks, shop amounts, printed
 * sounds and native calls, and their timings bound the game's delays, such as how long the ball
 * must be held to win.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests
{
    [Fact]
    public void AStageLoadsWithItsLabelBannerSpoonAndRock()
    {
        Play.Start();
        GamePlayScreen screen = Play.Stage(3);
        Assert.Equal("3/50", screen.mLbLevel.text);
        Assert.Equal(1, Play.Calls("SetBannerVisible(YOUR_ADMOB_BANNER1_ID, True)"));
        Assert.Contains("[sound] play stagestart", Play.Output.ToString());

        GameObject spoon = GameObject.Find("Spoon");
        Input.mousePosition = new Vector3(540, 400, 0);
        Input.SetMouseButton(true);
        Engine.Step(1f / 60);
        Input.mousePosition = new Vector3(640, 700, 0);
        Engine.Run(1);
        Vector2 target = spoon.GetComponent<TargetJoint2D>().target;
        // Pressed at (540, 400) and moved to (640, 700), the joint target may still trail the
        // pointer by up to 5 units on each axis after a second.
        Assert.InRange(target.x, 635, 640.01f);
        Assert.InRange(target.y, 695, 700.01f);

        GameObject rock = GameObject.Find("Rock");
        Play.Touch(spoon, rock);
        Engine.Step(1f / 60);
        // Unity reports a destroyed object as equal to null through ==, so this shows the touched
        // rock was destroyed.
        Assert.True(rock == null);
    }

    [Fact]
    public void TheDragIsClampedBetweenTheStageLines()
    {
        Play.Start();
        Play.Stage(1);
        TargetJoint2D joint = GameObject.Find("Spoon").GetComponent<TargetJoint2D>();
        Input.mousePosition = new Vector3(540, 400, 0);
        Input.SetMouseButton(true);
        Engine.Step(1f / 60);
        Input.mousePosition = new Vector3(540, 5000, 0);
        Engine.Run(1);
        // Dragging far past either edge leaves the target near y 1400 at the top and near 200 at
        // the bottom.
        Assert.InRange(joint.target.y, 1390, 1400.01f);
        Input.mousePosition = new Vector3(540, -5000, 0);
        Engine.Run(1);
        Assert.InRange(joint.target.y, 199.99f, 210);
    }

    [Fact]
    public void SpoonThreeClosesItsMouthAndThenCountsDoubleTime()
    {
        Play.Start();
        LevelObj.SetSpoonType(3);
        GamePlayScreen screen = Play.Stage(1);
        Spoon spoon = GameObject.Find("Spoon").GetComponent<Spoon>();
        Assert.Equal(3, spoon.mId);
        // Spoon 3 starts at scale 0.95 and triggers CloseMouth, and the mouth is closed within 3.1
        // s.
        Assert.Equal(0.95f, spoon.transform.localScale.x, 3);
        Assert.Contains("SetTrigger CloseMouth", spoon.GetComponent<Animator>().history);
        Engine.Run(3.1f);
        Assert.True(spoon.mIsCloseMount);
        Play.Touch(spoon.gameObject, GameObject.Find("Ball"));
        Engine.Run(0.7f);
        // Once closed, a touch wins within 0.7 s, whereas a normal spoon in
        // HoldingTheBallWinsTheStage is still holding at 0.7 s and wins by 1.3 s.
        Assert.True(screen.mIsGameOver && screen.mIsWin);
    }

    [Fact]
    public void HoldingTheBallWinsTheStage()
    {
        Play.Start(s => { s.time_show_ad = 100; s.ad_interstital_type = "4"; });
        GamePlayScreen screen = Play.Stage(4);
        GameObject spoon = GameObject.Find("Spoon");
        GameObject ball = GameObject.Find("Ball");
        Play.Touch(spoon, ball);
        Engine.Run(0.7f);
        // 0.7 s of holding is not yet enough, and the win comes between 0.7 and 1.3 s.
        Assert.False(screen.mIsGameOver);
        Assert.Single(ball.GetComponent<Rigidbody2D>().forces);
        Engine.Run(0.6f);
        Assert.True(screen.mIsWin);
        Engine.Run(0.3f);
        Assert.True(screen.mWinPopup.activeSelf);
        Assert.False(screen.mFailPopup.activeSelf);
        Assert.True(StageModel.GetInstance().CheckUnlock(4));
        Assert.Equal(1, Play.Calls("submitScoreToGameCenter(YOUR_LEADERBOARD_ID, 4)"));
        Assert.Contains("[sound] play win", Play.Output.ToString());
        Assert.Empty(Engine.Errors);
        // The first win unlocked an achievement, whose popup takes the interstitial's place.
        Engine.Run(0.3f);
        Assert.Equal(0, Play.Calls("AdmobModule.ShowInterstitial"));
        // On a second win at stage 4 the interstitial does show, within 0.4 s.
        Play.Stage(4).GameOver(true);
        Engine.Run(0.4f);
        Assert.Equal(1, Play.Calls("AdmobModule.ShowInterstitial"));

        // In the editor there is no Java side, and the round still ends.
        Application.platform = RuntimePlatform.WindowsEditor;
        screen = Play.Stage(5);
        Play.Touch(GameObject.Find("Spoon"), GameObject.Find("Ball"));
        Engine.Run(1.6f);
        Assert.True(screen.mWinPopup.activeSelf);
        Assert.True(StageModel.GetInstance().CheckUnlock(5));
    }

    [Fact]
    public void LetGoOfTheBallBeforeTheTimeAndItStartsAgain()
    {
        Play.Start();
        GamePlayScreen screen = Play.Stage(1);
        GameObject spoon = GameObject.Find("Spoon");
        GameObject ball = GameObject.Find("Ball");
        Play.Touch(spoon, ball);
        Engine.Run(1);
        spoon.SendMessage("OnCollisionExit2D", new Collision2D(ball.GetComponent<Collider2D>(), Vector2.zero));
        Play.Touch(spoon, ball);
        // Holding 1 s, releasing, then holding another 1 s makes 2 s in all, more than the 1.3 s
        // that wins, so the release restarted the hold time.
        Engine.Run(1);
        Assert.False(screen.mIsGameOver);
    }

    [Fact]
    public void TheFirstResultStandsWhenTheBallFallsAfterAWin()
    {
        Play.Start();
        GamePlayScreen screen = Play.Stage(1);
        screen.GameOver(true);
        // The ball leaving view after a win does not turn the result into a loss.
        GameObject.Find("Ball").SendMessage("OnBecameInvisible");
        Engine.Run(0.5f);
        Assert.True(screen.mIsWin);
        Assert.True(screen.mWinPopup.activeSelf);
        Assert.False(screen.mFailPopup.activeSelf);
    }

    [Fact]
    public void ALostStageOffersTheVideoWhoseGiftIsSavedAndUsable()
    {
        Play.Start();
        GamePlayScreen screen = Play.Stage(2);
        // The ball leaving view on its own loses the stage.
        GameObject.Find("Ball").SendMessage("OnBecameInvisible");
        Engine.Run(0.3f);
        Assert.True(screen.mFailPopup.activeSelf);
        Assert.False(screen.mIsWin);
        Assert.Contains("[sound] play fail", Play.Output.ToString());
        ResultPopup fail = screen.mFailPopup.GetComponent<ResultPopup>();
        Assert.True(fail.mBtnVideo.gameObject.activeSelf);

        fail.mBtnVideo.onClick.Invoke();
        Assert.False(fail.mBtnVideo.gameObject.activeSelf);
        Assert.True(fail.mRecievedGiftPopup.gameObject.activeSelf);
        // The gift popup closes by itself within 3.5 s.
        Engine.Run(3.5f);
        Assert.False(fail.mRecievedGiftPopup.gameObject.activeSelf);
        UIShopItem gifted = fail.mListShopItem.Find(item => item.mItemInfo.amount == 1);
        Assert.Equal("x1", gifted.mLbAmount.text);

        gifted.GetComponent<OTButton>().onClick.Invoke();
        Assert.Equal("x0", gifted.mLbAmount.text);
        Assert.Equal(0, ShopModel.GetInstance().GetItem(gifted.mId).amount);
        // Using the item again at 0 leaves the amount at 0 instead of going below.
        gifted.GetComponent<OTButton>().onClick.Invoke();
        Assert.Equal(0, ShopModel.GetInstance().GetItem(gifted.mId).amount);
        Play.Click("BtnRetry");
        Engine.Run(0.1f);
        // Retry starts the stage with the spoon just used.
        Assert.Equal(gifted.mId, GameObject.Find("Spoon").GetComponent<Spoon>().mId);
        ShopModel.GetInstance().Init();
        Assert.Equal(0, ShopModel.GetInstance().GetItem(gifted.mId).amount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NextGoesThroughLoadingToTheNextStageRetryAndMenuLoadTheirScenes()
    {
        Play.Start();
        Play.Stage(7).GameOver(true);
        Engine.Run(0.3f);
        Play.Click("BtnNext");
        Engine.Run(0.2f);
        Assert.Equal("Loading", Engine.ActiveScene);
        // Loading places the big banner at 240, 710, 600 by 500, centred on the 1080 by 1920
        // screen: 240 + 600 + 240 = 1080 and 710 + 500 + 710 = 1920.
        Assert.Equal(1, Play.Calls("SetRect(YOUR_ADMOB_BIGBANNER_ID, 240, 710, 600, 500)"));
        Engine.Run(1.5f);
        // 1.7 s after Next the progress bar is between half and 0.6 full, and 3.3 s after Next
        // stage 8 is playing with the big banner hidden.
        Assert.InRange(GameObject.Find("Progress").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.5f, 0.6f);
        Engine.Run(1.6f);
        Assert.Equal("GamePlay", Engine.ActiveScene);
        Assert.Equal("8/50", GameObject.Find("LbLevel").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(1, Play.Calls("SetRectangleVisible(YOUR_ADMOB_BIGBANNER_ID, False)"));

        GameObject.Find("Ball").SendMessage("OnBecameInvisible");
        Engine.Run(0.3f);
        Play.Click("BtnRetry");
        Engine.Run(0.1f);
        // Retry after a loss stays on level 8.
        Assert.Equal("8/50", GameObject.Find("LbLevel").GetComponent<UnityEngine.UI.Text>().text);
        GameObject.Find("MainObject").GetComponent<GamePlayScreen>().GoToMainMenu();
        Engine.Step(0.1f);
        Assert.Equal("MainMenu", Engine.ActiveScene);
    }

    [Fact]
    public void PlayWrapsToStageOneAfterFifty()
    {
        Play.Start();
        GamePlayScreen.mLevel = 50;
        Play.Stage(50).NextGame();
        Engine.Run(3.2f);
        // Next after stage 50 wraps to stage 1, labelled 1/50.
        Assert.Equal(1, GamePlayScreen.mLevel);
        Assert.Equal("1/50", GameObject.Find("LbLevel").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void StageUnlocksAreSavedAndThoseAboveFiftyIgnored()
    {
        Play.Start();
        StageModel.GetInstance().UnlockStage(12);
        // The duplicate unlock is stored once and 51, past the last stage, is dropped, leaving
        // "[12]".
        StageModel.GetInstance().UnlockStage(12);
        StageModel.GetInstance().UnlockStage(51);
        Assert.Equal("[12]", datamanager.DataMgr.GetInstance().mSetting.list_stage_unlock);
        // Clearing the private DataMgr singleton lets Init start from a fresh DataMgr, so the
        // checks rest on what was saved. Stage 1 stays locked because only 12 was unlocked here.
        typeof(datamanager.DataMgr).GetField("sInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        StageModel.GetInstance().Init();
        Assert.True(StageModel.GetInstance().CheckUnlock(12));
        Assert.False(StageModel.GetInstance().CheckUnlock(1));
        Assert.False(StageModel.GetInstance().CheckUnlock(51));
    }
}
