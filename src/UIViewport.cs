/*
 * Each frame, projects two world markers through a source camera and fits this camera's screen
 * rectangle and orthographic size to the area between them, so the view stays inside the marked
 * region.
 */
using UnityEngine;

/// <summary>
/// Viewport camera ensures to keep its view limits inside the source camera's limits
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

    private Camera mCam;

    void Start ()
    {
        mCam = GetComponent<Camera>();

        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            var p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            var p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // The rectangle is normalised to screen size and anchored at the bottom-right marker's
            // y; e.g. on 1000x500 with markers at (100,400) and (300,100) it becomes (0.1, 0.2,
            // 0.2, 0.6).
            Rect rect = new Rect(p0.x / Screen.width, p1.y / Screen.height,
                                (p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);

            // Scaling by the height fraction keeps world units at the same on-screen size as a
            // full-screen view of size fullSize.
            float size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
