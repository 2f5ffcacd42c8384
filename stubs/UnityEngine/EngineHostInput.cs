// Stand-in for Unity's engine (UnityEngine): the host's way in for player input and the network state.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static void Back() { Input.back = true; }

		public static void Tap(Vector3 world)
		{
			Camera cam = Camera.main;
			Input.mousePosition = cam != null ? cam.WorldToScreenPoint(world) : world;
			Input.mouseUp = true;
		}

		// As Unity simulates the mouse with touches, the first finger's lift is the button's release.
		public static void Touches(params Touch[] touches)
		{
			Input.touches = touches ?? new Touch[0];
			if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
			{
				Input.mousePosition = Input.touches[0].position;
				Input.mouseUp = true;
			}
		}

		public static void SetOnline(bool online)
		{
			Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		}
	}
}
