using UnityEngine;

public class ParticleFXCameraHandler : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // Calculate particle position with respect to the map position.
    public Vector3 MapPosToParticlePos(Vector2 mapPos) {
        // Normalises the map position to 0..1 of the map size and scales it to the camera's pixel
        // size. With dimensions (100,50) and an 800x400 camera, (50,25) maps to pixel (400,200).
        Vector2 screenPos = mapPos;

        screenPos.x = screenPos.x / MapData.dimensions.x;
        screenPos.y = screenPos.y / MapData.dimensions.y;

        Camera camera = this.GetComponent<Camera>();

        screenPos.x = screenPos.x * camera.pixelWidth;
        screenPos.y = screenPos.y * camera.pixelHeight;

        // Return the world point.
        return camera.ScreenToWorldPoint((Vector3)screenPos);
    }
}
