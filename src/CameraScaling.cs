using UnityEngine;

/// <summary>
/// Runs in the editor too, so the scene view previews the sizing without entering play mode.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraScaling : MonoBehaviour
{
    public float sceneWidth = 10;           // Desired width

    Camera _camera;

    // Start is called before the first frame update
    void Start()
    {
        _camera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the visible width fixed at sceneWidth. Example: width 10 on 1920x1080 gives
        // 10/1920*1080*0.5 = 2.8125 orthographic size.
        float unitsPerPixel = sceneWidth / Screen.width;

        float desiredHalfHeight = 0.5f * unitsPerPixel * Screen.height;

        GetComponent<Camera>().orthographicSize = desiredHalfHeight;
    }
}
