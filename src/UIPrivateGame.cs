/*
 * Set stores a room name and password. A click calls Create only when the typed text matches;
 * otherwise it shows a wrong-password notice, which is hidden again on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrivateGame : MonoBehaviour {
	public InputField input;
	public GameObject wrongPassword;

	private string roomName;
	private string password;

	public void Set(string roomName, string password)
	{
		this.roomName = roomName;
		this.password = password;
	}

	public void OnClick()
	{
		if (input.text == password) {
			PhotonRoomsManager.Instance.Create(roomName, password);
		} else {
			wrongPassword.SetActive(true);
		}
	}

	void OnDisable()
	{
		wrongPassword.SetActive(false);
	}
}
