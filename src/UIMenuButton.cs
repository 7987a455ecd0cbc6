/*
 * Each click shows or hides every listed button together, starting with show.
 */
using UnityEngine;

public class UIMenuButton : MonoBehaviour {



	private bool isActive;
	public GameObject[] buttons;

	public void OnClick(){
		isActive = !isActive;

		foreach (var button in buttons) {
			button.SetActive(isActive);
		}
	}
}
