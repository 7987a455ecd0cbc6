using UnityEngine;
using UnityEngine.UI;

public class UICreateRoomButton : MonoBehaviour {

	public InputField roomName;
	public InputField roomPassword;

	public void OnClick() {
		string playerName = string.Empty;
		if ( PlayerPrefs.HasKey("KittyGamePlayerName") ) {
			playerName = PlayerPrefs.GetString("KittyGamePlayerName");
		}
		else {
			// Range(int, int) excludes the maximum, giving Bot0 to Bot9999. The name is saved so
			// later rooms keep it.
			playerName = string.Format("Bot{0}", UnityEngine.Random.Range(0, 10000 ));
			PlayerPrefs.SetString("KittyGamePlayerName", playerName);
		}

		// '&' and '$' part the room's name, owner and password, so neither stays in a name.
		PhotonRoomsManager.Instance.Create(roomName.text.Replace("&", "").Replace("$", "") + "&" + playerName.Replace("&", "").Replace("$", ""), roomPassword.text);
	}
}
