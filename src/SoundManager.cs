/*
 * Keeps one persistent audio controller that routes sound effects, random effects and background
 * music through three AudioSource objects. Playback is gated on two flags read from PlayerPrefs.
 * Awake makes the first instance the shared one and copies the saved Music and SFX settings, and
 * Start reads them again. Effect methods return without playing while the SFX flag is off, and the
 * toggles flip a flag and save it as 1 or 0 under the same keys. The two one-shot methods build
 * temporary objects that destroy themselves once the clip, plus any delay, has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Shared reference set by the first object to run Awake; any later copy destroys its own
    /// object.
    /// </summary>
    public static SoundManager instance;
    public GameObject SoundSFX;
    public GameObject Music;
    public GameObject RandomSFX;
    public List<AudioClip> bgMusic;
    public List<AudioClip> randomSound;
    public AudioClip clickSound;
    /// <summary>
    /// Playback gates; a missing PlayerPrefs key defaults to 1, so both start enabled on a first
    /// run.
    /// </summary>
    private bool bMusic = false;
    private bool bSFX = false;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            bMusic = PlayerPrefs.GetInt("Music", 1) > 0;
            bSFX = PlayerPrefs.GetInt("SFX", 1) > 0;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Keeps the object alive across scene loads so the shared instance stays reachable from
        // every scene.
        DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {
        // Re-reads the saved flags: a stored 0 disables and any positive value enables.
        bSFX = PlayerPrefs.GetInt("SFX", 1) > 0;
        bMusic = PlayerPrefs.GetInt("Music", 1) > 0;
    }
    
    public void PlaySFX(AudioClip clip)
    {
        if (bSFX)
        {
            // Replaces whatever clip the shared effect source held, so a new effect cuts off the
            // previous one.
            SoundSFX.GetComponent<AudioSource>().clip = clip;
            SoundSFX.GetComponent<AudioSource>().Play();
        }
       
    }


    public void PlayRandomSound()
    {
        if (isSoundEnabled())
        {
            // The int overload excludes the upper bound, so with 4 clips the index is 0 to 3; the
            // list must not be empty.
            int index = UnityEngine.Random.Range(0, randomSound.Count);
            RandomSFX.GetComponent<AudioSource>().clip = randomSound[index];
            RandomSFX.GetComponent<AudioSource>().Play();
        }
        
    }


    public void PlayButtonClickSound()
    {
        if (isSoundEnabled())
        {
            SoundSFX.GetComponent<AudioSource>().Stop();
            SoundSFX.GetComponent<AudioSource>().clip = clickSound;
            SoundSFX.GetComponent<AudioSource>().Play();
        }
        
    }
    public void PlayOneShotClipAt(AudioClip audioClip, Vector3 postion, float volume)
    {
        // A null clip, a zero volume or disabled effects return before any temporary object is
        // created.
        if (audioClip == null || volume == 0 || !bSFX)
        {
            return;
        }
        GameObject go = new GameObject("one shot audio");
        go.transform.position = postion;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = audioClip;
        source.volume = volume;
        source.loop = false;
        source.rolloffMode = AudioRolloffMode.Logarithmic;
        source.Play();
        // Removes the temporary object once the clip's length in seconds has passed; for example,
        // a 1.5 s clip is removed 1.5 s after creation.
        Destroy(go, audioClip.length);
    }

    public void PlayOneShotWithDelay(AudioClip audioClip, float volume, float delay)
    {
        if (audioClip == null || volume == 0 || !bSFX)
        {
            return;
        }
        GameObject go = new GameObject("audio with delay");
        go.transform.position = Vector3.zero;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = audioClip;
        source.volume = volume;
        source.loop = false;
        source.rolloffMode = AudioRolloffMode.Logarithmic;
        source.PlayDelayed(delay);
        // The lifetime includes the delay, so a 2 s clip delayed by 0.5 s lives 2.5 s and is not
        // destroyed before it finishes.
        Destroy(go, audioClip.length + delay);
    }
    public void StopAllSounds()
    {
        // Stops every active AudioSource in the loaded scenes, not only the ones this manager
        // owns.
        AudioSource[]  allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach(AudioSource audioS in allAudioSources)
        {
            audioS.Stop();
        }
    }

    public void PlayBGMusic()
    {
        if (bMusic)
        {
            int index = UnityEngine.Random.Range(0, bgMusic.Count);
            Music.GetComponent<AudioSource>().clip = bgMusic[index];
            // The clip at index 1 plays at 0.02, half the 0.04 used for every other clip.
            if (index == 1)
            {
                Music.GetComponent<AudioSource>().volume = 0.02f;
            }
            else
            {
                Music.GetComponent<AudioSource>().volume = 0.04f;
            }
            
            Music.GetComponent<AudioSource>().Play();
            // Looping is set after Play starts; the source keeps repeating the clip until it is
            // stopped.
            Music.GetComponent<AudioSource>().loop =true;
        }
    }

    /// <summary>
    /// Plays regardless of the music flag, and leaves the loop setting as earlier calls left it.
    /// </summary>
    public void PlayMusic(AudioClip clip,float volume)
    {
        AudioSource mySource = Music.GetComponent<AudioSource>();

        if (mySource.isPlaying)
        {
            mySource.Stop();
        }

        mySource.clip = clip;
        mySource.volume = volume;
        mySource.Play();

    }


    public void PlayMusic(AudioClip clip, float volume,bool loop)
    {
        AudioSource mySource = Music.GetComponent<AudioSource>();

        if (mySource.isPlaying)
        {
            mySource.Stop();
        }

        mySource.clip = clip;
        mySource.volume = volume;
        mySource.loop = loop;
        mySource.Play();
    }

    public void StopMusic()
    {
        Music.GetComponent<AudioSource>().Stop();
    }


    public void PauseMusic()
    {
        Music.GetComponent<AudioSource>().Pause();
    }


    public void ResumeMusic()
    {
        Music.GetComponent<AudioSource>().UnPause();
    }


    public bool isMusicPlaying()
    {
        return Music.GetComponent<AudioSource>().isPlaying;
    }


    public void ToggleMusic()
    {
        bMusic = !bMusic;
        if (bMusic)
        {
            PlayerPrefs.SetInt("Music", 1);
            PlayerPrefs.Save();
            // Enabling the source does not restart music; a later PlayBGMusic or PlayMusic call is
            // needed.
            Music.GetComponent<AudioSource>().enabled = true;
            
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            PlayerPrefs.Save();
            // Stopping before disabling leaves no paused clip to resume.
            StopMusic();
            Music.GetComponent<AudioSource>().enabled = false;
        }
    }

    public void ToggleSFX()
    {
        // Only the flag and the saved value change; a sound that is already playing is not
        // stopped.
        bSFX = !bSFX;
        if (bSFX)
        {
            PlayerPrefs.SetInt("SFX", 1);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("SFX", 0);
            PlayerPrefs.Save();
        }
    }

    public bool isMusicEnabled()
    {
        return bMusic;
    }

    public bool isSoundEnabled()
    {
        return bSFX;
    }
    



}
