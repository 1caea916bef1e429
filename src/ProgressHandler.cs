using UnityEngine;
using UnityEngine.SceneManagement;

public class ProgressHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Records the scene's build index so progress can resume there; runs on every scene load
        // that contains this object.
        PlayerPrefs.SetInt("LastScene", SceneManager.GetActiveScene().buildIndex);
        // Marks this map as reached, for example build index 3 writes key "Map3" = 1.
        PlayerPrefs.SetInt("Map" + SceneManager.GetActiveScene().buildIndex.ToString(), 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
