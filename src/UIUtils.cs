using UnityEngine;

public class UIUtils
{
    /// <summary>
    /// A Unity screen rect (origin bottom left) as the native view takes it (origin top left).
    /// </summary>
    public static Rect FixScreenRect(float x, float y, float width, float height)
    {
        return new Rect(x, Screen.height - y - height, width, height);
    }
}
