// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UI2DSprite, UIPanel, UIProgressBar, UISlider, UICamera): components holding their data.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int width = 100;
	public int height = 100;
	Material mMaterial;

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public Material material
	{
		get
		{
			if (mMaterial == null) mMaterial = new Material();
			return mMaterial;
		}
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UIPanel : MonoBehaviour
{
}

public class UIProgressBar : MonoBehaviour
{
	float mValue;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UICamera : MonoBehaviour
{
	public enum EventType { UI_3D, UI_2D }

	public EventType eventType;
}
