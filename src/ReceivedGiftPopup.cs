/*
 * Shows a received gift's spoon sprite with a bounce-in. After three seconds it hides itself and
 * runs the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ReceivedGiftPopup : OTBasePopup
{
    private int mGiftId;
    public Image mImage;

    public UnityAction mCallBack;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // Each enable starts a 3 s timer, and the callback is cleared after use so it runs only
        // once.
        StartCoroutine(
            BaseUtils.RunAction(3, 
            delegate
            {
				Hide();
                if (mCallBack != null)
                {
                    mCallBack();
                    mCallBack = null;
                }
            })
        );
    }

    // Update is called once per frame
    void Update()
    {

    }



    public void Show(int giftId, UnityAction callBack)
    {
        AudioManager.PlayEffect("win");
        // Stored before Show() activates the popup, because the timer started in OnEnable reads
        // it.
        mCallBack = callBack;
        mImage.sprite = Resources.Load<Sprite>("Sprites/Main/spoon" + giftId);
        mImage.transform.localScale = Vector3.zero;
        // The image grows from zero to 1.4 after a 0.5 s delay.
        iTween.ScaleTo(mImage.gameObject, iTween.Hash("x", 1.4, "y", 1.4, "z", 1.4, "time", 0.5, "delay", 0.5f, "easeType", iTween.EaseType.easeInOutBounce));
        mGiftId = giftId;
        Show();
    }
}
