// The player: does for this project what the Unity player does. It sets up the device (Screen, Application's
// platform (Android), folders and network state), loads the first scene (the command line's, default MainApp), then
// reads commands from stdin, one a line, running frames after each, until EOF or "quit". Every Debug line goes to
// stdout.
//
//   dotnet run --project example -- [SCENE]
//
// Settings (environment variables):
//   PLAYER_DATA       Application.persistentDataPath (default: ~/.valnonor-player)
//   PLAYER_SCREEN     the screen, WIDTHxHEIGHT (default: 1024x768)
//   PLAYER_NETWORK    Application.internetReachability: none, carrier or wifi (default: wifi)
//   PLAYER_SHOP_PATH  the shop server's folder or url, read by SB_Globals.SHOP_ASSETS_PATH (default: stubs/shop)
// Application.dataPath is the repo's src/ folder, found above the program's folder or the current directory.
//
// Commands (screen points are pixels from the bottom-left corner; a frame is 1/30 s):
//   load SCENE            load a scene, then 1 frame
//   frames N              run N frames
//   press PATH            Unity's raycast press on the active object at PATH (as GameObject.Find): OnMouseDown,
//                         then OnMouseUp, if it has an enabled Collider2D and is not on layer 2; then 1 frame
//   down X Y | up X Y | move X Y
//                         the mouse at X Y with its button pressed, released or as it was; then 1 frame (scripts
//                         polling Input see it, and the collider under the point gets OnMouseDown/Up/Drag/Enter/Exit)
//   touch X Y [X Y ...]   the fingers down at those points (finger 0 also drives the mouse); "touch" alone lifts
//                         them all; then 1 frame
//   key NAME              the KeyCode NAME pressed (1 frame) and released (1 frame); Escape is Android's back
//   web MESSAGE           a message from the web page ("scheme://path?a=b") to the shown UniWebView; then 1 frame
//   focus on|off          OnApplicationFocus to every script; then 1 frame
//   pause on|off          OnApplicationPause to every script; then 1 frame
//   quit                  end, as EOF does: OnApplicationQuit, then every object is destroyed
// Blank lines and lines starting with # are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Example
{
	public static class Player
	{
		private static bool _registered;

		public static void Main(string[] args)
		{
			string data = Environment.GetEnvironmentVariable("PLAYER_DATA");
			Configure(string.IsNullOrEmpty(data) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".valnonor-player") : data);
			if (Start(args.Length > 0 ? args[0] : "MainApp"))
			{
				string line;
				while ((line = Console.ReadLine()) != null && Run(line)) { }
			}
			EngineHost.Quit();
		}

		/// <summary>
		/// For tests: forgets everything (EngineHost.Reset), applies the settings and points persistentDataPath at a
		/// new empty temporary folder, which it returns.
		/// </summary>
		public static string Reset()
		{
			EngineHost.Reset();
			string folder = Path.Combine(Path.GetTempPath(), "valnonor-player-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Configure(folder);
			return folder;
		}

		/// <summary>Registers the layouts (once), loads the scene and runs its first frame; the app then has focus.</summary>
		public static bool Start(string scene = "MainApp")
		{
			Register();
			if (!EngineHost.LoadScene(scene)) return false;
			EngineHost.Frame();
			EngineHost.SendToAll("OnApplicationFocus", true);
			return true;
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) EngineHost.Frame();
		}

		/// <summary>Runs one command (see the list above); false once the app is to end.</summary>
		public static bool Run(string command)
		{
			string[] w = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return true;
			string rest = command.Trim().Substring(w[0].Length).Trim();
			int frames = 1;
			try
			{
				switch (w[0])
				{
					case "quit":
						return false;
					case "load":
						EngineHost.LoadScene(rest);
						break;
					case "frames":
						frames = int.Parse(w[1]);
						break;
					case "press":
						EngineHost.Press(rest);
						break;
					case "down":
					case "up":
					case "move":
						EngineHost.SetMouse(Number(w[1]), Number(w[2]), w[0] == "move" ? (bool?)null : w[0] == "down");
						break;
					case "touch":
						List<Vector2> points = new List<Vector2>();
						for (int i = 1; i + 1 < w.Length; i += 2) points.Add(new Vector2(Number(w[i]), Number(w[i + 1])));
						EngineHost.SetTouches(points.ToArray());
						break;
					case "key":
						KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
						EngineHost.SetKey(key, true);
						EngineHost.Frame();
						EngineHost.SetKey(key, false);
						break;
					case "web":
						UniWebView[] views = UnityEngine.Object.FindObjectsOfType<UniWebView>();
						UniWebView view = Array.Find(views, v => v.Shown) ?? (views.Length > 0 ? views[0] : null);
						if (view != null) view.ReceiveMessage(rest);
						else EngineHost.Print("Player: no web view to take '" + rest + "'");
						break;
					case "focus":
					case "pause":
						EngineHost.SendToAll(w[0] == "focus" ? "OnApplicationFocus" : "OnApplicationPause", w[1] == "on");
						break;
					default:
						EngineHost.Print("Player: unknown command '" + command.Trim() + "'");
						return true;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				EngineHost.Print("Player: bad command '" + command.Trim() + "': " + e.Message);
				return true;
			}
			Frames(frames);
			return true;
		}

		private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		private static void Configure(string persistentDataPath)
		{
			string screen = Environment.GetEnvironmentVariable("PLAYER_SCREEN");
			string[] parts = (string.IsNullOrEmpty(screen) ? "1024x768" : screen).Split('x');
			Screen.width = int.Parse(parts[0]);
			Screen.height = int.Parse(parts[1]);
			switch (Environment.GetEnvironmentVariable("PLAYER_NETWORK"))
			{
				case "none": Application.internetReachability = NetworkReachability.NotReachable; break;
				case "carrier": Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork; break;
				default: Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			}
			Application.platform = RuntimePlatform.Android;
			Application.dataPath = FindSrc().Replace('\\', '/');
			Application.persistentDataPath = Path.GetFullPath(persistentDataPath).Replace('\\', '/');
			Directory.CreateDirectory(Application.persistentDataPath);
		}

		private static string FindSrc()
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "src", "ValnoNor.csproj"))) return Path.Combine(d.FullName, "src");
			return Path.GetFullPath("src");
		}

		// Every class in namespace Example.Layouts with a public static Register() registers its builders.
		private static void Register()
		{
			if (_registered) return;
			_registered = true;
			List<Type> layouts = new List<Type>(typeof(Player).Assembly.GetTypes()).FindAll(t => t.Namespace == "Example.Layouts");
			layouts.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));
			foreach (Type t in layouts)
			{
				MethodInfo register = t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
				if (register != null) register.Invoke(null, null);
			}
		}
	}
}
