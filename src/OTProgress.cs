using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A progress bar drawn by a filled Image.
/// </summary>
public class OTProgress : MonoBehaviour
{
    public Image mImgProgress;

    /// <summary>
    /// value runs from 0 to 1.
    /// </summary>
    public void SetValue(float value)
    {
        mImgProgress.fillAmount = value;
    }
}
