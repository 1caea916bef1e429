/*
 * Draws a line by stretching and rotating this object's RectTransform from start to end, with a
 * RawImage as its texture. On each render it also shifts the RawImage's uvRect, so the texture
 * seems to flow along the line. The uvRect width is tied to the line's length and to the x value
 * of currScale on mapObj's Map_Navigator, which keeps the repeat rate matched to the map's zoom.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineRenderer2D : MonoBehaviour
{
    public Vector2 start;
    public Vector2 end;
    public int width;
    public GameObject mapObj;

    private float offsetX;

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnRenderObject()
    {
        // A zero-length line is collapsed to zero scale; only a later DrawLine with distinct
        // points sets a real scale again.
        if (start == end)
        {
            gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        }
        Rect uvRect = GetComponent<RawImage>().uvRect;
        uvRect.x = offsetX;
        // Worked example: a 120-unit line at currScale.x 1 gives a uv width of 2, so the texture
        // tiles twice; at zoom 2 it tiles once.
        uvRect.width = (end - start).magnitude/60 / mapObj.GetComponent<Map_Navigator>().currScale.x;
        // The offset drops by the elapsed seconds on every render, so the texture moves one tile
        // width per second.
        offsetX -= Time.deltaTime;
        GetComponent<RawImage>().uvRect = uvRect;
    }

    public void doDrawLine()
    {
        if (start == end)
        {
            gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        }
        DrawLine(start, end, width);
    }

    public void DrawLine(Vector2 start, Vector2 end, int width)
    {
        // Equal points would give a zero direction, so the method returns before any scaling or
        // rotation.
        if (start == end)
        {
            return;
        }
        Vector2 direction = end - start;

        RectTransform line = GetComponent<RectTransform>();
        // Length is divided by mapObj's world x scale, so the stretched width matches the world
        // distance under the map's scaling; y scale is the given width.
        line.localScale = new Vector3(Mathf.Abs(direction.magnitude) / mapObj.transform.lossyScale.x, width, 1f);
        line.position = start;

        // Atan gives only -90 to 90 degrees, so lines pointing left (negative x) get 180 added to
        // face the right way.
        var angle = Mathf.Rad2Deg * Mathf.Atan(direction.y / direction.x);
        if (direction.x < 0)
        {
            angle += 180;
        }
        transform.rotation = Quaternion.Euler(0, 0, angle);

        Rect uvRect = GetComponent<RawImage>().uvRect;
        uvRect.width = (end - start).magnitude/60 / mapObj.GetComponent<Map_Navigator>().currScale.x;
        GetComponent<RawImage>().uvRect = uvRect;
    }
}
