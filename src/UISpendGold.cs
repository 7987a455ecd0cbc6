/*
 * Lets the player buy the king option once for 10 gold. If the "KittyKing" PlayerPrefs key exists,
 * the button is shown red and disabled at start and clicks do nothing. Without 10 gold, a prompt
 * opens instead.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UISpendGold : MonoBehaviour
{
	public GameObject gold10Question;

	void Start()
	{
		if (PlayerPrefs.HasKey ("KittyKing")) {
			Disable();
		}

	}

	public void OnClick ()
	{
		if (!PlayerPrefs.HasKey ("KittyKing")) {
			if (ShopManager.Instance.Gold >= 10) {
			
				ShopManager.Instance.SpendGoldOnKing (10);
				Disable ();
			} else {
				gold10Question.SetActive (true);
			}
		}
	}

	void Disable()
	{
		Button btn = GetComponent<Button> ();
		ColorBlock colors = btn.colors;
		colors.normalColor = Color.red;
		btn.colors = colors;
		var image = GetComponent<Image> ();
		image.color = Color.red;
		btn.interactable = false;
	}
}
