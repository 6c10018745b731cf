// Stands in for UnityEngine.Object: the base of everything the engine owns. A destroyed object compares equal to
// null and is false as a bool; Instantiate clones a whole GameObject tree with its components, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string _name = string.Empty;
		internal bool destroyed;

		/// <summary>A component's name is its GameObject's.</summary>
		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.gameObject != null ? c.gameObject.name : _name; }
			set { Component c = this as Component; if (c != null && (object)c.gameObject != null) c.gameObject.name = value; else _name = value; }
		}

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !Alive(a), bNull = !Alive(b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return Alive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

		/// <summary>Destroyed at the end of the frame (or t seconds later), as in Unity.</summary>
		public static void Destroy(Object obj, float t = 0f) { EngineHost.QueueDestroy(obj, t); }

		/// <summary>Marks the object's whole root tree to outlive scene loads.</summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			Component c = obj as Component;
			GameObject go = c != null ? c.gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Components of type T on the scene's active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.SceneObjects(false)) found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static Object Instantiate(Object original) { return Clone(original, null); }
		/// <summary>Nothing is rotated: rotation is ignored.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position); }

		/// <summary>The clone is a scene root at position, or where the original is when none is given.</summary>
		private static Object Clone(Object original, Vector3? position)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject clone = CloneTree(source, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			clone.name = source.name + "(Clone)";
			EngineHost.AddRoot(clone);
			clone.transform.position = position ?? source.transform.position;
			EngineHost.AwakeTree(clone);
			return comp != null ? (Object)map[comp] : clone;
		}

		private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = GameObject.BareCopy(src);
			map[src] = go;
			foreach (Component c in src.components)
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add(c);
				pairs.Add(copy);
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)copy).enabledValue = b.enabledValue;
			}
			go.transform = (Transform)go.components[0];
			go.transform.CopyLocal(src.transform);
			foreach (Transform child in src.transform)
				CloneTree(child.gameObject, map, pairs).transform.Attach(go.transform);
			return go;
		}

		// The engine's own fields (declared in this assembly) are copied whole; a script's fields only when Unity
		// serialises them (public or [SerializeField]): the rest keep the values a new instance starts with.
		private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine) f.SetValue(dst, Remap(f.GetValue(src), map, false, 0));
					else if (Serialised(f)) f.SetValue(dst, Remap(f.GetValue(src), map, true, 0));
				}
			}
		}

		private static bool Serialised(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return SerialisableType(f.FieldType, false);
		}

		private static bool SerialisableType(Type t, bool element)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			if (!element && t.IsArray && t.GetArrayRank() == 1) return SerialisableType(t.GetElementType(), true);
			if (!element && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerialisableType(t.GetGenericArguments()[0], true);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		// References into the source tree point at the clones; a script's lists and [Serializable] objects are copied
		// (deep, to Unity's depth limit); the engine's are copied only when they hold references to remap.
		private static object Remap(object v, Dictionary<object, object> map, bool deep, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			IList list = v as IList;
			if (list != null && (v is Array || v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)))
			{
				bool copy = deep;
				foreach (object e in list) copy |= e != null && map.ContainsKey(e);
				if (!copy) return v;
				IList result = v is Array ? (IList)Array.CreateInstance(v.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(v.GetType());
				for (int i = 0; i < list.Count; i++)
				{
					object e = Remap(list[i], map, deep, depth + 1);
					if (v is Array) result[i] = e; else result.Add(e);
				}
				return result;
			}
			if (!deep || depth >= 7 || !SerialisableType(v.GetType(), true)) return v;
			Type type = v.GetType();
			object obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialised(f)) f.SetValue(obj, Remap(f.GetValue(v), map, true, depth + 1));
			return obj;
		}
	}
}
