using UnityEngine;

/// <summary>
/// Destroys its own object destroyTime seconds after Start.
/// </summary>
public class destroy : MonoBehaviour
{

	public float destroyTime;

	// Use this for initialization
	void Start ()
	{
		Destroy (gameObject, destroyTime);
	}
}
