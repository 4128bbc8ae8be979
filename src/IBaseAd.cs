/*
 * A base ad module whose methods only log that an operation is unsupported. Network modules
 * override the calls they handle, so callers can use one shape for any network.
 */
using UnityEngine;

public class IBaseAd
{
    public delegate void VideoDelegate(bool isReward);

    public virtual void InitBanner(string bannerId, bool isShowRightNow)
    {
        Debug.Log("Don't support" + this.ToString());
    }
    public virtual void SetVisibleBanner(string bannerId, bool visible)
    {
        Debug.Log("Don't support" + this.ToString());
    }
	public virtual void InitBigBanner (string bannerId, bool isShowRightNow)
	{
		Debug.Log ("Don't support" + this.ToString ());
	}
	public virtual void SetVisibleBigBanner (string bannerId, bool visible)
	{
		Debug.Log ("Don't support" + this.ToString ());
	}
	public virtual void SetRectBigBanner (string bannerId, float x, float y, float width, float height)
	{
		Debug.Log ("Don't support" + this.ToString ());
	}
    public virtual void InitInterstitial(string interstitialId)
    {
        Debug.Log("Don't support" + this.ToString());
    }
    public virtual void ShowInterstitial(string interstitialId)
    {
        Debug.Log("Don't support" + this.ToString());
    }
    public virtual void StopInterstitial(string interstitialId)
    {
        Debug.Log("Don't support" + this.ToString());
    }
    public virtual void InitVideoReward(string videoRewardId)
    {
        Debug.Log("Don't support" + this.ToString());
    }
    public virtual bool IsVideoReady(string videoRewardId)
    {
        Debug.Log("Don't support" + this.ToString());
        return false;
    }
    /// <summary>
    /// Still answers the callback with no reward, so code waiting on a video carries on, such as
    /// the volume restore in AdsManager.ShowVideo.
    /// </summary>
    public virtual void ShowVideoReward(string videoRewardId, VideoDelegate callback)
    {
        Debug.Log("Don't support" + this.ToString());
        callback(false);
    }
}

/// <summary>
/// Base for the objects that receive native callbacks. DontDestroyOnLoad keeps them alive across
/// scene loads.
/// </summary>
public class IBaseAdListener : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this);
    }
}
