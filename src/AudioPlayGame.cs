using UnityEngine;

/// <summary>
/// Class to manipulate the audio of the game. Can be instantiate. 
/// </summary>
public class AudioPlayGame : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awoken copy; other scripts reach the game music through it.
    /// </summary>
    private static AudioPlayGame instance;
    /// <summary>
    /// PlayerPrefs key for the saved game volume; it must match the key on the game slider.
    /// </summary>
    public string key;
    AudioSource source;

    /// <summary>
    /// Instance of the game audio
    /// </summary>
    public static AudioPlayGame Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The audio of the game
    /// </summary>
    public AudioSource Source
    {
        get
        {
            return source;
        }
    }

    /// <summary>
    /// Function that set an instance of this class
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Function that plays the audio on the game and stop the audio on the menu
    /// </summary>
    void Start()
    {
        // Requires the menu audio instance to already exist. Pausing rather than stopping lets the
        // menu music resume later from the same point.
        AudioPlay.Instance.Source.Pause();

        source = GetComponent<AudioSource>();

        // With no saved value, this falls back to 0.5 and stores it, like the menu audio does.
        if (PlayerPrefs.HasKey(key))
        {
            source.volume = PlayerPrefs.GetFloat(key);
        }
        else
        {
            source.volume = 0.5f;
            PlayerPrefs.SetFloat(key, 0.5f);
        }

        if (source.isPlaying == false)
        {
            source.Play();
        }
    }
}
