using UnityEngine;
using UnityEngine.UI;

public class MaskEnabler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Turns the Mask on at runtime, leaving it off in the editor.
        GetComponent<Mask>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
