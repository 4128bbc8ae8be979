/*
 * Base for animated popups. The first child, or the popup itself when there is none, is the
 * content panel that iTween scales in and out. This object's Image is a backdrop whose alpha fades
 * between zero and its original value. Awake starts everything hidden and adds ContentPopup to the
 * content, so iTween's completion messages can hide or destroy the popup.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class OTBasePopup : MonoBehaviour {

    float animationTime = 0.3f;
    Color blurColorOrigin, blurColor;
    GameObject contentGo;
    Image image;

    /// <summary>
    /// Loads the prefab from Resources/Prefabs/Popups and returns it inactive; call Show to display
    /// it.
    /// </summary>
    public static T CreatePopup<T>(string namePreb)
    {
        GameObject popupGo = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/Popups/" + namePreb));
        popupGo.SetActive(false);
        T popup = popupGo.GetComponent<T>();
        return popup;
    }

	public void Awake () {
        image = gameObject.GetComponent<Image>();
        // Keeps the authored alpha in blurColorOrigin, and both fade handlers scale against it.
        blurColor = blurColorOrigin = image.color;
        blurColor.a = 0;
        image.color = blurColor;
        if (transform.childCount > 0)
        {
            contentGo = transform.GetChild(0).gameObject;
        }
        else
        {
            contentGo = gameObject;
        }
        contentGo.transform.localScale = Vector3.zero;
        contentGo.AddComponent<ContentPopup>();     
	}

    void Start () {
	
	}

    void Update () {
	
	}

    public void Hide()
    {
        iTween.ScaleTo(contentGo, iTween.Hash("x", 0, "y", 0, "z", 0, "time", animationTime, "oncomplete", "OnHideComplete"));
        // The value runs from 1 to 0, so FadeOutUpdate takes the backdrop from full alpha to zero.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", animationTime, "onupdate", "FadeOutUpdate"));
    }

    public void Show()
    {
        gameObject.SetActive(true);
        contentGo.transform.localScale = Vector3.zero;
        iTween.ScaleTo(contentGo, iTween.Hash("x", 1, "y", 1, "z", 1, "time", animationTime, "delay", 0.3f, "easeType", iTween.EaseType.easeOutBack));
        // Uses the same 1-to-0 value, inverted in FadeInUpdate: with an original alpha of 0.8, a
        // value of 0.25 gives 0.6.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", animationTime, "onupdate", "FadeInUpdate"));
    }

    public void Close()
    {
        // Only the content shrinks here, with no backdrop fade; OnCloseComplete then destroys the
        // parent.
        iTween.ScaleTo(contentGo, iTween.Hash("x", 0, "y", 0, "z", 0, "time", animationTime, "delay", 0.1f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnCloseComplete"));
    }

    public void FadeOutUpdate(float alpha)
    {
        blurColor.a = alpha * blurColorOrigin.a;
        image.color = blurColor;
    }

    public void FadeInUpdate(float alpha)
    {
        blurColor.a = (1 - alpha) * blurColorOrigin.a;
        image.color = blurColor;
    }
}
