using UnityEngine;

/// <summary>
/// Keeps the camera pivot on its target once the target has moved this frame.
/// </summary>
public class cameraMove : MonoBehaviour
{
	public Transform target;

	// With no target the pivot stays where it is.
	void LateUpdate ()
	{
		if (target != null) {
			transform.position = target.position;
		}
	}
}
