/*
 * Drives the game through scripted inputs and checks what the menu, transition, ending and credits
 * scenes leave behind. The inputs are waits in seconds, named clicks, bare clicks, right clicks
 * and keys. The checks cover which panels are active, fades read from image alpha, audio, cursor
 * visibility, saved preferences and the active scene index. Each test builds a new Game, sometimes
 * starting at a given scene index, and Play returns that game so further input can be chained on
 * it. Most tests begin with a six-second wait because the splash needs more than five seconds
 * before the menu appears.
 */
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs 1-6 and 20-22: the main menu, transition, ending and credits scenes.
/// </summary>
public class MenuTests
{
    [Fact]
    public void Splash_fades_the_logo_then_shows_the_menu_and_starts_the_music()
    {
        // At half a second the logo is partway through its fade, so its alpha falls between 0.3
        // and 0.7, the cursor stays hidden and no music plays yet.
        Game g = new Game().Play("wait 0.5");
        IntroSplashHandler splash = Object.FindObjectOfType<IntroSplashHandler>();
        Assert.False(Cursor.visible);
        Assert.InRange(splash.logo.color.a, 0.3f, 0.7f);
        Assert.False(splash.music.isPlaying);

        // At 3.5 seconds in total the splash is still up and the logo is not yet fully opaque.
        g.Play("wait 3");
        Assert.True(splash.gameObject.activeSelf);
        Assert.True(splash.logo.color.a < 1f);

        // By 5.5 seconds the splash has switched itself off, and only then are the music and
        // cursor on; this is why the other menu tests wait six seconds first.
        g.Play("wait 2");
        Assert.False(splash.gameObject.activeSelf);
        Assert.True(splash.music.isPlaying);
        Assert.True(Cursor.visible);
        Game.NoErrors();
    }

    [Fact]
    public void Each_menu_panel_shows_alone_and_back_returns_to_root()
    {
        Game g = new Game().Play("wait 6");
        MainMenuHandler menu = Object.FindObjectOfType<MainMenuHandler>();
        GameObject[] panels = { menu.RootMenu, menu.PlayGameSubMenu, menu.SettingsSubMenu, menu.CreditsSubMenu, menu.QuitGameSubMenu, menu.MapSelectSubMenu, menu.HowToPlaySubMenu };

        // Passes only if the expected panel is the single active one, so a panel left on behind
        // another also fails.
        void Shown(GameObject expected)
        {
            foreach (GameObject p in panels) Assert.Equal(p == expected, p.activeSelf);
        }

        Shown(menu.RootMenu);
        g.Play("click Settings"); Shown(menu.SettingsSubMenu);
        g.Play("click SettingsBack"); Shown(menu.RootMenu);
        g.Play("click Credits"); Shown(menu.CreditsSubMenu);
        g.Play("click CreditsBack", "click Quit"); Shown(menu.QuitGameSubMenu);
        g.Play("click QuitNo", "click MapSelect"); Shown(menu.MapSelectSubMenu);
        g.Play("click MapSelectBack", "click Play"); Shown(menu.PlayGameSubMenu);
        g.Play("click PlayBack"); Shown(menu.RootMenu);
        Game.NoErrors();
    }

    [Fact]
    public void Settings_toggle_labels_volume_and_voiceover_and_are_read_back_at_the_next_start()
    {
        // With a fresh preferences file, audio starts on.
        Game g = new Game().Play("wait 6", "click Settings");
        Assert.Equal("Audio: On", g.Text("AudioToggleLabel"));

        g.Play("click AudioToggle", "click VoiceoverToggle", "click WindowToggle");
        Assert.Equal("Audio: Off", g.Text("AudioToggleLabel"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Voiceover: Disabled", g.Text("VoiceoverToggleLabel"));
        Assert.False(SoundHandler.VOEnabled);
        Assert.Equal("Mode: Windowed", g.Text("WindowToggleLabel"));
        // The zero volume is already in the preferences file before any restart, so toggles are
        // saved as soon as they change.
        Assert.Contains("Volume=0", File.ReadAllText(Game.PrefsFile));

        // keepPrefs carries the saved file into the new run, so the labels, the listener volume
        // and the voiceover flag must all come back from it rather than from defaults.
        g = new Game(keepPrefs: true).Play("wait 6", "click Settings");
        Assert.Equal("Audio: Off", g.Text("AudioToggleLabel"));
        Assert.Equal("Voiceover: Disabled", g.Text("VoiceoverToggleLabel"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(SoundHandler.VOEnabled);

        g.Play("click AudioToggle", "click VoiceoverToggle");
        // Turning audio back on restores the listener volume to exactly 1.
        Assert.Equal("Audio: On", g.Text("AudioToggleLabel"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(SoundHandler.VOEnabled);
        Game.NoErrors();
    }

    [Fact]
    public void How_to_play_steps_through_the_help_screens_and_new_game_loads_the_map_reset()
    {
        Game g = new Game().Play("wait 6", "click HowToPlay");
        MainMenuHandler menu = Object.FindObjectOfType<MainMenuHandler>();
        IntroScreenHandler help = menu.HelpScreen;
        // How to play opens a separate help screen in place of the root menu, starting on its
        // first screen.
        Assert.True(help.gameObject.activeSelf);
        Assert.False(menu.RootMenu.activeSelf);
        Assert.True(help.screens[0].activeSelf);

        g.Play("click");
        Assert.True(help.screens[1].activeSelf);
        Assert.False(help.screens[0].activeSelf);
        // The third click in all steps past the last screen: help closes, the root menu returns,
        // and the first screen is rewound for the next visit.
        g.Play("click", "click");
        Assert.False(help.gameObject.activeSelf);
        Assert.True(menu.RootMenu.activeSelf);
        Assert.True(help.screens[0].activeSelf);

        // Day 3 is set first so the later check proves that a new game resets the day to 0.
        TimeAndHistorySystem.currentTime.day = 3;
        // After NewGame the first two clicks still leave scene 0 active; only the third loads the
        // map scene, index 5.
        g.Play("click Play", "click NewGame", "click", "click");
        Assert.Equal(0, Player.ActiveScene);
        g.Play("click");
        Assert.Equal(5, Player.ActiveScene);
        Assert.Equal(0, TimeAndHistorySystem.currentTime.day);
        Game.NoErrors();
    }

    [Fact]
    public void A_locked_map_is_refused_until_reached_and_then_loads()
    {
        Game g = new Game().Play("wait 6", "click MapSelect", "wait 0.1");
        Button map = Game.Named("Map5Button").GetComponent<Button>();
        // Map 5 starts locked, not interactable and dimmed to 0.3 alpha, and clicking it leaves
        // the menu scene in place.
        Assert.False(map.interactable);
        Assert.Equal(0.3f, map.GetComponent<Image>().color.a, 3);
        g.Play("click Map5Button");
        Assert.Equal(0, Player.ActiveScene);

        // Reaching map 5 through a new game stores 1 under Map5 in PlayerPrefs, and on the next
        // visit to map select its button is interactable.
        g.Play("click MapSelectBack", "click Play", "click NewGame", "click", "click", "click", "wait 0.1");
        Assert.Equal(5, Player.ActiveScene);
        Assert.Equal(1, PlayerPrefs.GetInt("Map5"));

        g.Play("key Escape", "click ReturnToMenu", "click ConfirmReturn", "wait 6", "click MapSelect", "wait 0.1");
        Assert.Equal(0, Player.ActiveScene);
        Assert.True(Game.Named("Map5Button").GetComponent<Button>().interactable);
        // Day 2 is set before the direct map load so the reset to day 0 is seen on this path too.
        TimeAndHistorySystem.currentTime.day = 2;
        g.Play("click Map5Button");
        Assert.Equal(5, Player.ActiveScene);
        Assert.Equal(0, TimeAndHistorySystem.currentTime.day);
        Game.NoErrors();
    }

    [Fact]
    public void Quit_ends_the_program()
    {
        Game g = new Game().Play("wait 6", "click Quit");
        // Opening the quit panel alone requests nothing; only QuitYes does.
        Assert.False(Player.QuitRequested);
        g.Play("click QuitYes");
        Assert.True(Player.QuitRequested);
    }

    [Fact]
    public void Transition_fades_to_black_after_six_seconds_and_loads_the_ending()
    {
        // From scene 6 the black overlay is still clear at 5.5 seconds and partly faded at 7
        // seconds while scene 6 is still active. By 8.5 seconds the ending scene, index 7, has
        // loaded.
        Game g = new Game(6).Play("wait 5.5");
        TransitionHandler t = Object.FindObjectOfType<TransitionHandler>();
        // Regaining focus leaves the listener at full volume.
        t.OnApplicationFocus(true);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(0f, t.black.color.a);
        g.Play("wait 1.5");
        Assert.InRange(t.black.color.a, 0.1f, 0.9f);
        Assert.Equal(6, Player.ActiveScene);
        g.Play("wait 1.5");
        Assert.Equal(7, Player.ActiveScene);
        Game.NoErrors();
    }

    [Fact]
    public void Ending_steps_through_the_dialogue_with_voice_lines_back_and_forth_then_loads_credits()
    {
        // The first click, after one second, shows the intro text; the next click, after another
        // 1.5 seconds, moves to the first dialogue line and plays its voice clip.
        Game g = new Game(7).Play("wait 1", "click");
        EndingHandler e = Object.FindObjectOfType<EndingHandler>();
        Assert.True(e.introText.gameObject.activeSelf);

        g.Play("wait 1.5", "click");
        Assert.False(e.introText.gameObject.activeSelf);
        Assert.True(e.dialogueText[0].gameObject.activeSelf);
        Assert.Same(e.dialogueVO[0], SoundHandler.handler.RoverVO.clip);
        Assert.True(SoundHandler.handler.RoverVO.isPlaying);

        g.Play("click");
        Assert.True(e.dialogueText[1].gameObject.activeSelf);
        // A right click steps back one line and switches the voice back to the earlier clip, here
        // dialogueVO[0].
        g.Play("rclick");
        Assert.False(e.dialogueText[1].gameObject.activeSelf);
        Assert.Same(e.dialogueVO[0], SoundHandler.handler.RoverVO.clip);

        g.Play("click", "click", "click");
        Assert.True(e.endingText.gameObject.activeSelf);
        Assert.False(e.dialogueText[2].gameObject.activeSelf);
        Assert.Same(e.dialogueVO[3], SoundHandler.handler.RoverVO.clip);

        g.Play("rclick");
        Assert.False(e.endingText.gameObject.activeSelf);
        Assert.True(e.dialogueText[2].gameObject.activeSelf);

        // Clicking on past the ending text starts the exit, yet scene 7 stays active for seven
        // more seconds, and the credits, scene 8, load within two seconds after that.
        g.Play("click", "click", "wait 7");
        Assert.Equal(7, Player.ActiveScene);
        g.Play("wait 2");
        Assert.Equal(8, Player.ActiveScene);
        Game.NoErrors();
    }

    [Fact]
    public void Credits_fade_in_and_a_click_skips_to_the_fade_out_and_the_menu()
    {
        Game g = new Game(8).Play("wait 1");
        Text credits = Object.FindObjectOfType<EndCredits>().GetComponent<Text>();
        // One second in, the credits have faded to roughly a quarter alpha.
        Assert.InRange(credits.color.a, 0.2f, 0.3f);
        // A click jumps straight to the fade-out, so half a second later the alpha is lower than
        // before. One second after that, the main menu, scene 0, is active.
        g.Play("click", "wait 0.5");
        Assert.InRange(credits.color.a, 0.05f, 0.2f);
        g.Play("wait 1");
        Assert.Equal(0, Player.ActiveScene);
        Game.NoErrors();
    }
}
