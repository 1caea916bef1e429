using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a reference to the Text of one news entry.
/// </summary>
public class NewsObject : MonoBehaviour
{
    public Text newsText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
