// Stand-in for the Unity engine (UnityEngine): settings, PlayerPrefs in a file, math types, audio, animation and the device bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;

		public static string streamingAssetsPath => Setting("GAME_STREAMING_ASSETS", Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));

		// The platform that the game runs on (GAME_PLATFORM), an Android device unless it says otherwise.
		public static RuntimePlatform platform => Enum.Parse<RuntimePlatform>(Setting("GAME_PLATFORM", "Android"));

		public static string persistentDataPath => Directory.CreateDirectory(Setting("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-data"))).FullName;

		internal static string Setting(string name, string fallback)
		{
			var v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
	}

	// Kept as JSON in the file GAME_PLAYERPREFS; read again when the file changes, written on each Set.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string path;
		static DateTime stamp;

		static Dictionary<string, object> Data()
		{
			var p = Application.Setting("GAME_PLAYERPREFS", Path.Combine(Application.persistentDataPath, "playerprefs.txt"));
			if (data == null || p != path || File.GetLastWriteTimeUtc(p) != stamp)
			{
				path = p;
				data = new Dictionary<string, object>();
				if (File.Exists(p))
					foreach (var e in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(p)))
						data[e.Key] = e.Value.ValueKind == JsonValueKind.Number ? (object)e.Value.GetInt32() : e.Value.GetString();
				stamp = File.GetLastWriteTimeUtc(p);
			}
			return data;
		}

		static void Set(string key, object value)
		{
			Data()[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(data));
			stamp = File.GetLastWriteTimeUtc(path);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Data().TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Data().TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		public static float value => (float)rng.NextDouble();

		// The upper bound is excluded.
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		/// <summary>
		/// The result lies in [min, max), because value never reaches 1. Unity's float Range can
		/// also return max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + value * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Mathf
	{
		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);

		public static Vector3 one => new Vector3(1, 1, 1);

		public static Vector3 down => new Vector3(0, -1, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		internal static Vector3 Unscale(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);

		public override string ToString() => $"({x}, {y}, {z})";
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);

		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;

		public static bool operator !=(Color x, Color y) => !(x == y);

		public override bool Equals(object o) => o is Color c && c == this;

		public override int GetHashCode() => (r, g, b, a).GetHashCode();
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			// Only logs. Unity creates a temporary object with an AudioSource that plays the clip
			// and then removes itself.
			Debug.Log("PlayClipAtPoint " + (clip is null ? "null" : clip.name) + " at " + position);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Plays nothing and ignores the state name. Unity's Animator switches to the named state.
		/// </summary>
		public void Play(string stateName)
		{
		}
	}

	public enum PlayMode
	{
		StopSameLayer,
		StopAll
	}

	// A state plays from time 0 to its length (1 s unless set), then stops.
	public class AnimationState : ICopied
	{
		public string name;
		public bool enabled;
		public float time;
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		/// <summary>
		/// An unknown name creates and stores a new state here. Unity's Animation indexer returns
		/// null for a clip it does not have.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				var s = states.Find(x => x.name == name);
				if (s == null)
					states.Add(s = new AnimationState { name = name });
				return s;
			}
		}

		public bool Play(string animation, PlayMode mode)
		{
			if (mode == PlayMode.StopAll)
				states.ForEach(x => x.enabled = false);
			var s = this[animation];
			s.enabled = true;
			s.time = 0;
			// Always reports success. Unity returns false when no clip of that name exists.
			return true;
		}

		void Update()
		{
			foreach (var s in states)
				if (s.enabled && (s.time += Time.deltaTime) >= s.length)
				{
					s.enabled = false;
					s.time = 0;
				}
		}
	}

	public class BoxCollider : Behaviour
	{
	}

	public class UnityException : Exception
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Application.Setting("GAME_DEVICE_ID", "device-1");
	}

	// The device: answers the calls that read android_id (GAME_DEVICE_ID) and the IMEI (GAME_IMEI).
	// Off Android, as in the engine, there is no Java bridge and the calls throw.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className)
		{
			if (Application.platform != RuntimePlatform.Android)
			{
				throw new UnityException();
			}
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject(fieldName);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)(methodName == "getDeviceId" ? Application.Setting("GAME_IMEI", "imei-1") : (object)new AndroidJavaObject(methodName));
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)(object)(methodName == "getString" && (string)args[1] == "android_id" ? Application.Setting("GAME_DEVICE_ID", "device-1") : null);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
