/*
 * Each click switches between the kitty camera and the map camera. OnEnable resets the toggle, so
 * the next click picks the map.
 */
using UnityEngine;

public class UIMapButton : MonoBehaviour {

	private bool isActive;
	public Camera kittyCam;
	public Camera mapCam;
	public void OnClick(){
		isActive = !isActive;
		if (isActive) {
			kittyCam.enabled = false;
			mapCam.enabled = true;
		} else {
			kittyCam.enabled = true;
			mapCam.enabled = false;
		}
	}

	void OnEnable()
	{
		isActive = false;
	}
}
