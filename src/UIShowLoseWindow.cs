/*
 * Opens the lose window and shows the current level score in it.
 */
using UnityEngine;

public class UIShowLoseWindow : MonoBehaviour {
	

	public void OnClick()
	{
		ObjectManager.Instance.deadWin.SetActive(true);
		ObjectManager.Instance.pointsLose.text = ObjectManager.Instance.score.GetComponent<score>().LevelScore.ToString();
	}



}
