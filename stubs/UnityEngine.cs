// Stand-in for the Unity engine's object model and frame loop (the engine itself is not available here).
// Engine is the host's side: it builds scenes, steps frames and resets everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object o, float t = 0) { Engine.destroys.Add(Tuple.Create(o, Time.now + t)); }
		public static void DontDestroyOnLoad(Object o) { ((o as Component)?.gameObject ?? (GameObject)o).kept = true; }
		/// <summary>
		/// Only a GameObject can be cloned here: the original is cast to GameObject, so passing a
		/// component throws InvalidCastException. Unity instead clones the component's object and
		/// returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone((GameObject)original, position, rotation); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, asset, kept;
		public Transform transform;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			var t = types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
			transform = (Transform)Activator.CreateInstance(t);
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Activate(this, value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && !Engine.building && !asset && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInParent<T>() where T : Component { return GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>(); }
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Scene().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b && b.awake && gameObject.activeInHierarchy) Engine.Call(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
		/// <summary>
		/// Returns nothing in this stub, unlike Unity, which returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Advance(new Engine.Routine { owner = this, it = routine }); }
		public void Invoke(string method, float time) { InvokeRepeating(method, time, -1); }
		public void InvokeRepeating(string method, float time, float rate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, at = Time.now + time, rate = rate, frame = Engine.frame }); }
		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>The host: scenes in build order, the frame loop, and a reset between runs.</summary>
	public static class Engine
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator it; public double wake; public int frame; public bool end; }
		internal class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; public int frame; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
		internal static bool building, inFrame;
		internal static int frame;
		static int? pendingLevel;
		static Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();

		/// <summary>Scene names in build order, each with the builder that lays out its objects.</summary>
		public static List<Tuple<string, Action>> scenes = new List<Tuple<string, Action>>();
		public static bool quit;

		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			objects.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
			building = inFrame = quit = false;
			frame = 0; pendingLevel = null;
			Time.now = 0; Time.deltaTime = 0;
			Random.rng = new System.Random(1);
			PlayerPrefs.values.Clear();
			QualitySettings.level = 0;
			Application.loadedLevel = -1; Application.loadedLevelName = null;
			Debug.logs.Clear();
			Social.Active = null;
			GooglePlayGames.PlayGamesPlatform.Instance = new GooglePlayGames.PlayGamesPlatform();
			PhotonNetwork.Reset();
			Soomla.Store.SoomlaStore.Reset();
			ChartboostSDK.Chartboost.didCompleteRewardedVideo = null;
			ChartboostSDK.Chartboost.didFailToLoadRewardedVideo = null;
		}

		/// <summary>Live scene objects, active or not, prefabs left out.</summary>
		public static IEnumerable<GameObject> Scene() { return objects.Where(g => !g.asset).ToList(); }
		public static GameObject Find(string name) { return Scene().FirstOrDefault(g => g.name == name); }

		/// <summary>Marks an object and its children as an asset: out of the scene until instantiated.</summary>
		public static void MakePrefab(GameObject g)
		{
			g.asset = true;
			foreach (var c in g.transform.children) MakePrefab(c.gameObject);
		}

		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int i = (int)Math.Round(seconds / dt); i > 0; i--) Step(dt);
		}

		public static void Step(float dt = 0.02f)
		{
			inFrame = true;
			frame++;
			Time.deltaTime = dt;
			Time.now += dt;
			PhotonNetwork.Dispatch();
			foreach (var b in Behaviours(false).Where(b => !b.started))
			{
				if (!Runs(b)) continue;
				b.started = true;
				if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
			}
			Send("FixedUpdate");
			Send("Update");
			foreach (var i in invokes.ToList())
			{
				if (!i.owner) invokes.Remove(i);
				if (!invokes.Contains(i) || Time.now < i.at || i.frame == frame) continue;
				if (i.rate < 0) invokes.Remove(i); else i.at += i.rate;
				Call(i.owner, i.method);
			}
			RunRoutines(false);
			Send("LateUpdate");
			PhotonNetwork.Serialize();
			RunRoutines(true);
			foreach (var d in destroys.Where(d => d.Item2 <= Time.now).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.Item1);
			}
			inFrame = false;
			if (pendingLevel.HasValue)
			{
				int level = pendingLevel.Value;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		/// <summary>Sends a message to every script of the active scene objects, disabled ones too, as PUN's callbacks reach them through SendMessage.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (var b in Behaviours(false)) if (b) Call(b, method, args);
		}

		static void Send(string method)
		{
			foreach (var b in Behaviours(true))
			{
				if (Runs(b)) Call(b, method);
			}
		}

		/// <summary>Awake scripts of the active scene objects; with started, only those whose Start has run.</summary>
		static List<MonoBehaviour> Behaviours(bool started)
		{
			return Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awake && (b.started || !started)).ToList();
		}

		static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		internal static object Call(Component c, string name, params object[] args)
		{
			var key = Tuple.Create(c.GetType(), name, args.Length);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (var t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				}
				methods[key] = m;
			}
			return m == null ? null : Invoke(m, c, args);
		}

		/// <summary>Runs a script's method; what the script throws reaches the host's caller as it is.</summary>
		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal static void Wake(MonoBehaviour b)
		{
			b.awake = true;
			Call(b, "Awake");
			if (b.enabled) Call(b, "OnEnable");
		}

		internal static void Activate(GameObject g, bool on)
		{
			if (building || g.asset) return;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (on && !b.awake) Wake(b);
				else if (b.awake && b.enabled) Call(b, on ? "OnEnable" : "OnDisable");
			}
			foreach (var t in g.transform.children.ToList())
			{
				if (t.gameObject.activeSelf) Activate(t.gameObject, on);
			}
		}

		internal static void Advance(Routine r)
		{
			if (!r.it.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.frame = frame + 1;
			r.wake = 0;
			r.end = r.it.Current is WaitForEndOfFrame;
			if (r.end && inFrame) r.frame = frame;
			if (r.it.Current is WaitForSeconds w) r.wake = Time.now + w.seconds;
			if (!routines.Contains(r)) routines.Add(r);
		}

		static void RunRoutines(bool end)
		{
			foreach (var r in routines.ToList())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (routines.Contains(r) && r.end == end && frame >= r.frame && Time.now >= r.wake) Advance(r);
			}
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			var g = o as GameObject;
			if (g == null)
			{
				var c = (Component)o;
				if (c is MonoBehaviour b && b.awake && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (g.activeInHierarchy) Activate(g, false);
			foreach (var t in g.transform.children.ToList()) DestroyNow(t.gameObject);
			g.transform.parent?.children.Remove(g.transform);
			g.components.ForEach(c => c.destroyed = true);
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static void Load(int index)
		{
			if (index < 0 || index >= scenes.Count) Debug.LogError("Level " + index + " is not in the build order");
			else if (inFrame) pendingLevel = index;
			else LoadNow(index);
		}

		static void LoadNow(int index)
		{
			foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(g);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Item1;
			building = true;
			try { scenes[index].Item2(); }
			finally { building = false; }
			foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept && g.activeInHierarchy).ToList()) Activate(g, true);
		}

		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>();
			CloneTree(source, map);
			foreach (var o in map.Values) Remap(o, map);
			var root = (GameObject)map[source];
			root.transform.parentT = null;
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			if (!building && root.activeInHierarchy) Activate(root, true);
			return root;
		}

		static void CloneTree(GameObject g, Dictionary<object, object> map)
		{
			var copy = (GameObject)g.Copy();
			copy.asset = copy.kept = false;
			map[g] = copy;
			objects.Add(copy);
			foreach (var c in g.components)
			{
				var cc = (Component)c.Copy();
				if (cc is MonoBehaviour b) b.awake = b.started = false;
				map[c] = cc;
			}
			foreach (var t in g.transform.children) CloneTree(t.gameObject, map);
		}

		/// <summary>Points the references inside a copy at the copy, as Unity's Instantiate does; lists and tables are the copy's own.</summary>
		static void Remap(object o, Dictionary<object, object> map)
		{
			for (var t = o.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o), mapped;
					if (v is Material m) f.SetValue(o, new Material { color = m.color });
					else if (v is Object && map.TryGetValue(v, out mapped)) f.SetValue(o, mapped);
					else if (v is Array || v != null && v.GetType().IsGenericType && (v.GetType().GetGenericTypeDefinition() == typeof(List<>) || v.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>)))
					{
						var copy = v is Array a ? a.Clone() : Activator.CreateInstance(v.GetType(), v);
						var list = copy as IList;
						for (int i = 0; list != null && i < list.Count; i++)
						{
							if (list[i] != null && map.TryGetValue(list[i], out mapped)) list[i] = mapped;
						}
						f.SetValue(o, copy);
					}
				}
			}
		}
	}
}
