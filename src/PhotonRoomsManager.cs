/*
 * Connects to Photon, lists open lobby rooms as UI rows split into public and private columns, and
 * hands a chosen room name and password to the next scene. Room names carry their parts: room and
 * owner are joined by '&', and a '$' suffix marks a private room's password. Create and Join save
 * the choice to PlayerPrefs and then disconnect, and the disconnect callback loads the game level,
 * so the disconnect has to come after the saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhotonRoomsManager : Photon.MonoBehaviour {

	public GameObject photonRoomInfoPrefab;
	public Transform publicRooms;
	public Transform privateRooms;
	public GameObject privateWindow;
	public GameObject loading;
	public UIPrivateGame privateButton;

	/// <summary>
	/// Next local y for a row in each column; DisplayRoom moves it down 40 per row and ListRooms
	/// resets it to 0.
	/// </summary>
	private float publicY = 0f;
	private float privateY = 0f;
	private string roomName;
	private string roomPassword;
	private static PhotonRoomsManager instance;

	List<GameObject> currentRooms = new List<GameObject>();


	public string RoomName {
		get {
			return roomName;
		}
	}

	public string RoomPassword {
		get {
			return roomPassword;
		}
	}

	public static PhotonRoomsManager Instance { get { return instance; } }

	void Awake() {
		instance = this;
	}

	void Start () {
		PhotonNetwork.logLevel = PhotonLogLevel.Full;
		// Clients that pass a different game version string here see a separate set of rooms.
		PhotonNetwork.ConnectUsingSettings("0.2");
	}

	public virtual void OnJoinedLobby() {
		Invoke("ListRooms", 1);
	}

	public void ListRooms() {
		publicY = 0;
		privateY = 0;

		foreach ( GameObject o in currentRooms ) {
			Destroy(o);
		}

		RoomInfo[] roomList = PhotonNetwork.GetRoomList();

		foreach (RoomInfo ri in roomList) {
			// Full rooms (six or more players) and hidden rooms are left out.
			if ( ri.playerCount < 6 && ri.visible ){
				Debug.LogError( ri.name.Split('$')[0]);
				if ( ri.name.Contains("$") ) {
					// Splitting into at most two parts keeps any further '$' inside the password;
					// for example "Den&Bot12$ab" gives room Den, owner Bot12, password ab. The
					// part before '$' must still hold an '&', since index 1 is read.
					string[] nameAndPassword = ri.name.Split(new char[] { '$' }, 2);
					string[] nameAndOwner = nameAndPassword[0].Split('&');
					DisplayRoom(nameAndOwner[0], nameAndOwner[1], ri.playerCount, privateRooms, false, nameAndPassword[1]);
				}
				else {
					Debug.LogError( ri.name);
					string[] nameAndOwner = ri.name.Split('&');
					Debug.LogError( nameAndOwner.Length);
					DisplayRoom(nameAndOwner[0], nameAndOwner[1], ri.playerCount, publicRooms, true, string.Empty);
				}
			}
		}
	}

	private void DisplayRoom(string name, string owner, int currentPlayers, Transform target, bool isPublic, string password) {
		GameObject go = Instantiate(photonRoomInfoPrefab, transform.position, Quaternion.identity) as GameObject;
		go.transform.parent = target;

		RectTransform rt = target.GetComponent<RectTransform>();
		rt.sizeDelta = new Vector2(rt.sizeDelta.x, rt.sizeDelta.y + 40);

		float localY = 0f;
		if ( isPublic) {
			localY = publicY;
		}
		else {
			localY = privateY;
		}
		go.transform.localPosition = new Vector3(0, localY, 0);
		go.transform.localScale = Vector3.one;

		go.GetComponent<UIRoomInfo>().Set(name, owner, string.Format("{0}/6", currentPlayers), isPublic, password);

		currentRooms.Add(go);

		if ( isPublic ) {
			publicY -= 40;
		}
		else {
			privateY -= 40;
		}
	}

	public void Create(string room, string password) {
		roomName = room;
		roomPassword = password;
		PlayerPrefs.SetInt("owner", 0);
		PlayerPrefs.SetString("KittyGameRoomName", room);
		PlayerPrefs.SetString("KittyGameRoomPass", password);
		PhotonNetwork.Disconnect();

	}

	public void Join(string room, string roomPassword) {
		roomName = room;
		this.roomPassword = roomPassword;
		PlayerPrefs.SetInt("owner", 1);
		PlayerPrefs.SetString("KittyGameRoomName", room);
		PlayerPrefs.SetString("KittyGameRoomPass", roomPassword);
		PhotonNetwork.Disconnect();
	}

	void OnDisconnectedFromPhoton() {
		Application.LoadLevel("level_01");
	}

	public void DisplayPrivate(string roomName, string password) {
		privateButton.Set(roomName, password);
		privateWindow.SetActive(true);
	}
}
