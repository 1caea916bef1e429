/*
 * Builds each scene's objects in code, then attaches the handler components that drive them. Every
 * method creates canvases, panels, images, texts, buttons and audio sources through Build, then
 * fills the handlers' fields with the objects it has just made. MainMenu also calls Backdrop for
 * the scenery and HelpScreens for the help pages. Ending calls Sounds for its audio. Buttons get
 * their click targets as they are built. Where the target is a component that only exists once the
 * button does, the listener is added afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scenes 0 (main menu), 6 (transition), 7 (ending) and 8 (credits), as their scene files held them.
/// </summary>
public static class MenuScenes
{
    public static void MainMenu()
    {
        // The cursor handler sits on the camera object and is given that camera and a texture
        // created here with only its name set.
        GameObject cam = new GameObject("MainCamera");
        Camera camera = cam.AddComponent<Camera>();
        CursorHandler cursor = cam.AddComponent<CursorHandler>();
        cursor.mainCamera = camera;
        cursor.cursorTex = new Texture2D { name = "Cursor" };
        Backdrop();

        Transform canvas = Build.Canvas("MainMenuCanvas").transform;
        // The grid image is 2000 by 1200, which is 40 units wider per side and 60 taller per side
        // than the 1920 by 1080 full-screen images used elsewhere in this class.
        Build.Image("Background", canvas, 0, 0, 2000, 1200, new Color(0.05f, 0.05f, 0.1f, 1f)).gameObject
            .AddComponent<BackgroundGridHandler>().parallaxMax = new Vector2(20, 20);
        Build.Text("Title", canvas, "ROVER", 0, 400, 600, 80);

        GameObject menu = Build.Stretch("MainMenu", canvas);
        MainMenuHandler handler = menu.AddComponent<MainMenuHandler>();
        Transform m = menu.transform;

        // The root buttons stack from y 200 down to -200 in steps of 80, so all six fit inside the
        // 600-high panel (±300).
        handler.RootMenu = Build.Panel("RootMenu", m, 0, 0, 500, 600).gameObject;
        Transform root = handler.RootMenu.transform;
        Build.Button("Play", root, "Play", handler.playGame, 0, 200);
        Build.Button("MapSelect", root, "Map Select", handler.showMapSelectSubMenu, 0, 120);
        Build.Button("HowToPlay", root, "How to Play", handler.showHowToPlaySubMenu, 0, 40);
        Build.Button("Settings", root, "Settings", handler.showSettingsSubMenu, 0, -40);
        Build.Button("Credits", root, "Credits", handler.showCredits, 0, -120);
        Build.Button("Quit", root, "Quit", handler.showQuitGameSubMenu, 0, -200);

        handler.PlayGameSubMenu = Build.Hidden(Build.Panel("PlayGameSubMenu", m, 0, 0, 500, 400).gameObject);
        Transform play = handler.PlayGameSubMenu.transform;
        // A null click target is passed because the HelpButton is only added after the button
        // exists. Its showHelpScreen is then attached as the listener, and its helpScreen field is
        // filled in once the help screens are built further down.
        HelpButton newGame = Build.Button("NewGame", play, "New Game", null, 0, 60).gameObject.AddComponent<HelpButton>();
        newGame.GetComponent<Button>().onClick.AddListener(newGame.showHelpScreen);
        Build.Button("PlayBack", play, "Back", handler.showRootMenu, 0, -60);

        handler.SettingsSubMenu = Build.Hidden(Build.Panel("SettingsSubMenu", m, 0, 0, 500, 400).gameObject);
        Transform settings = handler.SettingsSubMenu.transform;
        // Build.Label hands back each toggle button's text, so the handler can rewrite it when the
        // setting flips. The strings here are only the labels shown at start.
        handler.MuteAudioSettingText = Build.Label(Build.Button("AudioToggle", settings, "Audio: On", handler.toggleMuteAudio, 0, 120));
        handler.WindowModeSettingText = Build.Label(Build.Button("WindowToggle", settings, "Mode: Fullscreen", handler.toggleWindowMode, 0, 40));
        handler.VOSettingText = Build.Label(Build.Button("VoiceoverToggle", settings, "Voiceover: Enabled", handler.toggleVoiceover, 0, -40));
        Build.Button("SettingsBack", settings, "Back", handler.showRootMenu, 0, -120);

        handler.CreditsSubMenu = Build.Hidden(Build.Panel("CreditsSubMenu", m, 0, 0, 500, 400).gameObject);
        Build.Text("MenuCreditsText", handler.CreditsSubMenu.transform, "Made by the rover team.", 0, 60);
        Build.Button("CreditsBack", handler.CreditsSubMenu.transform, "Back", handler.showRootMenu, 0, -120);

        handler.QuitGameSubMenu = Build.Hidden(Build.Panel("QuitGameSubMenu", m, 0, 0, 500, 400).gameObject);
        Build.Text("QuitQuestion", handler.QuitGameSubMenu.transform, "Quit the game?", 0, 100);
        Build.Button("QuitYes", handler.QuitGameSubMenu.transform, "Yes", handler.quitGame, 0, 0);
        Build.Button("QuitNo", handler.QuitGameSubMenu.transform, "No", handler.showRootMenu, 0, -80);

        handler.HowToPlaySubMenu = Build.Hidden(Build.Panel("HowToPlaySubMenu", m, 0, 0, 500, 400).gameObject);
        Build.Button("HowToPlayBack", handler.HowToPlaySubMenu.transform, "Back", handler.showRootMenu, 0, -120);

        handler.MapSelectSubMenu = Build.Hidden(Build.Panel("MapSelectSubMenu", m, 0, 0, 500, 400).gameObject);
        // Same pattern as New Game: the MapSelectButton is added after the button, then its
        // loadScene is attached as the click listener. Both of its indices are set to 5.
        Button map = Build.Button("Map5Button", handler.MapSelectSubMenu.transform, "Map 1", null, 0, 60);
        MapSelectButton mapSelect = map.gameObject.AddComponent<MapSelectButton>();
        mapSelect.indexToCheck = 5;
        mapSelect.indexToLoad = 5;
        map.onClick.AddListener(mapSelect.loadScene);
        Build.Button("MapSelectBack", handler.MapSelectSubMenu.transform, "Back", handler.showRootMenu, 0, -120);

        // The help screens are built after the root panel exists, because they are handed that
        // panel as mainMenu. The handler and the New Game button both keep a reference to the same
        // screens.
        IntroScreenHandler help = HelpScreens(canvas, "HelpScreens");
        help.mainMenu = handler.RootMenu;
        handler.HelpScreen = help;
        newGame.helpScreen = help.gameObject;

        // The splash is created last under the canvas, so as the last sibling it is drawn over
        // everything built before it.
        GameObject splash = Build.Stretch("Splash", canvas);
        IntroSplashHandler intro = splash.AddComponent<IntroSplashHandler>();
        intro.bg = Build.Image("SplashBackground", splash.transform, 0, 0, 1920, 1080, Color.black);
        intro.logo = Build.Image("Logo", splash.transform, 0, 0, 400, 400, Color.white);
        // The music source is a child of the canvas, not of the splash, so it does not depend on
        // the splash object staying alive or active.
        intro.music = Build.Audio("Music", canvas);
    }

    /// <summary>
    /// The help screens, hidden until shown; each left click shows the next.
    /// </summary>
    public static IntroScreenHandler HelpScreens(Transform parent, string name)
    {
        // All pages share one container object, so showing or hiding the container moves every
        // page together.
        GameObject go = Build.Hidden(Build.Stretch(name, parent));
        IntroScreenHandler help = go.AddComponent<IntroScreenHandler>();
        string[] pages =
        {
            "How to play (1/3): queue the day's commands, then send them to the rover.",
            "How to play (2/3): watch the rover's battery and health; hibernate and drill to recover.",
            "How to play (3/3): read the inbox reports to learn the map. Click to begin."
        };
        help.screens = new List<GameObject>();
        // Each page becomes a full-screen black image at 0.9 alpha with its text centred on it.
        // Names count from 1: three pages give HelpScreen1 to HelpScreen3 and HelpText1 to
        // HelpText3.
        for (int i = 0; i < pages.Length; i++)
        {
            Image screen = Build.Image("HelpScreen" + (i + 1), go.transform, 0, 0, 1920, 1080, new Color(0, 0, 0, 0.9f));
            Build.Text("HelpText" + (i + 1), screen.transform, pages[i], 0, 0, 1200, 200);
            // Only the first page is left active, so the first thing shown when the container
            // appears is page 1 of 3.
            if (i > 0) screen.gameObject.SetActive(false);
            // The list keeps page order; screens[0] is the page that starts active.
            help.screens.Add(screen.gameObject);
        }
        return help;
    }

    /// <summary>
    /// The stars and nebula behind the menus.
    /// </summary>
    public static void Backdrop()
    {
        // Both objects are scene roots outside any canvas. Each gets its own new material as the
        // shared material, so nothing else shares it.
        GameObject stars = new GameObject("Stars");
        stars.AddComponent<Renderer>().sharedMaterial = new Material { name = "StarMaterial" };
        stars.AddComponent<Star>().baseColor = Color.white;
        GameObject nebula = new GameObject("Nebula");
        nebula.AddComponent<Renderer>().sharedMaterial = new Material { name = "NebulaMaterial" };
        nebula.AddComponent<Nebula>();
    }

    public static void Transition()
    {
        Transform canvas = Build.Canvas("TransitionCanvas").transform;
        Build.Text("TransitionText", canvas, "Transmission received. Moving on to the next site...", 0, 0, 1000, 60);
        // The black overlay starts fully transparent (alpha 0). The handler is given 7, the index
        // the class summary assigns to the ending scene.
        TransitionHandler handler = canvas.gameObject.AddComponent<TransitionHandler>();
        handler.black = Build.Image("Black", canvas, 0, 0, 1920, 1080, new Color(0, 0, 0, 0));
        handler.sceneIndex = 7;
    }

    public static void Ending()
    {
        Transform canvas = Build.Canvas("EndingCanvas").transform;
        EndingHandler ending = canvas.gameObject.AddComponent<EndingHandler>();
        // The background also starts at alpha 0.
        ending.BG = Build.Image("EndingBackground", canvas, 0, 0, 1920, 1080, new Color(0, 0, 0, 0));
        ending.introText = Build.Text("IntroText", Build.Panel("IntroPanel", canvas, 0, 0, 1200, 300).transform,
            "The last signal from the rover reaches the ship.", 0, 0, 1100, 200);
        string[] lines =
        {
            "Captain, I have found what we were looking for.",
            "The data is on its way to you now.",
            "It was a pleasure exploring with you."
        };
        ending.dialogueText = new List<Text>();
        ending.dialogueVO = new List<AudioClip>();
        for (int i = 0; i < lines.Length; i++)
        {
            // The three dialogue panels step down 150 units each: i = 0, 1, 2 put them at y 200,
            // 50 and -100.
            Image panel = Build.Panel("DialoguePanel" + (i + 1), canvas, 0, 200 - i * 150, 1200, 120);
            ending.dialogueText.Add(Build.Text("DialogueText" + (i + 1), panel.transform, lines[i], 0, 0, 1100, 100));
            // Clips are named VO_Ending_1 to VO_Ending_3, matching the lines by position. The
            // extra VO_Ending_Final added after the loop leaves dialogueVO with 4 entries against
            // 3 in dialogueText.
            ending.dialogueVO.Add(Build.Clip("VO_Ending_" + (i + 1)));
        }
        ending.dialogueVO.Add(Build.Clip("VO_Ending_Final"));
        ending.endingText = Build.Text("EndingText", Build.Panel("EndingPanel", canvas, 0, 0, 1200, 300).transform,
            "The search for a home goes on, one step closer.", 0, 0, 1100, 200);
        // The prompt sits directly on the canvas at y -450, outside the panels.
        ending.promptText = Build.Text("PromptText", canvas, "Left click to continue, right click to go back.", 0, -450, 1000, 40);
        // This parents a full set of sound sources under the ending canvas.
        Sounds(canvas);
    }

    public static void Credits()
    {
        Transform canvas = Build.Canvas("CreditsCanvas").transform;
        // EndCredits is placed on the credits text object itself.
        Build.Text("CreditsText", canvas, "Credits\n\nThe rover team\n\nThank you for playing.", 0, 0, 1000, 400)
            .gameObject.AddComponent<EndCredits>();
    }

    /// <summary>
    /// A SoundHandler with a source for each of its sounds.
    /// </summary>
    public static SoundHandler Sounds(Transform parent)
    {
        GameObject go = new GameObject("SoundHandler");
        // Passing false keeps the object's local transform unchanged as it is put under the
        // parent.
        go.transform.SetParent(parent, false);
        SoundHandler s = go.AddComponent<SoundHandler>();
        // Every source is named after the field it is stored in and is parented under the
        // SoundHandler's own object.
        s.Generic_Click = Build.Audio("Generic_Click", go.transform);
        s.Generic_MouseOver = Build.Audio("Generic_MouseOver", go.transform);
        s.Generic_Drop = Build.Audio("Generic_Drop", go.transform);
        s.RoverSendCommand = Build.Audio("RoverSendCommand", go.transform);
        s.RoverMoveLoop = Build.Audio("RoverMoveLoop", go.transform);
        s.RoverHibernateLoop = Build.Audio("RoverHibernateLoop", go.transform);
        s.RoverDrillLoop = Build.Audio("RoverDrillLoop", go.transform);
        s.RoverScanLoop = Build.Audio("RoverScanLoop", go.transform);
        s.RoverInspectLoop = Build.Audio("RoverInspectLoop", go.transform);
        s.RoverBuff = Build.Audio("RoverBuff", go.transform);
        s.RoverInterrupted = Build.Audio("RoverInterrupted", go.transform);
        s.RoverVO = Build.Audio("RoverVO", go.transform);
        // RoverVO is the only source whose clip is cleared after Build.Audio.
        s.RoverVO.clip = null;
        s.Music = Build.Audio("Music", go.transform);
        s.FX = Build.Audio("FX", go.transform);
        return s;
    }
}
