// The example start: plays the host's part, as Unity would, through the lobby to the win of level_01.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Setup clears the host and fills the build order, so it must come before any scene is loaded.
Scenes.Setup();
Application.LoadLevel("init");
// One frame runs Start on the init scene's scripts. Step also loads, at its end, any level asked
// for during that frame.
Engine.Step();
Console.WriteLine("Scene: " + Application.loadedLevelName);

Engine.Find("Menu").GetComponent<UILoadLevel>().OnClickRoom();
Engine.Find("nameField").GetComponent<InputField>().text = "Tabby";
Engine.Find("saveName").GetComponent<UISaveName>().OnClick();
// At the default 0.02 s step, 1.5 seconds is 75 frames.
Engine.Run(1.5f);
Console.WriteLine("Scene: " + Application.loadedLevelName);
// The RoomRow prefab is an asset, which Engine.Scene leaves out, so only its instantiated copies
// are printed.
foreach (var row in Engine.Scene().Select(g => g.GetComponent<UIRoomInfo>()).Where(r => r != null))
{
	Console.WriteLine("  {0}: {1} by {2}, {3}", row.transform.parent.gameObject.name, row.roomName.text, row.ownerName.text, row.numOfPlayers.text);
}

Engine.Find("roomName").GetComponent<InputField>().text = "Garden";
Engine.Find("roomPassword").GetComponent<InputField>().text = "meow";
Engine.Find("create").GetComponent<UICreateRoomButton>().OnClick();
Engine.Run(1.5f);
var kitty = NetworkManager.Instance.Player;
Console.WriteLine("Scene: {0}, room {1}, kitty {2} at {3}", Application.loadedLevelName, PhotonNetwork.room.name, kitty.GetComponent<PlayerNetworkMover>().playerName.text, kitty.transform.position);

ObjectManager.Instance.joystick.JoystickPosition = new Vector2(1, 0);
// One second at 0.02 s is 50 frames with the stick held right.
Engine.Run(1);
ObjectManager.Instance.joystick.JoystickPosition = Vector2.zero;
Console.WriteLine("Kitty moved to " + kitty.transform.position);

foreach (var name in new[] { "chest", "sprint1", "checkpoint", "portal" })
{
	// No physics runs here, so the trigger is called by hand. The Step after each call lets what
	// it set off play out, such as deferred destroys or a level load.
	kitty.GetComponent<playerCollider>().OnTriggerEnter(Engine.Find(name).GetComponent<Collider>());
	Engine.Step();
}
Console.WriteLine(ObjectManager.Instance.score.GetComponent<Text>().text);
Console.Write("Chat:\n" + NetworkManager.Instance.chat.text);
Console.WriteLine("Win window: {0}, win points {1}", ObjectManager.Instance.win.activeSelf, ObjectManager.Instance.pointsWin.text);
