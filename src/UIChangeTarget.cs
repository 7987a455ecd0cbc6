/*
 * Asks ObjectManager to follow the next or previous player on click.
 */
using UnityEngine;

public class UIChangeTarget : MonoBehaviour {

	public bool forward;

	public void OnClick() {
		ObjectManager.Instance.FollowOtherPlayer(forward);
	}
}
