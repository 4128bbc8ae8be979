using UnityEngine;

/// <summary>
/// A ball of the stage, tagged "Ball". It falls out of view when the spoon misses it.
/// </summary>
public class Ball : MonoBehaviour
{
    private GamePlayScreen mGamePlay;

    void Start()
    {
        mGamePlay = GameObject.Find("MainObject").GetComponent<GamePlayScreen>();
        mGamePlay.AddBall(this);
    }

    void OnBecameInvisible()
    {
        mGamePlay.RemoveBall(this);
    }
}
