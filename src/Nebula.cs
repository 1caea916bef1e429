using UnityEngine;

public class Nebula : MonoBehaviour
{
    public Vector2 axis = new Vector2(0, 1);
    /// <summary>
    /// Offset units per second along axis; texture offsets repeat every 1 unit.
    /// </summary>
    public float multiplier = 128.0f;
    public float offset = 0.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        offset += multiplier * Time.deltaTime;
        // Writes to sharedMaterial, so every renderer using this material scrolls, and each Nebula
        // instance adds its own offset.
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset * axis);
    }
}
