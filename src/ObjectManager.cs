using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class that controlles the state of the game in reference all the behaviors of the objects and events in the game
/// </summary>
public class ObjectManager : MonoBehaviour
{
    /// <summary>
    /// These are the players that the camera can cycle through in FollowOtherPlayer.
    /// </summary>
    public List<GameObject> otherPlayers = new List<GameObject>();
    
    public int level;
		
	public Text notification;
	public Text pointsWin;
	public Text pointsLose;
	public GameObject[] sprintObjects;
	public GameObject playerCollider;
	public GameObject sprintTimer;
	public GameObject deadArrows;
	public GameObject score;
	public GameObject win;
	public GameObject butMenu;
	public GameObject deadWin;
	public GameObject loading;
	public EnemyActions enemy = new EnemyActions();
	public UltimateJoystick joystick;
    public Animator kittyAnimator;
    public Color[] kittyColors;
    public Color myKittyColor;
    public SkinnedMeshRenderer myKittyRenderer;

    /// <summary>
    /// Index into otherPlayers for the player the camera follows; it wraps at both ends.
    /// </summary>
    int cameraCount = 0;

	public bool isVictory = false;

	private static ObjectManager instance;

    /// <summary>
    /// Instance of the object manager
    /// </summary>
    public static ObjectManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// Function that initializes the instance of the object manager
	/// </summary>
	void Awake ()
	{
		instance = this;
		// The loading overlay is shown as soon as the manager wakes.
		loading.SetActive (true);
        // Activated again here so that Social.localUser goes through Play Games in this scene.
        PlayGamesPlatform.Activate();
    }
	
	/// <summary>
	/// Function that authenticates the user with the google game services
	/// </summary>
	void Start ()
	{
        //Authenticate Google Play Games
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
               Debug.LogError("Authentication successful");
            }
            else
            {
                Debug.LogError("Authentication not successful");
            }
        });
	}

    /// <summary>
    /// Function called to move an enemy instance; currently does nothing
    /// </summary>
    /// <param name="pos">The position in which the enemy is going to be placed</param>
    /// <param name="viewID">The viewID of the enemy</param>
    public void MoveEnemy(Vector3 pos, int viewID)
	{
		
    }

    /// <summary>
    /// Function to add the score of the game
    /// </summary>
    /// <param name="scoreToAdd">The score to add in the game</param>
    public void Score(int scoreToAdd)
	{
        // The score object must carry a score component.
        score.GetComponent<score>().AddScore(scoreToAdd);
    }

    /// <summary>
    /// Function to set the camera to the player main
    /// </summary>
    public void SetCameraToPlayer()
    {
        // When the local player is missing, the camera target stays unchanged.
        GameObject player = NetworkManager.Instance.Player;
        if (player != null)
        {
            NetworkManager.Instance.PlayerCamera.GetComponent<cameraMove>().target = player.transform;
        }
    }

    /// <summary>
    /// Function to set the camera to an other player
    /// </summary>
    /// <param name="forward">The side of the list is going to transverse</param>
    public void FollowOtherPlayer(bool forward)
    {
        GameObject player = null;
        // With an empty list, nothing changes and the camera keeps its target.
        if (otherPlayers.Count > 0)
        {
            if (forward)
            {
                cameraCount++;
            }
            else
            {
                cameraCount--;
            }

            // Wrapping both ways with 3 players: stepping back from 0 gives -1, which becomes 2;
            // stepping forward from 2 gives 3, which becomes 0.
            if (cameraCount < 0)
            {
                cameraCount = otherPlayers.Count - 1;
            }

            // This also clamps an index left out of range after the list shrinks.
            if (cameraCount >= otherPlayers.Count)
            {
                cameraCount = 0;
            }

            player = otherPlayers[cameraCount];
        }
        // A null entry in the list leaves the camera target unchanged.
        if (player != null)
        {
            NetworkManager.Instance.PlayerCamera.GetComponent<cameraMove>().target = player.transform;
        }
    }
}
