/*
 * Sets each listed object active or inactive to its own paired state on click.
 */
using UnityEngine;

[System.Serializable]
public class MultipleTarget {
	public GameObject target;
	public bool state;
}

public class UIActivateMultiple : MonoBehaviour {

	public MultipleTarget[] targets;

	public void OnClick() {
		foreach ( MultipleTarget t in targets) {
			t.target.SetActive(t.state);
		}
	}
}
