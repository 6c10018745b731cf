// Stands in for UnityEngine's script attributes (SerializeField, RequireComponent, ...) and the immediate-mode GUI
// types (GUI, GUIContent, GUISkin, GUIStyle, GUIStyleState) the scripts touch. No GUI is drawn.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	/// <summary>The component types AddComponent also adds to the object (Unity's field names).</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class GUIContent
	{
		public static readonly GUIContent none = new GUIContent();
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle();
	}

	/// <summary>Immediate-mode drawing has no renderer here: a call only checks its arguments, as Unity does.</summary>
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static void Box(Rect position, GUIContent content)
		{
			if (content == null) throw new ArgumentNullException("content");
		}
	}
}
