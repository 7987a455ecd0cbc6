/*
 * Plays the solo and room levels through the GameTest helpers and checks what the player sees. The
 * tests cover spawning, movement under the joystick and camera turns, dogs, death and rescue,
 * revives, pickups, the end-of-level windows and points, level changes, spectating, UI toggles,
 * chat and the synced player state. Level(true) opens level_01 inside a Photon room, and
 * Level(false) opens solo_01 offline. Contacts are faked with Touch, and other players with Remote
 * or PhotonNetwork.AddRemotePlayer. Outcomes are read from scene objects, PlayerPrefs, the chat
 * text and the RPCs that PhotonNetwork records as sent.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level, alone or in a room.</summary>
public class LevelTests : GameTest
{
	[Fact]
	public void LevelStart_SpawnsTheKittyWithCameraLabelAndColour()
	{
		// The name label joins the saved player name with kittyLevel in brackets: "Tabby" and 3
		// give "Tabby(3)". Tests that set no level show "Tabby(0)", because GetInt gives 0 for a
		// missing key.
		PlayerPrefs.SetInt("kittyLevel", 3);
		var kitty = Level(false);
		Assert.False(PhotonNetwork.connected);
		Assert.Same(kitty.transform, Find<cameraMove>("CameraPivot").target);
		Assert.False(Find("loading").activeSelf);
		Assert.Equal("Tabby(3)", kitty.GetComponent<PlayerNetworkMover>().playerName.text);
		var colour = ObjectManager.Instance.myKittyColor;
		Assert.Contains(colour, ObjectManager.Instance.kittyColors);
		Assert.Equal(colour, Cat.kittyRenderer.material.color);
		// Loading the room level after the solo one checks that the colour picked in solo carries
		// over instead of being drawn again.
		Load("level_01");
		Assert.True(PhotonNetwork.inRoom);
		Assert.Equal(colour, Cat.kittyRenderer.material.color);
	}

	[Fact]
	public void Movement_FollowsTheJoystickAndTheCameraQuarterTurn()
	{
		var kitty = Level(false);
		var model = kitty.transform.FindChild("KittenNPC");
		// Straight up on the stick at the base speed of 0.08 per frame moves the kitty from z 22
		// to 22.08 in one step while x stays 120.
		ObjectManager.Instance.joystick.JoystickPosition = new Vector2(0, 1);
		Engine.Step();
		Assert.Equal(new Vector3(120, 0, 22.08f), kitty.transform.position);
		Assert.Equal(kitty.transform.position, Find("CameraPivot").transform.position);
		Assert.True(Cat.animator.GetBool("kittyMove"));
		Assert.True(kitty.GetComponentInChildren<ParticleSystem>().enableEmission);
		Assert.NotEqual(0, model.eulerAngles.y);
		// After one quarter turn the same up input moves along +x instead, from 120 to 120.08.
		// Meanwhile the camera pivot and the name label both face 90 degrees.
		Find<cameraRotateButton>("rotate").cameraRotate();
		Assert.Equal(2, Cat.CameraRotate);
		Assert.Equal(90, Find("CameraPivot").transform.eulerAngles.y);
		Assert.Equal(90, kitty.transform.FindChild("name").eulerAngles.y);
		Engine.Step();
		Assert.Equal(new Vector3(120.08f, 0, 22.08f), kitty.transform.position);
	}

	[Fact]
	public void KingKitty_IsFasterAndShowsItsCrownToOthersAndNewcomers()
	{
		// Level 35 with KittyKing 0 makes a king kitty. Its speed is 0.198, checked to five
		// decimals, instead of the usual 0.08, and the crown is shown to Others.
		PlayerPrefs.SetInt("kittyLevel", 35);
		PlayerPrefs.SetInt("KittyKing", 0);
		Level(true);
		Assert.Equal(0.198f, Cat.speed, 5);
		Assert.True(Cat.crown.activeSelf);
		Assert.Equal(PhotonTargets.Others, Sent("HasCrownRPC").target);
		Remote("Ann");
		var bob = PhotonNetwork.AddRemotePlayer("Bob");
		// Single fails unless exactly one HasCrownRPC went to the late joiner Bob, and it must
		// come from the local kitty's view.
		Assert.Same(Kitty.GetComponent<PhotonView>(), PhotonNetwork.sent.Single(s => s.method == "HasCrownRPC" && s.target == bob).view);
	}

	[Fact]
	public void Dogs_WanderInTheirAreaAndTheMasterSendsTheirTargets()
	{
		Level(false);
		var dog = Find("dog");
		bool ran = false, rested = false;
		// Two hundred runs of 0.1 s give 20 s of play. Every sample must keep the dog within x 50
		// to 70 and z -10 to 10.
		for (int i = 0; i < 200; i++)
		{
			Engine.Run(0.1f);
			var p = dog.transform.position;
			Assert.InRange(p.x, 50, 70);
			Assert.InRange(p.z, -10, 10);
			ran |= dog.GetComponent<Animator>().GetBool("dogRun");
			// A rest counts only when dogRun is off after it has already been seen on, so a dog
			// that never ran fails.
			rested |= ran && !dog.GetComponent<Animator>().GetBool("dogRun");
		}
		Assert.True(ran && rested);
		Level(true);
		var move = Sent("MoveEnemyRPC");
		Assert.Equal(PhotonTargets.All, move.target);
		// In the room the master sends MoveEnemyRPC to All with 2 as its second argument. A player
		// who joins later gets MoveEnemyToPosRPC aimed at them alone, carrying the same target as
		// the first argument of MoveEnemyRPC.
		Assert.Equal(2, move.args[1]);
		var bob = PhotonNetwork.AddRemotePlayer("Bob");
		Assert.Same(bob, Sent("MoveEnemyToPosRPC").target);
		Assert.Equal(move.args[0], Sent("MoveEnemyToPosRPC").args[1]);
	}

	[Fact]
	public void CaughtByADog_KillsTheKittyOnce()
	{
		var kitty = Level(true);
		Touch("dogCollider");
		Assert.True(Cat.IsDead);
		Assert.False(Cat.enabled);
		Assert.NotNull(Find("deadEffect"));
		Assert.True(kitty.transform.FindChild("deadPart").gameObject.activeSelf);
		Assert.False(kitty.transform.FindChild("KittenNPC").GetComponent<Renderer>().enabled);
		Assert.True(ObjectManager.Instance.deadArrows.activeSelf);
		Assert.Equal(Color.red, kitty.GetComponent<playerCollider>().mapIcon.material.color);
		Assert.Equal(true, PhotonNetwork.player.customProperties["isDead"]);
		// A second bite on a dead kitty must not add another line, so the chat holds exactly one
		// "died" message.
		Touch("dogCollider");
		Assert.Equal("Tabby(0) died\n", Chat);
	}

	[Fact]
	public void Rescue_SavesTheDeadKittyAndAwardsOnlyTheRescuer()
	{
		var kitty = Level(true);
		var bob = Remote("Bob");
		Touch("dogCollider");
		// Touching Bob's kitty while dead counts as being rescued. The Award RPC goes to Bob, and
		// the local LevelScore stays 0.
		Touch(bob.GetComponent<Collider>());
		Assert.False(Cat.IsDead);
		Assert.Equal(Color.green, kitty.GetComponent<playerCollider>().mapIcon.material.color);
		Assert.EndsWith("Tabby(0) is saved by Bob\n", Chat);
		Assert.Equal("Bob", ((PhotonPlayer)Sent("Award").target).name);
		Assert.Equal(0, ObjectManager.Instance.score.GetComponent<score>().LevelScore);
	}

	[Fact]
	public void AllDead_CountsDownAndTheNoticeGoesWhenItRunsOut()
	{
		Level(true);
		var bob = PhotonNetwork.AddRemotePlayer("Bob");
		// Bob is marked dead through his custom properties, so the local death leaves nobody alive
		// and starts the revive countdown.
		bob.SetCustomProperties(new Hashtable { { "isDead", true } });
		Touch("dogCollider");
		Assert.True(NetworkManager.Instance.allDead);
		Assert.Equal("Everyone is dead in 299sec Revive!", Text("notification"));
		Engine.Run(300, 1);
		// After 300 more seconds the countdown notice is cleared.
		Assert.Equal("", Text("notification"));
	}

	[Fact]
	public void Revive_ForSilverAtTheBaseAndGoldOpensTheQuestionWithoutGold()
	{
		// One silver pays for one revive at the base. It moves the kitty to (129, 0, 22), leaves 0
		// silver and shows the base button as disabled: red and not interactable.
		PlayerPrefs.SetInt("totalSilver", 1);
		var kitty = Level(false);
		Touch("dogCollider");
		Find<UIResurect>("reviveBase").OnClick();
		Engine.Step();
		Assert.False(Cat.IsDead);
		Assert.Equal(new Vector3(129, 0, 22), kitty.transform.position);
		Assert.Equal(0, Silver);
		Disabled("reviveBase");
		Assert.EndsWith("Tabby(0) Resurected\n", Chat);
		Find<UIResurect>("reviveCheck").OnClickCheck();
		// With no gold, the gold revive only opens its question window.
		Assert.True(Find("reviveCheckGold").activeSelf);
	}

	[Fact]
	public void Checkpoint_PaysClosesTheRoomAndMovesTheRespawn()
	{
		var kitty = Level(true);
		// A checkpoint pays 50, closes the room so that it is neither open nor visible, and moves
		// the respawn point to (140, 0, 30). The points line carries no name prefix, while the
		// congratulation does.
		Touch("checkpoint");
		Assert.Equal("Score: 50", Text("score"));
		Assert.False(PhotonNetwork.room.open || PhotonNetwork.room.visible);
		Assert.Equal("You got 50 points\nTabby(0) Congrats ! you crossed the first safe zone, now the game room is closed.\n", Chat);
		Assert.Equal(new Vector3(140, 0, 30), kitty.GetComponent<playerCollider>().checkPoint);
		Assert.Null(Find("checkpoint"));
	}

	[Fact]
	public void Sprint_SpeedsUpForSixSecondsWithACountdown()
	{
		Level(true);
		ObjectManager.Instance.joystick.JoystickPosition = new Vector2(1, 0);
		// Sprint raises speed from 0.08 to 0.2 and shows a 6 second timer. It reads "5" after 1 s.
		// After 6.1 s in all, the timer is blank and speed is back to 0.08.
		Touch("sprint1");
		Assert.Equal(0.2f, Cat.speed);
		Assert.Equal("6", Text("sprintTimer"));
		Assert.True(Cat.animator.GetBool("kittyRun"));
		// The trail colour is given in 0 to 255 steps, 0, 15, 179 and 209, each divided by 255.
		Assert.Equal(new Color(0, 15 / 255f, 179 / 255f, 209 / 255f), Kitty.GetComponentInChildren<ParticleSystem>().startColor);
		Assert.Equal(PhotonTargets.All, Sent("sprintDestroy").target);
		Assert.Null(Find("sprint1"));
		Engine.Run(1);
		Assert.Equal("5", Text("sprintTimer"));
		Engine.Run(5.1f);
		Assert.Equal("", Text("sprintTimer"));
		Assert.Equal(0.08f, Cat.speed);
	}

	[Fact]
	public void GoldChest_PaysAndGoes()
	{
		Level(false);
		Touch("chest");
		Assert.Equal("Score: 10", Text("score"));
		Assert.Equal("Tabby(0) You got 10 points\n", Chat);
		// Taking the chest leaves its effect behind and destroys the chest itself.
		Assert.NotNull(Find("chestEffect"));
		Assert.Null(Find("chest"));
	}

	[Fact]
	public void WinPortal_OnceSavesTimeOpensTheWindowAndPays()
	{
		Level(false);
		Engine.Run(3);
		var portal = Find<Collider>("portal");
		Touch(portal);
		Touch(portal);
		// The level time must stay at 4 even though 2 more seconds pass after the portal. The
		// score of 200 shows that the second touch does not pay again.
		Engine.Run(2);
		Assert.Equal(4, NetworkManager.Instance.LevelTime);
		Assert.True(ObjectManager.Instance.win.activeSelf);
		Assert.Equal("200", Text("pointsWin"));
		Assert.Equal("Score: 200", Text("score"));
	}

	[Fact]
	public void Score_IsShownAndTheTotalReachesTheShop()
	{
		PlayerPrefs.SetInt("TotalPoints", 5);
		Level(false);
		Touch("chest");
		Assert.Equal("Score: 10", Text("score"));
		// The 10 from the chest adds to the saved 5 to give 15, which the shop then shows.
		Assert.Equal(15, PlayerPrefs.GetInt("TotalPoints"));
		Load("shop");
		Assert.Equal("Points: 15", Text("points"));
	}

	[Fact]
	public void LevelEndPoints_AddUpAcrossLevelsAndGoToTheLeaderboardOnTheLast()
	{
		Level(false);
		Engine.Run(2);
		Touch("portal");
		// The level-end points are 1000 minus the level time and are stored under levelTimePoint
		// until the last level.
		int first = 1000 - NetworkManager.Instance.LevelTime;
		Find<UISavePoints>("savePoints").OnClick();
		Assert.Equal(first, DataManager.Instance.Get("levelTimePoint"));
		Assert.Equal("Score: 700", Text("score"));
		Find<UILevelUp>("nextLevel").OnClick();
		Engine.Run(5);
		Touch("portal");
		int second = 1000 - NetworkManager.Instance.LevelTime;
		Find<UISavePoints>("savePoints").OnClick();
		var board = GooglePlayGames.PlayGamesPlatform.Instance.scores["YOUR_LEADERBOARD_ID"];
		// On the second level, saving sends the sum of both levels' points to the leaderboard. The
		// score then shows 400 plus that sum, and the stored key is removed.
		Assert.Equal(first + second, board);
		Assert.Equal("Score: " + (400 + board), Text("score"));
		Assert.False(DataManager.Instance.HasKey("levelTimePoint"));
	}

	[Fact]
	public void LoseWindow_OpensWithTheLevelScore()
	{
		Level(false);
		Touch("chest");
		Find<UIShowLoseWindow>("lose").OnClick();
		Assert.True(ObjectManager.Instance.deadWin.activeSelf);
		// The lose window shows the level score, here 10 from the chest.
		Assert.Equal("10", Text("pointsLose"));
	}

	[Fact]
	public void DoublePoints_ForSilverOrAfterTheVideoOfferWhenNone()
	{
		Level(false);
		Touch("portal");
		// With no silver, the double button only opens the silver offer and the score stays 200.
		Find<UIDoublepoints>("double").OnClick();
		Assert.True(Find("advSilver").activeSelf);
		Assert.Equal("Score: 200", Text("score"));
		PlayerPrefs.SetInt("totalSilver", 1);
		Find<UIDoublepoints>("double").OnClick();
		// With one silver, the points double from 200 to 400 in both the score and the win window,
		// the silver is spent and the button is disabled.
		Assert.Equal("Score: 400", Text("score"));
		Assert.Equal("400", Text("pointsWin"));
		Assert.Equal(0, Silver);
		Disabled("double");
	}

	[Fact]
	public void NextLevel_LoadsAloneAndAfterLeavingTheRoom()
	{
		Level(false);
		Find<UILevelUp>("nextLevel").OnClick();
		Engine.Step();
		// Alone, the next level loads after one step.
		Assert.Equal("solo_02", Application.loadedLevelName);
		Level(true);
		Find<UILevelUp>("nextLevel").OnClick();
		// In a room, level_01 is still loaded right after the click, and level_02 arrives only
		// once 0.1 s has passed.
		Assert.Equal("level_01", Application.loadedLevelName);
		Engine.Run(0.1f);
		Assert.Equal("level_02", Application.loadedLevelName);
	}

	[Fact]
	public void GoHome_DropsTimePointsTellsTheRoomAndDisconnects()
	{
		Level(true);
		// Stored time points of 900 must be dropped when the player goes home from a room.
		DataManager.Instance.Add("levelTimePoint", 900);
		Find<UILoadLevel>("home").OnClickHome();
		Assert.Equal("Tabby(0) disconnected\n", Chat);
		Engine.Run(1);
		Assert.Equal("home", Application.loadedLevelName);
		Assert.False(PhotonNetwork.connected || DataManager.Instance.HasKey("levelTimePoint"));
		Level(false);
		Find<UILoadLevel>("home").OnClickHomeAfterPoints();
		Engine.Run(1.1f);
		// The after-points home button reaches the home scene within 1.1 s.
		Assert.Equal("home", Application.loadedLevelName);
	}

	[Fact]
	public void Spectate_FollowsOtherKittiesAndReturnsOnRevive()
	{
		PlayerPrefs.SetInt("totalSilver", 1);
		var kitty = Level(true);
		var bob = Remote("Bob");
		var camera = Find<cameraMove>("CameraPivot");
		Touch("dogCollider");
		// With two kitties, next and previous both alternate the camera between Bob and the dead
		// local kitty. Reviving puts the camera back on the local kitty.
		Find<UIChangeTarget>("nextKitty").OnClick();
		Assert.Same(bob.transform, camera.target);
		Find<UIChangeTarget>("nextKitty").OnClick();
		Assert.Same(kitty.transform, camera.target);
		Find<UIChangeTarget>("previousKitty").OnClick();
		Assert.Same(bob.transform, camera.target);
		Find<UIResurect>("reviveBase").OnClick();
		Engine.Step();
		Assert.Same(kitty.transform, camera.target);
	}

	[Fact]
	public void Toggles_SwitchCamerasAndObjects()
	{
		Level(false);
		Find<UIMapButton>("map").OnClick();
		// The map button swaps which of the two cameras is enabled, and a second click swaps them
		// back.
		Assert.True(Find<Camera>("mapCamera").enabled && !Find<Camera>("cameraKitty").enabled);
		Find<UIMapButton>("map").OnClick();
		Assert.True(!Find<Camera>("mapCamera").enabled && Find<Camera>("cameraKitty").enabled);
		Find<UIMenuButton>("menu").OnClick();
		Assert.True(Find("options").activeSelf && Find("quit").activeSelf);
		Find<UISwitchObjectState>("switch").OnClick();
		Assert.True(Find("help").activeSelf);
		Find<UISwitchObjectState>("switch").OnClick();
		Assert.False(Find("help").activeSelf);
		Find<UIActivateObject>("showMap").OnClick();
		Assert.True(Find("mapPanel").activeSelf && Find("mapLegend").activeSelf && Find<Camera>("mapCamera").enabled);
		ObjectManager.Instance.win.SetActive(true);
		ObjectManager.Instance.butMenu.SetActive(false);
		Find<UIActivateMultiple>("closeWindows").OnClick();
		// Close windows hides the win window and shows the menu button again.
		Assert.True(!ObjectManager.Instance.win.activeSelf && ObjectManager.Instance.butMenu.activeSelf);
		Touch("chest");
		Engine.Run(2.1f);
		// The chest effect is gone 2.1 s after the chest is taken.
		Assert.Null(Find("chestEffect"));
	}

	[Fact]
	public void Chat_SendsNonEmptyTextToEveryoneAndClearsTheField()
	{
		Level(true);
		var input = Find<InputField>("chatInput");
		// An empty field sends nothing.
		Find<UISendChat>("chatInput").OnClick();
		Assert.Null(Sent("Chat"));
		input.text = "hi";
		Find<UISendChat>("chatInput").OnClick();
		Assert.Equal("Tabby(0): hi\n", Chat);
		Assert.Equal("", input.text);
		Assert.Equal(PhotonTargets.All, Sent("Chat").target);
		NetworkManager.Instance.SendPrivateGameChat("only me");
		// A private game chat line is only appended to the local chat, so exactly one Chat RPC
		// remains recorded.
		Assert.Single(PhotonNetwork.sent, s => s.method == "Chat");
		Assert.EndsWith("only me\n", Chat);
	}

	[Fact]
	public void PlayerSync_SendsOwnStateAndShowsWhatOthersSent()
	{
		var kitty = Level(true);
		var written = kitty.GetComponent<PhotonView>().written;
		var colour = ObjectManager.Instance.myKittyColor;
		// The stream holds position, rotation, the three colour channels, two false flags and the
		// labelled name. Index 1, the rotation, is left out of the comparison.
		Assert.Equal(new object[] { kitty.transform.position, colour.r, colour.g, colour.b, false, false, "Tabby(0)" }, written.Where((v, i) => i != 1));
		var bob = Remote("Bob");
		Assert.Equal("Bob", bob.GetComponent<PlayerNetworkMover>().playerName.text);
		PhotonNetwork.Receive(bob.GetComponent<PhotonView>(), new Vector3(100, 0, 22), Quaternion.identity, 0.1f, 0.2f, 0.3f, true, false, "Bob(7)");
		Engine.Step();
		// Bob's kitty starts at x 110 and receives x 100. One step later it must lie strictly
		// between 100.1 and 109.9, so it has moved toward the received position without jumping
		// onto it.
		Assert.InRange(bob.transform.position.x, 100.1f, 109.9f);
		Assert.Equal(new Color(0.1f, 0.2f, 0.3f), bob.GetComponent<Player>().kittyRenderer.material.color);
		// The received flags, true then false, leave kittyMove on, and the colour and name label
		// take the sent values.
		Assert.True(bob.GetComponent<Animator>().GetBool("kittyMove"));
		Assert.Equal("Bob(7)", bob.GetComponent<PlayerNetworkMover>().playerName.text);
	}
}
