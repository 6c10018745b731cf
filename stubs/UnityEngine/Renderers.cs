// Stands in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer and Material. Nothing is drawn: they keep the
// state the scripts set.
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
		public int sortingOrder;

		/// <summary>
		/// Like Unity, the renderer's own material instance, made on first use; a clone copies the original's
		/// material on first use rather than sharing it.
		/// </summary>
		public Material material
		{
			get
			{
				if (_material == null || _material.owner != this)
				{
					_material = _material != null ? new Material(_material) : new Material("Default-Material (Instance)");
					_material.owner = this;
				}
				return _material;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}
}
