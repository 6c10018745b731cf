// Stands in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer and Material. Nothing is drawn: they keep the
// state the scripts set and work out their world bounds from the transform.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		internal Renderer owner;

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
		}

		internal Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		private Material _material;
		public bool enabled = true;
		public Material sharedMaterial;
		public int sortingOrder;

		/// <summary>
		/// Like Unity, the renderer's own copy of its shared material, made on first use; a clone copies the
		/// original's material on first use rather than sharing it.
		/// </summary>
		public Material material
		{
			get
			{
				if (_material == null || _material.owner != this)
				{
					Material source = _material ?? sharedMaterial;
					_material = source != null ? new Material(source) : new Material("Default-Material (Instance)");
					_material.owner = this;
				}
				return _material;
			}
			set { _material = value; sharedMaterial = value; }
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public bool flipX, flipY;

		public Sprite sprite;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = sprite.bounds;
				Vector3 s = transform.lossyScale, c = local.center;
				if (flipX) c.x = -c.x;
				if (flipY) c.y = -c.y;
				Vector3 size = Vector3.Scale(local.size, s);
				return new Bounds(transform.position + Vector3.Scale(c, s), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
			}
		}
	}
}
