// Stand-in for Unity's engine (UnityEngine): renderers and art assets that only hold data.
namespace UnityEngine
{
	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
		// shader values draw nothing here, so none is kept
		public void SetFloat(string name, float value) { }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; }
		public string text { get; }
		public TextAsset(byte[] bytes)
		{
			this.bytes = bytes;
			using (var r = new System.IO.StreamReader(new System.IO.MemoryStream(bytes))) text = r.ReadToEnd(); // UTF-8, BOM dropped
		}
	}

	public class Renderer : Component
	{
		Material mat;
		// this renderer's own material, made on first use
		public Material material => mat ?? (mat = new Material());
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public enum TextAnchor { LowerCenter }
}
