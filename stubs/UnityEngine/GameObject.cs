// Stands in for UnityEngine.GameObject: a named, tagged, layered node of the scene with a Transform and
// components, an active state, lookups by type, name path and tag, and messages to its scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad, template;
		private bool _active = true;
		private string _tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			template = EngineHost.MakingTemplate;
			transform = new Transform { gameObject = this };
			this.components.Add(transform);
			EngineHost.AddRoot(this);
		}

		// A bare copy of src's own state, for Instantiate to fill in.
		private GameObject(GameObject src)
		{
			name = src.name;
			_tag = src._tag;
			layer = src.layer;
			_active = src._active;
			template = EngineHost.MakingTemplate;
		}

		internal static GameObject BareCopy(GameObject src) { return new GameObject(src); }

		public Transform transform { get; internal set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public bool CompareTag(string tag) { return _tag == tag; }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) EngineHost.ActiveChanged(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds the components [RequireComponent] asks for first; a RectTransform takes the Transform's place.</summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(transform is RectTransform)) new RectTransform { gameObject = this }.TakePlaceOf(transform);
				return transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			EngineHost.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)(object)c);
			return found.ToArray();
		}

		/// <summary>Self first, then the children depth first; inactive objects are skipped.</summary>
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
				foreach (GameObject go in EngineHost.Tree(this, includeInactive))
					found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}

		/// <summary>
		/// An active object by name, or by path "a/b/c" whose first part may be anywhere in the scene ("/a/b": a root).
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in EngineHost.SceneObjects(false))
			{
				if (go.name != parts[0] || name.StartsWith("/") && go.transform.parent != null) continue;
				Transform t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.SceneObjects(false).FindAll(go => go._tag == tag).ToArray();
		}

		/// <summary>Calls the method on every script of this object (enabled or not); nothing reaches an inactive object.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (activeInHierarchy && !EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
