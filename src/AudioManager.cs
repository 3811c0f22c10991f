/*
 * Holds a scene-wide set of named sound effects plus one music source, with music and sound on/off
 * flags kept in PlayerPrefs as 1 or 0. Awake loads the flags, syncs the UI toggles unless this is
 * the end scene, and claims the static audioManager slot. It then gives each Sound its own
 * AudioSource on a child object. Other scripts go through the static instance to play effects by
 * name. The two toggle methods flip the stored flag and start or stop audio to match.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

[System.Serializable]
public class Sound 
{
    /// <summary>
    /// Key that PlaySound compares exactly; if two entries share a name, only the first in the
    /// array ever plays.
    /// </summary>
    public string name;
    public AudioClip clip;
    [Range(0f, 1f)]
    public float volume;
    [Range(0.5f, 1.5f)]
    public float pitch;
    /// <summary>
    /// Full width of the random spread around volume, split evenly above and below it.
    /// </summary>
    [Range(0f, 1f)]
    public float randomVolume;
    [Range(0f, 1f)]
    public float randomPitch;
    /// <summary>
    /// Assigned only by SetSource, which Awake calls; Play and Stop use it, so SetSource must run
    /// first.
    /// </summary>
    AudioSource source;

    public void SetSource(AudioSource _source) 
    {
        source = _source;
        source.clip = clip;
    }

    public void Play() 
    {
        // Example: volume 0.8 with randomVolume 0.5 multiplies by 0.75 to 1.25, giving 0.6 to 1.0;
        // pitch 1 with randomPitch 0.2 gives 0.9 to 1.1.
        source.volume = volume * (1 + Random.Range(-randomVolume / 2f, randomVolume / 2f));
        source.pitch = pitch * (1 + Random.Range(-randomPitch / 2f, randomPitch / 2f));
        source.Play();
    }

    public void Stop() 
    {
        source.Stop();
    }
}

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    bool isEndScene;
    [SerializeField]
    GameObject musicToggle;
    [SerializeField]
    GameObject soundToggle;
    [SerializeField]
    Sound[] sounds;
    public static AudioManager audioManager;
    public bool allowMusic;
    public bool allowSound;
    public AudioSource musicSource;

    void Awake()
    {
        musicSource = GetComponent<AudioSource>();
        // PlayerPrefs.GetInt returns 0 for a missing key, so an unset flag reads as off.
        if (PlayerPrefs.GetInt("allowMusic") == 1) 
        {
            allowMusic = true;
        }
        else
        {
            allowMusic = false;
        }

        if (PlayerPrefs.GetInt("allowSound") == 1) 
        {
            allowSound = true;
        }
        else
        {
            allowSound = false;
        }

        if (!isEndScene) 
        {
            CheckmarksSet();
        }

        // The first AudioManager to wake claims the static slot; a later one logs an error but
        // still builds its own sounds.
        if (audioManager == null)
        { 
            audioManager = this;
        }
        else
        {
            Debug.LogError("More than one AudioManager in the scene.");
        }
        GameObject _sounds = new GameObject("Sounds");

        for(int i = 0; i < sounds.Length; i++) 
        {
           // Example: a second entry named "coin" becomes "Sound_1_coin" under the root-level
           // "Sounds" object.
           GameObject _go = new GameObject("Sound_" + i + "_" + sounds[i].name);
           _go.transform . parent = _sounds.transform;
           sounds[i].SetSource(_go.AddComponent<AudioSource>());
        }
    }

    void Start()
    {
        
    }

    public void SetAllowMusic() 
    {
        // The stored flag, not the allowMusic field, decides which way this flips; saving at once
        // keeps the choice across sessions.
        if (PlayerPrefs.GetInt("allowMusic") == 1)
        { 
            PlayerPrefs.SetInt("allowMusic", 0);
            PlayerPrefs.Save();
            allowMusic = false;
            musicSource.Stop();
        }
        else
        { 
            PlayerPrefs.SetInt("allowMusic", 1);
            PlayerPrefs.Save();
            allowMusic = true;
            musicSource.Play();
        }
    }

    public void SetAllowSound() 
    {
        if (PlayerPrefs.GetInt("allowSound") == 1)
        { 
            PlayerPrefs.SetInt("allowSound", 0);
            PlayerPrefs.Save();
            allowSound = false;
            // Turning sound off stops every effect; turning it back on plays nothing until the
            // next PlaySound.
            for (int i = 0; i < sounds.Length; i++)
            {
                sounds[i].Stop();
            }
        }
        else
        { 
            PlayerPrefs.SetInt("allowSound", 1);
            PlayerPrefs.Save();
            allowSound = true;
        }
    }

    public void PlaySound(string _name)
    {
        // Reads the stored flag rather than allowSound. The warning below is reached only when
        // sound is on and no entry matches the name.
        if (PlayerPrefs.GetInt("allowSound") == 1)
        {
            for (int i = 0; i < sounds.Length; i++)
            {
                if (sounds[i].name == _name)
                {
                    sounds[i].Play();
                    return;
                }
            }
        }
        else
        { 
            return;
        }
        Debug.LogWarning("AudioManager: Sound not found in list, " + _name);
    }

    /// <summary>
    /// Both toggle objects need a Toggle component; setting isOn raises the Toggle's onValueChanged
    /// event when the value actually changes.
    /// </summary>
    public void CheckmarksSet()
    {
        if (PlayerPrefs.GetInt("allowMusic") == 1)
        {
            musicToggle.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        }
        else
        {
            musicToggle.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
        }

        if (PlayerPrefs.GetInt("allowSound") == 1)
        {
            soundToggle.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        }
        else
        {
            soundToggle.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
        }
    }
}
