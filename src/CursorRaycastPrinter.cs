using UnityEngine;

/// <summary>
/// Has no behaviour; it only attaches as a component.
/// </summary>
public class CursorRaycastPrinter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
