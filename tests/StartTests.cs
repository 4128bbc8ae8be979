/*
 * Checks start-up routing to Splash, what GameManager sets up there, text lookup by key, and the
 * pause, resume and exit handlers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void EmptyGoesToSplashWhereGameManagerStartsEverything()
    {
        // Boot is used here instead of Start, and the Empty scene is loaded by hand.
        Play.Boot();
        SceneManager.LoadScene("Empty");
        Engine.Run(0.1f);
        Assert.Equal("Splash", Engine.ActiveScene);
        Assert.NotNull(GameManager.GetInstance());
        // On start GameManager sets 60 fps, calls InitVideoReward once and requests /listadpopup.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1, Play.Calls("InitVideoReward"));
        Assert.Contains("/listadpopup -> OK", Play.Output.ToString());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AScreenWithoutGameManagerGoesToSplash()
    {
        Play.Boot();
        // Loading a screen while no GameManager exists sends play to Splash within one step.
        SceneManager.LoadScene("Loading");
        Engine.Step(0.1f);
        Assert.Equal("Splash", Engine.ActiveScene);
    }

    [Fact]
    public void TextsFollowTheKeysAndMissingOnesSaySo()
    {
        Play.Start();
        Assert.Equal("あとで", LocalizeManager.GetText(TextKey.BUTTON_LATER));
        Assert.Equal("レビューのお願い", LocalizeManager.GetText(TextKey.POPUP_TITLE_REVIEW));
        // A key with no text returns a marker that holds its numeric id.
        Assert.Equal("MISSING TEXT id=9", LocalizeManager.GetText((TextKey)9));
    }

    [Fact]
    public void PauseSavesAndStopsTapjoyResumeConnectsExitQuits()
    {
        Play.Start();
        // The stage string is set before pausing, so finding "[7]" in the file proves that pausing
        // saved the setting held in memory.
        datamanager.DataMgr.GetInstance().mSetting.list_stage_unlock = "[7]";
        GameObject manager = GameManager.GetInstance().gameObject;
        // SendMessage calls the same handler Unity calls when the app pauses.
        manager.SendMessage("OnApplicationPause", true);
        Assert.Equal(1, Play.Calls("TapjoyModule.stop"));
        Assert.Contains("[7]", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "playerprefs.json")));
        manager.SendMessage("OnApplicationPause", false);
        Assert.Equal(1, Play.Calls("TapjoyModule.connect"));
        // Exit asks the application to quit.
        GameManager.GetInstance().Exit();
        Assert.True(Application.quitRequested);
    }
}
