using UnityEngine;

/// <summary>
/// Every method here is a stub: Init, HandleClickAd and RequestAd do nothing, IsReady always
/// returns false and the getters always return empty strings.
/// </summary>
public class AdcropWriteModule {

    /// <summary>
    /// Init the specified mediaId.
    /// </summary>
    /// <param name="mediaId">Media identifier.</param>
    public static void Init(string mediaId,
        string adCropsMediaID) {
    }

    /// <summary>
    /// Triggered when the user touch to the Items.
    /// When the click icon is touched, recordConversion & opening ad are performed. 
    /// </summary>
    public static void HandleClickAd() {
    }
    
    /// <summary>
    /// Request a Ad
    /// </summary>
    public static void RequestAd() {
    }

    /// <summary>
    /// Checks whether Ad is available
    /// </summary>
    /// <returns><c>true</c>, if ad is ready, <c>false</c> otherwise.</returns>
    public static bool IsReady() {
        return false;
    }

    /// <summary>
    /// Gets the URL of the image.
    /// </summary>
    /// <returns>URL of image for cropping</returns>
    public static string GetImageUrl() {
        return string.Empty;
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    /// <returns> Title</returns>
    public static string GetTitle() {
        return string.Empty;
    }

    /// <summary>
    /// Gets the short title.
    /// </summary>
    /// <returns>Short Description.</returns>
    public static string GetShortDescription() {
        return string.Empty;
    }
}
