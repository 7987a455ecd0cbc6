using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Class to loads the scene
/// </summary>
public class LoadLevel : MonoBehaviour
{
	/// <summary>
    /// Function to load the next scene
    /// </summary>
	void Start ()
	{
		// Loads the scene whose build index comes after the current one.
		Application.LoadLevel(Application.loadedLevel + 1);
	}
}
