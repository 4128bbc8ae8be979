using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class BaseScreen : MonoBehaviour
{

    /// <summary>
    /// When a screen is played without a GameManager, it sends the player to Splash. This applies
    /// only in play mode.
    /// </summary>
    public virtual void Awake()
    {
        if (Application.isPlaying && GameManager.GetInstance() == null)
        {
            SceneManager.LoadScene("Splash");
        }
    }

    // Use this for initialization
    void Start()
    {
        
	}
	
	// Update is called once per frame
	void Update()
    {

	}

}
