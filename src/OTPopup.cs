/*
 * Builds the default modal dialog in two forms: an info dialog with one OK button, or a yes/no
 * dialog with two labelled buttons. Each factory instantiates the prefab inactive, fills in the
 * title and message, toggles the buttons, and wires each button to Close with its PopupResult.
 * Callers then set a callback and call Show. Close runs the callback with the result and destroys
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OTPopup : MonoBehaviour {
    public GameObject btnOK;
	public GameObject btnYes;
	public GameObject btnNo;

	public Text title;
	public Text msg;

	public delegate void popupDelegate(PopupResult result);
	private popupDelegate fCallBack;

	public static OTPopup CreateInfoPopup(string title, string msg, string button = "")
	{
        GameObject popupGo = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/OTDefault/DefaultPopup"));
		popupGo.gameObject.SetActive(false);
		OTPopup popup = popupGo.GetComponent<OTPopup>();
		popup.title.text = title;
		popup.msg.text = msg;
		popup.btnYes.SetActive(false);
		popup.btnNo.SetActive(false);
		popup.btnOK.SetActive(true);
		// An empty label keeps the prefab's own text.
		Text textBtnOK = popup.btnOK.GetComponentInChildren<Text>(true);
		if (textBtnOK != null && button.Length > 0)
		{
			textBtnOK.text = button;
		}
		popup.btnOK.GetComponent<Button>().onClick.AddListener(delegate() { 
			popup.Close(PopupResult.OK);
		});
		return popup;
	}

    public static OTPopup CreateYesNoPopup(string title, string msg, string button1, string button2)
    {
        GameObject popupGo = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/OTDefault/DefaultPopup"));
        popupGo.gameObject.SetActive(false);
        popupGo.gameObject.SetActive(false);
        OTPopup popup = popupGo.GetComponent<OTPopup>();
        popup.title.text = title;
        popup.msg.text = msg;
        popup.btnYes.SetActive(true);
        popup.btnNo.SetActive(true);
        popup.btnOK.SetActive(false);
        Text textBtnYes = popup.btnYes.GetComponentInChildren<Text>(true);
        Text textBtnNo = popup.btnNo.GetComponentInChildren<Text>(true);

        // Both labels are always written, even when empty.
        if (textBtnNo != null)
        {
            textBtnNo.text = button2;
        }
        if (textBtnYes != null)
        {
            textBtnYes.text = button1;
        }
        // A button with a non-empty label takes the OK button's sprite; a button with an empty
        // label keeps the prefab's sprite.
        Sprite btnImage = popup.btnOK.GetComponent<Image>().sprite;
        if (button1.Length > 0)
        {
            popup.btnYes.GetComponent<Image>().sprite = btnImage;
        }
        if (button2.Length > 0)
        {
            popup.btnNo.GetComponent<Image>().sprite = btnImage;
        }
        popup.btnYes.GetComponent<Button>().onClick.AddListener(delegate() { 
                popup.Close(PopupResult.YES);
        });
        popup.btnNo.GetComponent<Button>().onClick.AddListener(delegate() { 
                popup.Close(PopupResult.NO);
        });
        return popup;
    }

	/// <summary>
	/// Set this before a button is pressed; without a callback, Close only destroys the popup.
	/// </summary>
	public void SetCallBack(popupDelegate callback)
	{
        fCallBack = callback;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Close(PopupResult result)
	{
		// The callback runs first, and the object is destroyed after it.
		if (fCallBack != null)
		{
			fCallBack(result);
		}
		DestroyObject(gameObject);
	}
}
