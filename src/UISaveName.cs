/*
 * Saves the input field text as the player name in PlayerPrefs.
 */
using UnityEngine;

public class UISaveName : MonoBehaviour {
	public UnityEngine.UI.InputField inputField;

	public void OnClick()
	{
		PlayerPrefs.SetString("KittyGamePlayerName", inputField.text);
	}
}
