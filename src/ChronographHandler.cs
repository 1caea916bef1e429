using UnityEngine;
using UnityEngine.UI;

public class ChronographHandler : MonoBehaviour {
    public RawImage chronograph;

    private Rect origUV;

    // Start is called before the first frame update
    void Start() {
        origUV = chronograph.uvRect;
    }

    // Update is called once per frame
    void Update() {
        
    }

    /// <summary>
    /// Scrolls the dial texture left by dt in UV units; the offset is never wrapped, so it keeps
    /// growing until resetUV restores it.
    /// </summary>
    public void incrementTime(float dt)
    {
        Rect newUV = chronograph.uvRect;
        newUV.x -= dt;

        
        
        chronograph.uvRect = newUV;
    }

    /// <summary>
    /// Restores the uvRect captured in Start, so calling this before Start has run sets an empty
    /// rect.
    /// </summary>
    public void resetUV()
    {
        chronograph.uvRect = origUV;
    }
}
