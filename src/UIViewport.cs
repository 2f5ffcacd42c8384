using UnityEngine;

/// <summary>
/// This script, when applied to a camera, will restrict it's viewport to the specified Transforms.
/// Bottom right of the camera will be the bottom right corner of the bottomRight object, and the top left
/// corner of the camera's viewport rectangle will be the top left corner of the topLeft transform.
/// If any of the objects are specified to be null, the camera's viewport will not be set.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1.0f;

    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Normalized viewport rect with its origin at topLeft's x and bottomRight's y. On a
            // 1000x500 screen, tl (100,400) and br (600,100) give x 0.1, y 0.2, width 0.5, height
            // 0.6.
            Rect r = new Rect(
                tl.x / Screen.width, br.y / Screen.height,
                (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
            // Orthographic size follows the rect height: fullSize 1 and height 0.6 give 0.6.
            float newHeight = fullSize * r.height;
            if (r != mCam.rect)
            {
                mCam.rect = r;
            }
            if (mCam.orthographicSize != newHeight)
            {
                mCam.orthographicSize = newHeight;
            }
        }
    }
}
