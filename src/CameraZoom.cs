/*
 * Pans the camera with one finger and zooms it with a two-finger pinch, only while
 * GameSettings.inBattle is true. Both gestures clamp the position to a box that shrinks as the
 * camera zooms out, so at MAXSCALE the camera is held at the origin.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class CameraZoom : MonoBehaviour 
{
	public Camera selectedCamera;
	public float speedZoom = 0.03f;
	public float speedMove = 1;
	public float MINSCALE = 2f;
	public float MAXSCALE = 8f;
	private float touchDelta;
	private Vector2 prevDist = new Vector2(0,0);
	private Vector2 curDist = new Vector2(0,0);

	private Transform transformCam;

	void Start()
	{
		selectedCamera = GetComponent<Camera>();
		transformCam = selectedCamera.transform;
	}

	void Update () 
	{
		if(!GameSettings.inBattle) return;

		if (Input.touchCount == 1) 
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				float scaleDiff = (MAXSCALE - MINSCALE);
				float scaleCam = selectedCamera.orthographicSize - MINSCALE;
				float n = 1.0f/(scaleDiff);
				// normalizeValue is 1 at MINSCALE and 0 at MAXSCALE. With limits of 2 and 8 and a
				// size of 5 it is 0.5, which makes limitDir (3 × aspect, 3).
				float normalizeValue = 1.0f - scaleCam * n;

				float aspect = selectedCamera.aspect;

				Vector2 limitDir = new Vector2(scaleDiff * aspect, scaleDiff) * normalizeValue;

				Vector3 direction = Vector3.zero;
				// A drag across the full screen width moves 8 × aspect world units when fully
				// zoomed in, plus up to MAXSCALE more as the camera zooms out. Subtracting the
				// result makes the view follow the finger.
				direction.x = (Input.GetTouch(0).deltaPosition.x / Screen.width) * (8f * aspect + (MAXSCALE*(1.0f-normalizeValue)));
				direction.y = (Input.GetTouch(0).deltaPosition.y / Screen.height) * (8f + (MAXSCALE*(1.0f-normalizeValue)));
				
				Vector3 newPostion = transformCam.position;
				newPostion -= direction;
				
				

				newPostion.x = Mathf.Clamp(newPostion.x, -limitDir.x, limitDir.x);
				newPostion.y = Mathf.Clamp(newPostion.y, -limitDir.y, limitDir.y);
				
				transformCam.position = newPostion;
			}
		}

		if (Input.touchCount == 2) 
		{

			if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				curDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
				// Each touch's previous position is its position minus deltaPosition, which gives
				// the finger spread one frame earlier.
				prevDist = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
				touchDelta = curDist.magnitude - prevDist.magnitude;

				// Spreading fingers (positive delta) shrinks orthographic size, zooming in; speedZoom
				// is in world units per pixel, so the zoom follows the fingers at any frame rate.
				selectedCamera.orthographicSize = Mathf.Clamp(selectedCamera.orthographicSize - touchDelta * speedZoom, MINSCALE, MAXSCALE);

				// Clamps again after zooming so the camera stays inside the box for the new size.
				Vector3 position = transformCam.position;

				float scaleDiff = (MAXSCALE - MINSCALE);
				float scaleCam = selectedCamera.orthographicSize - MINSCALE;
				float n = 1.0f/(scaleDiff);
				float normalizeValue = 1.0f - scaleCam * n;
				
				float aspect = (float)Screen.width/(float)Screen.height;

				Vector2 limitDir = new Vector2(scaleDiff * aspect, scaleDiff) * normalizeValue;

				position.x = Mathf.Clamp(position.x, -limitDir.x, limitDir.x);
				position.y = Mathf.Clamp(position.y, -limitDir.y, limitDir.y);

				transformCam.position = position;
			}
		}
	}
}
