/*
 * Gives the folder the game writes to, which is Unity's persistent data path.
 */
using UnityEngine;

public class Porting
{
    public static string GetWritablePath()
    {
        return Application.persistentDataPath;
    }
}
