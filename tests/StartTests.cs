/*
 * Covers boot, music, settings, scene navigation and the Photon room lobby. Booting through init
 * applies the stored quality, signs in and moves on to home, while the menu music and the data
 * holder live on across scene loads as single instances. Lobby tests rely on the room list the
 * test setup provides: Park by Tom with 2 of 6 and Den by Ann with 3 of 6. They also rely on room
 * names built as name&owner with an optional $password.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Start, settings and lobby.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void Boot_AppliesQualitySignsInAndGoesOnKeepingDataAndMusic()
	{
		PlayerPrefs.SetInt("KittyGameQuality", 2);
		Load("init", 0.02f);
		// Stored setting 2 maps to quality level 3, one above the setting, as setting 1 maps to 2
		// in the rule tests.
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("home", Application.loadedLevelName);
		Assert.NotNull(Find("DataManager"));
		Assert.True(AudioPlay.Instance.Source.isPlaying);
	}

	[Fact]
	public void MenuMusic_FirstRunPlaysAtHalfVolumeAndStoresIt()
	{
		Load("init", 0.02f);
		// With no saved volume, the menu music starts at 0.5 and that value is written back.
		Assert.Equal(0.5f, PlayerPrefs.GetFloat(Scenes.MenuVolume));
		Assert.Equal(0.5f, AudioPlay.Instance.Source.volume);
		Assert.True(AudioPlay.Instance.Source.isPlaying);
	}

	[Fact]
	public void GameMusic_PausesMenuMusicAndResumeSwapsBack()
	{
		PlayerPrefs.SetFloat(Scenes.GameVolume, 0.3f);
		Level(false);
		Assert.False(AudioPlay.Instance.Source.isPlaying);
		Assert.True(AudioPlayGame.Instance.Source.isPlaying);
		Assert.Equal(0.3f, AudioPlayGame.Instance.Source.volume);
		Find<AudioResume>("resume").OnClick();
		Assert.True(AudioPlay.Instance.Source.isPlaying);
		Assert.False(AudioPlayGame.Instance.Source.isPlaying);
		var menu = AudioPlay.Instance;
		// Leaving for a level and returning to init keeps the first menu music object and creates
		// no second one.
		Load("solo_01");
		Load("init", 0.02f);
		Assert.Same(menu, AudioPlay.Instance);
		Assert.True(menu.Source.isPlaying);
		Assert.Single(Engine.Scene(), g => g.name == "MenuMusic");
	}

	[Fact]
	public void VolumeSliders_ShowSavedValueAndSetTheMusic()
	{
		PlayerPrefs.SetFloat(Scenes.GameVolume, 0.3f);
		Open("settings");
		Assert.Equal(0.3f, Find<Slider>("GameSlider").value);
		Find<Slider>("MenuSlider").value = 0.2f;
		// OnChange is called by hand after the value is set; for the menu slider it both changes
		// the playing volume and saves it, while for the game slider only the saved value is
		// checked.
		Find<AudioSlider>("MenuSlider").OnChange(0.2f);
		Assert.Equal(0.2f, AudioPlay.Instance.Source.volume);
		Assert.Equal(0.2f, PlayerPrefs.GetFloat(Scenes.MenuVolume));
		Find<Slider>("GameSlider").value = 0.7f;
		Find<AudioSlider>("GameSlider").OnChange(0.7f);
		Assert.Equal(0.7f, PlayerPrefs.GetFloat(Scenes.GameVolume));
	}

	[Fact]
	public void RestoreSettings_ResetsQualityAndVolumesAndReloads()
	{
		PlayerPrefs.SetFloat(Scenes.MenuVolume, 0.1f);
		Open("settings");
		var before = Find("Restore");
		Find<RestoreSettings>("Restore").OnClick();
		// Restore writes quality setting 1, which gives level 2, and both volumes as 0.5. It then
		// reloads the settings scene, so a new Restore object replaces the old one.
		Assert.Equal(1, PlayerPrefs.GetInt("KittyGameQuality"));
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(0.5f, PlayerPrefs.GetFloat(Scenes.MenuVolume));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat(Scenes.GameVolume));
		Assert.Equal("settings", Application.loadedLevelName);
		Assert.NotSame(before, Find("Restore"));
	}

	[Fact]
	public void WaterQuality_LevelOneUsesLowestWaterWithoutCorrection()
	{
		// With no stored setting, only the lowest water is on and colour correction is off.
		Level(false);
		Assert.True(Find("lowerWater").activeSelf);
		Assert.False(Find("lowWater").activeSelf);
		Assert.False(Find("highWater").activeSelf);
		Assert.False(Find<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>("cameraKitty").enabled);
	}

	[Fact]
	public void SceneButtons_LoadTheirScenesAndQuit()
	{
		Open("home");
		var buttons = Find<UILoadLevel>("Menu");
		buttons.OnClickSettings();
		Assert.Equal("settings", Application.loadedLevelName);
		buttons.OnClickRoom();
		Assert.Equal("room", Application.loadedLevelName);
		buttons.OnClickShop();
		Assert.Equal("shop", Application.loadedLevelName);
		buttons.OnClickRank();
		Assert.Equal("rank", Application.loadedLevelName);
		buttons.OnClickHomeShop();
		Assert.Equal("home", Application.loadedLevelName);
		// LoadLevel starts solo_01, and quitting is observed through the engine's quit flag.
		buttons.LoadLevel();
		Assert.Equal("solo_01", Application.loadedLevelName);
		buttons.OnClickQuit();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void PlayerName_IsUsedByTheRoomAndTheLabel()
	{
		Open("room");
		Find<InputField>("nameField").text = "Tabby";
		Find<UISaveName>("saveName").OnClick();
		Find<InputField>("roomName").text = "Garden";
		Find<UICreateRoomButton>("create").OnClick();
		Engine.Run(1.5f);
		Assert.Equal("Garden&Tabby", PhotonNetwork.room.name);
		// The label shows the saved name followed by a number in parentheses, here 0.
		Assert.Equal("Tabby(0)", Kitty.GetComponent<PlayerNetworkMover>().playerName.text);
	}

	[Fact]
	public void SceneData_IsCarriedAcrossScenesAndClearDataRemovesTheKitty()
	{
		Load("init", 0.02f);
		var data = DataManager.Instance;
		data.Add("KittyColorR", 1f);
		data.Add("levelUp", "solo_02");
		Load("home");
		Assert.Same(data, DataManager.Instance);
		// Moving to home drops KittyColorR but keeps levelUp, and reloading init still finds
		// exactly one DataManager.
		Assert.False(data.HasKey("KittyColorR"));
		Assert.Equal("solo_02", data.Get("levelUp"));
		Load("init", 0.02f);
		Assert.Same(data, DataManager.Instance);
		Assert.Single(Engine.Scene(), g => g.name == "DataManager");
	}

	[Fact]
	public void RoomList_ListsPublicAndPrivateRoomsAndRefreshDoesNotDuplicate()
	{
		Open("room");
		var rows = Rows();
		Assert.Equal(2, rows.Length);
		var park = rows.Single(r => r.transform.parent.gameObject.name == "publicRooms");
		Assert.Equal(new[] { "Park", "Tom", "2/6" }, new[] { park.roomName.text, park.ownerName.text, park.numOfPlayers.text });
		var den = rows.Single(r => r.transform.parent.gameObject.name == "privateRooms");
		Assert.Equal(new[] { "Den", "Ann", "3/6" }, new[] { den.roomName.text, den.ownerName.text, den.numOfPlayers.text });
		// Refreshing rebuilds the list without leaving the old rows behind, so the count stays at
		// 2.
		Find<UIRefreshRoomList>("refresh").OnClick();
		Engine.Step();
		Assert.Equal(2, Rows().Length);
	}

	[Fact]
	public void CreateRoom_WithPasswordAndNoNameMakesAPrivateRoomForABot()
	{
		Open("room");
		Find<InputField>("roomName").text = "Garden";
		Find<InputField>("roomPassword").text = "meow";
		Find<UICreateRoomButton>("create").OnClick();
		Engine.Run(1.5f);
		string name = PlayerPrefs.GetString("KittyGamePlayerName");
		// With no name typed, a name of Bot plus one to four digits is made and saved, and the
		// password is appended after $.
		Assert.Matches("^Bot[0-9]{1,4}$", name);
		Assert.Equal("level_01", Application.loadedLevelName);
		Assert.Equal("Garden&" + name + "$meow", PhotonNetwork.room.name);
		Assert.Equal(6, PhotonNetwork.room.maxPlayers);
		Assert.True(PhotonNetwork.isMasterClient);
	}

	[Fact]
	public void PublicRoom_RowShowsLoadingAndJoins()
	{
		Open("room");
		Rows().Single(r => r.roomName.text == "Park").OnClick();
		Assert.True(Find("loading").activeSelf);
		Engine.Run(1.5f);
		Assert.Equal("Park&Tom", PhotonNetwork.room.name);
		// Park had 2 players, so joining makes 3.
		Assert.Equal(3, PhotonNetwork.room.playerCount);
		Assert.NotNull(Kitty);
	}

	[Fact]
	public void PrivateRoom_WrongPasswordShowsNoticeUntilClosedAndRightOneJoins()
	{
		Open("room");
		Rows().Single(r => r.roomName.text == "Den").OnClick();
		Assert.True(Find("privateWindow").activeSelf);
		Find<InputField>("password").text = "guess";
		Find<UIPrivateGame>("privateWindow").OnClick();
		Assert.True(Find("wrongPassword").activeSelf);
		// Closing the private window is what hides the wrong-password notice.
		Find("privateWindow").SetActive(false);
		Assert.False(Find("wrongPassword").activeSelf);
		Rows().Single(r => r.roomName.text == "Den").OnClick();
		Find<InputField>("password").text = "secret";
		Find<UIPrivateGame>("privateWindow").OnClick();
		Engine.Run(1.5f);
		Assert.Equal("Den&Ann$secret", PhotonNetwork.room.name);
		// Den had 3 players, so joining makes 4; the full room name keeps the password after $.
		Assert.Equal(4, PhotonNetwork.room.playerCount);
	}
}
