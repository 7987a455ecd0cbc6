/*
 * Sends the stored "levelTimePoint" total to the leaderboard and adds it to the score. It then
 * deletes the key, so a repeat call does nothing until a new total is stored.
 */
using UnityEngine;

public class UISendAdditionalPoints : MonoBehaviour {
    
	public void OnClick()
	{
		if (DataManager.Instance.HasKey ("levelTimePoint")) {

			int puntuacio = (int)DataManager.Instance.Get ("levelTimePoint");
			Social.ReportScore (puntuacio, "YOUR_LEADERBOARD_ID", (bool success) => {

			});

			ObjectManager.Instance.score.GetComponent<score> ().AddScore (puntuacio);
			print(puntuacio + "leave");
			DataManager.Instance.DeleteKey ("levelTimePoint");

		}


	}

}
