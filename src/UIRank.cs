/*
 * Opens the Google Play leaderboard if the local user is signed in; otherwise it starts sign-in
 * and ignores the result.
 */
using UnityEngine;
using GooglePlayGames;

public class UIRank : MonoBehaviour {
	public void OnClick()
	{
		if(Social.localUser.authenticated) 
		{
			((PlayGamesPlatform) Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
		}
		else 
		{  
			Social.localUser.Authenticate((bool success) => {
				
			});
		}

	}




}
