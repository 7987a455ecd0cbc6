/*
 * Offers a score bonus equal to the level score, paid with one silver or, without silver, by
 * watching a Chartboost rewarded video.
 */
using UnityEngine;
using ChartboostSDK;
using UnityEngine.UI;

public class UIDoublepoints : MonoBehaviour {

	public int totalSilver;
	public Text points;
	public GameObject advSilver;
	void OnEnable()
	{
		SetupDelegates();
	}

	/// <summary>
	/// Handlers are added on enable and removed in OnDisable, so a disabled button ignores video
	/// events and repeated enabling doesn't stack them.
	/// </summary>
	void SetupDelegates() {
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}

	public void OnClick() {
		totalSilver = PlayerPrefs.GetInt("totalSilver");
		
		if ( totalSilver > 0 ) {
			totalSilver = totalSilver - 1;
			PlayerPrefs.SetInt("totalSilver", totalSilver);
			ObjectManager.Instance.score.GetComponent<score>().AddScore(ObjectManager.Instance.score.GetComponent<score>().LevelScore);
			points.text = ObjectManager.Instance.score.GetComponent<score>().LevelScore.ToString();
			Disable();
		}
		else {
			Chartboost.showRewardedVideo(CBLocation.Default);
		}
	}

	/// <summary>
	/// Grants the same bonus as the silver path.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward) {

			ObjectManager.Instance.score.GetComponent<score>().AddScore(ObjectManager.Instance.score.GetComponent<score>().LevelScore);
			points.text = ObjectManager.Instance.score.GetComponent<score>().LevelScore.ToString();
			Disable();
	}

	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
		// A failed video load opens the advSilver panel instead.
		advSilver.SetActive(true);
	}

	/// <summary>
	/// Turns the button red and non-interactive, so it can't be clicked again.
	/// </summary>
	void Disable() {
		Button b = GetComponent<Button>();
		ColorBlock cb = b.colors;
		cb.normalColor = Color.red;
		b.colors = cb;
		Image i = GetComponent<Image>();
		i.color = Color.red;
		b.interactable = false;	
	}

	void OnDisable()
	{
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}
}
