// Stand-in for Photon PUN and its server, in one process with one local client. Other players are only
// what the host adds: rooms on the server, remote players in the current room and what their views send.
// What the local client sends to other players is kept in PhotonNetwork.sent, since no other client runs here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

namespace ExitGames.Client.Photon
{
	/// <summary>Gives null for a missing key, as Photon's does.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; TryGetValue(key, out v); return v; }
			set { base[key] = value; }
		}
	}
}

public enum PhotonLogLevel { ErrorsOnly, Informational, Full }
public enum PhotonTargets { All, Others }

[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute { }

public class PhotonMessageInfo { }

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
	public int maxPlayers;
}

public class PhotonPlayer
{
	public string name;
	public readonly int ID;
	public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

	public PhotonPlayer(int id, string name) { ID = id; this.name = name; }

	/// <summary>Merges the properties and tells every script, as the server's echo does.</summary>
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties)
	{
		foreach (var p in properties) customProperties[p.Key] = p.Value;
		Engine.Broadcast("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, properties });
	}
}

public class RoomInfo
{
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	public string name { get; internal set; }
	public int playerCount { get { return players.Count; } }
	public bool visible = true;
	public bool open = true;
	public int maxPlayers;
}

public class Room : RoomInfo { }

public class PhotonStream
{
	internal List<object> data;
	int next;
	public PhotonStream(bool write, List<object> data) { isWriting = write; this.data = data; }
	public bool isWriting { get; private set; }
	public void SendNext(object value) { data.Add(value); }
	public object ReceiveNext() { return data[next++]; }
}

public class PhotonView : Photon.MonoBehaviour
{
	public int viewID;
	public PhotonPlayer owner;
	/// <summary>What the last OnPhotonSerializeView wrote for the other players.</summary>
	public List<object> written;

	public bool isMine { get { return owner != null && owner == PhotonNetwork.player; } }

	public void RPC(string method, PhotonTargets target, params object[] args)
	{
		PhotonNetwork.sent.Add(new PhotonNetwork.Sent { view = this, method = method, target = target, args = args });
		if (target == PhotonTargets.All) Run(method, args);
	}

	public void RPC(string method, PhotonPlayer target, params object[] args)
	{
		if (target == PhotonNetwork.player) Run(method, args);
		else PhotonNetwork.sent.Add(new PhotonNetwork.Sent { view = this, method = method, target = target, args = args });
	}

	/// <summary>Runs the [RPC] method of that name on every script of the view's object.</summary>
	internal void Run(string method, params object[] args)
	{
		foreach (var c in gameObject.components.ToList())
		{
			var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.IsDefined(typeof(RPC)) && x.GetParameters().Length == args.Length);
			if (m != null) Engine.Invoke(m, c, args);
		}
	}
}

public static class PhotonNetwork
{
	public class Sent { public PhotonView view; public string method; public object target; public object[] args; }

	public static PhotonLogLevel logLevel;
	public static PhotonPlayer player;
	public static Room room;
	public static bool connected;
	/// <summary>The server's rooms, and the prefabs that Instantiate finds by name.</summary>
	public static List<Room> rooms = new List<Room>();
	public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	public static List<Sent> sent = new List<Sent>();
	static List<Action> pending = new List<Action>();
	static int lastId;

	internal static void Reset()
	{
		player = new PhotonPlayer(lastId = 1, "");
		room = null;
		connected = false;
		rooms.Clear(); prefabs.Clear(); sent.Clear(); pending.Clear();
	}

	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static bool inRoom { get { return room != null; } }
	public static bool isMasterClient { get { return inRoom && room.players[0] == player; } }
	public static PhotonPlayer[] playerList { get { return inRoom ? room.players.ToArray() : new[] { player }; } }

	public static void ConnectUsingSettings(string version)
	{
		connected = true;
		Later(() => Engine.Broadcast("OnJoinedLobby"));
	}

	public static RoomInfo[] GetRoomList() { return rooms.ToArray(); }

	public static void JoinOrCreateRoom(string name, RoomOptions options, TypedLobby lobby)
	{
		room = rooms.FirstOrDefault(r => r.name == name);
		if (room == null)
		{
			room = new Room { name = name, maxPlayers = options.maxPlayers };
			rooms.Add(room);
		}
		room.players.Add(player);
		Later(() => Engine.Broadcast("OnJoinedRoom"));
	}

	public static void Disconnect()
	{
		if (room != null)
		{
			room.players.Remove(player);
			if (room.playerCount == 0) rooms.Remove(room);
		}
		room = null;
		connected = false;
		Later(() => Engine.Broadcast("OnDisconnectedFromPhoton"));
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return InstantiateFor(player, prefabName, position, rotation);
	}

	public static void Destroy(GameObject target) { UnityEngine.Object.Destroy(target); }

	/// <summary>Host: a copy of the prefab owned by the given player, its views numbered as PUN does.</summary>
	public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(prefabs[prefabName], position, rotation);
		foreach (var view in go.components.OfType<PhotonView>())
		{
			view.owner = owner;
			view.viewID = owner.ID * 1000 + ++lastId;
		}
		return go;
	}

	/// <summary>Host: a room of other players on the server.</summary>
	public static Room AddRoom(string name, int players, bool visible = true)
	{
		var r = new Room { name = name, maxPlayers = 6, visible = visible };
		for (int i = 0; i < players; i++) r.players.Add(new PhotonPlayer(++lastId, "Player" + lastId));
		rooms.Add(r);
		return r;
	}

	/// <summary>Host: another player joins the current room.</summary>
	public static PhotonPlayer AddRemotePlayer(string name)
	{
		var p = new PhotonPlayer(++lastId, name);
		room.players.Add(p);
		Engine.Broadcast("OnPhotonPlayerConnected", p);
		return p;
	}

	/// <summary>Host: hands a remote player's view what that player sent.</summary>
	public static void Receive(PhotonView view, params object[] data)
	{
		Serialize(view, new PhotonStream(false, data.ToList()));
	}

	static void Serialize(PhotonView view, PhotonStream stream)
	{
		foreach (var c in view.gameObject.components.ToList()) Engine.Call(c, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
	}

	static void Later(Action a) { pending.Add(a); }

	/// <summary>Each frame: what arrived from the server since the last one.</summary>
	internal static void Dispatch()
	{
		var now = pending.ToList();
		pending.Clear();
		now.ForEach(a => a());
	}

	/// <summary>Each frame in a room: the local client's views write what the others receive.</summary>
	internal static void Serialize()
	{
		if (!inRoom) return;
		foreach (var view in Engine.Scene().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<PhotonView>()).Where(v => v != null && v.isMine))
		{
			var stream = new PhotonStream(true, new List<object>());
			Serialize(view, stream);
			view.written = stream.data;
		}
	}
}
