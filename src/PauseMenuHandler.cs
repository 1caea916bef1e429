/*
 * Drives the pause menu: one panel is visible at a time, and the three setting labels reflect the
 * live screen, audio and voiceover state. Opening the menu pauses the music; Escape and
 * exitPauseMenu hide the whole overlay and resume it. Each show method turns on one panel and
 * turns off the other five, and returnToRootMenu turns on the root panel. Each toggle flips its
 * setting and rewrites its label, and the audio and voiceover toggles also save the new value to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenuHandler : MonoBehaviour
{
    public GameObject RootMenu;
    public GameObject ReturnToMenuSubMenu;
    public GameObject QuitGameSubMenu;
    public GameObject HowToPlayMenu;
    public GameObject SettingsMenu;
    public GameObject CreditsMenu;
    public Text MuteAudioSettingText;
    public Text WindowModeSettingText;
    public Text VOSettingText;

    // Start is called before the first frame update
    void Start()
    {
        // Labels are read from the current engine and SoundHandler state, so they match whatever
        // settings were applied before this menu started.
        if(Screen.fullScreen)
        {
            WindowModeSettingText.text = "Mode: Fullscreen";
        }
        else
        {
            WindowModeSettingText.text = "Mode: Windowed";
        }

        if(AudioListener.volume > 0)
        {
            MuteAudioSettingText.text = "Audio: On";
        }
        else
        {
            MuteAudioSettingText.text = "Audio: Off";
        }

        if(SoundHandler.VOEnabled == true)
        {
            VOSettingText.text = "Voiceover: Enabled";
        }
        else
        {
            VOSettingText.text = "Voiceover: Disabled";
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Hiding the parent hides the whole pause overlay, including this object, so Update
            // stops polling until the overlay is shown again.
            transform.parent.gameObject.SetActive(false);
            SoundHandler.handler.Music.UnPause();
        }
    }

    void OnEnable()
    {
        // This runs each time the object becomes active in the hierarchy, so every opening of the
        // menu pauses the music that the close paths resume.
        SoundHandler.handler.Music.Pause();
    }

    public void exitPauseMenu()
    {
        transform.parent.gameObject.SetActive(false);
        SoundHandler.handler.Music.UnPause();
    }
    
    public void returnToMenu()
    {
        // Music is resumed here because leaving through this path skips the Escape and
        // exitPauseMenu code that normally unpauses it; the rover state is reset after the load of
        // scene 0 is requested.
        SoundHandler.handler.Music.UnPause();
        SceneManager.LoadScene(0);
        RoverStateManager.resetState();
    }

    public void quitGame()
    {
        Application.Quit();
    }

    public void returnToRootMenu()
    {
        // Returns to the root panel from any submenu by switching off all five other panels.
        RootMenu.SetActive(true);
        ReturnToMenuSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(false);
        HowToPlayMenu.SetActive(false);
        SettingsMenu.SetActive(false);
        CreditsMenu.SetActive(false);
    }

    public void showHowToPlay()
    {
        RootMenu.SetActive(false);
        ReturnToMenuSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(false);
        SettingsMenu.SetActive(false);
        HowToPlayMenu.SetActive(true);
        CreditsMenu.SetActive(false);
    }

    public void showReturnToMenuSubMenu()
    {
        RootMenu.SetActive(false);
        ReturnToMenuSubMenu.SetActive(true);
        QuitGameSubMenu.SetActive(false);
        SettingsMenu.SetActive(false);
        HowToPlayMenu.SetActive(false);
        CreditsMenu.SetActive(false);
    }

    public void showQuitGameSubMenu()
    {
        RootMenu.SetActive(false);
        ReturnToMenuSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(true);
        SettingsMenu.SetActive(false);
        HowToPlayMenu.SetActive(false);
        CreditsMenu.SetActive(false);
    }

    public void showSettingsMenu()
    {
        RootMenu.SetActive(false);
        ReturnToMenuSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(false);
        SettingsMenu.SetActive(true);
        CreditsMenu.SetActive(false);
        HowToPlayMenu.SetActive(false);
    }

    public void showCreditsMenu()
    {
        RootMenu.SetActive(false);
        ReturnToMenuSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(false);
        SettingsMenu.SetActive(false);
        CreditsMenu.SetActive(true);
        HowToPlayMenu.SetActive(false);
    }

    public void toggleVoiceover()
    {
        // The flag is flipped first, so the label, SoundHandler and the saved preference all
        // receive the new value.
        SoundHandler.VOEnabled = !SoundHandler.VOEnabled;

        if(SoundHandler.VOEnabled == true)
        {
            VOSettingText.text = "Voiceover: Enabled";
        }
        else
        {
            VOSettingText.text = "Voiceover: Disabled";
        }

        SoundHandler.setVOState(SoundHandler.VOEnabled);

        // Saved under "Voiceover" as 1 for enabled and 0 for disabled.
        PlayerPrefs.SetInt("Voiceover", SoundHandler.VOEnabled ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void toggleMuteAudio()
    {
        // Muting is on or off only: any volume above zero becomes 0, and 0 becomes 1, so a volume
        // of 0.5 comes back as 1 after two toggles.
        if(AudioListener.volume > 0)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }

        if(AudioListener.volume > 0)
        {
            MuteAudioSettingText.text = "Audio: On";
        }
        else
        {
            MuteAudioSettingText.text = "Audio: Off";
        }

        // The resulting volume, 0 or 1, is saved under "Volume".
        PlayerPrefs.SetFloat("Volume", AudioListener.volume);
        PlayerPrefs.Save();
    }

    public void toggleWindowMode()
    {
        // The old value is kept because Unity applies a fullscreen change at the end of the frame,
        // so the label is chosen from the opposite of the captured value.
        bool isFullScreen = Screen.fullScreen;

        Screen.fullScreen = !Screen.fullScreen;

        if(!isFullScreen)
        {
            WindowModeSettingText.text = "Mode: Fullscreen";
        }
        else
        {
            WindowModeSettingText.text = "Mode: Windowed";
        }
    }
}
