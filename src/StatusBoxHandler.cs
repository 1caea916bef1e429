using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the status image down to about 40% alpha; FlashStatus snaps it back to fully opaque.
/// </summary>
public class StatusBoxHandler : MonoBehaviour
{
    Image img;
    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        Color color = img.color;
        // The fade stops once alpha reaches 0.4, so the box never fully disappears.
        if (color.a > 0.4)
        {
            color.a -= Time.deltaTime * 0.3f;
        }
        img.color = color;
    }

    public void FlashStatus()
    {
        Color color = img.color;
        color.a = 1;
        img.color = color;
    }
}
