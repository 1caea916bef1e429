using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades the credits text in, holds it, then fades it out and returns to scene 0.
/// </summary>
public class EndCredits : MonoBehaviour
{
    float timer;

    // Start is called before the first frame update
    void Start()
    {
        Color start = Color.white;
        start.a = 0;
        GetComponent<Text>().color = start;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Alpha grows by dt/4, reaching 1 after about 4 seconds, then holds until the 7 second
        // mark.
        if(timer <= 7)
        {
            Color start = GetComponent<Text>().color;
            if(start.a < 1)
            {
                start.a += Time.deltaTime / 4;
            }
            GetComponent<Text>().color = start;
        }
        else
        {
            Color start = GetComponent<Text>().color;
            start.a -= Time.deltaTime / 4;
            GetComponent<Text>().color = start;
            // Fades out at the same rate, so from full alpha the fade takes about 4 seconds before
            // the scene loads.
            if(start.a <= 0)
            {
                SceneManager.LoadScene(0);
            }
        }

        // A left click skips straight to the fade out.
        if(Input.GetMouseButtonDown(0))
        {
            timer = 7;
        }
    }


    /// <summary>
    /// Mutes while unfocused and restores the saved volume on return, or full volume if none was
    /// saved.
    /// </summary>
    public void OnApplicationFocus(bool focus) {
        if(!focus) {
            AudioListener.volume = 0;
        }
        else {
            AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1);
        }
    }
}
