using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pulsing scan marker: fades in, scales between min and max, and fades out then destroys itself
/// after startDestroy.
/// </summary>
public class ScanFX : MonoBehaviour
{
    public float minScale = 1;
    public float maxScale = 3;
    public float timeMult = 1;

    float timer = 0;
    bool toDestroy = false;

    Image img;
    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
        Color color = img.color;
        color.a = 0;
        img.color = color;
    }

    // Update is called once per frame
    void Update()
    {
        if (!toDestroy)
        {
            Color color = img.color;
            // Alpha rises one unit per second up to 1, so the fade-out starts from full.
            color.a = Mathf.Min(1, color.a + Time.deltaTime);
            img.color = color;
        }
        else
        {
            Color color = img.color;
            color.a -= Time.deltaTime;
            if(color.a <= 0)
            {
                Destroy(gameObject);
            }
            img.color = color;
        }
        timer += Time.deltaTime * timeMult;
        // Abs of sine gives a pulse period of pi/timeMult seconds, about 3.14 s at timeMult 1.
        transform.localScale = Vector3.one * Mathf.Lerp(minScale, maxScale, Mathf.Abs(Mathf.Sin(timer)));
    }

    public void startDestroy()
    {
        toDestroy = true;
    }
}
