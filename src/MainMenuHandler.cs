/*
 * Drives the main menu. Start loads the saved Volume and Voiceover preferences, writing a default
 * of 1 for each when absent, applies them to the audio listener and SoundHandler, and sets the
 * settings labels. Button handlers switch between sub-menu panels by activating one and
 * deactivating the rest, and the settings toggles flip audio, window mode and voiceover, updating
 * labels and saving preferences where they apply.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuHandler : MonoBehaviour
{

    public GameObject RootMenu;
    public GameObject CreditsSubMenu;
    public GameObject QuitGameSubMenu;
    public GameObject PlayGameSubMenu;
    public GameObject SettingsSubMenu;
    public GameObject HowToPlaySubMenu;
    public GameObject MapSelectSubMenu;
    /// <summary>
    /// Its loadGame flag is set to true by playGame and to false by showHowToPlaySubMenu, which
    /// then activates this screen directly.
    /// </summary>
    public IntroScreenHandler HelpScreen;

    public Text MuteAudioSettingText;
    public Text WindowModeSettingText;

    public Text VOSettingText;
    // Start is called before the first frame update
    void Start()
    {
        // Check if we have a volume preference. If not, set it to 100%.
        if (!PlayerPrefs.HasKey("Volume"))
        {
            PlayerPrefs.SetFloat("Volume", 1);
        }

        // The check above guarantees the key exists, so reading it without a default returns the
        // stored value.
        AudioListener.volume = PlayerPrefs.GetFloat("Volume");

        if(!PlayerPrefs.HasKey("Voiceover")) {
            PlayerPrefs.SetInt("Voiceover", 1);
        }
        // Any stored value other than 1 disables voiceover.
        if(PlayerPrefs.GetInt("Voiceover") == 1) {
            SoundHandler.VOEnabled = true;
        }
        else {
            SoundHandler.VOEnabled = false;
        }

        // Labeling
        if(Screen.fullScreen) {
            WindowModeSettingText.text = "Mode: Fullscreen";
        }
        else {
            WindowModeSettingText.text = "Mode: Windowed";
        }

        if(AudioListener.volume > 0) {
            MuteAudioSettingText.text = "Audio: On";
        }
        else {
            MuteAudioSettingText.text = "Audio: Off";
        }

        if(SoundHandler.VOEnabled) {
            VOSettingText.text = "Voiceover: Enabled";
        }
        else {
            VOSettingText.text = "Voiceover: Disabled";
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each show method sets the same seven panels, so a panel added to the menu must be handled in
    /// all of them.
    /// </summary>
    public void showRootMenu() {
        RootMenu.SetActive(true);
        CreditsSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(false);
        PlayGameSubMenu.SetActive(false);
        SettingsSubMenu.SetActive(false);
        HowToPlaySubMenu.SetActive(false);
        MapSelectSubMenu.SetActive(false);
    }
    public void showCredits()
    {
        RootMenu.SetActive(false);
        CreditsSubMenu.SetActive(true);
        QuitGameSubMenu.SetActive(false);
        PlayGameSubMenu.SetActive(false);
        SettingsSubMenu.SetActive(false);
        HowToPlaySubMenu.SetActive(false);
        MapSelectSubMenu.SetActive(false);
    }

    public void playGame()
    {
        RootMenu.SetActive(false);
        CreditsSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(false);
        PlayGameSubMenu.SetActive(true);
        SettingsSubMenu.SetActive(false);
        HowToPlaySubMenu.SetActive(false);
        MapSelectSubMenu.SetActive(false);
        HelpScreen.loadGame = true;

    }

    public void showQuitGameSubMenu()
    {
        RootMenu.SetActive(false);
        CreditsSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(true);
        PlayGameSubMenu.SetActive(false);
        SettingsSubMenu.SetActive(false);
        HowToPlaySubMenu.SetActive(false);
        MapSelectSubMenu.SetActive(false);
    }

    public void showSettingsSubMenu()
    {
        RootMenu.SetActive(false);
        CreditsSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(false);
        PlayGameSubMenu.SetActive(false);
        SettingsSubMenu.SetActive(true);
        HowToPlaySubMenu.SetActive(false);
        MapSelectSubMenu.SetActive(false);
    }

    public void showHowToPlaySubMenu()
    {
        RootMenu.SetActive(false);
        CreditsSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(false);
        PlayGameSubMenu.SetActive(false);
        MapSelectSubMenu.SetActive(false);
        SettingsSubMenu.SetActive(false);
        // Every panel, How To Play included, is hidden here; the help screen object is shown
        // instead, with loadGame off.
        HowToPlaySubMenu.SetActive(false);
        HelpScreen.loadGame = false;
        HelpScreen.gameObject.SetActive(true);
    }

    public void showMapSelectSubMenu() {
        RootMenu.SetActive(false);
        CreditsSubMenu.SetActive(false);
        QuitGameSubMenu.SetActive(false);
        PlayGameSubMenu.SetActive(false);
        SettingsSubMenu.SetActive(false);
        HowToPlaySubMenu.SetActive(false);
        MapSelectSubMenu.SetActive(true);
    }

    public void toggleMuteAudio()
    {
        // Mute is a binary flip: any positive volume goes to 0 and 0 goes to 1. A saved volume of
        // 0.5 therefore becomes 0 and then 1, never 0.5 again. The result is written to the Volume
        // preference, which OnApplicationFocus restores from.
        if(AudioListener.volume > 0){
            AudioListener.volume = 0;
        } else {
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

        // Set the preferences for volume
        PlayerPrefs.SetFloat("Volume", AudioListener.volume);
        PlayerPrefs.Save();
    }

    public void toggleWindowMode()
    {
        // The label is chosen from the value before the toggle, because Unity applies a fullscreen
        // change only when the current frame finishes, so Screen.fullScreen can still return the
        // old state right after being set.
        bool original = Screen.fullScreen;
        Screen.fullScreen = !Screen.fullScreen;
        if(!original)
        {
            WindowModeSettingText.text = "Mode: Fullscreen";
        }
        else
        {
            WindowModeSettingText.text = "Mode: Windowed";
        }
    }

    public void quitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Losing focus sets the listener volume to 0 without saving it, and regaining focus restores
    /// the saved Volume preference.
    /// </summary>
    public void OnApplicationFocus(bool focus) {
        if(!focus) {
            AudioListener.volume = 0;
        }
        else {
            AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1);
        }
    }

    public void toggleVoiceover() {
        // The new state is shown on the label, passed to SoundHandler.setVOState and saved as 1 or
        // 0 under Voiceover, the same key Start reads.
        SoundHandler.VOEnabled = !SoundHandler.VOEnabled;
        if(SoundHandler.VOEnabled) {
            VOSettingText.text = "Voiceover: Enabled";
        }
        else {
            VOSettingText.text = "Voiceover: Disabled";
        }
        SoundHandler.setVOState(SoundHandler.VOEnabled);
        PlayerPrefs.SetInt("Voiceover", (SoundHandler.VOEnabled ? 1 : 0));
        PlayerPrefs.Save();
    }
}
