using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Carries no behaviour of its own.
/// </summary>
public class ValueChangeArrowsHandler : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }
}
