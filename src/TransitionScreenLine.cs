using UnityEngine;

/// <summary>
/// Holds no logic; any per-frame work for the line lives elsewhere.
/// </summary>
public class TransitionScreenLine : MonoBehaviour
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
