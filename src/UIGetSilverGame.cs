/*
 * Asks for a rewarded video and, in the same click, adds one silver to the PlayerPrefs
 * "totalSilver" count and shows it.
 */
using UnityEngine;
using ChartboostSDK;
using UnityEngine.UI;

public class UIGetSilverGame : MonoBehaviour {


	public Text silverAmount;
	public int totalSilver;


	public void OnClick()
	{
		Chartboost.showRewardedVideo (CBLocation.Default);
		totalSilver = PlayerPrefs.GetInt ("totalSilver");
		totalSilver = totalSilver + 1;
		PlayerPrefs.SetInt ("totalSilver", totalSilver) ;
		silverAmount.text = "Silver: " + totalSilver;
	}
}
