/*
 * Fades a UI Text in from transparent and, about once per second at timeMult 1, appends a dot to
 * it. Calling startDestroy switches Update to fading out, and the object destroys itself when
 * alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class HibernateFX : MonoBehaviour
{
    private float timer = 0.0f;

    private bool toDestroy = false;

    private Text txt;

    public float timeMult = 1.0f;

    void Start()
    {
        txt = GetComponent<Text>();

        Color newColor = txt.color;
        newColor.a = 0;
        txt.color = newColor;
    }
    
    void Update()
    {
        if (toDestroy == false)
        {
            Color newColor = txt.color;
            newColor.a += Time.deltaTime;
            txt.color = newColor;
        }
        else
        {
            Color newColor = txt.color;
            newColor.a -= Time.deltaTime;
            if (newColor.a <= 0)
            {
                Destroy(gameObject);
            }
            txt.color = newColor;
        }

        // update timer
        timer += Time.deltaTime * timeMult;

        if (timer > 1)
        {
            timer = 0;
            txt.text += ".";

            // From "Zzz" the dots give lengths 4, 5, 6 and then 7, which resets at once, so
            // "Zzz..." is the longest text shown.
            if (txt.text.Length > 6)
            {
                txt.text = "Zzz";
            }
        }


        
    }
    
    public void startDestroy()
    {
        toDestroy = true;

        Color newColor = txt.color;
        // Alpha is not capped while fading in, so setting it to 1 here makes the fade-out last
        // about one second.
        newColor.a = 1;
        txt.color = newColor;
    }
}
