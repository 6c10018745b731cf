// Stands in for the Unity player's runtime (not Unity API): the scene and prefab builders the player's layouts
// register, scene loading, the frame loop (input, Start, mouse events, Update, coroutines, LateUpdate,
// EngineUpdate, end of frame, destroys, level load) and the messages Unity sends to scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>The builder of each scene, by name: it makes the scene's objects.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>The builder of each Resources.Load path: a template tree, not in the scene and never awakened.</summary>
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		/// <summary>True while a builder runs: nothing is awakened until it returns.</summary>
		public static bool Building;
		/// <summary>Every line printed (Debug and the player) since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();

		private static readonly List<GameObject> _roots = new List<GameObject>();
		private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
		private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		private static int _templateDepth;
		private static GameObject _hovered, _pressed;
		internal static string pendingLevel;

		internal static bool MakingTemplate { get { return _templateDepth > 0; } }

		public static void Print(string line)
		{
			lock (Log) Log.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad, then builds the scene and awakens it. An unknown name
		/// is refused and the current scene stays.
		/// </summary>
		public static bool LoadScene(string name)
		{
			Action build;
			if (name == null || !Scenes.TryGetValue(name, out build))
			{
				Print("Player: no such scene '" + name + "'");
				return false;
			}
			pendingLevel = null;
			foreach (GameObject root in _roots.ToArray())
				if (!root.keepOnLoad) DestroyNow(root);
			Application.loadedLevelName = name;
			bool was = Building;
			Building = true;
			try { build(); }
			finally { Building = was; }
			if (!was)
				foreach (GameObject root in _roots.ToArray()) AwakeTree(root);
			return true;
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Frame(float dt = 1f / 30f)
		{
			Time.Advance(dt);
			Input.Apply();
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour mb in LiveScripts())
					if (!mb.started && IsLive(mb))
					{
						mb.started = any = true;
						Call(mb, "Start");
					}
			}
			MouseEvents();
			CallLive("Update");
			Coroutines.Step(false);
			CallLive("LateUpdate");
			foreach (GameObject go in SceneObjects(false))
				foreach (Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (!c.destroyed && (b == null || b.enabledValue) && go.activeInHierarchy) c.EngineUpdate();
				}
			Coroutines.Step(true);
			for (int i = NextDestroy(); i >= 0; i = NextDestroy())
			{
				Object obj = _destroyQueue[i].Key;
				_destroyQueue.RemoveAt(i);
				DestroyNow(obj);
			}
			string level = pendingLevel;
			pendingLevel = null;
			if (level != null) LoadScene(level);
		}

		/// <summary>Unity's raycast press: OnMouseDown then OnMouseUp to the active object at path, if it can be hit.</summary>
		public static bool Press(string path)
		{
			GameObject go = GameObject.Find(path);
			string why = go == null ? "no active object there" : go.layer == 2 ? "it is on the Ignore Raycast layer"
				: Array.Exists(go.GetComponents<Collider2D>(), c => c.enabled) ? null : "it has no enabled Collider2D";
			if (why != null)
			{
				Print("Player: cannot press '" + path + "': " + why);
				return false;
			}
			SendMouse(go, "OnMouseDown");
			SendMouse(go, "OnMouseUp");
			return true;
		}

		/// <summary>Sends a message (OnApplicationFocus, OnApplicationPause...) to every script on an active object.</summary>
		public static void SendToAll(string message, object arg = null)
		{
			foreach (GameObject go in SceneObjects(false)) Send(go, message, arg);
		}

		/// <summary>The app ends: OnApplicationQuit to every script, then every object is destroyed.</summary>
		public static void Quit()
		{
			SendToAll("OnApplicationQuit");
			foreach (GameObject root in _roots.ToArray()) DestroyNow(root);
		}

		/// <summary>Destroys everything (DontDestroyOnLoad too) and forgets all pending work, the clock and input.</summary>
		public static void Reset()
		{
			foreach (GameObject root in _roots.ToArray()) DestroyNow(root);
			_roots.Clear();
			_assets.Clear();
			_destroyQueue.Clear();
			Coroutines.Clear();
			_hovered = _pressed = null;
			_templateDepth = 0;
			Building = false;
			pendingLevel = null;
			Application.loadedLevelName = string.Empty;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			lock (Log) Log.Clear();
		}

		/// <summary>The mouse as the player sets it (held null: the button as it was); applied at the start of the next frame.</summary>
		public static void SetMouse(float x, float y, bool? held) { Input.SetMouse(new Vector3(x, y, 0f), held); }

		/// <summary>The fingers down (none: all lifted); the first also drives the mouse, as on a device.</summary>
		public static void SetTouches(params Vector2[] points) { Input.SetTouches(points); }

		public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }

		// ---- scene tree -------------------------------------------------------------------------------------

		internal static void AddRoot(GameObject go)
		{
			if (!go.template && !_roots.Contains(go)) _roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }

		/// <summary>The scene's objects in tree order, parents first (inactive ones and their children only if asked).</summary>
		internal static List<GameObject> SceneObjects(bool includeInactive)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in _roots) Collect(root, all, includeInactive);
			return all;
		}

		internal static List<GameObject> Tree(GameObject go, bool includeInactive)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(go, all, includeInactive);
			return all;
		}

		private static void Collect(GameObject go, List<GameObject> into, bool includeInactive)
		{
			if (!includeInactive && !go.activeSelf) return;
			into.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, into, includeInactive);
		}

		/// <summary>The prefab template for a Resources path, built on first use and kept.</summary>
		internal static Object Asset(string path)
		{
			Object asset;
			Func<GameObject> prefab;
			if (_assets.TryGetValue(path, out asset) && asset) return asset;
			if (!Prefabs.TryGetValue(path, out prefab)) return null;
			bool was = Building;
			Building = true;
			_templateDepth++;
			try { asset = prefab(); }
			finally { _templateDepth--; Building = was; }
			_assets[path] = asset;
			return asset;
		}

		internal static void ForgetAssets() { _assets.Clear(); }

		// ---- life cycle ---------------------------------------------------------------------------------------

		/// <summary>Awake (once), then OnEnable, for the components of an active object tree, parents first.</summary>
		internal static void AwakeTree(GameObject go)
		{
			if (Building || go.template || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		internal static void Wake(Component c)
		{
			if (Building || c.destroyed || c.gameObject.template || !c.gameObject.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Call(mb, "Awake");
			}
			Refresh(c as Behaviour);
		}

		/// <summary>Sends OnEnable or OnDisable when a script's live state (awake, enabled, active) has changed.</summary>
		internal static void Refresh(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || mb.destroyed) return;
			bool live = mb.enabledValue && mb.gameObject.activeInHierarchy;
			if (live == mb.enableSent) return;
			mb.enableSent = live;
			Call(mb, live ? "OnEnable" : "OnDisable");
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (go.activeInHierarchy)
			{
				AwakeTree(go);
				return;
			}
			foreach (GameObject g in Tree(go, true))
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					Coroutines.Stop(mb, co => true);
					Refresh(mb);
				}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if ((object)obj != null) _destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		private static int NextDestroy() { return _destroyQueue.FindIndex(e => e.Value <= Time.time); }

		/// <summary>OnDisable, then OnDestroy (parents first) for every script of the object tree that woke, then gone.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			Component comp = obj as Component;
			GameObject go = obj as GameObject;
			if (comp is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (go == null && comp == null)
			{
				obj.destroyed = true;
				return;
			}
			List<GameObject> tree = go != null ? Tree(go, true) : null;
			List<Component> doomed = new List<Component>();
			if (go != null)
				foreach (GameObject g in tree) doomed.AddRange(g.components);
			else doomed.Add(comp);
			foreach (Component c in doomed)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				Coroutines.Stop(mb, co => true);
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Call(mb, "OnDisable");
				}
			}
			foreach (Component c in doomed)
			{
				if (c.awoken && c is MonoBehaviour) Call((MonoBehaviour)c, "OnDestroy");
				c.destroyed = true;
			}
			if (go == null)
			{
				comp.gameObject.components.Remove(comp);
				return;
			}
			go.transform.Detach();
			foreach (GameObject g in tree) g.destroyed = true;
		}

		// ---- messages -----------------------------------------------------------------------------------------

		// Unity looks a message up from the most derived class down, at any access level.
		private static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			_methods[key] = found;
			return found;
		}

		/// <summary>Calls the script's method of that name if it has one (a returned IEnumerator runs as a coroutine).</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			Type pt = ps.Length == 1 ? ps[0].ParameterType : null;
			object[] args = pt == null ? null : new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			try
			{
				IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": " + e.Message); }
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) received |= Call(mb, name, arg);
			}
			return received;
		}

		private static bool IsLive(MonoBehaviour mb) { return mb.awoken && !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy; }

		private static List<MonoBehaviour> LiveScripts()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects(false))
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && IsLive(mb)) live.Add(mb);
				}
			return live;
		}

		private static void CallLive(string message)
		{
			foreach (MonoBehaviour mb in LiveScripts())
				if (mb.started && IsLive(mb)) Call(mb, message);
		}

		// ---- mouse --------------------------------------------------------------------------------------------

		// As Unity's SendMouseEvents: press, release or drag to the object pressed, then exit/enter as the object
		// under the mouse changes.
		private static void MouseEvents()
		{
			GameObject hit = HitTest(Input.mousePosition);
			if (Input.GetMouseButtonDown(0))
			{
				_pressed = hit;
				SendMouse(hit, "OnMouseDown");
			}
			else if (Input.GetMouseButtonUp(0))
			{
				GameObject pressed = _pressed;
				_pressed = null;
				SendMouse(pressed, "OnMouseUp");
			}
			else if (Input.GetMouseButton(0)) SendMouse(_pressed, "OnMouseDrag");
			if (ReferenceEquals(hit, _hovered)) return;
			GameObject left = _hovered;
			_hovered = hit;
			SendMouse(left, "OnMouseExit");
			SendMouse(hit, "OnMouseEnter");
		}

		private static void SendMouse(GameObject go, string message)
		{
			if (go && go.activeInHierarchy) Send(go, message, null);
		}

		/// <summary>The nearest (lowest z) object whose enabled Collider2D holds the screen point, Ignore Raycast aside.</summary>
		private static GameObject HitTest(Vector3 screen)
		{
			Camera cam = Camera.main;
			Vector3 w = cam != null ? cam.ScreenToWorldPoint(screen) : new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0f);
			GameObject best = null;
			foreach (GameObject go in SceneObjects(false))
				if (go.layer != 2 && (best == null || go.transform.position.z <= best.transform.position.z)
					&& Array.Exists(go.GetComponents<Collider2D>(), c => c.OverlapPoint(new Vector2(w.x, w.y))))
					best = go;
			return best;
		}
	}
}
