/*
 * Two paid revive buttons. OnClick spends one PlayerPrefs silver to call the player collider's
 * BasePoint, and OnClickCheck spends one gold through the shop manager to call CheckPoint. Each
 * works once per component, guarded by its own flag. After that it turns its button red and
 * non-interactable and posts "Resurected" to game chat. The player collider is looked up from the
 * object manager on enable, on start and on each click, and a click does nothing if it is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResurect : MonoBehaviour
{
	public Button ButtonTwo;
	/// <summary>
	/// Set after a paid silver revive and never cleared here, so later clicks are ignored.
	/// </summary>
	bool isBasePointTriggered;
	bool isCheckPointTriggered;
	private GameObject playerCollider;
	public Text silverAmount;
	public GameObject silverQuestion;
	public GameObject goldQuestion;
	public int totalSilver;


	void OnEnable()
	{
		if (ObjectManager.Instance) {
			playerCollider = ObjectManager.Instance.playerCollider;
		}
	}

	void Start()
	{
		silverAmount.text = "Silver: " + PlayerPrefs.GetInt ("totalSilver");


		if (ObjectManager.Instance) {
			playerCollider = ObjectManager.Instance.playerCollider;
		}
	}

	public void OnClick ()
	{


		totalSilver = PlayerPrefs.GetInt ("totalSilver");

		if (ObjectManager.Instance) {
			playerCollider = ObjectManager.Instance.playerCollider;

			if (playerCollider != null && !isBasePointTriggered) {

				// With no silver, the prompt opens and the flag stays false, so the player can try
				// again after getting silver.
				if (totalSilver > 0) {
		
					totalSilver = totalSilver - 1;
					PlayerPrefs.SetInt ("totalSilver", totalSilver) ;
					silverAmount.text = "Silver: " + totalSilver;


					isBasePointTriggered = true;
					playerCollider.GetComponent<playerCollider> ().BasePoint ();
					Button btn = GetComponent<Button> ();
					ColorBlock colors = btn.colors;
					colors.normalColor = Color.red;
					btn.colors = colors;
					var image = GetComponent<Image> ();
					image.color = Color.red;
					btn.interactable = false;
					if (NetworkManager.Instance.isSinglePlayer) {
						NetworkManager.Instance.SendGameChatSinglePlayer ("Resurected");
					} else {
						NetworkManager.Instance.SendGameChat ("Resurected");
					}
				} else {

					silverQuestion.SetActive (true);

				}
			}
		}
	}

	public void OnClickCheck ()
	{
		if (ObjectManager.Instance) {
			playerCollider = ObjectManager.Instance.playerCollider;
		}
		if (playerCollider != null && !isCheckPointTriggered) {

			if (ShopManager.Instance.Gold >= 1) {
		
				ShopManager.Instance.SpendGold (1);
				playerCollider.GetComponent<playerCollider> ().CheckPoint ();
				isCheckPointTriggered = true;
				var btn = GetComponent<Button> ();
				ColorBlock colors = btn.colors;
				colors.normalColor = Color.red;
				btn.colors = colors;
				var image = GetComponent<Image> ();
				image.color = Color.red;
				btn.interactable = false;
				if (NetworkManager.Instance.isSinglePlayer) {
					NetworkManager.Instance.SendGameChatSinglePlayer ("Resurected");
				} else {
					NetworkManager.Instance.SendGameChat ("Resurected");
				}
			} else {
				goldQuestion.SetActive (true);
			
			}
		}
	}
}
