/*
 * Runs when a level ends. For a signed-in user, it reports each score milestone the first time the
 * level score reaches it and adds a bonus to the score. On victory, it turns the time left into
 * points and adds them to the "levelTimePoint" total. On the last level, or when sendPoints is
 * set, it passes that total on for sending.
 */
using UnityEngine;


public class UISavePoints : MonoBehaviour
{

	public bool isLastLevel;
	public bool sendPoints;
	int key;
	private int _puntacion;


	/// <summary>
	/// Each set stores the value XORed with a new random key; the getter XORs with that same key to
	/// get the value back.
	/// </summary>
	public int puntuacion {
		get{ return _puntacion ^ key; }
		set {
			key = Random.Range (0, int.MaxValue);
			_puntacion = value ^ key;
		}
	}

	int LevelScore;

	public void OnClick ()
	{
		LevelScore = ObjectManager.Instance.score.GetComponent<score>().LevelScore;

		if (Social.localUser.authenticated) {


			// Each milestone is guarded by its own PlayerPrefs key, so it pays once while that key
			// exists. A first score of 1200 fires the 100, 500 and 1000 blocks in one click.
			if (LevelScore >= 100 && !PlayerPrefs.HasKey ("100Points")) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_100_POINTS_ID", 100.0f, (bool success) => {

				});

				ObjectManager.Instance.score.GetComponent<score> ().AddScore (500);

				PlayerPrefs.SetInt ("100Points", 0);
			}

			if (LevelScore >= 500 && !PlayerPrefs.HasKey ("500Points")) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_500_POINTS_ID", 100.0f, (bool success) => {

				});
				ObjectManager.Instance.score.GetComponent<score> ().AddScore (1000);
				PlayerPrefs.SetInt ("500Points", 0);
			}

			if (LevelScore >= 1000 && !PlayerPrefs.HasKey ("1000Points")) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_1000_POINTS_ID", 100.0f, (bool success) => {

				});
				ObjectManager.Instance.score.GetComponent<score> ().AddScore (2000);
				PlayerPrefs.SetInt ("1000Points", 0);
			}
			if (LevelScore >= 1500 && !PlayerPrefs.HasKey ("1500Points")) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_1500_POINTS_ID", 100.0f, (bool success) => {

				});
				ObjectManager.Instance.score.GetComponent<score> ().AddScore (3000);
				PlayerPrefs.SetInt ("1500Points", 0);
			}

			if (LevelScore >= 2000 && !PlayerPrefs.HasKey ("2000Points")) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_2000_POINTS_ID", 100.0f, (bool success) => {

				});
				ObjectManager.Instance.score.GetComponent<score> ().AddScore (4000);
				PlayerPrefs.SetInt ("2000Points", 0);
			}

			if (LevelScore >= 3480 && !PlayerPrefs.HasKey ("3000Points")) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_3000_POINTS_ID", 100.0f, (bool success) => {

				});
				ObjectManager.Instance.score.GetComponent<score> ().AddScore (10000);
				PlayerPrefs.SetInt ("3000Points", 0);
			}


		
		}


		if (ObjectManager.Instance.isVictory) {

			// A LevelTime of 250 gives 750 points; 1000 or more gives 0.
			_puntacion = Mathf.Clamp (1000 - NetworkManager.Instance.LevelTime, 0, int.MaxValue);
		

			if (DataManager.Instance.HasKey ("levelTimePoint")) {
				print (_puntacion + "has key");
				DataManager.Instance.Add ("levelTimePoint", (int)DataManager.Instance.Get ("levelTimePoint") + _puntacion);
			} else {
				DataManager.Instance.Add ("levelTimePoint",_puntacion);
				print (_puntacion + "no has key");
			}

			if (isLastLevel || sendPoints) {

				GetComponent<UISendAdditionalPoints>().OnClick ();
		
			}
		}
	}


}
