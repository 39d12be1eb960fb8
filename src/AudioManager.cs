using UnityEngine;

/// <summary>
/// Plays the game's one-shot sounds on "MainSound" while the sound setting ("MusicSound" 0) is on.
/// Clip arrays are numbered from 1 by the callers: PlayEnemy(1) plays enemyClips[0].
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource mAudio;
    public AudioClip gWarningClip;
    public AudioClip gCoinClip;
    public AudioClip[] enemyClips;
    public AudioClip[] towerInitClips;
    public AudioClip[] effectClips;

    void Awake()
    {
        Instance = this;
    }

    void play(AudioClip clip)
    {
        if (PlayerPrefs.GetInt("MusicSound") == 0)
        {
            mAudio.PlayOneShot(clip);
        }
    }

    public void PlayGWarning()
    {
        play(gWarningClip);
    }

    public void PlayGCoin()
    {
        play(gCoinClip);
    }

    public void PlayEnemy(int index)
    {
        play(enemyClips[index - 1]);
    }

    public void PlayTowerInit(int index)
    {
        play(towerInitClips[index - 1]);
    }

    public void PlayEffect(int index)
    {
        play(effectClips[index - 1]);
    }
}
