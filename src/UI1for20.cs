/*
 * Trades one gold for twenty silver, saving the new silver total and updating its label, or opens
 * the gold prompt when the player has no gold.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI1for20 : MonoBehaviour {

	public GameObject goldQuestion;
	public Text silverAmount;

	public int totalSilver;

	public void OnClick() {
		totalSilver = PlayerPrefs.GetInt("totalSilver");
		if ( ShopManager.Instance.Gold >= 1 ) {
			ShopManager.Instance.SpendGoldOnSilver(1);
			totalSilver = totalSilver + 20;
			PlayerPrefs.SetInt("totalSilver", totalSilver);
			silverAmount.text = "Silver: " + totalSilver;
		}
		else {
			goldQuestion.SetActive(true);
		}
	}
}
