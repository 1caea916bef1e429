/*
 * Fades a UI Image in from transparent up to full opacity while slowly spinning it about z. After
 * startDestroy it fades out over about one second and destroys its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class InspectFX : MonoBehaviour
{
    private float timer = 0.0f;

    private bool toDestroy = false;

    private Image img;
    
    public float timeMult = 1.0f;

    void Start()
    {
        img = GetComponent<Image>();

        Color newColor = img.color;
        newColor.a = 0;
        img.color = newColor;
    }
    
    void Update()
    {
        if (toDestroy == false)
        {
            Color newColor = img.color;
            // Alpha stops at 1 while fading in, so fading out starts from full.
            newColor.a = Mathf.Min(1, newColor.a + Time.deltaTime);
            img.color = newColor;
        }
        else
        {
            Color newColor = img.color;
            newColor.a -= Time.deltaTime;
            if (newColor.a <= 0)
            {
                Destroy(gameObject);
            }
            img.color = newColor;
        }

        // update timer
        timer += Time.deltaTime * timeMult;

        Vector3 euler = transform.localEulerAngles;

        // Euler angles are in degrees, so at timeMult 1 the image turns one degree per second.
        euler.z += Time.deltaTime * timeMult;

        transform.localEulerAngles = euler;

        
    }
    
    public void startDestroy()
    {
        // Only flips the flag; Update then lowers alpha from wherever the fade-in left it.
        toDestroy = true;
    }
}
