// Stand-in for the Unity engine (namespace UnityEngine), not Unity itself: its components, assets and static
// services, keeping the values that the game's scripts set so that they can be read back.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public class Camera : Component {
		public bool orthographic;
		public float orthographicSize = 5;
		public int pixelWidth = 1024;
		public int pixelHeight = 768;

		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

		/// <summary>
		/// Orthographic: the camera's position plus the pixel's offset from the screen centre in world units.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2 * orthographicSize / pixelHeight;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - pixelWidth / 2f) * unitsPerPixel, c.y + (position.y - pixelHeight / 2f) * unitsPerPixel, c.z + position.z);
		}
	}

	public class Renderer : Component {
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;

		/// <summary>
		/// The sprite's size at 100 pixels a unit, centred on the object.
		/// </summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, new Vector3(sprite.rect.width / 100, sprite.rect.height / 100, 0)); }
		}
	}

	/// <summary>
	/// Plays for duration seconds from the moment its object wakes.
	/// </summary>
	public class ParticleSystem : MonoBehaviour {
		public float duration = 1;
		float startTime;

		void Awake()
		{
			startTime = Time.time;
		}

		public bool isPlaying { get { return Time.time < startTime + duration; } }
	}

	public class Animator : Component {
		public float speed = 1;
		public string state;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool value) && value;
		}

		public void Play(string stateName)
		{
			state = stateName;
		}

		public void Rebind()
		{
			state = null;
		}
	}

	public class Animation : Component {
		public string played;

		public void Play(string animation)
		{
			played = animation;
		}
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class AudioListener : Component {
		public static float volume = 1;
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class Sprite : Object {
		public Rect rect;
	}

	public class TextAsset : Object {
		public string text;
	}

	/// <summary>
	/// Reads the Resources folder beside the program: a PNG as Sprite, a JSON file as TextAsset.
	/// </summary>
	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (!loaded.TryGetValue(path, out Object asset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				if (File.Exists(file + ".png"))
				{
					byte[] png = File.ReadAllBytes(file + ".png");
					asset = new Sprite { rect = new Rect(0, 0, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))) };
				}
				else if (File.Exists(file + ".json"))
				{
					asset = new TextAsset { text = File.ReadAllText(file + ".json") };
				}
				if (asset != null) asset.name = Path.GetFileName(path);
				loaded[path] = asset;
			}
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}

	public static class Application {
		/// <summary>
		/// The environment variable PERSISTENT_DATA_PATH, else ~/.local/share/quiz.
		/// </summary>
		public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "quiz");

		/// <summary>
		/// There is no browser: the address goes to standard output.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("Opens " + url);
		}

		public static void LoadLevel(string name)
		{
			Engine.Load(name);
		}
	}

	/// <summary>
	/// Writes to standard error, so that standard output stays the screen.
	/// </summary>
	public static class Debug {
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
		}
	}

	public static class Time {
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		/// <summary>
		/// Stand-in only: the touches that the host sets for the coming frame.
		/// </summary>
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// Excludes max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		/// <summary>
		/// Includes max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * random.Next(0x1000001) / 0x1000000;
		}
	}

	public static class Mathf {
		public static int Max(int a, int b)
		{
			return Math.Max(a, b);
		}

		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}

		public static float Min(float a, float b)
		{
			return Math.Min(a, b);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		/// <summary>
		/// 1 for zero, as in Unity.
		/// </summary>
		public static float Sign(float f)
		{
			return f >= 0 ? 1 : -1;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MissingComponentException : Exception {
	}
}
