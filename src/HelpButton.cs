using UnityEngine;

public class HelpButton : MonoBehaviour
{
    public GameObject helpScreen;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // Called when the help button is pressed.
    public void showHelpScreen() {
        // Does nothing when no help screen is assigned.
        if(helpScreen) {
            helpScreen.SetActive(true);
        }
    }
}
