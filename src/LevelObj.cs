using UnityEngine;

/// <summary>
/// The root of a Stage prefab, with the spoon as a direct child.
/// </summary>
public class LevelObj : MonoBehaviour
{
    /// <summary>
    /// The upper bound of the spoon's y.
    /// </summary>
    public float mLineLimit1;

    /// <summary>
    /// The lower bound of the spoon's y.
    /// </summary>
    public float mLineLimit2;

    /// <summary>
    /// Static so the spoon chosen on the result panel survives the scene reload. 0 keeps the
    /// stage's own spoon.
    /// </summary>
    private static int sSpoonType = 0;

    public static void SetSpoonType(int type)
    {
        sSpoonType = type;
    }

    void Awake()
    {
        // Set before the spoon's Start, which picks its speed from mId.
        if (sSpoonType != 0)
        {
            GetComponentInChildren<Spoon>().mId = sSpoonType;
        }
    }
}
