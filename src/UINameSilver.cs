/*
 * Spends one PlayerPrefs silver to show the name object. With no silver, it opens the silver
 * prompt instead and takes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINameSilver : MonoBehaviour {

	public GameObject name;
	public GameObject silverQuestion;
	public Text silverAmount;
	public int totalSilver;


	public void OnClick()
	{
		totalSilver = PlayerPrefs.GetInt ("totalSilver");
		if (totalSilver > 0) {

			totalSilver = totalSilver - 1;
			PlayerPrefs.SetInt ("totalSilver", totalSilver) ;
			silverAmount.text = "Silver: " + totalSilver;
			name.SetActive (true);

		} else {
		
			silverQuestion.SetActive (true);
		}


	}
}
