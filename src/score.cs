/*
 * Tracks the current level's score and a running total kept in PlayerPrefs under "TotalPoints",
 * shown as shop points or level points.
 */
using UnityEngine;
using UnityEngine.UI;

public class score : MonoBehaviour
{

	public Text text;
	public Text ShopPoints;
	public int TotalPoints;
	public bool isShop;
	int levelScore;


    public int LevelScore
    {
        get { return levelScore; }
    }

	// Use this for initialization
	void Start ()
	{

		// Creates the key at 0 on first run.
		if (!PlayerPrefs.HasKey("TotalPoints"))
			PlayerPrefs.SetInt ("TotalPoints", 0);
		
		TotalPoints = PlayerPrefs.GetInt ("TotalPoints");

		if (isShop)
			ShopPoints.text = "Points: " + TotalPoints; 
		else
			text.text = "Points: " + levelScore;
	}
	
	/// <summary>
	/// Adds to both the level score and the stored total; adding 150 to a total of 1000 stores
	/// 1150.
	/// </summary>
	public void AddScore(int scoreToAdd)
	{
		levelScore += scoreToAdd;
			text.text = "Score: " + levelScore;
        PlayerPrefs.SetInt("TotalPoints", PlayerPrefs.GetInt("TotalPoints") + scoreToAdd);
		
	}
}
