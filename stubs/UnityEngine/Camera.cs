// Stand-in for Unity's engine (UnityEngine): an orthographic camera looking along +z, unrotated.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		// first enabled camera on an active object tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		// of the camera's pixel viewport, as in Unity
		public float aspect => rect.width * Screen.width / (rect.height * Screen.height);

		// screen z = distance in front of the camera
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float vx = (p.x - rect.x * Screen.width) / (rect.width * Screen.width);
			float vy = (p.y - rect.y * Screen.height) / (rect.height * Screen.height);
			return new Vector3(c.x + (2 * vx - 1) * orthographicSize * aspect, c.y + (2 * vy - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float vx = ((p.x - c.x) / (orthographicSize * aspect) + 1) / 2;
			float vy = ((p.y - c.y) / orthographicSize + 1) / 2;
			return new Vector3((rect.x + vx * rect.width) * Screen.width, (rect.y + vy * rect.height) * Screen.height, p.z - c.z);
		}
	}
}
