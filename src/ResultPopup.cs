/*
 * Drives the win or lose result panel, chosen by result. On a loss it polls until a rewarded video
 * is ready and then shows the video button. A completed reward grants a random gift through
 * ReceivedGiftPopup and updates the matching shop item. On enable it sets up banners or win
 * particles and shows an interstitial unless a new achievement was earned; on disable it undoes
 * these.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class ResultPopup : MonoBehaviour
{
    public enum ResultType
    {
        WIN,
        LOSE
    }

    public ResultType result;

    public GameObject mParticleWin;

    public OTButton mBtnVideo;

    public List<UIShopItem> mListShopItem;

    public ReceivedGiftPopup mRecievedGiftPopup;

    public bool mHasNewAchivement;

    public RectTransform mAdRect;
    // Use this for initialization
    void Start()
    {
        if (result == ResultType.LOSE)
        {
            mBtnVideo.gameObject.SetActive(false);
            StartCoroutine(ShowButtonVideo());
            mBtnVideo.onClick.AddListener(delegate
            {
                AdsManager.GetInstance().ShowVideo(delegate(bool isRewared)
                {
                    if (isRewared)
                    {
                        mBtnVideo.gameObject.SetActive(false);
						int giftId = ShopModel.GetInstance().RandomGiftId();
						mRecievedGiftPopup.Show(giftId, delegate
						{
							// The gift is granted only when its id matches an item in
							// mListShopItem; otherwise nothing is recorded.
							for (int i = 0; i < mListShopItem.Count; i++)
							{
								if (mListShopItem[i].mId == giftId)
								{
									ShopModel.GetInstance().ReceivedItem(giftId);
									mListShopItem[i].UpdateUI(true);
									break;
								}
							}
						});
                    }
                });
            });
            // Fills each shop item's data from ShopModel by its id before drawing it.
            for (int i = 0; i < mListShopItem.Count; i++)
            {
                mListShopItem[i].mItemInfo = ShopModel.GetInstance().GetItem(mListShopItem[i].mId);
				mListShopItem[i].UpdateUI(false);
            }
        }
    }

    private IEnumerator ShowButtonVideo()
    {
        // Checks once per second until a video is available.
        while (!AdsManager.GetInstance().IsVideoReady())
        {
            yield return new WaitForSeconds(1);
        }
        mBtnVideo.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        
        if (result == ResultType.LOSE)
        {
            AdsManager.GetInstance().ShowBigBanner(BaseUtils.GetScreenRect(mAdRect, BaseUtils.GetRootCanvas(mAdRect)), true);            
			AdsManager.GetInstance().HideGamePlayBanner();
        }
        else
        {
            mParticleWin.SetActive(true);
            // Submitted here, since OnEnable runs before Start; the result decides on the
            // interstitial just below.
            mHasNewAchivement = AchievementModel.GetInstance().SubmitScore(GamePlayScreen.mLevel);
        }
        // For a lose panel, mHasNewAchivement keeps its inspector value.
        if (mHasNewAchivement == false)
        {
            AdsManager.GetInstance().ShowInterstitial(false);
        }
    }

    private void OnDisable()
    {
        if (result == ResultType.LOSE)
        {
            AdsManager.GetInstance().HideBigBanner(true);
        }
        else if (mParticleWin != null)
        {
            mParticleWin.SetActive(false);
        }
        // Runs for both result types.
        AdsManager.GetInstance().StopInterstitial();
    }
}
