using UnityEngine;

/// <summary>
/// Offsets the background from its starting position by up to parallaxMax on each axis, following
/// the mouse across the screen.
/// </summary>
public class BackgroundGridHandler : MonoBehaviour
{
    public Vector2 parallaxMax;
    Vector2 originalPos;

    // Start is called before the first frame update
    void Start()
    {
        // Captured once, so moving this object from elsewhere after Start is overwritten every
        // frame.
        originalPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 mousePos = Input.mousePosition;

        // Normalizes the mouse to 0..1, so the left edge gives -parallaxMax.x and the right edge
        // +parallaxMax.x; Lerp clamps positions outside the window.
        mousePos.x /= Screen.width;
        mousePos.y /= Screen.height;

        Vector3 posMod = originalPos;
        posMod.x += Mathf.Lerp(-parallaxMax.x, parallaxMax.x, mousePos.x);
        posMod.y += Mathf.Lerp(-parallaxMax.y, parallaxMax.y, mousePos.y);

        transform.position = posMod;
    }
}
