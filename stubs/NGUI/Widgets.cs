// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UI2DSprite, UIPanel, UIProgressBar, UISlider): components holding their data;
// UICamera sends a tap's press and click to the object under it.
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

	// A tap sends NGUI's press, release and click to the object whose collider is under it, nearest first.
	// The stand-in has only 2D colliders, so only a UI_2D camera finds one.
	void Update()
	{
		if (eventType != EventType.UI_2D || !Input.GetMouseButtonUp(0)) return;
		Vector3 p = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(p.x, p.y), Vector2.zero);
		if (!hit) return;
		GameObject go = hit.collider.gameObject;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
	}
}
