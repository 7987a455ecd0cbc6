/*
 * Sends non-empty input text as chat, in multiplayer only, and then clears the field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISendChat : MonoBehaviour {
	public InputField input;

	public void OnClick()
	{
		if (!string.IsNullOrEmpty (input.text) && !NetworkManager.Instance.isSinglePlayer) {


			NetworkManager.Instance.SendChat (input.text);
			input.text = string.Empty;


		}
	}
}
