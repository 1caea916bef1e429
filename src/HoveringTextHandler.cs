/*
 * A floating label spawned over the map: each frame it rises and fades, and it destroys itself
 * once alpha reaches zero. One of the setters fills in the text, colour and placement right after
 * spawning. HP changes show in green or red, and battery changes in blue tones. Buffs or
 * interrupts show in cyan at double size and move more slowly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HoveringTextHandler : MonoBehaviour
{
    Text txt;
    // Start is called before the first frame update
    void Start()
    {
        txt = GetComponent<Text>();
    }

    private float timeMult = 1.0f;
    // Update is called once per frame
    void Update()
    {
        Color newColor = txt.color;
        // At timeMult 1 alpha drops by 2 per second, so a fully opaque label vanishes in half a
        // second; at 0.3 it takes about 1.7 seconds.
        newColor.a -= Time.deltaTime * 2 * timeMult;
        txt.color = newColor;

        Vector3 newPosition = transform.position;
        newPosition.y += Time.deltaTime * 250 * timeMult;
        transform.position = newPosition;

        if (newColor.a <= 0)
        {
            Destroy(gameObject);
        }


        
    }

    public void setHPChange(float change)
    {
        if (change == 0)
        {
            return;
        }

        string newText = change.ToString();

        int decimalPos = newText.IndexOf(".");

        // Truncates rather than rounds to two decimals: 1.23456 has its dot at index 1 and length
        // 7, so Remove(4) leaves "1.23".
        if (decimalPos != -1 && newText.Length > decimalPos + 3)
        {
            newText = newText.Remove(decimalPos + 3);
        }

        

        // The setters can run before Start, for example straight after Instantiate, so the Text is
        // looked up here if it is still missing.
        if (txt == null)
        {
            txt = GetComponent<Text>();
        }

        txt.text = (change > 0? "+ ":"") + newText + "HP";

        Color newColor = new Color(0,0,0,1);

        if (change > 0)
        {
            newColor.g = 1;
        }
        else
        {
            newColor.r = 1;
        }

        txt.color = newColor;
    }

    public void setBatteryChange(float change)
    {
        if (change == 0)
        {
            return;
        }

        string newText = change.ToString();

        int decimalPos = newText.IndexOf(".");

        if (decimalPos != -1 && newText.Length > decimalPos + 3)
        {
            newText = newText.Remove(decimalPos + 3);
        }

        

        if (txt == null)
        {
            txt = GetComponent<Text>();
        }

        txt.text = (change > 0? "+ ":"") + newText + "BATT";

        Color newColor = new Color(0,0,0,1);

        if (change > 0)
        {
            newColor.b = 1;
        }
        else
        {
            newColor.r = 0.25f;
            newColor.b = 1;
        }

        txt.color = newColor;

        Vector3 newPosition = transform.position;
        newPosition.y += 25;
        transform.position = newPosition;
    }

    public void setBuffOrInterrupt(string name)
    {
        
        if (txt == null)
        {
            txt = GetComponent<Text>();
        }
        

        txt.text = "+ " + name;
        
        Color newColor = new Color(0,0,0,1);

        // The chained assignment sets both green and blue to 1.
        newColor.g = 
        newColor.b = 1;

        txt.color = newColor;

        Vector3 newPosition = transform.position;

        Vector3 newScale = transform.localScale;
        newScale *= 2;

        transform.localScale = newScale;

        newPosition.y += 25;
        transform.position = newPosition;

        timeMult = 0.3f;
    }
}
