using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class to attach in a slider to manipulate the sounds
/// </summary>
public class AudioSlider : MonoBehaviour
{
    /// <summary>
    /// This must equal the key used by the audio source that this slider controls.
    /// </summary>
    public string key;
    /// <summary>
    /// When true, the slider drives the menu music; when false, it drives the game music.
    /// </summary>
    public bool isMenu;

    /// <summary>
    /// Function that set the value of the slider to it saved value on disk
    /// </summary>
    void Start ()
	{
		// With no saved value, the slider keeps its Inspector default.
		if (PlayerPrefs.HasKey (key))
		{
			GetComponent<Slider>().value = PlayerPrefs.GetFloat(key);
		}
	}

    /// <summary>
    /// Function to change the volume of the sound
    /// </summary>
    /// <param name="value">The new value to set the sound to </param>
    public void OnChange(float value)
	{
		// The volume is saved even if no matching audio instance exists yet.
		PlayerPrefs.SetFloat(key, GetComponent<Slider> ().value);

		if (isMenu)
		{
			// Unity's bool conversion also treats a destroyed instance as absent.
			if (AudioPlay.Instance)
			{
				AudioPlay.Instance.Source.volume = GetComponent<Slider> ().value;
			}
		}
		else
		{
			if (AudioPlayGame.Instance)
			{
				AudioPlayGame.Instance.Source.volume = GetComponent<Slider>().value;
			}
		}
	}
}
