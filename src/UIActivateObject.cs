/*
 * Swaps the active camera and sets the target plus every non-null other object to one shared
 * active state.
 */
using UnityEngine;

public class UIActivateObject : MonoBehaviour {

	public GameObject target;
	public GameObject[] others;
	public bool state;
	public Camera camToActivate;
	public Camera camToDeactivate;

	public void OnClick() {
		camToActivate.enabled = true;
		camToDeactivate.enabled = false;
		target.SetActive(state);
		foreach ( GameObject o in others) {
			if ( o != null ) {
				o.SetActive(state);
			}
		}
	}
}
