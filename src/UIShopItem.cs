using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One spoon item on the result panel. It shows how many the player holds; a tap uses one and
/// makes it the next round's spoon. The button is on the same object.
/// </summary>
public class UIShopItem : MonoBehaviour
{
    public int mId;

    public ShopModel.ShopItem mItemInfo;

    public Text mLbAmount;

    void Start()
    {
        GetComponent<OTButton>().onClick.AddListener(delegate
        {
            if (mItemInfo.amount > 0)
            {
                ShopModel.GetInstance().UseItem(mId);
                LevelObj.SetSpoonType(mId);
                UpdateUI(false);
            }
        });
    }

    /// <summary>
    /// With isAnimation the amount pops in, as the gift popup's image does.
    /// </summary>
    public void UpdateUI(bool isAnimation)
    {
        mLbAmount.text = "x" + mItemInfo.amount;
        if (isAnimation)
        {
            mLbAmount.transform.localScale = Vector3.zero;
            iTween.ScaleTo(mLbAmount.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.5, "easeType", iTween.EaseType.easeInOutBounce));
        }
    }
}
