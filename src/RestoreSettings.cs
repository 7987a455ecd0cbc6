/*
 * Resets quality and both music volumes to defaults, then reloads the current scene. The quality
 * key was just set to 1, so the switch applies level 2.
 */
using UnityEngine;

public class RestoreSettings : MonoBehaviour {

	public AudioSlider menuMusic;
	public AudioSlider gameMusic;

	public void OnClick() {
		PlayerPrefs.SetInt("KittyGameQuality", 1);
		PlayerPrefs.SetFloat(menuMusic.key, 0.5f);
		PlayerPrefs.SetFloat(gameMusic.key, 0.5f);
		int currentQuality = PlayerPrefs.GetInt("KittyGameQuality");
		switch ( currentQuality ) {
			case 0:
				QualitySettings.SetQualityLevel(1);
				break;
			case 1:
				QualitySettings.SetQualityLevel(2);
				break;
			case 2:
				QualitySettings.SetQualityLevel(3);
				break;
		}
		Application.LoadLevel(Application.loadedLevel);
	}
}
