/*
 * Shows a timed progress bar and then runs the action handed to RunLoading. That action is kept in
 * a static field so it survives the load of the Loading scene. A big banner ad is shown over
 * mAdRect while the screen is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoadingScreen : BaseScreen
{
    private float mTimeLoading;
    public OTProgress mProgress;
    private static UnityAction mAction = null;

    public RectTransform mAdRect;

    public float mTimeLoaddingMax = 3;
    // Use this for initialization
    void Start()
    {
        mTimeLoading = 0;
        AudioManager.StopBackgroundMusic();
    }

    // Update is called once per frame
    void Update()
    {
        // Progress is elapsed time over the maximum, so with a maximum of 3, 1.5 s gives 0.5. The
        // action runs once, in the frame the timer reaches the maximum, and is then cleared. The
        // scene must be entered through RunLoading so that the action is set.
        if (mTimeLoading < mTimeLoaddingMax)
        {
            mTimeLoading += Time.deltaTime;
            mProgress.SetValue(mTimeLoading / mTimeLoaddingMax);
            if (mTimeLoading >= mTimeLoaddingMax)
            {
                mAction();
                mAction = null;
            }
        }
    }

    //Call method be called to load next scene
    public static void RunLoading(UnityAction action)
    {
        mAction = action;
        SceneManager.LoadScene("Loading");
    }

    public void OnEnable()
    {
        // Waits 0.1 s, then places the banner at mAdRect's screen rectangle.
        StartCoroutine(
            BaseUtils.RunAction(0.1f, 
            delegate
        {
            AdsManager.GetInstance().ShowBigBanner(BaseUtils.GetScreenRect(mAdRect, BaseUtils.GetRootCanvas(mAdRect)), true);
        })
        );
    }

    public void OnDisable()
    {
        AdsManager.GetInstance().HideBigBanner(true);
    }

    public void OnGUI()
    {

    }
}
