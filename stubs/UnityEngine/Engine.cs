// Stand-in for the Unity engine (namespace UnityEngine), not Unity itself: the scene's objects, their
// components and the player loop, with only the members that the game's scripts and the host in example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Stand-in only: the host's side of the engine. It registers the scenes, holds the running scene's
	/// objects and steps its frames by game time, so nothing waits in real time.
	/// </summary>
	public static class Engine {

		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static bool loading;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float due;
			public int frame;
			public bool done;
		}

		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// Replaces the running scene: builds the new one, then wakes every behaviour in the order it was made.
		/// </summary>
		internal static void Load(string name)
		{
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			loading = true;
			scenes[name]();
			loading = false;
			foreach (MonoBehaviour b in Behaviours(objects)) b.Send("Awake");
		}

		/// <summary>
		/// Takes an object and its children out of the scene: a prefab, whose behaviours run only in its copies.
		/// </summary>
		public static GameObject Prefab(GameObject root)
		{
			Remove(root);
			return root;
		}

		static void Remove(GameObject root)
		{
			List<GameObject> tree = Tree(root).ToList();
			objects.RemoveAll(tree.Contains);
		}

		public static void Step(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--) Frame();
		}

		static void Frame()
		{
			frame++;
			Time.time = frame * Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours(objects).Where(b => !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			foreach (MonoBehaviour b in Behaviours(objects)) if (b.gameObject.activeInHierarchy) b.Send("Update");
			foreach (Routine r in routines.ToArray()) if (!r.done && r.frame < frame && Time.time >= r.due) Resume(r);
			routines.RemoveAll(r => r.done);
			foreach (GameObject g in doomed)
			{
				Remove(g);
				g.transform.parent = null;
			}
			doomed.Clear();
		}

		internal static MonoBehaviour[] Behaviours(IEnumerable<GameObject> gameObjects)
		{
			return gameObjects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			return new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines) if (r.owner == owner) r.done = true;
		}

		static void Resume(Routine r)
		{
			try {
				r.done |= !r.body.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				r.done = true;
			}
			r.frame = frame;
			r.due = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0f);
		}
	}

	public class Object {
		public virtual string name { get; set; }

		public static void Destroy(Object obj)
		{
			Engine.doomed.Add((GameObject)obj);
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = original.Copy(null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour b in Engine.Behaviours(Engine.Tree(copy))) b.Send("Awake");
			return copy;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		/// <summary>
		/// Every object gets a RectTransform here, so UI and scene objects are alike.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<RectTransform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = Attach(new T());
			if (c is MonoBehaviour && !Engine.loading && Engine.objects.Contains(this)) (c as MonoBehaviour).Send("Awake");
			return c;
		}

		T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		internal GameObject Copy(Transform parent)
		{
			var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			foreach (Component c in components.Where(c => !(c is Transform))) copy.Attach(c.Copy());
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return gameObject.GetComponentInChildren<T>();
		}

		internal Component Copy()
		{
			var c = (Component)MemberwiseClone();
			if (c is MonoBehaviour) (c as MonoBehaviour).started = false;
			return c;
		}
	}

	/// <summary>
	/// The engine calls Awake, Start, Update and OnRectTransformDimensionsChange by name, as Unity does; an
	/// exception in one is logged and the frame goes on.
	/// </summary>
	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}

		internal void Send(string message)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try {
				m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchorMax, offsetMin, offsetMax;
		Vector2 size;

		/// <summary>
		/// A change of size is sent to the object's behaviours as OnRectTransformDimensionsChange.
		/// </summary>
		public Vector2 sizeDelta
		{
			get { return size; }
			set
			{
				if (value.x == size.x && value.y == size.y) return;
				size = value;
				foreach (MonoBehaviour b in Engine.Behaviours(new[] { gameObject })) b.Send("OnRectTransformDimensionsChange");
			}
		}

		public Rect rect { get { return new Rect(0, 0, size.x, size.y); } }
	}
}
