/*
 * Checks game rules by seeding saved values, loading or opening a scene through the shared
 * GameTest helpers, then clicking UI handlers or stepping the engine and asserting on PlayerPrefs,
 * scene objects and platform stubs. Values are seeded before the load because the scene's scripts
 * read them when it starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that play rests on.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Stored quality setting to expected level: none gives level 1 and writes 0, 1 gives level 2,
	/// and 9 gives level 0 while the stored 9 is left as it is.
	/// </summary>
	[Theory]
	[InlineData(null, 1)]
	[InlineData(1, 2)]
	[InlineData(9, 0)]
	public void Quality_SettingMapsToLevelFirstRunStoresZeroOthersLeaveIt(int? setting, int level)
	{
		if (setting.HasValue) PlayerPrefs.SetInt("KittyGameQuality", setting.Value);
		Load("init", 0.02f);
		Assert.Equal(level, QualitySettings.GetQualityLevel());
		Assert.Equal(setting ?? 0, PlayerPrefs.GetInt("KittyGameQuality"));
	}

	[Theory]
	[InlineData(1, false, true, false, true)]
	[InlineData(2, false, false, true, true)]
	[InlineData(9, true, true, true, true)]
	public void Water_FollowsTheQualityLevel(int setting, bool lower, bool low, bool high, bool correction)
	{
		PlayerPrefs.SetInt("KittyGameQuality", setting);
		Level(false);
		Assert.Equal(new[] { lower, low, high }, new[] { Find("lowerWater").activeSelf, Find("lowWater").activeSelf, Find("highWater").activeSelf });
		Assert.Equal(correction, Find<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>("cameraKitty").enabled);
	}

	[Fact]
	public void RoomList_LeavesOutFullAndHiddenRoomsAndStacksRows40Apart()
	{
		PhotonNetwork.AddRoom("Yard&Lu", 5);
		// Full&Max has 6 players and Hidden&Sam is added with false, and neither is listed,
		// leaving Park (present before these additions) and Yard.
		PhotonNetwork.AddRoom("Full&Max", 6);
		PhotonNetwork.AddRoom("Hidden&Sam", 1, false);
		Open("room");
		var rows = Rows().Where(r => r.transform.parent.gameObject.name == "publicRooms").ToArray();
		Assert.Equal(new[] { "Park", "Yard" }, rows.Select(r => r.roomName.text));
		Assert.Equal(new[] { 0f, -40f }, rows.Select(r => r.transform.localPosition.y));
		Assert.Equal(3, Rows().Length);
	}

	[Fact]
	public void RoomNames_KeepNameOwnerAndPasswordApartWhateverIsTyped()
	{
		// The password itself contains $, so the join has to take everything after the first $ as
		// the password, and a$b is accepted.
		PhotonNetwork.AddRoom("Cave&Lu$a$b", 1);
		Open("room");
		Rows().Single(r => r.roomName.text == "Cave").OnClick();
		Find<InputField>("password").text = "a$b";
		Find<UIPrivateGame>("privateWindow").OnClick();
		Assert.False(Find("wrongPassword").activeSelf);
		Open("room");
		Find<InputField>("nameField").text = "Tab&by$";
		Find<UISaveName>("saveName").OnClick();
		Find<InputField>("roomName").text = "Tom&Jerry$";
		Find<UICreateRoomButton>("create").OnClick();
		Engine.Run(1.5f);
		// & and $ typed into the player or room name are removed, so Tab&by$ becomes Tabby and
		// Tom&Jerry$ becomes TomJerry.
		Assert.Equal("TomJerry&Tabby", PhotonNetwork.room.name);
	}

	[Fact]
	public void KittyLevelUp_ExactlyTheCostIsNotEnoughAndSaysWhatIsMissing()
	{
		PlayerPrefs.SetInt("kittyLevel", 3);
		PlayerPrefs.SetInt("TotalPoints", 300);
		PlayerPrefs.SetInt("totalSilver", 1);
		Open("shop");
		Find<UIKittyLevelUp>("kittyLevel").OnClick();
		Assert.True(Find("pointsQuestion").activeSelf);
		// At level 3 exactly 300 points is refused, so the check is strict; the message reports a
		// shortfall of 0, and nothing is spent.
		Assert.Contains("you need 0 more points", Text("pointsText"));
		Assert.Equal(3, PlayerPrefs.GetInt("kittyLevel"));
		Assert.Equal(1, Silver);
	}

	[Fact]
	public void LevelTimePoints_NeverGoBelowZero()
	{
		Level(false);
		Engine.Run(1001, 1);
		Touch("portal");
		Find<UISavePoints>("savePoints").OnClick();
		Assert.Equal(0, DataManager.Instance.Get("levelTimePoint"));
	}

	[Fact]
	public void Achievements_PayOnceEach()
	{
		Level(false);
		Touch("portal");
		ObjectManager.Instance.Score(3280);
		Find<UISavePoints>("savePoints").OnClick();
		Find<UISavePoints>("savePoints").OnClick();
		// 3480 plus six achievement bonuses of 500, 1000, 2000, 3000, 4000 and 10000 gives 23980;
		// the second click pays no bonus again.
		Assert.Equal("Score: " + (3480 + 500 + 1000 + 2000 + 3000 + 4000 + 10000), Text("score"));
		Assert.Equal(6, GooglePlayGames.PlayGamesPlatform.Instance.progress.Count);
	}

	[Fact]
	public void Revive_EachKindOnlyOnce()
	{
		PlayerPrefs.SetInt("totalSilver", 2);
		PlayerPrefs.SetInt("KittyGameGold", 2);
		Level(false);
		// Each revive kind is tried twice: the first death is revived for one silver or one gold,
		// the second is not, and the cat stays dead.
		foreach (var revive in new System.Action[] { Find<UIResurect>("reviveBase").OnClick, Find<UIResurect>("reviveCheck").OnClickCheck })
		{
			for (int i = 0; i < 2; i++)
			{
				Touch("dogCollider");
				revive();
				Engine.Step();
			}
			Assert.True(Cat.IsDead);
		}
		Assert.Equal(1, Silver);
		Assert.Equal(1, ShopManager.Instance.Gold);
	}

	[Fact]
	public void Spectate_WrapsBothWays()
	{
		var kitty = Level(true);
		Remote("Bob");
		var ann = Remote("Ann");
		var camera = Find<cameraMove>("CameraPivot");
		// Targets wrap: previous from the local kitty goes to Ann, the last one joined, and next
		// from Ann comes back to the local kitty.
		Find<UIChangeTarget>("previousKitty").OnClick();
		Assert.Same(ann.transform, camera.target);
		Find<UIChangeTarget>("nextKitty").OnClick();
		Assert.Same(kitty.transform, camera.target);
	}

	[Fact]
	public void SceneData_OverwritesOnAddAndGivesNoneForAMissingKey()
	{
		Load("init", 0.02f);
		DataManager.Instance.Add("levelUp", "solo_01");
		DataManager.Instance.Add("levelUp", "solo_02");
		Assert.Equal("solo_02", DataManager.Instance.Get("levelUp"));
		Assert.Equal("(none)", DataManager.Instance.Get("isDead"));
	}

	[Fact]
	public void CameraQuarterTurn_WrapsFromFourToOne()
	{
		var kitty = Level(false);
		for (int i = 0; i < 4; i++) Find<cameraRotateButton>("rotate").cameraRotate();
		Assert.Equal(1, Cat.CameraRotate);
		Assert.Equal(0, Find("CameraPivot").transform.eulerAngles.y);
		ObjectManager.Instance.joystick.JoystickPosition = new Vector2(1, 0);
		Engine.Step();
		Assert.Equal(new Vector3(120.08f, 0, 22), kitty.transform.position);
	}

	[Fact]
	public void MenuMusic_KeepsItsSavedVolumeAndIsNotRestartedWhilePlaying()
	{
		PlayerPrefs.SetFloat(Scenes.MenuVolume, 0.8f);
		Load("init", 0);
		var source = Find<AudioSource>("MenuMusic");
		source.Play();
		// The test seeks to 30 seconds and then checks that the time has grown, which shows the
		// track kept playing rather than restarting at 0.
		source.time = 30;
		Engine.Run(1);
		Assert.Equal(0.8f, source.volume);
		Assert.True(source.time > 30);
	}
}
