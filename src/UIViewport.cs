using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it wrap around the specified target region, be it a 2D or a 3D object.
/// Think of it as "Scope View" script, since it essentially does the same thing -- uses a portion of the screen to
/// show a magnified image of whatever it is that's in front of the camera.
/// You will want to keep the target region as close to the camera as possible (to keep it from clipping), and have
/// the camera's FOV be set to something really small, like 3 degrees, to prevent perspective distortion.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = GetComponent<Camera>();

        // Use the main camera as the source viewport by default
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Only topLeft's active state decides whether this camera draws.
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // Screen points start at the bottom-left, so y comes from the bottom-right corner
                // and height is tl.y - br.y. Dividing by screen size gives viewport units: tl
                // (100,500) and br (300,200) on a 1000x1000 screen give rect (0.1, 0.2, 0.2, 0.3).
                Rect rect = new Rect(tl.x / Screen.width,
                                     br.y / Screen.height,
                                     (br.x - tl.x) / Screen.width,
                                     (tl.y - br.y) / Screen.height);

                // Orthographic size follows the rect height, so a region half the screen tall uses
                // half of fullSize.
                float size = fullSize * rect.height;

                if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                mCam.enabled = true;
            }
            else mCam.enabled = false;
        }
    }
}
