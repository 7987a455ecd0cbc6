/*
 * Fills one row of the room list. On click it shows the loading indicator, then joins a public
 * room directly with an empty password or sends a private room to the password prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoomInfo : MonoBehaviour {
	public Text roomName;
	public Text ownerName;
	public Text numOfPlayers;

	private bool isPublic;
	private string password;
	private string fullRoomName;

	public void Set(string roomName, string ownerName, string numofPlayers, bool isPublic, string password)
	{
		this.roomName.text = roomName;
		this.ownerName.text = ownerName;
		this.numOfPlayers.text = numofPlayers;
		this.isPublic = isPublic;
		this.password = password;
		
		// The name joins room and owner with "&", so "Room1" owned by "Owner1" becomes
		// "Room1&Owner1".
		this.fullRoomName = string.Format ("{0}&{1}", roomName, ownerName);
	}

	public void OnClick()
	{
		PhotonRoomsManager.Instance.loading.SetActive(true);
		if (isPublic) {
			PhotonRoomsManager.Instance.Join(fullRoomName, string.Empty);
		} else {
			PhotonRoomsManager.Instance.DisplayPrivate(fullRoomName, password);
		}
	}
		
}
