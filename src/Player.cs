/*
 * Drives one kitten: the owning client moves it from the on-screen joystick, and RPCs spread its
 * crown, death, revival, shared-death countdown and enemy moves to other clients. Die and Save
 * flip between dead and alive through the tocatFirst and salvatFirst flags, so each acts only once
 * before the other has run. Single-player mode skips the RPCs and calls the local effects
 * directly. ChangeSpeedOnSprint raises speed for about six seconds and SlowDownOnSprint then
 * restores the speed captured at the end of Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Player : Photon.MonoBehaviour {

	private bool isDead = false;

	private bool savePlayer = false;

	public Animator animator;

	public NavMeshAgent agent;

	public SkinnedMeshRenderer kittyRenderer;

	public GameObject part;
	public GameObject partTocat;
	public GameObject partSave;
	public GameObject crown;
	private GameObject tempObject;
	public LayerMask ignoreLayers;

	private bool go;

	private float defaultSpeed;

	[SerializeField]
	private GameObject katFootPart;
	private Color katColorPart; 
	private bool sprint;

	public GameObject sprintTimer;
	private int rotationSpeed = 10;
	/// <summary>
	/// Seconds left in the everyone-dead countdown; save resets it to 300.
	/// </summary>
	private int deadTimer = 300;

	public CapsuleCollider myCollider;
	private Transform myTransform;
	public Transform followJoystick;
	public float speed;
	public UltimateJoystick joystickLeft;
	public int CameraRotate;
	/// <summary>
	/// Alternating guards: tocatFirst lets Die run, salvatFirst lets Save run, and each clears its
	/// own flag and sets the other's.
	/// </summary>
	public bool tocatFirst = true; public bool salvatFirst = true;

	public bool IsDead {
		get {
			return isDead;
		}
	}

	// Use this for initialization
	void Start () {
		katColorPart = katFootPart.GetComponent<ParticleSystem>().startColor;
		myCollider.radius = 0.06f;
		// Speed grows with the saved level, for example level 35 gives 0.08 + 35/350 = 0.18; the
		// crown then multiplies by 1.1, giving 0.198.
		speed = 0.08f+ (PlayerPrefs.GetInt("kittyLevel") / 350f);
		if ( PlayerPrefs.HasKey("KittyKing") && photonView.isMine ) {
			Debug.LogError("there's a crown");
			speed =  speed * 1.1f;
			crown.SetActive(true);
			var hash = new ExitGames.Client.Photon.Hashtable();
			hash.Add("crown", true);
			// The crown property is what OnPhotonPlayerConnected checks before telling a newcomer
			// about the crown.
			PhotonNetwork.player.SetCustomProperties(hash);
			HasCrown();
		}
		else if ( PlayerPrefs.HasKey("KittyKing") && NetworkManager.Instance.isSinglePlayer ) {
			speed = speed * 1.1f;
			crown.SetActive(true);
		
		}

		// Captured after any crown boost, so ending a sprint returns to the boosted speed.
		defaultSpeed = speed;
		sprintTimer = ObjectManager.Instance.sprintTimer;		
		joystickLeft = ObjectManager.Instance.joystick;
		CameraRotate = 1;
		myTransform = GetComponent<Transform>();
	}



	public void OnPhotonPlayerConnected(PhotonPlayer other) {
			if ( photonView.isMine && !NetworkManager.Instance.isSinglePlayer && PhotonNetwork.player.customProperties.ContainsKey("crown") ) {
				// Players who join later missed the HasCrown RPC, which only reached those already
				// in the room, so the crown owner sends it to each newcomer.
				HasCrownToOther(other);
			}
		
	}

	public void HasCrown() {
		GetComponent<PhotonView>().RPC("HasCrownRPC", PhotonTargets.Others );
	}

	[RPC] 
	public void HasCrownRPC() {
		crown.SetActive(true);
	}

	public void HasCrownToOther(PhotonPlayer other) {
		GetComponent<PhotonView>().RPC("HasCrownRPC", other );
	}


	public void MoveEnemy(Vector3 pos, Vector3 destino, int viewID, PhotonPlayer other) {
		GetComponent<PhotonView>().RPC("MoveEnemyToPosRPC", other, pos, destino, viewID);
	}

	[RPC]
	public void MoveEnemyToPosRPC(Vector3 pos, Vector3 destino, int viewID) {
		ObjectManager.Instance.enemy.MoveToPos(pos, destino, viewID);
	}

	public void MoveEnemy(Vector3 pos, int viewID) {
		GetComponent<PhotonView>().RPC("MoveEnemyRPC", PhotonTargets.All, pos, viewID);
	}

	[RPC]
	public void MoveEnemyRPC(Vector3 pos, int viewID) {
		ObjectManager.Instance.enemy.Move(pos, viewID);
	}

	public void AllDead(bool state) {
		// Runs allDead on every client, this one included.
		GetComponent<PhotonView>().RPC("allDead", PhotonTargets.All);
	}

	[RPC]
	public void allDead() {
		if ( !NetworkManager.Instance.isSinglePlayer ) {
			Debug.LogError("allDead");
			NetworkManager.Instance.allDead = true;
			// The first tick runs at once and shows 299; the 300th shows 0 and the next one, at
			// -1, clears the text.
			InvokeRepeating("DeadTimer", 0, 1f);
		}
	}

	void DeadTimer() {
		deadTimer--;
		if ( deadTimer >= 0 ) {
			ObjectManager.Instance.notification.text = "Everyone is dead in " + deadTimer.ToString() + "sec Revive!";
		}
		else {
			RemoveDeadNotification();
		}
	}

	public void RemoveDeadNotification() {
		// Only stops the countdown; deadTimer keeps its value until save resets it.
		CancelInvoke("DeadTimer");
		ObjectManager.Instance.notification.text = string.Empty;
	}

	public void Die(bool state ) {
		savePlayer = state;
		// A save call (state true) never kills, and a second Die before any Save does nothing.
		if ( tocatFirst && !savePlayer) {
			tocatFirst = false;
			salvatFirst = true;
			isDead = true;
			if ( !NetworkManager.Instance.isSinglePlayer ) {
				GetComponent<PhotonView>().RPC("dead", PhotonTargets.All);
			}
			else {
				dead();
			}

			agent.Stop();
			agent.ResetPath();

			// Disabling this component also halts FixedUpdate, so the joystick no longer moves the
			// body.
			gameObject.GetComponent<Player>().enabled = false;
			if ( !NetworkManager.Instance.isSinglePlayer ) {
				ObjectManager.Instance.deadArrows.SetActive(true);
				ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
				hash.Add("isDead", true);
				PhotonNetwork.player.SetCustomProperties(hash);
				NetworkManager.Instance.SendGameChat("died");
			}
			else {
				NetworkManager.Instance.SendGameChatSinglePlayer("died");
			}
		}
	}

	public void Die(PhotonPlayer other ) {
		StartCoroutine(DieToOther(other));
	}

	IEnumerator DieToOther(PhotonPlayer other ) {
		yield return new WaitForSeconds(1f);
		GetComponent<PhotonView>().RPC("dead", other);
	}

	public void Save(bool state) {
		savePlayer = state;
		// Revival runs once per death; the isDead property below is still written on every call in
		// multiplayer.
		if ( salvatFirst && savePlayer) {
			salvatFirst = false;
			tocatFirst = true ;
			isDead = false;
			if ( !NetworkManager.Instance.isSinglePlayer ) {
				GetComponent<PhotonView>().RPC("save", PhotonTargets.All);
			}
				
			ObjectManager.Instance.SetCameraToPlayer();
			// Undoes the agent.Stop from Die.
			agent.Resume();
			ObjectManager.Instance.deadArrows.SetActive(false);
		}
		if ( !NetworkManager.Instance.isSinglePlayer ) {
			ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
			hash.Add("isDead", false);
			PhotonNetwork.player.SetCustomProperties(hash);
		}

	}



	[RPC]
	void dead() {
		agent.ResetPath();	
		// The larger radius while dead is undone by save, which restores the 0.06 set in Start.
		myCollider.radius = 0.2f;
		Instantiate(partTocat, transform.position, transform.rotation);
		// Needs children named deadPart and KittenNPC; FindChild returns null otherwise and the
		// access throws.
		transform.FindChild("deadPart").gameObject.SetActive(true);
		transform.FindChild("KittenNPC").gameObject.GetComponentInChildren<Renderer>().enabled = false;
	}

	[RPC]
	public void save() {
		myCollider.radius = 0.06f;
		Instantiate(partSave, new Vector3(transform.position.x, 6, transform.position.z), Quaternion.Euler(90, 90, 90));
		transform.FindChild("deadPart").gameObject.SetActive(false);
		transform.FindChild("KittenNPC").gameObject.GetComponentInChildren<Renderer>().enabled = true;
		CancelInvoke("DeadTimer");
		deadTimer = 300;
		ObjectManager.Instance.notification.text = string.Empty;
		NetworkManager.Instance.allDead = false;
	}

	void FixedUpdate() {
		if ( isDead ) {
			return;
		}

		Vector2 positionOnScreen = joystickLeft.JoystickPosition;

		// Emission and animation flags are cleared every step and switched back on only while the
		// stick is off centre.
		katFootPart.GetComponent<ParticleSystem>().enableEmission = false;
		animator.SetBool("kittyMove", false);
		animator.SetBool("kittyRun", false);

		if ( positionOnScreen != Vector2.zero ){
			katFootPart.GetComponent<ParticleSystem>().enableEmission = true;
			if ( !sprint ) {
				animator.SetBool("kittyRun", false);
				animator.SetBool("kittyMove", true);
			}
			else {
				animator.SetBool("kittyMove", false);
				animator.SetBool("kittyRun", true);
			}
			// CameraRotate 1 to 4 turns the stick input by quarter turns to match the camera; case
			// 2 maps (x, y) to (y, 0, -x). Any other value neither moves nor turns the kitten.
			if ( CameraRotate == 1 ) {
				Vector3 m_Input = new Vector3(positionOnScreen.x, 0, positionOnScreen.y);
				// Translate works in local space, so each fixed step moves by speed times the
				// stick vector.
				myTransform.Translate(m_Input * speed );
			}
			if ( CameraRotate == 2 ) {
				Vector3 m_Input = new Vector3(positionOnScreen.y, 0, -positionOnScreen.x);
				myTransform.Translate(m_Input * speed );
			}
			if ( CameraRotate == 3 ) {
				Vector3 m_Input = new Vector3(-positionOnScreen.x, 0, -positionOnScreen.y);
				myTransform.Translate(m_Input * speed );
			}
			if ( CameraRotate == 4 ) {
				Vector3 m_Input = new Vector3(-positionOnScreen.y, 0, positionOnScreen.x);
				myTransform.Translate(m_Input * speed );
			}
		}
		if( positionOnScreen != Vector2.zero ) {
			// The facing vector is the movement vector turned a further quarter turn, for case 1
			// (-y, 0, x) against a move of (x, 0, y).
			if ( CameraRotate == 1) {
				Vector3 relativePos = new Vector3(-positionOnScreen.y, 0, positionOnScreen.x);
			
				Quaternion rotation = Quaternion.LookRotation(relativePos);
				// Each step closes part of the gap: with a fixed step of 0.02 s the factor is 0.02
				// * 10 = 0.2 of the remaining angle.
				followJoystick.rotation = Quaternion.Slerp(followJoystick.rotation, rotation, Time.deltaTime * rotationSpeed);
			}
			if (CameraRotate == 2) {
				Vector3 relativePos = new Vector3(positionOnScreen.x, 0, positionOnScreen.y);
				Quaternion rotation = Quaternion.LookRotation(relativePos);
				followJoystick.rotation = Quaternion.Slerp(followJoystick.rotation, rotation, Time.deltaTime * rotationSpeed);
			}
			if (CameraRotate == 3) {
				Vector3 relativePos = new Vector3(positionOnScreen.y, 0, -positionOnScreen.x);
			
				Quaternion rotation = Quaternion.LookRotation(relativePos);
				followJoystick.rotation = Quaternion.Slerp(followJoystick.rotation, rotation, Time.deltaTime * rotationSpeed);
			}
		
			if (CameraRotate == 4) {
				Vector3 relativePos = new Vector3(-positionOnScreen.x, 0, -positionOnScreen.y);
				Quaternion rotation = Quaternion.LookRotation(relativePos);
				followJoystick.rotation = Quaternion.Slerp(followJoystick.rotation, rotation, Time.deltaTime * rotationSpeed);
			}

		}
	}

	public void ChangeSpeedOnSprint() {
		speed = 0.2f;
		StartCoroutine(SlowDownOnSprint());
	} 

	/// <summary>
	/// Runs about six seconds: the owner's timer label shows 6 down to 1, one per second, then
	/// clears.
	/// </summary>
	IEnumerator SlowDownOnSprint() {
		katFootPart.GetComponent<ParticleSystem>().startColor = new Color(0, 15 / 255f, 179 / 255f, 209 / 255f);
		katFootPart.GetComponent<ParticleSystem>().startSpeed = 4;
		animator.SetBool("kittyMove", false);

		animator.SetBool("kittyRun", true);
		sprint = true;

		int t = 6;
		while ( t > 0 ) {
			if ( photonView.isMine ) {
				sprintTimer.GetComponent<Text>().text = t.ToString();
			}
			t--;
			yield return new WaitForSeconds(1);
		}

		if ( photonView.isMine ) {
			sprintTimer.GetComponent<Text>().text = string.Empty;
		}
		katFootPart.GetComponent<ParticleSystem>().startColor = katColorPart;
		katFootPart.GetComponent<ParticleSystem>().startSpeed = 2;
		animator.SetBool("kittyRun", false);
		animator.SetBool("kittyMove", true);
		sprint = false;
		speed = defaultSpeed;
	}
}
