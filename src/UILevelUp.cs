/*
 * Sends a non-empty level string to the player collider's SendLevel.
 */
using UnityEngine;

public class UILevelUp : MonoBehaviour
{
	public string level;

	public void OnClick ()
	{
		if (!string.IsNullOrEmpty (level)) {
			ObjectManager.Instance.playerCollider.GetComponent<playerCollider>().SendLevel (level);
		}
	}
}
