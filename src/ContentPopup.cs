/*
 * Called when a popup's scale tween ends, and destroys or deactivates this object's parent.
 */
using UnityEngine;

public class ContentPopup : MonoBehaviour
{
    public void OnCloseComplete()
    {
        Destroy(transform.parent.gameObject);
    }

    public void OnHideComplete()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
