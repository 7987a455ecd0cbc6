/*
 * Toggles the target on each click; after enable, the first click turns it on.
 */
using UnityEngine;

public class UISwitchObjectState : MonoBehaviour {
	public GameObject target;

	private bool state;

	void OnEnable()
	{
		state = false;
	}

	public void OnClick()
	{
		state = !state;
		target.SetActive(state);
	}

}
