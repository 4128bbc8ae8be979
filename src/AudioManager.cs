/*
 * Plays sound effects loaded from Resources under "Audios/" and controls the background music
 * through static calls. Every call goes through a single instance, which the first call creates on
 * an object kept across scene loads. That object holds two AudioSources, one for effects and one
 * for music, so the music's volume and Stop do not touch the effects.
 */
using UnityEngine;

/// <summary>
/// Sound effects from Resources/Audios and the background music, on one object that survives scene
/// loads. It is created on first use.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager sInstance = null;

    private AudioSource mEffect;
    private AudioSource mBackgroundMusic;

    private static AudioManager GetInstance()
    {
        if (sInstance == null)
        {
            GameObject audioGo = new GameObject("AudioManager");
            DontDestroyOnLoad(audioGo);
            sInstance = audioGo.AddComponent<AudioManager>();
            sInstance.mEffect = audioGo.AddComponent<AudioSource>();
            sInstance.mBackgroundMusic = audioGo.AddComponent<AudioSource>();
        }
        return sInstance;
    }

    public static void PlayEffect(string name)
    {
        GetInstance().mEffect.PlayOneShot(Resources.Load<AudioClip>("Audios/" + name));
    }

    public static void StopBackgroundMusic()
    {
        GetInstance().mBackgroundMusic.Stop();
    }

    public static float GetVolumnBackgroundMusic()
    {
        return GetInstance().mBackgroundMusic.volume;
    }

    public static void SetVolumnBackgroundMusic(float volumn)
    {
        GetInstance().mBackgroundMusic.volume = volumn;
    }
}
