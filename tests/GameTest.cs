/*
 * Base for the level tests. xUnit builds a new instance for each test, and its constructor calls
 * Scenes.Setup to make a fresh host. The helpers then work on the host's static Engine,
 * PhotonNetwork and PlayerPrefs state: they find objects, load scenes, fake trigger contacts and
 * add remote players. Test parallelization is switched off for the whole assembly, since tests
 * running side by side would overwrite that shared static state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh host with the example's scenes, and plays them as a player would.</summary>
public class GameTest
{
	public GameTest() { Scenes.Setup(); }

	protected static GameObject Find(string name) { return Engine.Find(name); }
	protected static T Find<T>(string name) where T : Component { return Engine.Find(name).GetComponent<T>(); }
	protected static string Text(string name) { return Find<Text>(name).text; }
	protected static GameObject Kitty { get { return NetworkManager.Instance.Player; } }
	protected static Player Cat { get { return Kitty.GetComponent<Player>(); } }
	protected static string Chat { get { return NetworkManager.Instance.chat.text; } }
	protected static int Silver { get { return PlayerPrefs.GetInt("totalSilver"); } }
	/// <summary>
	/// Gives the latest recorded send of the named RPC, or null when it was never sent, so asserts
	/// see the newest call.
	/// </summary>
	protected static PhotonNetwork.Sent Sent(string method) { return PhotonNetwork.sent.LastOrDefault(s => s.method == method); }
	protected static UIRoomInfo[] Rows() { return Engine.Scene().Select(g => g.GetComponent<UIRoomInfo>()).Where(r => r != null).ToArray(); }

	protected static void Load(string scene, float seconds = 1.5f)
	{
		Application.LoadLevel(scene);
		Engine.Run(seconds);
	}

	/// <summary>Boots as the game does, then goes to the scene.</summary>
	protected static void Open(string scene, float seconds = 1.5f)
	{
		Load("init", 0.02f);
		Load(scene, seconds);
	}

	protected static GameObject Level(bool multi)
	{
		PlayerPrefs.SetString("KittyGamePlayerName", "Tabby");
		Open(multi ? "level_01" : "solo_01");
		return Kitty;
	}

	protected static void Touch(string name) { Touch(Find<Collider>(name)); }
	protected static void Touch(Collider other)
	{
		// Fakes a contact by calling the kitty's trigger handler directly rather than through
		// physics, then steps one frame so that what the handler started can take effect before
		// the asserts.
		Kitty.GetComponent<playerCollider>().OnTriggerEnter(other);
		Engine.Step();
	}

	/// <summary>Another player, in the room with a kitty of their own.</summary>
	protected static GameObject Remote(string name)
	{
		// The remote kitty is owned by the added player and spawns at (110, 0, 22).
		var kitty = PhotonNetwork.InstantiateFor(PhotonNetwork.AddRemotePlayer(name), "Kitty", new Vector3(110, 0, 22), Quaternion.identity);
		Engine.Step();
		return kitty;
	}

	protected static void Disabled(string name)
	{
		Assert.Equal(Color.red, Find<Button>(name).colors.normalColor);
		Assert.Equal(Color.red, Find<Image>(name).color);
		Assert.False(Find<Button>(name).interactable);
	}
}
