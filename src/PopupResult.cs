/// <summary>
/// Three popup results, one each for the default popup's OK, Yes and No buttons.
/// </summary>
public enum PopupResult
{
    OK,
    YES,
    NO
}
