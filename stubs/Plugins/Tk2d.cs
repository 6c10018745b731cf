// Stands in for 2D Toolkit (tk2d): its platform switch, camera, camera anchor, sprites and sprite
// animator. No sprite collection or animation assets exist: SetSprite gives a sprite a definition that
// holds only the name, and a sprite's untrimmed bounds have no size.
using System;
using UnityEngine;

public static class tk2dSystem
{
	/// <summary>The asset platform in use ("1x", "2x" or "4x"); the player may change it.</summary>
	public static string CurrentPlatform { get; set; } = "2x";
}

public class tk2dCamera : MonoBehaviour
{
	private static tk2dCamera _instance;

	public float ZoomFactor = 1f;

	public static tk2dCamera Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<tk2dCamera>();
			return _instance;
		}
	}

	/// <summary>The visible area in 2D Toolkit units: the screen's pixels over the zoom, centred on 0.</summary>
	public Rect ScreenExtents
	{
		get
		{
			float w = Screen.width / ZoomFactor, h = Screen.height / ZoomFactor;
			return new Rect(-w / 2f, -h / 2f, w, h);
		}
	}

	void Awake()
	{
		if (_instance == null)
			_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}
}

/// <summary>Keeps its object at a point of the camera's extents plus an offset in screen pixels.</summary>
public class tk2dCameraAnchor : MonoBehaviour
{
	public tk2dBaseSprite.Anchor AnchorPoint = tk2dBaseSprite.Anchor.UpperLeft;
	public Vector2 AnchorOffsetPixels = Vector2.zero;

	void Update()
	{
		tk2dCamera cam = tk2dCamera.Instance;
		if (cam == null)
			return;
		Rect r = cam.ScreenExtents;
		int a = (int)AnchorPoint;
		Vector3 p = cam.transform.position;
		p.x += r.xMin + r.width * (a % 3) / 2f + AnchorOffsetPixels.x / cam.ZoomFactor;
		p.y += r.yMin + r.height * (a / 3) / 2f + AnchorOffsetPixels.y / cam.ZoomFactor;
		p.z = transform.position.z;
		transform.position = p;
	}
}

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	public Color color = Color.white;

	/// <summary>The definition SetSprite last gave (null before the first).</summary>
	public tk2dSpriteDefinition CurrentSprite { get; private set; }

	public bool SetSprite(string spriteName)
	{
		CurrentSprite = new tk2dSpriteDefinition { name = spriteName };
		return true;
	}

	/// <summary>Local bounds of the whole sprite, centred on the object: no size, as there is no image.</summary>
	public Bounds GetUntrimmedBounds()
	{
		return new Bounds(Vector3.zero, Vector3.zero);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

/// <summary>With no clip assets, a clip played completes on the animator's next update.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool Playing { get; private set; }

	public void Play(string name)
	{
		CurrentClip = new tk2dSpriteAnimationClip { name = name };
		Playing = true;
	}

	void Update()
	{
		if (!Playing)
			return;
		Playing = false;
		if (AnimationCompleted != null)
			AnimationCompleted(this, CurrentClip);
	}
}
