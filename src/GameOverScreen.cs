/*
 * Fades in the game over screen over two seconds and restarts from scene 0 on a left click. The
 * message switches to a battery-depletion text when the rover still has health but its battery is
 * at or below 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour
{
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable() {
        SoundHandler.handler.stopAllSFX();
        if (RoverStateManager.currPhysicalHealth > 0.0f && RoverStateManager.currBatteryEnergy <= 1.0f) {
            text.text = "Captain, my battery has been permanently depleted and I will have to shutdown permanently. \nI can no longer continue our mission together.\n"
                + "Goodbye captain. It was a pleasure working with you.\n\nPress Left Mouse Button to restart.";
        }

        // Every child image and text starts invisible so Update can fade them in at 0.5 alpha per
        // second.
        foreach (Image img in GetComponentsInChildren<Image>()) {
            Color c = img.color;
            c.a = 0.0f;
            img.color = c;
        }

        foreach (Text txt in GetComponentsInChildren<Text>()) {
            Color c = txt.color;
            c.a = 0.0f;
            txt.color = c;
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach (Image img in GetComponentsInChildren<Image>()) {
            Color c = img.color;
            if (c.a < 1.0f) {
                c.a = c.a + Time.deltaTime * 0.5f;
            } else {
                // Once an image is fully opaque, the command screen behind it is hidden; this
                // repeats every frame after that.
                CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().CommandScreen.SetActive(false);
            }
            img.color = c;
        }

        foreach (Text txt in GetComponentsInChildren<Text>()) {
            Color c = txt.color;
            if (c.a < 1.0f) {
                c.a = c.a + Time.deltaTime * 0.5f;
            }
            txt.color = c;
        }

        // A click restarts at any point, even mid-fade.
        if (Input.GetMouseButtonDown(0)) {
            RoverStateManager.resetState();
            SceneManager.LoadScene(0);
        }
    }
}
