using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts a level: joins the room saved by the lobby (or none in single player), spawns the kitty
/// and carries the chat.
/// </summary>
public class NetworkManager : Photon.MonoBehaviour {

	public GameObject kittyPrefab;
	public Transform spawnPoint;
	public GameObject PlayerCamera;
	public Text chat;
	public bool isSinglePlayer;
	public bool allDead;
	public bool goingHome;

	private GameObject player;
	private float startTime;
	private float endTime = -1;
	private static NetworkManager instance;

	public static NetworkManager Instance { get { return instance; } }

	public GameObject Player {
		get {
			return player;
		}
	}

	/// <summary>
	/// Whole seconds from the spawn, frozen by SaveLevelTime.
	/// </summary>
	public int LevelTime {
		get {
			return (int)((endTime < 0 ? Time.time : endTime) - startTime);
		}
	}

	void Awake() {
		instance = this;
	}

	void Start () {
		if ( isSinglePlayer ) {
			Spawn(Instantiate(kittyPrefab, spawnPoint.position, spawnPoint.rotation) as GameObject);
		}
		else {
			PhotonNetwork.ConnectUsingSettings("0.2");
		}
	}

	// The room name is read back by PhotonRoomsManager.ListRooms: a password makes it private.
	public virtual void OnJoinedLobby() {
		string room = PlayerPrefs.GetString("KittyGameRoomName");
		if ( PlayerPrefs.GetString("KittyGameRoomPass") != string.Empty ) {
			room = room + "$" + PlayerPrefs.GetString("KittyGameRoomPass");
		}
		RoomOptions options = new RoomOptions();
		options.maxPlayers = 6;
		PhotonNetwork.JoinOrCreateRoom(room, options, TypedLobby.Default);
	}

	void OnJoinedRoom() {
		Spawn(PhotonNetwork.Instantiate(kittyPrefab.name, spawnPoint.position, spawnPoint.rotation, 0));
	}

	void Spawn(GameObject kitty) {
		player = kitty;
		PlayerCamera.GetComponent<cameraMove>().target = player.transform;
		ObjectManager.Instance.loading.SetActive(false);
		startTime = Time.time;

		// The colour stays from level to level until ClearData removes it.
		if ( DataManager.Instance.HasKey("KittyColorR") ) {
			ObjectManager.Instance.myKittyColor = new Color((float)DataManager.Instance.Get("KittyColorR"), (float)DataManager.Instance.Get("KittyColorG"), (float)DataManager.Instance.Get("KittyColorB"));
		}
		else {
			ObjectManager.Instance.myKittyColor = ObjectManager.Instance.kittyColors[Random.Range(0, ObjectManager.Instance.kittyColors.Length)];
			DataManager.Instance.Add("KittyColorR", ObjectManager.Instance.myKittyColor.r);
			DataManager.Instance.Add("KittyColorG", ObjectManager.Instance.myKittyColor.g);
			DataManager.Instance.Add("KittyColorB", ObjectManager.Instance.myKittyColor.b);
		}
		ObjectManager.Instance.myKittyRenderer = player.GetComponent<Player>().kittyRenderer;
		ObjectManager.Instance.myKittyRenderer.material.color = ObjectManager.Instance.myKittyColor;
	}

	public void SaveLevelTime() {
		endTime = Time.time;
	}

	// The master client tells every kitty when all the players of the room are dead.
	void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) {
		if ( !PhotonNetwork.isMasterClient || allDead || player == null ) {
			return;
		}
		foreach ( PhotonPlayer p in PhotonNetwork.playerList ) {
			if ( !p.customProperties.ContainsKey("isDead") || !(bool)p.customProperties["isDead"] ) {
				return;
			}
		}
		player.GetComponent<Player>().AllDead(true);
	}

	void OnDisconnectedFromPhoton() {
		if ( !goingHome ) {
			Application.LoadLevel((string)DataManager.Instance.Get("levelUp"));
		}
	}

	public void SendChat(string text) {
		photonView.RPC("Chat", PhotonTargets.All, PhotonNetwork.playerName + ": " + text);
	}

	public void SendGameChat(string msg) {
		photonView.RPC("Chat", PhotonTargets.All, PhotonNetwork.playerName + " " + msg);
	}

	public void SendGameChatSinglePlayer(string msg) {
		Chat(player.GetComponent<PlayerNetworkMover>().playerName.text + " " + msg);
	}

	public void SendPrivateGameChat(string msg) {
		Chat(msg);
	}

	[RPC]
	void Chat(string line) {
		chat.text = chat.text + line + "\n";
	}
}
