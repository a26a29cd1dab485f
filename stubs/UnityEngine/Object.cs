// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour, Transform,
// coroutines): objects in play, messages found by name, Instantiate and DontDestroyOnLoad. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool(Object exists)
		{
			// Only a null test in this stub, unlike Unity, where a destroyed object also converts
			// to false.
			return !ReferenceEquals(exists, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only GameObjects are cloned in this stub, with shallow copies of their components
			// and no child objects, unlike Unity, which copies the whole hierarchy.
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.activeSelf = source.activeSelf;
			clone.transform.localScale = source.transform.localScale;
			clone.transform.localPosition = position;
			foreach (Component component in source.components) {
				if (!(component is Transform)) {
					Component copy = (Component)component.MemberwiseClone();
					copy.awake = false;
					copy.started = false;
					clone.Attach(copy);
				}
			}
			return clone;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		// For the player: every component of type T in play.
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Component.all.FindAll(c => c is T && c.gameObject.inPlay).ConvertAll(c => (T)c).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		internal bool destroyed;
		public bool activeSelf = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		internal bool inPlay {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.inPlay); }
		}

		internal GameObject root {
			get { return transform.parent == null ? this : transform.parent.gameObject.root; }
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			Component.all.Add(component);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			CollectComponents(found);
			return found.ToArray();
		}

		private void CollectComponents<T>(List<T> found)
		{
			foreach (Component component in components) {
				if (component is T match) {
					found.Add(match);
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.CollectComponents(found);
			}
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component component in components.ToArray()) {
				// The options argument is ignored, so a missing receiver never logs an error,
				// unlike Unity with RequireReceiver.
				component.Call(methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			// Matches whole names only in this stub, unlike Unity, which also accepts a path of
			// names joined by slashes.
			return all.Find(o => o.name == name && o.inPlay);
		}

		// For the player: scenes are built in code.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			return component;
		}

		// For the player: prefabs wait under an inactive object.
		public void SetActive(bool value)
		{
			activeSelf = value;
		}
	}

	public class Component : Object
	{
		internal static List<Component> all = new List<Component>();
		internal bool awake;
		internal bool started;
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		// Calls this script's method of that name, with the value when it takes one parameter; an error is logged, as Unity does.
		internal void Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return;
			}
			try {
				method.Invoke(this, method.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e) {
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			if (coroutine.Step()) {
				Coroutine.running.Add(coroutine);
			}
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal static List<Coroutine> running = new List<Coroutine>();
		internal MonoBehaviour owner;
		internal float wait;
		private IEnumerator routine;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// Runs up to the next yield; false once the routine has ended.
		internal bool Step()
		{
			if (!routine.MoveNext()) {
				return false;
			}
			WaitForSeconds waitForSeconds = routine.Current as WaitForSeconds;
			// Only WaitForSeconds delays here; any other yield, a started Coroutine included,
			// resumes next frame, unlike Unity, which waits for that coroutine to finish.
			wait = waitForSeconds == null ? 0 : waitForSeconds.seconds;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute
	{
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		internal Vector3 worldScale {
			get { return parent == null ? localScale : Times(parent.worldScale, localScale); }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Times(parent.worldScale, localPosition); }
			set {
				Vector3 scale = parent == null ? new Vector3(1, 1, 1) : parent.worldScale;
				Vector3 local = parent == null ? value : value - parent.position;
				localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
			}
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = world;
			}
		}

		public void Translate(float x, float y, float z)
		{
			position = position + new Vector3(x, y, z);
		}

		private static Vector3 Times(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}
	}
}
