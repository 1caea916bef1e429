using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Locks and hides the cursor, then after 6 seconds fades to black over 2 seconds and loads
/// sceneIndex.
/// </summary>
public class TransitionHandler : MonoBehaviour
{
    public Image black;
    private float timer = 0;
    public int sceneIndex = 2;


    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        //the image appears after set time, and becomes opaque based on time delta
        if (timer >= 6f) {
            Color bcolor = black.color;
            // Alpha rises by 0.5 per second, so the fade starts from the image's initial alpha.
            bcolor.a += Time.deltaTime / 2f;
            black.color = bcolor;

            //when animation concludes, load the main game menu
            if (bcolor.a >= 1) {
                SceneManager.LoadScene(sceneIndex);
            }
        }
    }

    public void OnApplicationFocus(bool focus)
    {
        if (!focus)
        { //mute if window is not focused
            AudioListener.volume = 0;
        }
        else
        { //unmute and return to original volume if window is focused
            // If no Volume has been saved, full volume is used.
            AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1);
        }
    }
}
