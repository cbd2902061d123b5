/*
 * Plays game music and sound effects through one scene-wide instance, reachable via Instance,
 * which Awake sets and OnDestroy clears. Awake reads the on/off setting from mData, adds one music
 * AudioSource and a pool of ten effect sources, and sets the global listener volume to match. The
 * public methods pick a clip and volume and pass them to PlayMusic or PlaySound, which both do
 * nothing while audio is disabled. SetAudioEnabled switches audio at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    private static AudioManager gInstance = null;
    public static AudioManager Instance { get { return gInstance; } }

    /// <summary>
    /// Gates every PlayMusic and PlaySound call; Awake seeds it from mData and only SetAudioEnabled
    /// changes it afterwards.
    /// </summary>
    private bool mAudioEnabled;

    public Data mData;

    public AudioClip mClassicMusic;
    public AudioClip mHardestMusic;
    public AudioClip mShapesMusic;
    public AudioClip mHundredMusic;
    public AudioClip mMenuMusic;
    public AudioClip mPauseMusic;
    public AudioClip mGameOverMusic;
    public AudioClip mMoveSound;
    public AudioClip mRotateSound;
    public AudioClip mFallSound;
    public AudioClip mPlaceSound;
    public AudioClip[] mMatchSound;
    public float[] mMatchSoundVolumes;
    public AudioClip mPauseSound;
    public AudioClip mClickSound;

    private AudioSource mMusicSource;
    private List<AudioSource> mSoundSources;

    void Awake()
    {
        gInstance = this;

        mAudioEnabled = mData.isMusicOn();

        mMusicSource = gameObject.AddComponent<AudioSource>();
        mMusicSource.loop = true;

        mSoundSources = new List<AudioSource>();
        // Ten sources let up to ten effects overlap; PlaySound drops any request made while all
        // ten are playing.
        for (int i = 0; i < 10; ++i)
        {
            mSoundSources.Add(gameObject.AddComponent<AudioSource>());
        }

        if (mAudioEnabled)
        {
            AudioListener.volume = 1.0f;
        }
        else
        {
            AudioListener.volume = 0.0f;
        }
    }

    void OnDestroy()
    {
        gInstance = null;
    }

    void PlaySound(AudioClip clip, float volume)
    {
        if (mAudioEnabled == false)
        {
            return;
        }

        // Finds the first idle source and moves it to the end of the list, so recently used
        // sources are tried last, then plays the clip on it.
        int soundSourceIndex = 0;
        foreach (AudioSource source in mSoundSources)
        {
            if (source.isPlaying == false)
            {
                mSoundSources.RemoveAt(soundSourceIndex);
                mSoundSources.Add(source);

                source.volume = volume;
                source.clip = clip;
                source.Play();
                // The break is required because the list was just modified, so continuing the
                // foreach would throw.
                break;
            }
            ++soundSourceIndex;
        }
    }

    void PlayMusic(AudioClip clip, float volume, bool loop = true)
    {
        if (mAudioEnabled == false)
        {
            return;
        }

        mMusicSource.volume = volume;
        mMusicSource.loop = loop;
        mMusicSource.clip = clip;
        mMusicSource.Play();
    }

    public void PlayClassicMusic()
    {
        PlayMusic(mClassicMusic, 0.7f);
    }

    public void PlayHardestMusic()
    {
        PlayMusic(mHardestMusic, 0.7f);
    }

    public void PlayShapesMusic()
    {
        PlayMusic(mShapesMusic, 0.7f);
    }

    public void PlayHundredMusic()
    {
        PlayMusic(mHundredMusic, 0.7f);
    }

    public void PlayMenuMusic()
    {
        PlayMusic(mMenuMusic, 0.7f);
    }

    public void PlayGameOverMusic()
    {
        PlayMusic(mGameOverMusic, 0.7f, false);
    }

    public void PlayPauseMusic()
    {
        PlayMusic(mPauseMusic, 0.7f);
    }

    public void MoveSound()
    {
        PlaySound(mMoveSound, 1.0f);
    }

    public void RotateSound()
    {
        PlaySound(mRotateSound, 1.0f);
    }

    public void FallSound()
    {
        PlaySound(mFallSound, 1.0f);
    }

    public void PlaceSound()
    {
        PlaySound(mPlaceSound, 1.0f);
    }

    public void MatchSound()
    {
        // The integer overload excludes the upper bound, so the index is 0, 1 or 2, and both
        // arrays need at least three entries paired by index.
        int soundIndex = Random.Range(0, 3);
        PlaySound(mMatchSound[soundIndex], mMatchSoundVolumes[soundIndex]);
    }

    public void ClickSound()
    {
        PlaySound(mClickSound, 0.6f);
    }

    public void PauseSound()
    {
        PlaySound(mPauseSound, 0.6f);
    }

    public bool IsAudioEnabled()
    {
        return mAudioEnabled;
    }

    public void SetAudioEnabled(bool enabled)
    {
        mAudioEnabled = enabled;

        AudioListener.volume = mAudioEnabled ? 1.0f : 0.0f;

        // Re-enabling calls Play on the music source, which restarts its last assigned clip from
        // the beginning.
        if (mAudioEnabled == false && mMusicSource != null)
        {
            mMusicSource.Stop();
        }
        else if (mAudioEnabled == true && mMusicSource != null)
        {
            mMusicSource.Play();
        }
    }
}
