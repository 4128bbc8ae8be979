/*
 * Runs one stage by instantiating the prefab for the static mLevel and showing the level label.
 * GameOver ends the round: it plays a sound, records a win, and opens the win or fail popup after
 * a short delay. RetryGame reloads the GamePlay scene, and NextGame raises mLevel and reloads
 * through the loading screen. With mIsDesignLevel set, the Splash redirect and stage loading are
 * skipped, and NextGame just retries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class GamePlayScreen : BaseScreen
{

    /// <summary>
    /// Static, so it survives the scene reloads done by RetryGame and NextGame.
    /// </summary>
    public static int mLevel = 1;

    public GameObject mWinPopup;

    public GameObject mFailPopup;

    public bool mIsGameOver;

    public bool mIsWin;

    public Text mLbLevel;

    public bool mIsDesignLevel = false;

    private LevelObj mLevelObj;

    private List<Ball> mListBall;

    // Use this for initialization
    void Awake()
    {
        if (!mIsDesignLevel)
        {
            base.Awake();
        }

    }
    void Start()
    {
        mListBall = new List<Ball>();
        mIsGameOver = false;
        // Levels past 50 wrap back to 1, as after NextGame on level 50.
        if (mLevel > 50)
        {
            mLevel = 1;
        }
        if (!mIsDesignLevel)
        {
            GameObject levelGo = Instantiate(Resources.Load("Prefabs/Stages/Stage" + mLevel)) as GameObject;
            mLevelObj = levelGo.GetComponent<LevelObj>();
            mLbLevel.text = (mLevel) + "/" + 50;
        }
        AudioManager.PlayEffect("stagestart");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GoToMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void GameOver(bool isWin)
    {
        // Only the first call counts; a later call, such as a ball loss after a win, returns at
        // once.
        if (mIsGameOver)
        {
            return;
        }
        // Resets the spoon choice to 0 before the result is recorded.
        LevelObj.SetSpoonType(0);
        mIsGameOver = true;
        mIsWin = isWin;
        AudioManager.StopBackgroundMusic();
        if (mIsWin == true)
        {            
			GameCenterModule.SubmitScoreToGameCenter(mLevel);
            AudioManager.PlayEffect("win");
            StageModel.GetInstance().UnlockStage(mLevel);
        }
        else
        {
            AudioManager.PlayEffect("fail");
        }
        StartCoroutine(ShowResultPopup(mIsWin));
    }

    public IEnumerator ShowResultPopup(bool isWin)
    {
        yield return new WaitForSeconds(0.2f);
        // Decides by mIsWin, which GameOver sets just before starting this coroutine.
        if (mIsWin == true)
        {            
            mWinPopup.SetActive(true);
            mFailPopup.SetActive(false); 
            StageModel.GetInstance().UnlockStage(mLevel);
        }
        else
        {
            mWinPopup.SetActive(false);
            mFailPopup.SetActive(true);
        }
    }

    public void RetryGame()
    {
        SceneManager.LoadScene("GamePlay");
    }

    /// <summary>
    /// Design levels have no next stage, so they replay the current scene.
    /// </summary>
    public void NextGame()
    {
        if (mIsDesignLevel)
        {
            RetryGame();
            return;
        }
        mLevel++;
        LoadingScreen.RunLoading(delegate
        {
            SceneManager.LoadScene("GamePlay");
        });
    }

    public void AddBall(Ball ball)
    {
        mListBall.Add(ball);
    }

    public void RemoveBall(Ball ball)
    {
        mListBall.Remove(ball);
        // Losing any ball ends the round as a loss.
        GameOver(false);
    }

    public void OnEnable()
    {
        AdsManager.GetInstance().ShowGamePlayBanner();
    }

    public void OnDisable()
    {
        AdsManager.GetInstance().HideGamePlayBanner();
    }

}
