// Stands in for UnityEngine's script attributes (SerializeField, RequireComponent, ...) and the immediate-mode GUI
// types (GUI, GUIContent, GUISkin, GUIStyle, GUIStyleState) the scripts touch. No GUI is drawn.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>The component types AddComponent also adds to the object (Unity's field names).</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	public class GUIContent
	{
		public static readonly GUIContent none = new GUIContent("");
		public string text;
		public Texture image;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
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
