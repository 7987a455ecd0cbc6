using UnityEngine;

/// <summary>
/// Class to manipulate the audio of the menu. Can be instantiate.
/// </summary>
public class AudioPlay : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the first copy, which is kept across scenes; a later copy is destroyed.
	/// </summary>
	private static AudioPlay instance;
    /// <summary>
    /// PlayerPrefs key for the saved menu volume; it must match the key on the menu slider.
    /// </summary>
    public string key;
	AudioSource source;

    /// <summary>
    /// Instance of the menu audio
    /// </summary>
    public static AudioPlay Instance
	{
		get
		{
			return instance;
		}
	}

    /// <summary>
    /// The audio of the menu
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
	void Awake ()
	{
		// Back in a scene that holds another copy, the kept one plays on and the new one goes.
		if (instance != null && instance != this)
		{
			if (instance.source.isPlaying == false)
			{
				instance.source.Play();
			}
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
    /// <summary>
    /// Function that keeps the menu audio across scenes, sets its saved volume and plays it
    /// </summary>
	void Start ()
	{
		// Keeps the menu music playing across scene loads instead of restarting it.
		DontDestroyOnLoad(gameObject);
		
		source = GetComponent<AudioSource>();
        
        // The first run saves 0.5 so the slider finds a stored value later.
        if (PlayerPrefs.HasKey(key))
        {
            source.volume = PlayerPrefs.GetFloat(key);
        }
        else
        {
            source.volume = 0.5f;
            PlayerPrefs.SetFloat(key,0.5f);
        }

        // Play only when stopped, so the music is not restarted while it is already playing.
        if (source.isPlaying == false)
		{
			source.Play();
        }
    }
}
