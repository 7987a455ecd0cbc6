/*
 * Handles what the local player touches in a level, for both Photon multiplayer and single-player.
 * Enemy hits kill the player, contact with another player revives, checkpoints move the respawn
 * point and award points, and sprint pickups, gold chests and the win portal each trigger their
 * own effect. In multiplayer, effects that every client must see go through RPCs on this object's
 * PhotonView, while single-player calls the same methods directly. CheckPoint and BasePoint
 * teleport the player, and point rewards scale with ObjectManager's level.
 */
using UnityEngine;
using System.Collections;

public class playerCollider : Photon.MonoBehaviour
{
    public Player myPlayer;
    public GameObject sprintPart;
    public GameObject chestPart;
    public GameObject arrows;
    public MeshRenderer mapIcon;

    private int scorePlayer;
    public Vector3 checkPoint;
    public Vector3 basePoint;

    private bool isVictory;
    private bool isLevelingUp;

    IEnumerator Start()
    {

        // Both points start at the same fixed x and z, with the player's current height, so a
        // respawn before any checkpoint goes to the base.
        basePoint = new Vector3(129, myPlayer.GetComponent<Transform>().position.y, 22);
        checkPoint = new Vector3(129, myPlayer.GetComponent<Transform>().position.y, 22);
        // Registration waits one second and happens only for the owning client or in
        // single-player, so ObjectManager holds the local player's collider and animator.
        yield return new WaitForSeconds(1);
        if (photonView.isMine || NetworkManager.Instance.isSinglePlayer)
        {
            ObjectManager.Instance.playerCollider = this.gameObject;
            ObjectManager.Instance.kittyAnimator = this.GetComponent<Animator>();
            Debug.Log("animator assigned");
        }
    }

    public void CheckPoint()
    {  
        StartCoroutine (CheckPointEnum());         
    }
    /// <summary>
    /// The agent is disabled while the transform is moved so the NavMeshAgent does not override the
    /// direct position change; it is re-enabled after the frame, and ResetPath clears any
    /// destination set before the teleport.
    /// </summary>
    IEnumerator CheckPointEnum()
    {
        myPlayer.agent.enabled = false;
        myPlayer.transform.position = checkPoint;
        yield return new WaitForEndOfFrame();
        myPlayer.agent.enabled = true;
        gameObject.GetComponentInParent<Player>().enabled = true;
        myPlayer.Save(true);
        myPlayer.agent.ResetPath();
        // Multiplayer broadcasts the green-icon notification to every client, while single-player
        // calls it locally.
        if (!NetworkManager.Instance.isSinglePlayer)
            GetComponent<PhotonView>().RPC("saveNotification", PhotonTargets.All);
        else
            saveNotification();
    }
    /// <summary>
    /// Same sequence as CheckPoint, but the target is basePoint.
    /// </summary>
    public void BasePoint()
    {
        StartCoroutine(BasePointEnum());
    }
    IEnumerator BasePointEnum()
    {
        myPlayer.agent.enabled = false;
        myPlayer.transform.position = basePoint;
        yield return new WaitForEndOfFrame();
        myPlayer.agent.enabled = true;
        gameObject.GetComponentInParent<Player>().enabled = true;
        myPlayer.Save(true);
        myPlayer.agent.ResetPath();
        if (!NetworkManager.Instance.isSinglePlayer)
            GetComponent<PhotonView>().RPC("saveNotification", PhotonTargets.All);
        else
            saveNotification();
    }



    public void OnTriggerEnter(Collider other)
    {
        Debug.LogError(other.gameObject.tag);
        // Only the owner of this photonView reports the hit, so each death is broadcast once; the
        // single-player branch below kills the player without any RPC.
        if (other.gameObject.tag == "colliderEnemy" && photonView.isMine)
        {
            print("TOCAT !!!");
            GetComponent<PhotonView>().RPC("deathNotification", PhotonTargets.All);
        
            if (myPlayer != null)
            myPlayer.Die(false);
        }

else if (other.gameObject.tag == "colliderEnemy" && NetworkManager.Instance.isSinglePlayer)
        {
            Debug.LogError("sp collising");
            if (myPlayer != null)
            myPlayer.Die(false);
        }
        // Touching another player in multiplayer broadcasts a save, re-enables Player, and revives
        // this player with Save(true) if it is dead.
        if (other.gameObject.tag == "Player" && photonView.isMine && !NetworkManager.Instance.isSinglePlayer)
        {
            print("SALVAT !!!");
            GetComponent<PhotonView>().RPC("saveNotification", PhotonTargets.All);
            gameObject.GetComponentInParent<Player>().enabled = true;
            if (myPlayer != null && myPlayer.IsDead)
            {

                // The rescuer is rewarded only if it has a PhotonView and salvatFirst is set;
                // Award is sent to the rescuer's owner alone, giving them 1 × level points.
                if (other.GetComponent<PhotonView>() && myPlayer.salvatFirst)
                {


                    NetworkManager.Instance.SendGameChat("is saved by " + other.GetComponent<PhotonView>().owner.name);
                    GetComponent<PhotonView>().RPC("Award", other.GetComponent<PhotonView>().owner);
                }
                myPlayer.Save(true);
            }
        }
        //is checkpoint
        if (other.gameObject.tag == "checkPoint" && photonView.isMine)
        {

            print("checkPoint !!!");
            // Checkpoints give 50 × level points, so level 3 gives 150.
            ObjectManager.Instance.Score(50 * ObjectManager.Instance.level);
            NetworkManager.Instance.SendPrivateGameChat("You got " + (50 * ObjectManager.Instance.level).ToString() + " points");
            // The first checkpoint reached closes and hides the room so no new players can join;
            // later checkpoints skip this because open is already false.
            if (PhotonNetwork.room.open)
            {
                PhotonNetwork.room.open = false;
                PhotonNetwork.room.visible = false;
                NetworkManager.Instance.SendGameChat("Congrats ! you crossed the first safe zone, now the game room is closed.");
            }
          // The new respawn point takes the checkpoint's x and z with the player's current height,
          // and destroying the checkpoint keeps it from scoring twice.
          checkPoint = new Vector3(other.transform.position.x, myPlayer.GetComponent<Transform>().position.y, other.transform.position.z);
            Destroy(other.transform.gameObject);
        }
        else if (other.gameObject.tag == "checkPoint" && NetworkManager.Instance.isSinglePlayer)
        {
            ObjectManager.Instance.Score(50 * ObjectManager.Instance.level);
            NetworkManager.Instance.SendGameChatSinglePlayer("You got " + (50 * ObjectManager.Instance.level).ToString() + " points");
            checkPoint = new Vector3(other.transform.position.x, myPlayer.GetComponent<Transform>().position.y, other.transform.position.z);
            Destroy(other.transform.gameObject);
        }

        //is sprint
        if (other.gameObject.tag == "sprint" && photonView.isMine)
        {
            // The pickup is identified by its name so every client can find and remove its own
            // copy.
            GetComponent<PhotonView>().RPC("sprintDestroy", PhotonTargets.All, other.transform.gameObject.name);
        }
        else if (other.gameObject.tag == "sprint" && NetworkManager.Instance.isSinglePlayer)
        {
            sprintDestroy(other.transform.gameObject.name);
        }
        if (other.gameObject.tag == "goldChest" && photonView.isMine)
        {

            // A chest gives 10 × level points, 30 at level 3, and chestPart is spawned where it
            // stood.
            ObjectManager.Instance.Score(10 * ObjectManager.Instance.level);
            NetworkManager.Instance.SendPrivateGameChat("You got " + (10 * ObjectManager.Instance.level).ToString() + " points");


            Instantiate(chestPart, other.transform.position, other.transform.rotation);
            Destroy(other.transform.gameObject);
            print("chest tocat");

        }
        else if (other.gameObject.tag == "goldChest" && NetworkManager.Instance.isSinglePlayer)
        {
            ObjectManager.Instance.Score(10 * ObjectManager.Instance.level);
            NetworkManager.Instance.SendGameChatSinglePlayer("You got " + (10 * ObjectManager.Instance.level).ToString() + " points");
            Instantiate(chestPart, other.transform.position, other.transform.rotation);
            Destroy(other.transform.gameObject);
        }

        //is portal
        if (other.gameObject.tag == "win" && photonView.isMine && !isVictory && !NetworkManager.Instance.isSinglePlayer)
        {
            // isVictory keeps the portal from firing twice, and this object's CapsuleCollider is
            // removed as well.
            isVictory = true;
            GetComponent<PhotonView>().RPC("victoryNotification", PhotonTargets.All);
            Destroy(GetComponent<CapsuleCollider>());
            Destroy(other.transform.gameObject);
        }
        else if (other.gameObject.tag == "win" && !isVictory && NetworkManager.Instance.isSinglePlayer)
        {
            isVictory = true;
            victoryNotification();
            Destroy(GetComponent<CapsuleCollider>());
            Destroy(other.transform.gameObject);
        }


    }



    /// <summary>
    /// Runs on every client: marks the victory, saves the level time, shows the win panel, adds 200
    /// × level points and displays the resulting level score.
    /// </summary>
    [RPC]
    void victoryNotification()
    {
      
        ObjectManager.Instance.isVictory = true;
        NetworkManager.Instance.SaveLevelTime();
        ObjectManager.Instance.win.SetActive(true);
        ObjectManager.Instance.score.GetComponent<score>().AddScore(200 * ObjectManager.Instance.level);

        ObjectManager.Instance.pointsWin.text = ObjectManager.Instance.score.GetComponent<score>().LevelScore.ToString();
    }


    [RPC]
    void deathNotification()
    {
        // Red marks a dead player on the map, and saveNotification turns it green.
        mapIcon.material.color = Color.red;
    }
    [RPC]
    void saveNotification()
    {
        mapIcon.material.color = Color.green;
        // In single-player the save also calls myPlayer.save(), which is separate from Save(true).
        if (NetworkManager.Instance.isSinglePlayer)
            myPlayer.save();
    }
    /// <summary>
    /// Reaches only the rescuer's owner, who gains 1 × level points.
    /// </summary>
    [RPC]
    void Award()
    {
        ObjectManager.Instance.Score(1 * ObjectManager.Instance.level);
        NetworkManager.Instance.SendPrivateGameChat("You got " + (1 * ObjectManager.Instance.level).ToString() + " points");
    }

    /// <summary>
    /// Looks up the pickup by name in ObjectManager.sprintObjects; if several match, the last one
    /// wins, and if none remain, nothing happens.
    /// </summary>
    [RPC]
    void sprintDestroy(string name)
    {
        print("sprint2 !!!");

        GameObject gameObj = null;

        foreach (GameObject go in ObjectManager.Instance.sprintObjects)
        {
            if (go != null)
                if (go.name == name)
                {
                    gameObj = go;
                }
        }
        if (gameObj != null)
        {
            // Speeds up this player's copy on each client that runs the RPC, then spawns
            // sprintPart where the pickup was.
            if(myPlayer != null)
            myPlayer.ChangeSpeedOnSprint();
            Instantiate(sprintPart, gameObj.transform.position, gameObj.transform.rotation);
            Destroy(gameObj);
        }

    }

    public void SendLevel(string levelUp)
    {

        // The next level name is stored under "levelUp"; multiplayer destroys the networked player
        // and disconnects, while single-player loads the level directly.
        DataManager.Instance.Add("levelUp", levelUp);
        if (!NetworkManager.Instance.isSinglePlayer)
        {
            PhotonNetwork.Destroy(myPlayer.gameObject);
            PhotonNetwork.Disconnect();
        }
        else
            Application.LoadLevel(levelUp);
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
        }
        else
        {
        }
    }
}
