/*
 * Turns the camera pivot 90 degrees around the vertical axis on each click. Every object tagged
 * "name" is set to the pivot's new yaw. The local Player's CameraRotate counter goes up by one,
 * and 5 wraps back to 1.
 */
using UnityEngine;

public class cameraRotateButton: MonoBehaviour
{
	public GameObject CameraPivot;

    GameObject[] names;

	public void cameraRotate(){

        names = GameObject.FindGameObjectsWithTag("name");
		for (int i = 0; i < (names.Length); i++) {
            names[i].transform.eulerAngles = new Vector3(CameraPivot.transform.eulerAngles.x, CameraPivot.transform.eulerAngles.y + 90, 0);
		}
        CameraPivot.transform.eulerAngles = new Vector3(CameraPivot.transform.eulerAngles.x, CameraPivot.transform.eulerAngles.y + 90, 0);


		var player = NetworkManager.Instance.Player.GetComponent<Player> ();
		player.CameraRotate = player.CameraRotate + 1;

		if (player.CameraRotate == 5) {
			player.CameraRotate = 1;
		}
	}
}
