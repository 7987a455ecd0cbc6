/*
 * Shows the saved silver count and adds one silver each time a rewarded video finishes. OnEnable
 * subscribes to the Chartboost callbacks and OnDisable removes them. OnClick asks for a video, and
 * if one fails to load the advSilver object is shown. The count lives in PlayerPrefs under
 * "totalSilver".
 */
using UnityEngine;
using ChartboostSDK;
using UnityEngine.UI;

public class UIGetSilver1 : MonoBehaviour {


	public Text silverAmount;
	public int totalSilver;
	public GameObject advSilver;

	void OnEnable ()
	{
		SetupDelegates ();
	}
		
	void Start()
	{
		totalSilver = PlayerPrefs.GetInt ("totalSilver");
		silverAmount.text = "Silver: " + totalSilver;
	}

	void SetupDelegates()
	{
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}

	private void didCompleteRewardedVideo(CBLocation location, int reward){

		// Reads the count again from PlayerPrefs so that a change made elsewhere since Start is
		// not lost.
		totalSilver = PlayerPrefs.GetInt ("totalSilver");
		totalSilver = totalSilver + 1;
		PlayerPrefs.SetInt ("totalSilver", totalSilver) ;
		silverAmount.text = "Silver: " + totalSilver;
	}
	
	private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		advSilver.SetActive (true);
	}

	public void OnClick()
	{
		Chartboost.showRewardedVideo (CBLocation.Default);
	}

	void OnDisable()
	{
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}
}
