/*
 * Button handlers that change scene by name or quit the app. The home handlers first clear the
 * stored level points and set the going-home flag. Then they post "disconnected" to the
 * single-player or multiplayer game chat. Half a second later they remove the dead notification,
 * disconnect from Photon and load "home".
 */
using UnityEngine;
using System.Collections;

public class UILoadLevel : MonoBehaviour
{

	public string levelName;



	public void OnClickSettings ()
	{
		Application.LoadLevel ("settings");
	}

	public void OnClickRoom ()
	{
		Application.LoadLevel ("room");
	}

	public void OnClickHomeShop ()
	{
		Application.LoadLevel ("home");
	}

	public void OnClickHome ()
	{
		DataManager.Instance.DeleteKey ("levelTimePoint");
		NetworkManager.Instance.goingHome = true;

		if (NetworkManager.Instance.isSinglePlayer) {
			NetworkManager.Instance.SendGameChatSinglePlayer ("disconnected");
		} else {
			NetworkManager.Instance.SendGameChat ("disconnected");
		}
		StartCoroutine (LoadLevelWithDelay ("home", 0.5f));
	}

	public void OnClickHomeAfterPoints(){

		StartCoroutine(LoadLevelAfterPoints());
	}

	/// <summary>
	/// Does the same steps as OnClickHome after an extra half-second wait, so leaving takes about
	/// one second in all.
	/// </summary>
	IEnumerator LoadLevelAfterPoints()
	{

		yield return new WaitForSeconds (0.5f);

		DataManager.Instance.DeleteKey ("levelTimePoint");
		NetworkManager.Instance.goingHome = true;

		if (NetworkManager.Instance.isSinglePlayer) {
			NetworkManager.Instance.SendGameChatSinglePlayer ("disconnected");
		} else {
			NetworkManager.Instance.SendGameChat ("disconnected");
		}
		StartCoroutine (LoadLevelWithDelay ("home", 0.5f));

	}


	public void OnClickShop ()
	{
		Application.LoadLevel ("shop");
	}

	public void OnClickRank ()
	{
		Application.LoadLevel ("rank");
	}

	public void OnClickQuit ()
	{
		Application.Quit ();
	}

	IEnumerator LoadLevelWithDelay (string level, float secs)
	{
		
		// The "isDead" entry is removed before the wait. The notification is removed and Photon
		// disconnected only after it.
		PhotonNetwork.player.customProperties.Remove ("isDead");
		yield return new WaitForSeconds (secs);
		NetworkManager.Instance.Player.GetComponent<Player> ().RemoveDeadNotification ();
		PhotonNetwork.Disconnect ();
		Application.LoadLevel (level);
	}

	public void LoadLevel ()
	{
		Application.LoadLevel (levelName);
	}
}
