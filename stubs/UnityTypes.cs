// Stand-in for the Unity engine's value types, static services and built-in components (no physics, rendering or sound).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Num = System.Numerics;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Keeps the world position and rotation, as Unity does.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>
		/// Matches direct children by exact name only; Unity's FindChild also takes a
		/// slash-separated path to a deeper child.
		/// </summary>
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		/// <summary>
		/// Compares exactly, unlike Unity, whose Vector2 equality is approximate; Vector3 here
		/// keeps Unity's tolerance of 1e-5 in distance.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector2 v && v == this; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0f, 1f); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
		internal Num.Vector3 N { get { return new Num.Vector3(x, y, z); } }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		Quaternion(Num.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
		Num.Quaternion N { get { return new Num.Quaternion(x, y, z, w); } }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		/// <summary>Turns z degrees around z, then x around x, then y around y, as Unity does.</summary>
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad)); }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(Num.Quaternion.Inverse(q.N)); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion(Num.Quaternion.Slerp(a.N, b.N, Mathf.Clamp(t, 0f, 1f))); }
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return new Quaternion(Num.Quaternion.Lerp(a.N, b.N, Mathf.Clamp(t, 0f, 1f))); }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.N * b.N); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { var r = Num.Vector3.Transform(v.N, q.N); return new Vector3(r.X, r.Y, r.Z); }

		/// <summary>The rotation whose forward (z) axis points along forward, with y up.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			if (forward.magnitude == 0) return identity;
			return Euler((float)Math.Asin(-forward.y / forward.magnitude) / Mathf.Deg2Rad, (float)Math.Atan2(forward.x, forward.z) / Mathf.Deg2Rad, 0);
		}

		public Vector3 eulerAngles
		{
			get
			{
				double m12 = 2 * (y * z - w * x), m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				double m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				return new Vector3(Deg(Math.Asin(Math.Clamp(-m12, -1, 1))), Deg(Math.Atan2(m02, m22)), Deg(Math.Atan2(m10, m11)));
			}
		}

		/// <summary>
		/// Rounds each angle to four decimals and folds it into 0 up to 360; Unity gives the same
		/// range but does not round.
		/// </summary>
		static float Deg(double rad)
		{
			double d = Math.Round(rad / Mathf.Deg2Rad, 4) % 360;
			return (float)(d < 0 ? d + 360 : d);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
	}

	public struct LayerMask
	{
		public int value;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 1, so every run draws the same numbers, where Unity seeds its generator
		/// differently each run.
		/// </summary>
		internal static System.Random rng = new System.Random(1);
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		internal static double now;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		/// <summary>What the scripts logged, kept for the host instead of a console.</summary>
		public static List<string> logs = new List<string>();
		public static void Log(object message) { logs.Add(message + ""); }
		/// <summary>
		/// Errors join the same list as plain logs with nothing to tell them apart, unlike Unity,
		/// which logs them at error level.
		/// </summary>
		public static void LogError(object message) { logs.Add(message + ""); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T d) { object v; return values.TryGetValue(key, out v) && v is T t ? t : d; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
	}

	public static class QualitySettings
	{
		internal static int level;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public enum RuntimePlatform { WindowsPlayer, Android }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Always Android in this stub, whatever the host runs on, where Unity reports the actual
		/// platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>At the end of the frame, as in Unity; at once when the host calls it between frames.</summary>
		public static void LoadLevel(int index) { Engine.Load(index); }
		public static void LoadLevel(string name) { Engine.Load(Engine.scenes.FindIndex(s => s.Item1 == name)); }
		public static void Quit() { Engine.quit = true; }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class Camera : Behaviour { }
	public class TextMesh : Component { public string text = ""; }

	public class Collider : Component { }
	public class CapsuleCollider : Collider { public float radius = 0.5f; }
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Centred on the position and sized by size alone, ignoring scale, rotation and a collider
		/// centre offset, all of which Unity's world-space bounds include.
		/// </summary>
		public Bounds bounds { get { return new Bounds { center = transform.position, size = size }; } }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startSpeed = 5;
		public bool enableEmission = true;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
	}

	public class AudioSource : MonoBehaviour
	{
		public float volume = 1, time;
		public bool isPlaying;
		bool paused;

		/// <summary>Starts from the beginning, or goes on from where Pause left it.</summary>
		public void Play()
		{
			if (!paused) time = 0;
			paused = false;
			isPlaying = true;
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		void Update()
		{
			if (isPlaying) time += Time.deltaTime;
		}
	}

	/// <summary>Walks straight to its destination at its speed each frame; no navigation mesh.</summary>
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f;
		Vector3? destination;
		bool stopped;

		public float remainingDistance { get { return destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0; } }
		/// <summary>
		/// Always stores the target and returns true, where Unity returns false when the
		/// destination cannot be requested.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public void Stop() { stopped = true; }
		public void Resume() { stopped = false; }
		public void ResetPath() { destination = null; }

		void Update()
		{
			float left = remainingDistance, step = speed * Time.deltaTime;
			if (stopped || left == 0) return;
			transform.position = left <= step ? destination.Value : transform.position + (destination.Value - transform.position) * (step / left);
		}
	}

	/// <summary>Reaches whichever platform was activated last; Play Games hands itself in.</summary>
	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; }
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string id, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}
}
