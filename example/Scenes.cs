/*
 * Builds every scene of the example in code. Setup resets the host, registers each scene name with
 * a builder in build order, and puts two rooms of remote players on the Photon server. A builder
 * runs only when its level loads, while the engine is in building mode, so the scripts it adds
 * wake only after the whole scene is laid out. Small helpers make objects (Go), add components
 * (Add, Label, Button), place trigger objects (At) and fill private serialized fields by
 * reflection (Set). Level lays out the play scene shared by the multiplayer and solo levels,
 * including the kitty prefab that NetworkManager spawns.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The scenes in build order, laid out as their scene files would hold them, for the start, the tests and tries.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each key goes to a settings slider and the music player of the same kind: MenuVolume to the
	/// menu slider and the init music, GameVolume to the game slider and each level's music.
	/// </summary>
	public const string MenuVolume = "menuVolume", GameVolume = "gameVolume";

	/// <summary>Resets the host, lays out the build order and puts two rooms of other players on the server.</summary>
	public static void Setup()
	{
		// Reset empties Engine.scenes and Photon's rooms, so the scenes and rooms below must be
		// added after it.
		Engine.Reset();
		// The order of these calls gives the build index: init is 0, home 1, and so on through
		// rank 5, level_01 6, level_02 7, solo_01 8 and solo_02 9.
		Add("init", Init);
		Add("home", Home);
		Add("settings", Settings);
		Add("room", Room);
		Add("shop", Shop);
		Add("rank", () => Go("Rank").AddComponent<UIRank>());
		Add("level_01", () => Level(1, false));
		Add("level_02", () => Level(2, false));
		Add("solo_01", () => Level(1, true));
		Add("solo_02", () => Level(2, true));
		// After Reset sets Photon's lastId to 1, this room's players get IDs 2 and 3 (Player2,
		// Player3) and the next room's get 4 to 6. The second name has the name$password form that
		// NetworkManager.OnJoinedLobby builds for a room with a password.
		PhotonNetwork.AddRoom("Park&Tom", 2);
		PhotonNetwork.AddRoom("Den&Ann$secret", 3);
	}

	static void Add(string name, System.Action build) { Engine.scenes.Add(System.Tuple.Create(name, build)); }

	/// <summary>
	/// During a build, SetActive(false) only clears the flag, because Engine.Activate returns at
	/// once while building. The parent is set before the local position, so a child starts at its
	/// parent's origin.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var g = new GameObject(name);
		if (parent != null)
		{
			g.transform.parent = parent.transform;
			g.transform.localPosition = Vector3.zero;
		}
		g.tag = tag;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Makes an object holding one component of type T and returns that component, so the caller
	/// can set its fields in the same expression.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component { return Go(name, parent, active).AddComponent<T>(); }
	static Text Label(string name, GameObject parent = null) { return Add<Text>(name, parent); }

	/// <summary>
	/// A clickable object: Button and Image are added before the script T, and T is what is
	/// returned.
	/// </summary>
	static T Button<T>(string name, GameObject parent = null) where T : Component
	{
		var g = Go(name, parent);
		g.AddComponent<Button>();
		g.AddComponent<Image>();
		return g.AddComponent<T>();
	}

	/// <summary>A private field the scene file fills in ([SerializeField]).</summary>
	static void Set(object o, string field, object value) { o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value); }

	/// <summary>
	/// Puts the object on the ground plane (y 0) at x, z and gives it a BoxCollider. The chest,
	/// sprint, checkpoint and portal made with this helper are the objects Program hands to
	/// playerCollider.OnTriggerEnter.
	/// </summary>
	static GameObject At(GameObject g, float x, float z)
	{
		g.transform.position = new Vector3(x, 0, z);
		g.AddComponent<BoxCollider>();
		return g;
	}

	/// <summary>
	/// Build index 0, the scene Program loads first.
	/// </summary>
	static void Init()
	{
		Go("DataManager").AddComponent<DataManager>();
		Go("Settings").AddComponent<InitialSettings>();
		var music = Go("MenuMusic");
		music.AddComponent<AudioSource>();
		music.AddComponent<AudioPlay>().key = MenuVolume;
		Go("Loader").AddComponent<LoadLevel>();
	}

	static void Home()
	{
		Go("ClearData").AddComponent<ClearData>();
		// Program calls OnClickRoom on this script rather than using the solo_01 level set here.
		Add<UILoadLevel>("Menu").levelName = "solo_01";
	}

	static void Settings()
	{
		var menu = Add<AudioSlider>("MenuSlider");
		var game = Add<AudioSlider>("GameSlider");
		// Both sliders start at 1. isMenu is set only on the menu slider.
		menu.gameObject.AddComponent<Slider>().value = 1;
		game.gameObject.AddComponent<Slider>().value = 1;
		menu.key = MenuVolume;
		menu.isMenu = true;
		game.key = GameVolume;
		var restore = Add<RestoreSettings>("Restore");
		restore.menuMusic = menu;
		restore.gameMusic = game;
	}

	static void Room()
	{
		var rooms = Add<PhotonRoomsManager>("RoomsManager");
		// Passing typeof(RectTransform) makes the GameObject constructor create a RectTransform as
		// the object's transform in place of a plain Transform.
		rooms.publicRooms = new GameObject("publicRooms", typeof(RectTransform)).transform;
		rooms.privateRooms = new GameObject("privateRooms", typeof(RectTransform)).transform;
		rooms.loading = Go("loading", active: false);
		var row = Add<UIRoomInfo>("RoomRow");
		row.roomName = Label("rowName", row.gameObject);
		row.ownerName = Label("rowOwner", row.gameObject);
		row.numOfPlayers = Label("rowPlayers", row.gameObject);
		// MakePrefab runs after the three labels are parented, because it also marks children as
		// assets. The row and its labels then stay out of Engine.Scene and Find until they are
		// instantiated.
		Engine.MakePrefab(row.gameObject);
		rooms.photonRoomInfoPrefab = row.gameObject;
		rooms.privateWindow = Go("privateWindow", active: false);
		// The script sits on the inactive window itself, with its password field and wrongPassword
		// object as children, so all of them wake only when the window is shown.
		rooms.privateButton = rooms.privateWindow.AddComponent<UIPrivateGame>();
		rooms.privateButton.input = Add<InputField>("password", rooms.privateWindow);
		rooms.privateButton.wrongPassword = Go("wrongPassword", rooms.privateWindow, false);
		// These are the name field and saveName button that Program fills and clicks in the room
		// scene.
		Add<UISaveName>("saveName").inputField = Add<InputField>("nameField");
		var create = Add<UICreateRoomButton>("create");
		create.roomName = Add<InputField>("roomName");
		create.roomPassword = Add<InputField>("roomPassword");
		Add<UIRefreshRoomList>("refresh");
	}

	static void Shop()
	{
		Add<ShopManager>("ShopManager").goldLabel = Label("gold");
		Go("Store").AddComponent<ExampleWindow>();
		Add<UIShopBuyItem>("buyOne").itemToBuy = UIStoreAssets.one_coin_pack_product_id;
		Add<UIShopBuyItem>("buyTwelve").itemToBuy = UIStoreAssets.twelve_coin_pack_product_id;
		// The silver label is shared by oneFor20, kittyLevel, nameSilver and getSilver. The gold
		// question is shared by oneFor20 and king, and the silver question by kittyLevel and
		// nameSilver.
		var silver = Label("silver");
		var goldQuestion = Go("goldQuestion", active: false);
		var silverQuestion = Go("silverQuestion", active: false);
		var oneFor20 = Add<UI1for20>("oneFor20");
		oneFor20.goldQuestion = goldQuestion;
		oneFor20.silverAmount = silver;
		Button<UISpendGold>("king").gold10Question = goldQuestion;
		var points = Add<score>("score");
		points.isShop = true;
		points.ShopPoints = Label("points");
		var up = Add<UIKittyLevelUp>("kittyLevel");
		up.levelUp = Label("level");
		up.ShopPoints = points.ShopPoints;
		up.pointsQuestion = Go("pointsQuestion", active: false);
		up.textQuestion = Label("pointsText", up.pointsQuestion);
		up.silverQuestion = silverQuestion;
		up.silverAmount = silver;
		var nameSilver = Add<UINameSilver>("nameSilver");
		nameSilver.name = Go("nameWindow", active: false);
		// This second name field and saveName sit inside the inactive nameWindow, so their scripts
		// stay asleep until the window is activated.
		Add<UISaveName>("saveName", nameSilver.name).inputField = Add<InputField>("nameField", nameSilver.name);
		nameSilver.silverQuestion = silverQuestion;
		nameSilver.silverAmount = silver;
		var video = Add<UIGetSilver1>("getSilver");
		video.silverAmount = silver;
		video.advSilver = Go("advSilver", active: false);
	}

	/// <summary>
	/// Each effect is a root prefab with destroyTime 2. The kitty scripts get it through partTocat,
	/// partSave, chestPart and sprintPart.
	/// </summary>
	static GameObject Effect(string name)
	{
		var g = Go(name);
		g.AddComponent<destroy>().destroyTime = 2;
		Engine.MakePrefab(g);
		return g;
	}

	/// <summary>The kitty prefab, registered for PhotonNetwork.Instantiate by its name.</summary>
	static GameObject Kitty()
	{
		// The root of the kitty carries the Player tag. Every part below is its child or a
		// component on it, so MakePrefab and Instantiate take the whole tree.
		var k = Go("Kitty", tag: "Player");
		k.AddComponent<PhotonView>();
		var player = k.AddComponent<Player>();
		var mover = k.AddComponent<PlayerNetworkMover>();
		var collider = k.AddComponent<playerCollider>();
		player.myCollider = k.AddComponent<CapsuleCollider>();
		player.agent = k.AddComponent<NavMeshAgent>();
		// Player and PlayerNetworkMover share one Animator. Below, they also share one renderer
		// and one model transform.
		player.animator = mover.anim = k.AddComponent<Animator>();
		var model = Go("KittenNPC", k);
		player.kittyRenderer = mover.kittyRenderer = model.AddComponent<SkinnedMeshRenderer>();
		player.followJoystick = mover.child = model.transform;
		Go("deadPart", k, false);
		player.crown = Go("crown", k, false);
		// katFootPart is private, so it is filled by reflection, as a scene file would fill a
		// [SerializeField].
		Set(player, "katFootPart", Add<ParticleSystem>("foot", k).gameObject);
		player.partTocat = Effect("deadEffect");
		player.partSave = Effect("saveEffect");
		mover.playerName = Go("name", k, tag: "name").AddComponent<TextMesh>();
		collider.myPlayer = player;
		collider.mapIcon = Add<MeshRenderer>("mapIcon", k);
		collider.chestPart = Effect("chestEffect");
		collider.sprintPart = Effect("sprintEffect");
		// Registered by the name "Kitty" for PhotonNetwork.Instantiate, which renumbers the view.
		// If no other ID has been handed out after the rooms took 2 to 6, local player 1 gets view
		// 1 * 1000 + 7 = 1007. A solo copy made by Object.Instantiate keeps view ID 0.
		Engine.MakePrefab(k);
		PhotonNetwork.prefabs[k.name] = k;
		return k;
	}

	/// <summary>
	/// Lays out all four play scenes: number is 1 or 2, and single marks the solo levels.
	/// </summary>
	static void Level(int number, bool single)
	{
		var om = Add<ObjectManager>("ObjectManager");
		om.level = number;
		om.loading = Go("loading", active: false);
		om.notification = Label("notification");
		om.win = Go("win", active: false);
		om.pointsWin = Label("pointsWin", om.win);
		om.deadWin = Go("deadWin", active: false);
		om.pointsLose = Label("pointsLose", om.deadWin);
		om.deadArrows = Go("deadArrows", active: false);
		om.butMenu = Go("butMenu");
		om.sprintTimer = Label("sprintTimer").gameObject;
		om.joystick = Add<UltimateJoystick>("joystick");
		// NetworkManager.Spawn picks one of these colours at random when DataManager holds no
		// saved colour.
		om.kittyColors = new[] { new Color(1, 0.5f, 0), new Color(0.5f, 0.5f, 0.5f), new Color(1, 1, 1) };
		var points = Add<score>("score");
		points.text = points.gameObject.AddComponent<Text>();
		om.score = points.gameObject;
		Add<ShopManager>("ShopManager").goldLabel = Label("gold");

		// cameraMove keeps the pivot on the kitty once NetworkManager sets its target. The kitty
		// camera rides the pivot as its child.
		var pivot = Add<cameraMove>("CameraPivot").gameObject;
		var kittyCam = Add<Camera>("cameraKitty", pivot);
		kittyCam.gameObject.AddComponent<ColorCorrectionCurves>();
		var mapCam = Add<Camera>("mapCamera");
		mapCam.enabled = false;
		Add<cameraRotateButton>("rotate").CameraPivot = pivot;

		var network = Go("NetworkManager");
		// A fixed scene view ID. Views of spawned kitties are numbered from 1000 upward, so they
		// do not clash with 1 or the dog's 2.
		network.AddComponent<PhotonView>().viewID = 1;
		var manager = network.AddComponent<NetworkManager>();
		// In solo, NetworkManager.Start clones the prefab directly; otherwise it connects and
		// spawns from OnJoinedRoom.
		manager.isSinglePlayer = single;
		manager.PlayerCamera = pivot;
		manager.chat = Label("chat");
		manager.spawnPoint = Go("spawn").transform;
		// The kitty spawns at (120, 0, 22). The triggers below lie near it: the chest is 5 units
		// along x and the portal 40.
		manager.spawnPoint.position = new Vector3(120, 0, 22);
		manager.kittyPrefab = Kitty();

		var water = Add<DetectWaterQuality>("water");
		water.lowerWater = Go("lowerWater");
		water.lowWater = Go("lowWater");
		water.highWater = Go("highWater");
		water.cameraKitty = kittyCam.gameObject;
		var music = Go("GameMusic");
		music.AddComponent<AudioSource>();
		music.AddComponent<AudioPlayGame>().key = GameVolume;
		Add<AudioResume>("resume");

		// The dog's area is a 20 by 2 by 20 box centred at (60, 0, 0), with the dog at its origin.
		var area = At(Go("dogArea"), 60, 0);
		area.GetComponent<BoxCollider>().size = new Vector3(20, 2, 20);
		var dog = Go("dog", area);
		dog.AddComponent<PhotonView>().viewID = 2;
		dog.AddComponent<NavMeshAgent>();
		var hound = dog.AddComponent<enemy>();
		hound.speed = 2;
		hound.minTime = 1;
		hound.maxTime = 3;
		hound.animator = dog.AddComponent<Animator>();
		Set(hound, "enemyFootPart", Add<ParticleSystem>("dogFoot", dog).gameObject);
		Go("dogCollider", dog, tag: "colliderEnemy").AddComponent<BoxCollider>();
		At(Go("chest", tag: "goldChest"), 125, 22);
		om.sprintObjects = new[] { At(Go("sprint1", tag: "sprint"), 126, 22) };
		At(Go("checkpoint", tag: "checkPoint"), 140, 30);
		At(Go("portal", tag: "win"), 160, 22);

		var silver = Label("silver");
		// Two revive buttons, each with its own question windows, for example reviveBaseSilver and
		// reviveBaseGold, but one shared silver label.
		foreach (var name in new[] { "reviveBase", "reviveCheck" })
		{
			var revive = Button<UIResurect>(name);
			revive.silverAmount = silver;
			revive.silverQuestion = Go(name + "Silver", active: false);
			revive.goldQuestion = Go(name + "Gold", active: false);
		}
		// Double and savePoints are children of the inactive win window, so they wake only when
		// the win window is shown.
		var twice = Button<UIDoublepoints>("double", om.win);
		twice.points = om.pointsWin;
		twice.advSilver = Go("advSilver", active: false);
		var save = Add<UISavePoints>("savePoints", om.win);
		save.isLastLevel = number == 2;
		save.gameObject.AddComponent<UISendAdditionalPoints>();
		// For level 1 this gives solo_02 when single and level_02 otherwise. For level 2 it gives
		// the empty string, which goes with isLastLevel being true above.
		Add<UILevelUp>("nextLevel").level = number == 2 ? "" : single ? "solo_02" : "level_02";
		Add<UILoadLevel>("home");
		Add<UIShowLoseWindow>("lose");
		Add<UIGetSilverGame>("silverGame").silverAmount = silver;
		Add<UIChangeTarget>("nextKitty").forward = true;
		Add<UIChangeTarget>("previousKitty");
		var map = Add<UIMapButton>("map");
		map.kittyCam = kittyCam;
		map.mapCam = mapCam;
		Add<UIMenuButton>("menu").buttons = new[] { Go("options", active: false), Go("quit", active: false) };
		Add<UISwitchObjectState>("switch").target = Go("help", active: false);
		var show = Add<UIActivateObject>("showMap");
		show.target = Go("mapPanel", active: false);
		show.others = new[] { Go("mapLegend", active: false), null };
		show.state = true;
		show.camToActivate = mapCam;
		show.camToDeactivate = kittyCam;
		// Closing hides the win window and shows the menu button.
		Add<UIActivateMultiple>("closeWindows").targets = new[] { new MultipleTarget { target = om.win, state = false }, new MultipleTarget { target = om.butMenu, state = true } };
		var chat = Add<UISendChat>("chatInput");
		chat.input = chat.gameObject.AddComponent<InputField>();
	}
}
