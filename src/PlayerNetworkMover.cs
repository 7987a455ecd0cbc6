using UnityEngine;

/// <summary>
/// Shows remote players by easing toward the last received state, and sends the local player's
/// state.
/// </summary>
public class PlayerNetworkMover : Photon.MonoBehaviour {

	public Transform child;
	public SkinnedMeshRenderer kittyRenderer;

	public TextMesh playerName;

	Vector3 position;
	Quaternion rotation;

	Quaternion childRot;

	bool salvat;

	float smoothing = 10f;

	float salvatNum = 10f;

	bool isDead;

	public Animator anim;

	float r,g, b;

	// Use this for initialization
	void Start () {
		position = transform.position;
		childRot = child.rotation;

		if ( !NetworkManager.Instance.isSinglePlayer ) {
			if ( photonView.isMine ) {
				// In multiplayer only the owner's Player component runs input.
				GetComponent<Player>().enabled = true;
			}
			else {
				GetComponent<Player>().enabled = false;
			}

			if ( photonView.isMine ) {
				// The shown name is "Name(level)", for example "Kit(12)".
				PhotonNetwork.playerName = PlayerPrefs.GetString("KittyGamePlayerName") + "(" + PlayerPrefs.GetInt("kittyLevel") + ")";
			}

			playerName.text = photonView.owner.name;
		}
		else {
			GetComponent<Player>().enabled = true;
			playerName.text = PlayerPrefs.GetString("KittyGamePlayerName") + "(" + PlayerPrefs.GetInt("kittyLevel") + ")";
		}

		// Every player object is registered, the local one included.
		ObjectManager.Instance.otherPlayers.Add(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if ( !NetworkManager.Instance.isSinglePlayer ){
			if ( !photonView.isMine ) {
			
				// Update remote player (smooth this, this looks good, at the cost of some accuracy)
				transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * smoothing);
				// The factor deltaTime * 10 closes about a sixth of the gap each frame at 60 fps.
				child.transform.rotation = Quaternion.Lerp(child.rotation, childRot, Time.deltaTime * smoothing);
			}		
		}
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if ( !NetworkManager.Instance.isSinglePlayer ) {
			// Write and read order must match exactly: position, rotation, r, g, b, move flag,
			// dead flag, name. Otherwise the casts on read fail.
			if (stream.isWriting) {
				// This is OUR player. We need to send our actual position to the network.
				stream.SendNext(transform.position);
				stream.SendNext(child.rotation);
				stream.SendNext(ObjectManager.Instance.myKittyColor.r);
				stream.SendNext(ObjectManager.Instance.myKittyColor.g);
				stream.SendNext(ObjectManager.Instance.myKittyColor.b);
				stream.SendNext(anim.GetBool("kittyMove"));
				stream.SendNext(GetComponent<Player>().IsDead);
				stream.SendNext(PhotonNetwork.playerName);
			}
			else {
				// This is someone else's player. We need to receive their position and update our version of that player.
				position = (Vector3)stream.ReceiveNext();
				childRot = (Quaternion)stream.ReceiveNext();
				r = (float)stream.ReceiveNext();
				g = (float)stream.ReceiveNext();
				b = (float)stream.ReceiveNext();

				// The three-argument Color leaves alpha at 1.
				kittyRenderer.material.color = new Color(r,g,b);
				anim.SetBool("kittyMove", (bool)stream.ReceiveNext());

				isDead = (bool)stream.ReceiveNext();
				string p = (string)stream.ReceiveNext();

				if ( playerName.text != p ) {
					playerName.text = p;
				}
			}
		}
	}
}
