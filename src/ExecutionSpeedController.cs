using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Radio-button group; button i selects speeds[i].
/// </summary>
public class ExecutionSpeedController : MonoBehaviour {
    public List<Button> radioButtons;
    public List<float> speeds;

    public Sprite unselected;
    public Sprite selected;
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }

    // Called when one of the selections changes.
    public void OnSelected(Button obj) {
        for(int i = 0; i < radioButtons.Count; i++) {
            if(radioButtons[i] == obj) {

                // Update Time and History's execution speed
                if(i < speeds.Count) {
                    TimeAndHistorySystem.executionLoopSpeedMultiplier = speeds[i];
                }

                // Set the sprites appropriately
                // Loop through all other options
                for(int j = 0; j < radioButtons.Count; j++) {
                    if(j != i) {
                        radioButtons[j].GetComponent<Image>().sprite = unselected;
                    }
                }
                radioButtons[i].GetComponent<Image>().sprite = selected;
            }
        }
    }
}
