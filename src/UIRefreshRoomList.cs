/*
 * Asks the Photon rooms manager to list the rooms again on click.
 */
using UnityEngine;

public class UIRefreshRoomList : MonoBehaviour {
	public void OnClick()
	{
		PhotonRoomsManager.Instance.ListRooms();
	}
}
