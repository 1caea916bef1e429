/*
 * Disables a map button and greys it out to alpha 0.3 when the PlayerPrefs int "Map" plus
 * indexToCheck is 0 or below, or missing, since GetInt then returns 0. For example, indexToCheck 2
 * reads Map2. loadScene resets rover state, then loads indexToLoad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapSelectButton : MonoBehaviour
{

    public int indexToCheck;
    public int indexToLoad;

    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("Map" + indexToCheck.ToString()) <= 0)
        {
            this.GetComponent<Button>().interactable = false;
            Color loc = Color.white;
            loc.a = 0.3f;
            this.GetComponent<Image>().color = loc;
            this.transform.GetComponentInChildren<Text>().color = loc;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void loadScene() {
        RoverStateManager.resetState();
        SceneManager.LoadScene(indexToLoad);
    }
}
