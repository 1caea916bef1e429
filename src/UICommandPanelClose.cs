using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UICommandPanelClose : MonoBehaviour
{
    public UICommandPanel targetPanel;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onPress()
    {
        // Unlinks the panel while its list reference is still reachable, then destroys it and
        // recomputes totals without it.
        targetPanel.commandList.RemoveCommandFromList(targetPanel, true);
        Destroy(targetPanel.gameObject);
        targetPanel.commandList.RecalculateStatistics(true);
        SoundHandler.handler.playClick();
    }
}
