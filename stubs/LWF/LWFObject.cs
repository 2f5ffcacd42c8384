// Stand-in for the LWF player (LWFObject, LWFPlayer): reads a movie's size from placeholder data ("width height" as text) and scales to fit; draws nothing.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public class LWFData
{
	public float width;
	public float height;
}

public class LWFObject : MonoBehaviour
{
	static Func<string, byte[]> dataLoader;

	public LWFData lwf;

	// The placeholder data names no textures, so the texture loader is never asked.
	public static void SetLoader(Func<string, byte[]> lwfDataLoader, Func<string, Texture2D> textureLoader)
	{
		dataLoader = lwfDataLoader;
	}

	public bool Load(string path, string texturePrefix = "", string fontPrefix = "", float zOffset = 0, float zRate = 1, int renderQueueOffset = 0, Camera renderCamera = null)
	{
		byte[] data;
		if (dataLoader != null)
			data = dataLoader(path);
		else
		{
			TextAsset asset = Resources.Load(path) as TextAsset;
			data = asset == null ? null : asset.bytes;
		}
		string[] size = data == null ? new string[0] : Encoding.UTF8.GetString(data).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		float width, height;
		if (size.Length != 2 || !float.TryParse(size[0], NumberStyles.Float, CultureInfo.InvariantCulture, out width)
			|| !float.TryParse(size[1], NumberStyles.Float, CultureInfo.InvariantCulture, out height) || width <= 0 || height <= 0)
		{
			Debug.LogError("LWF: cannot load " + path);
			return false;
		}
		lwf = new LWFData { width = width, height = height };
		return true;
	}

	public void FitForHeight(int height)
	{
		if (lwf == null) return;
		float scale = height / lwf.height;
		transform.localScale = new Vector3(scale, scale, 1);
	}
}

public class LWFPlayer : LWFObject
{
}
