using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one program-wide runtime: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each test starts as a new run of the program would: a fresh engine, the project's singletons gone, and an
	/// empty persistentDataPath (Data).
	/// </summary>
	public abstract class PlayerTest : IDisposable
	{
		protected readonly string Data;

		protected PlayerTest()
		{
			foreach (Type t in typeof(ValnoNor.Base.SB_Base).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.FieldType == t && !f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			ValnoNor.SB_Globals.CONFIG_XML = new ValnoNor.Data.SB_XML_Parser();
			ValnoNor.Base.SB_BaseScene.SCENE_CONFIG_OBJECT = null;
			Data = Player.Reset();
		}

		public void Dispose()
		{
			EngineHost.Reset();
			try { Directory.Delete(Data, true); } catch (IOException) { }
		}

		/// <summary>Runs the player's commands, as lines on its stdin.</summary>
		protected void Run(params string[] commands)
		{
			foreach (string c in commands) Player.Run(c);
		}

		protected static bool Logged(string text)
		{
			return EngineHost.Log.Any(l => l.Contains(text));
		}

		protected static int Count(string text)
		{
			return EngineHost.Log.Count(l => l.Contains(text));
		}

		protected static GameObject Find(string path)
		{
			return GameObject.Find(path);
		}

		protected static string TextAt(string path)
		{
			return Find(path).GetComponent<UnityEngine.UI.Text>().text;
		}
	}
}
