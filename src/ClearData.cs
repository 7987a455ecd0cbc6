using UnityEngine;

/// <summary>
/// Class to delete the data of the cat of the user
/// </summary>
public class ClearData : MonoBehaviour
{
	/// <summary>
	/// Function to delete all the data of the cat
	/// </summary>
	void Start ()
	{
		// Removes the stored cat settings from the data carried between scenes. Removing a key
		// that is not present does nothing.
		DataManager.Instance.DeleteKey("KittySpawnPosition");
		DataManager.Instance.DeleteKey ("KittyColorR");
		DataManager.Instance.DeleteKey ("KittyColorG");
		DataManager.Instance.DeleteKey ("KittyColorB");
	}
}
