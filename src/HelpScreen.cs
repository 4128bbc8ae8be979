/*
 * Plays the help demo by cloning the hidden template mObjHelp, and lets the player replay it or
 * leave. Show stores the return callback in a static field before loading the Help scene, so the
 * callback survives the load. The OK button calls Close, which runs the callback once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.Events;

public class HelpScreen : BaseScreen
{
    public SkeletonAnimation mAnimation;

    private float mTimeLoop;

    public GameObject mObjHelp;
    private GameObject mObjHelpClone;

    public OTButton mBtnOK;

    private static UnityAction fCallBack = null;
    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetInt("key_first_play", 1);
        mTimeLoop = 0;
        mObjHelp.SetActive(false);
        ReplayAnimation();
        mBtnOK.gameObject.SetActive(false);
        mBtnOK.onClick.AddListener(delegate
        {
            Close();
        });
    }

    void Update()
    {
        mTimeLoop -= Time.deltaTime;
        // Once the timer runs out, the OK button stays visible and a click anywhere replays the
        // demo.
        if (mTimeLoop < 0)
        {
            mBtnOK.gameObject.SetActive(true);
            if (Input.GetMouseButtonUp(0))
            {
                ReplayAnimation();
            }
        }
    }

    private void ReplayAnimation()
    {
        if (mObjHelpClone != null)
        {
            Destroy(mObjHelpClone);
        }
        // The timer is timeScale times 5 seconds, so timeScale 1 gives 5 s.
        mTimeLoop = mAnimation.timeScale * 5;
        mObjHelpClone = Instantiate<GameObject>(mObjHelp);
        mObjHelpClone.SetActive(true);
    }

    public static void Show(UnityAction callBack)
    {
        fCallBack = callBack;
        SceneManager.LoadScene("Help");
    }

    public void Close()
    {
        // Without a stored callback, Close does nothing.
        if (fCallBack != null)
        {
            fCallBack();
            fCallBack = null;
        }
    }
}
