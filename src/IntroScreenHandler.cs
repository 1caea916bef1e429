/*
 * Steps through a sequence of intro screens, one per left mouse click. A click advances from the
 * active screen to the next; a click on the last screen either resets rover state and loads a
 * scene by build index, or shows the main menu, hides this object and rewinds the screens to the
 * first so the sequence can play again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroScreenHandler : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> screens;
    public GameObject mainMenu;
    public bool loadGame;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (screens[screens.Count-1].activeSelf)
            {
                if (loadGame)
                {
                    RoverStateManager.resetState();
                    SceneManager.LoadScene(5);
                }
                else
                {
                    mainMenu.SetActive(true);
                    gameObject.SetActive(false);

                    screens[screens.Count - 1].SetActive(false);
                    screens[0].SetActive(true);
                }
            }
            else
            {
                // If no screen is active, the click does nothing.
                for (int i = 0; i < screens.Count - 1; i++)
                {
                    if (screens[i].activeSelf)
                    {
                        screens[i + 1].SetActive(true);
                        screens[i].SetActive(false);
                        break;
                    }
                }
            }
        }
    }
}
