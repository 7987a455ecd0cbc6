/*
 * Raises the kitty's level for one silver when the player has more than 100 times the current
 * level in points. It takes away that cost and saves the level, points and silver to PlayerPrefs.
 * Otherwise it opens the no-silver dialog or the not-enough-points dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIKittyLevelUp : MonoBehaviour
{

	public Text levelUp;
	public Text ShopPoints;
	public Text textQuestion;
	public int kittyLevel;
	public int TotalPoints;
	public int exponential;
	public Text silverAmount;
	public GameObject pointsQuestion;
	public GameObject silverQuestion;
	public int totalSilver;



	void Start ()
	{

		levelUp.text = "Level " + PlayerPrefs.GetInt ("kittyLevel");
		silverAmount.text = "Silver: " + PlayerPrefs.GetInt ("totalSilver");

	}




	public void OnClick ()
	{
		totalSilver = PlayerPrefs.GetInt ("totalSilver");
		kittyLevel = PlayerPrefs.GetInt ("kittyLevel");
		TotalPoints = PlayerPrefs.GetInt ("TotalPoints");

		// The cost rises in a straight line: level 3 costs 300 points. With no saved level, GetInt
		// returns 0 and the cost is 0.
		exponential = 100 * kittyLevel;

		// The test is strictly greater, so exactly 300 points at level 3 is refused.
		if (TotalPoints > exponential) {

			if (totalSilver > 0) {
		
				totalSilver = totalSilver - 1;
				PlayerPrefs.SetInt ("totalSilver", totalSilver) ;
				silverAmount.text = "Silver: " + totalSilver;


				TotalPoints = TotalPoints - 100 * kittyLevel;
				PlayerPrefs.SetInt ("TotalPoints", TotalPoints);

				ShopPoints.text = "Points: " + TotalPoints;

				kittyLevel++;



				levelUp.text = "Level " + kittyLevel;
				PlayerPrefs.SetInt ("kittyLevel", kittyLevel);

			} else {

				silverQuestion.SetActive (true);

			}
		} else {

			// At level 3 with 120 points, this shows that 300 are needed and 180 more.
			textQuestion.text = "You need " + exponential + " points to get the next level. \n \n <color=red>you need " + (exponential - TotalPoints) + " more points</color>";

			pointsQuestion.SetActive (true);

		}
	}

}
