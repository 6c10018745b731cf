// The builder helpers of the player's layouts. A layout is a class in namespace Example.Layouts (a file in
// example/Layouts/) with a `public static void Register()`, which the player calls once at start; it registers
// the builders of its scenes (by scene name) and prefabs (by Resources.Load path). A builder makes the objects
// the scripts look up; they wake (Awake, OnEnable) after it returns. Scene builds the main camera before the
// scene's own builder runs. For example:
//   Layout.Scene("Splash", () => {
//       GameObject scene = Layout.Go("Splash", null, typeof(SplashScene));
//       scene.Child("ui_next_btn", typeof(SpriteRenderer), typeof(SB_Button)).At(0, -200).Box(120, 60);
//   });
//   Layout.Prefab("Popups/PausePopup", () => Layout.Go("PausePopup", null, typeof(MelmeVioGamePausedPopup)));
using System;
using UnityEngine;

namespace Example
{
	public static class Layout
	{
		/// <summary>Registers the scene's builder; the scene's camera is built first.</summary>
		public static void Scene(string name, Action build) { EngineHost.Scenes[name] = () => { MainCamera(); build(); }; }

		/// <summary>build returns the template tree Resources.Load(path) gives (Instantiate clones it).</summary>
		public static void Prefab(string path, Func<GameObject> build) { EngineHost.Prefabs[path] = build; }

		/// <summary>A new object under parent (null: a scene root) with the given components, added in order.</summary>
		public static GameObject Go(string name, Transform parent = null, params Type[] components)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		public static GameObject Child(this GameObject parent, string name, params Type[] components) { return Go(name, parent.transform, components); }

		/// <summary>
		/// The scenes' camera, which Camera.main finds: tagged MainCamera, at z -10, with a tk2dCamera, a BlurEffect
		/// and the SB_GameCamera that zooms and blurs them.
		/// </summary>
		static void MainCamera()
		{
			Go("Main Camera", null, typeof(Camera), typeof(tk2dCamera), typeof(BlurEffect), typeof(ValnoNor.Cam.SB_GameCamera)).At(0f, 0f, -10f).Tagged("MainCamera");
		}

		/// <summary>An SB_Button (with the SpriteRenderer it draws on) and a collider of that size, at x, y.</summary>
		public static GameObject Button(this GameObject parent, string name, float x = 0f, float y = 0f, float width = 80f, float height = 80f)
		{
			return parent.Child(name, typeof(SpriteRenderer), typeof(ValnoNor.Controls.SB_Button)).At(x, y).Box(width, height);
		}

		/// <summary>A child with a UnityEngine.UI.Text, for labels the scripts fill.</summary>
		public static GameObject Label(this GameObject parent, string name)
		{
			return parent.Child(name, typeof(UnityEngine.UI.Text));
		}

		/// <summary>
		/// A popup's root (at z -8, before the scene and the ui overlay) with its script, and the panel it returns:
		/// a SpriteRenderer holding the texts text/title and text/body.
		/// </summary>
		public static GameObject Popup(string name, Type script)
		{
			GameObject panel = Go(name, null, script).At(0f, 0f, -8f).Child("panel", typeof(SpriteRenderer));
			GameObject text = panel.Child("text");
			text.Label("title").At(0f, 280f);
			text.Label("body").At(0f, 230f);
			return panel;
		}

		public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
		{
			T c = go.AddComponent<T>();
			if (init != null) init(c);
			return c;
		}

		public static GameObject At(this GameObject go, float x, float y, float z = 0f)
		{
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static GameObject Scaled(this GameObject go, float x, float y)
		{
			go.transform.localScale = new Vector3(x, y, 1f);
			return go;
		}

		/// <summary>A BoxCollider2D of that size (local units), which mouse presses and OverlapPoint hit.</summary>
		public static GameObject Box(this GameObject go, float width, float height)
		{
			go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
			return go;
		}

		public static GameObject Tagged(this GameObject go, string tag)
		{
			go.tag = tag;
			return go;
		}

		public static GameObject Inactive(this GameObject go)
		{
			go.SetActive(false);
			return go;
		}
	}
}
