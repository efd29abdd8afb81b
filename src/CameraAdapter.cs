/*
 * Widens an orthographic camera on narrow screens so that at least 10.8 world units fit across.
 * OffsetY records how much the half-height grew.
 */
using UnityEngine;

public class CameraAdapter : MonoBehaviour
{
    const float BaseWidth = 10.8f;
    const float BaseHeight = 19.2f;
    [HideInInspector]
    public float OffsetY = 0f;

    void Awake()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        float screenRatio = screenWidth / screenHeight;
        // Visible width is size × 2 × aspect. At 1080×2400 with size 9.6 that gives 8.64, so the
        // size becomes 5.4 / 0.45 = 12 and OffsetY becomes 2.4.
        if (MapCamera.orthographicSize * 2 * screenRatio < BaseWidth)
        {
            float orthographicSize = MapCamera.orthographicSize;
            float oldSize = orthographicSize;
            orthographicSize = ((BaseWidth / 2) / screenRatio);
            MapCamera.orthographicSize = orthographicSize;
            OffsetY = orthographicSize - oldSize;

        }
    }

    public Camera MapCamera;
}
