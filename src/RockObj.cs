using UnityEngine;

/// <summary>
/// An obstacle that the spoon knocks away.
/// </summary>
public class RockObj : MonoBehaviour
{
    public void Disappear()
    {
        Destroy(gameObject);
    }
}
