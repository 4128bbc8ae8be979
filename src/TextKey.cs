/// <summary>
/// Text ids. Each value is the index of its entry in Resources/texts/ja.
/// </summary>
public enum TextKey
{
    POPUP_TITLE_REVIEW,
    POPUP_MSG_REVIEW,
    BUTTON_RIGHT_NOW,
    BUTTON_LATER
}
