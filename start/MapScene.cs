/*
 * Builds the map scene in code. Build first creates the command executor and the canvas, then
 * calls one helper per screen area. Each helper creates its objects, wires their components to
 * each other and returns what Build stores on the executor or passes to the next helper. Links
 * between areas are set in Build once both sides exist, so the order of the helper calls matters.
 * Objects meant to be copied later are built like normal UI and then passed through Template. The
 * map is a 12 by 12 grid whose tiles are renamed by coordinate so MapContent can look them up and
 * set their data.
 */
using System.Collections.Generic;
using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 5, the map, as its scene file held it: the game's components with their fields set, and
/// the map's content. Prefabs are built once and kept out of the scene as templates.
/// </summary>
public static class MapScene
{
    /// <summary>
    /// OnMap divides cell coordinates by Width and Height to get anchor fractions. Map sizes the
    /// map image as Width * TileSize by Height * TileSize, which is 1200 by 1200 pixels.
    /// </summary>
    public const int Width = 12;
    public const int Height = 12;
    const float TileSize = 100;

    /// <summary>
    /// Shared fill for the map mask, dialogue, tooltip, stats box and title bar. It is the same
    /// colour Build.Panel uses.
    /// </summary>
    static readonly Color Dark = new Color(0.1f, 0.1f, 0.15f, 1f);

    /// <summary>
    /// Inside this class the bare name Build means this method, so the helper class is always
    /// reached as global::Build.
    /// </summary>
    public static void Build()
    {
        MenuScenes.Backdrop();
        GameObject fxCamera = new GameObject("SpecialFXCamera");
        Camera camera = fxCamera.AddComponent<Camera>();
        // The FX camera carries three handler components. The Camera itself is stored as
        // exec.SpecialFXCamera once the command screen exists.
        fxCamera.AddComponent<ParticleFXCameraHandler>();
        fxCamera.AddComponent<ParticlesTimeRateHandler>();
        fxCamera.AddComponent<CameraScaling>();
        new GameObject("Cheats").AddComponent<CheatHandler>();
        new GameObject("Progress").AddComponent<ProgressHandler>();

        // Created before the canvas so the helpers below can store their screens, handlers and FX
        // templates on it.
        CommandExecutionSystem exec = new GameObject("CommandExecutor").AddComponent<CommandExecutionSystem>();
        Transform canvas = global::Build.Canvas("GameCanvas").transform;
        // The background image is larger than a 1920x1080 screen and carries the grid handler with
        // a parallax limit of (10, 10).
        global::Build.Image("Background", canvas, 0, 0, 2000, 1200, new Color(0.05f, 0.05f, 0.1f, 1f)).gameObject
            .AddComponent<BackgroundGridHandler>().parallaxMax = new Vector2(10, 10);
        GameObject archive = new GameObject("Archive");
        Inbox inbox = archive.AddComponent<Inbox>();
        archive.AddComponent<InformationArchive>();
        SoundHandler sounds = MenuScenes.Sounds(canvas);
        // With playOnAwake the music source starts playing as soon as it wakes when the scene
        // loads.
        sounds.Music.playOnAwake = true;

        // CommandScreen covers the whole canvas and is the parent of the map, command page, stats,
        // inbox, taskbar and help button. The help screens also return to it.
        GameObject commandScreen = global::Build.Stretch("CommandScreen", canvas);
        exec.CommandScreen = commandScreen;
        exec.SpecialFXCamera = camera;

        // The map is built before the command list exists, so the tile button and grid builder get
        // their links to the list right after CommandPage returns.
        Map_Navigator nav = Map(commandScreen.transform, exec);
        exec.mapNavigator = nav;
        UICommandList list = CommandPage(commandScreen.transform, exec);
        exec.CommandList = list;
        nav.TileButton.GetComponent<TileButton>().cmdList = list;
        nav.GetComponent<ClickableGridBuilder>().commandList = list;
        // Taskbar must follow CommandPage and InboxPanel because it reads list.page and
        // inbox.reportListParent, which those two set.
        Stats(commandScreen.transform, exec);
        InboxPanel(commandScreen.transform, inbox);
        Taskbar(commandScreen.transform, inbox, list);

        // Built with a null onClick so the listener can target the HelpButton added to the same
        // object. Its helpScreen is assigned further down, once the help screens exist.
        HelpButton help = global::Build.Button("HelpButton", commandScreen.transform, "?", null, 900, 500, 60, 60).gameObject.AddComponent<HelpButton>();
        help.GetComponent<Button>().onClick.AddListener(help.showHelpScreen);

        GameObject windows = global::Build.Stretch("Windows", canvas);
        // ReportWindowPrefab parents its window under inbox.windowHandler, so the handler and its
        // order list must be assigned first.
        inbox.windowHandler = windows.AddComponent<WindowPriorityHandler>();
        inbox.windowHandler.childrenOrder = new List<Transform>();
        inbox.detailViewParent = (RectTransform)windows.transform;
        ReportWindowPrefab(inbox);

        // The dialogue text is a sibling of its background, not a child, so the two are hidden
        // separately below. Both are centred at (-420, -470), below the map.
        Image dialogueBG = global::Build.Image("RoverDialogueBG", commandScreen.transform, -420, -470, 1000, 100, Dark);
        exec.RoverDialogueTxt = global::Build.Text("RoverDialogueTxt", commandScreen.transform, "", -420, -470, 960, 90);
        RoverDialogueHandler dialogue = dialogueBG.gameObject.AddComponent<RoverDialogueHandler>();
        dialogue.dialogueText = exec.RoverDialogueTxt;
        exec.RoverDialogueBG = dialogueBG;
        dialogueBG.gameObject.SetActive(false);
        exec.RoverDialogueTxt.gameObject.SetActive(false);

        // SocialMedia is built before EndOfWeek because the end-of-week screen is handed the
        // social screen. The social manager receives the end-of-week screen back on the next
        // lines.
        exec.SummaryScreen = SummaryScreen(canvas);
        GameObject social = SocialMedia(canvas, commandScreen);
        exec.SocialMediaScreen = social;
        exec.EndOfWeekScreen = EndOfWeek(canvas, social);
        social.GetComponent<SocialMediaResultsScreenManager>().EndOfWeekScreen = exec.EndOfWeekScreen;
        exec.GameOverScreen = GameOver(canvas);
        exec.PauseMenu = PauseMenu(canvas);

        // The help screens return to the command screen, and the help button opens them.
        IntroScreenHandler helpScreens = MenuScenes.HelpScreens(canvas, "HelpScreens");
        helpScreens.mainMenu = commandScreen;
        help.helpScreen = helpScreens.gameObject;

        // Each FX object is built under the canvas as ordinary UI and turned into a template. Only
        // then is its effect component added.
        exec.ScanFX = Template(global::Build.Image("ScanFX", canvas, 0, 0, 60, 60, Color.white).gameObject);
        exec.ScanFX.AddComponent<ScanFX>();
        exec.InspectFX = Template(global::Build.Image("InspectFX", canvas, 0, 0, 60, 60, Color.white).gameObject);
        exec.InspectFX.AddComponent<InspectFX>();
        exec.HibernateFX = Template(global::Build.Text("HibernateFX", canvas, "Zzz", 0, 0, 100, 40).gameObject);
        exec.HibernateFX.AddComponent<HibernateFX>();
        // DrillFX has no RectTransform. It carries a ParticleSystem instead of a UI graphic.
        exec.DrillFX = Template(new GameObject("DrillFX"));
        exec.DrillFX.AddComponent<ParticleSystem>();
        exec.DrillFX.AddComponent<ParticleFXHandler>();
        exec.BlackFade = Template(global::Build.Image("BlackFade", canvas, 0, 0, 1920, 1080, Color.black).gameObject);
        exec.BlackFade.AddComponent<FadeOut>();

    }

    /// <summary>
    /// Every template in this file goes through Player.MakeTemplate, which returns the object it
    /// was given.
    /// </summary>
    static GameObject Template(GameObject go) => Player.MakeTemplate(go);

    /// <summary>
    /// Anchors an object of the map to the cells from (x, y) to (x + w, y + h).
    /// </summary>
    static GameObject OnMap(string name, Transform map, float x, float y, float w, float h, Color color)
    {
        // Built with zero size and offset, so the anchors alone define the rect. For the boulder
        // at (3, 6, 1, 1), anchorMin is (3/12, 6/12) = (0.25, 0.5) and anchorMax is (4/12, 7/12),
        // about (0.333, 0.583): one cell of the map.
        Image img = global::Build.Image(name, map, 0, 0, 0, 0, color);
        RectTransform rt = img.rectTransform;
        rt.anchorMin = new Vector2(x / Width, y / Height);
        rt.anchorMax = new Vector2((x + w) / Width, (y + h) / Height);
        return img.gameObject;
    }

    static Map_Navigator Map(Transform screen, CommandExecutionSystem exec)
    {
        // The mask is 900 by 900. The 1200 by 1200 map inside it at 0.75 scale fills it exactly.
        Image mask = global::Build.Image("MapMask", screen, -420, 40, 900, 900, Dark);
        // The Mask starts disabled, so the map is not clipped to this window until the component
        // is turned on.
        mask.gameObject.AddComponent<Mask>().enabled = false;
        mask.gameObject.AddComponent<MaskEnabler>();
        mask.gameObject.AddComponent<BoxCollider2D>();

        Image mapImage = global::Build.Image("Map", mask.transform, 0, 0, Width * TileSize, Height * TileSize, new Color(0.3f, 0.2f, 0.15f, 1f));
        GameObject map = mapImage.gameObject;
        map.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        Map_Navigator nav = map.AddComponent<Map_Navigator>();
        nav.maxScale = 2;
        nav.scaleSpeed = 2;
        nav.panSpeed = 1;
        nav.MapMask = mask.gameObject;
        ClickableGridBuilder grid = map.AddComponent<ClickableGridBuilder>();
        grid.dimensions = new Vector2(Width, Height);
        GameObject tiles = global::Build.Stretch("Tiles", map.transform);
        grid.MapTileParent = tiles;

        // The tile template has no Image. It carries the MapDataTile that MapContent fills and the
        // MapTile whose mapCoord names each built tile.
        GameObject tilePrefab = Template(new GameObject("MapTile", typeof(RectTransform)));
        tilePrefab.AddComponent<MapDataTile>();
        tilePrefab.AddComponent<MapTile>();
        grid.pf_MapTilePrefab = tilePrefab;
        // The loop below reads MapTile from every child of Tiles, so it depends on BuildGrid
        // having placed the tiles there.
        grid.BuildGrid();
        foreach (Transform tile in tiles.transform)
        {
            Vector2Int c = tile.GetComponent<MapTile>().mapCoord;
            // Renaming has to happen before MapContent, whose Tile lookups use these names.
            // Coordinate (5, 4) becomes Tile_5_4.
            tile.gameObject.name = "Tile_" + c.x + "_" + c.y;
        }
        MapContent(tiles.transform, map.transform);

        GameObject lines = global::Build.Stretch("MapLines", map.transform);
        MapLineHandler lineHandler = lines.AddComponent<MapLineHandler>();
        nav.mapLineHandler = lineHandler;
        grid.LineHandler = lines;
        // The path node, line and the five command icons are all built under the map and kept as
        // templates on the line handler.
        lineHandler.nodeObj = Template(global::Build.Image("PathNode", map.transform, 0, 0, 20, 20, Color.white).gameObject);
        GameObject pathLine = global::Build.Rect("PathLine", map.transform, 0, 0, 1, 1);
        ((RectTransform)pathLine.transform).pivot = new Vector2(0, 0.5f);
        // The line ignores raycasts so clicks pass through to the tiles beneath it.
        pathLine.AddComponent<RawImage>().raycastTarget = false;
        LineRenderer2D line = pathLine.AddComponent<LineRenderer2D>();
        line.width = 4;
        line.mapObj = map;
        lineHandler.lineRenderer = Template(pathLine);
        lineHandler.scanMapIcon = Template(global::Build.Image("ScanMapIcon", map.transform, 0, 0, 100, 100, new Color(0, 1, 1, 1)).gameObject);
        lineHandler.inspectMapIcon = Template(global::Build.Image("InspectMapIcon", map.transform, 0, 0, 100, 100, Color.white).gameObject);
        lineHandler.drillMapIcon = Template(global::Build.Image("DrillMapIcon", map.transform, 0, 0, 100, 100, Color.white).gameObject);
        lineHandler.hibernateMapIcon = Template(global::Build.Image("HibernateMapIcon", map.transform, 0, 0, 100, 100, Color.white).gameObject);
        lineHandler.errCheckMapIcon = Template(global::Build.Image("ErrCheckMapIcon", map.transform, 0, 0, 100, 100, Color.white).gameObject);
        lineHandler.lineMat = new Material { name = "LineMaterial" };

        // The rover icon is an empty rect whose only graphic, its child sprite, ignores raycasts,
        // so the icon does not block clicks on the map.
        GameObject rover = global::Build.Rect("RoverIcon", map.transform, 0, 0, 60, 60);
        global::Build.Image("RoverIconSprite", rover.transform, 0, 0, 60, 60, Color.green).raycastTarget = false;
        nav.RoverLocationIcon = rover;
        map.AddComponent<RoverPositionInitializer>().gridPos = new Vector2(3, 4);

        Text hover = global::Build.Text("HoveringText", map.transform, "", 0, 0, 200, 40);
        // The hovering text ignores raycasts and is kept only as a template on the navigator.
        hover.raycastTarget = false;
        hover.gameObject.AddComponent<HoveringTextHandler>();
        nav.HoveringText = Template(hover.gameObject);

        // One tile-sized button with a translucent fill. Its four 80-pixel choice images all sit
        // at its centre.
        Image tileButtonImage = global::Build.Image("TileButton", map.transform, 0, 0, TileSize, TileSize, new Color(1, 1, 1, 0.3f));
        TileButton tileButton = tileButtonImage.gameObject.AddComponent<TileButton>();
        tileButton.mapNav = nav;
        tileButton.imgMove = global::Build.Image("MoveChoice", tileButtonImage.transform, 0, 0, 80, 80, Color.grey);
        tileButton.imgScan = global::Build.Image("ScanChoice", tileButtonImage.transform, 0, 0, 80, 80, Color.grey);
        tileButton.imgReport = global::Build.Image("ReportChoice", tileButtonImage.transform, 0, 0, 80, 80, Color.grey);
        tileButton.imgCancel = global::Build.Image("CancelChoice", tileButtonImage.transform, 0, 0, 80, 80, Color.grey);
        nav.TileButton = tileButtonImage.gameObject;

        // The tooltip root is a 1 by 1 rect on the command screen, not on the map, so the map's
        // 0.75 scale does not apply to it.
        GameObject tooltip = global::Build.Rect("Tooltip", screen, 0, 0, 1, 1);
        TooltipHandler tip = tooltip.AddComponent<TooltipHandler>();
        tip.mapNavigator = nav;
        tip.tooltipBG = global::Build.Image("TooltipBG", tooltip.transform, 170, 90, 260, 160, Dark).gameObject;
        tip.tooltipText = global::Build.Text("TooltipText", tooltip.transform, "", 170, 90, 250, 150).gameObject;
        // The background spans x 40 to 300 around its centre at 170. The 4-pixel side bars at 38
        // and 302 cover 36 to 40 and 300 to 304, edging it on both sides.
        tip.tooltipSide1 = global::Build.Image("TooltipSide1", tooltip.transform, 38, 90, 4, 160, Color.white).gameObject;
        tip.tooltipSide2 = global::Build.Image("TooltipSide2", tooltip.transform, 302, 90, 4, 160, Color.white).gameObject;
        // Every graphic in the tooltip ignores raycasts, so it does not block pointer events on
        // the tiles it covers.
        foreach (Graphic g in tooltip.GetComponentsInChildren<Graphic>()) g.raycastTarget = false;
        tileButton.tooltip = tooltip;
        grid.Tooltip = tooltip;
        return nav;
    }

    /// <summary>
    /// The map's content: tiles with minerals, statuses, dialogue and interrupts, a wall and its
    /// neighbour across the path north of the start, a locked landmark that leads on to scene 6,
    /// and a dust storm that drifts, grows and expires.
    /// </summary>
    static void MapContent(Transform tiles, Transform map)
    {
        // Tile returns the data component of a tile BuildGrid already made, so these four settings
        // change existing tiles. The wall, landmark and storm below are new objects placed with
        // OnMap.
        MapDataTile minerals = Tile(tiles, 5, 4);
        minerals.mapObjName = "Mineral Deposit";
        minerals.tileConditionDescription = "Loose rock rich in metals. Drilling here repairs the rover.";
        minerals.minerals = 40;

        MapDataTile rough = Tile(tiles, 3, 2);
        rough.mapObjName = "Jagged Rocks";
        rough.tileConditionDescription = "Sharp rocks that catch the wheels.";
        rough.physicalHealthChangePerHour = -2;
        rough.buffInflictions.Add(new BuffInfliction(30f, new Buff
        {
            buffName = "Bent Wheel",
            buffDescription = "A wheel is bent; I move at half speed.",
            buffType = BuffType.Debuff,
            speedMultiplierMult = 0.5f,
            lifespan = 24
        }));
        rough.roverDialogue.Add("These rocks are hard on my wheels, Captain.");
        rough.roverDialogueVO.Add(global::Build.Clip("VO_Rocks"));
        rough.roverDialogueChance = 1f;

        MapDataTile sand = Tile(tiles, 1, 1);
        sand.mapObjName = "Soft Sand";
        sand.tileConditionDescription = "Fine sand the wheels sink into.";
        sand.interrupts.Add(new InterruptInfliction(30f, new RoverInterrupt
        {
            interruptName = "Stuck in Sand",
            interruptDescription = "The wheels sank into soft sand.",
            interruptType = InterruptType.FailedCommand,
            hoursWasted = 2
        }));

        MapDataTile sunny = Tile(tiles, 1, 4);
        sunny.mapObjName = "Sunlit Plateau";
        sunny.tileConditionDescription = "Bright open ground; the panels charge while resting.";
        sunny.batteryEnergyChangeWhenIdlePerHour = 2;

        // Each wall covers one cell, and its worldPosition holds the same cell as its OnMap
        // anchors.
        Wall wall = OnMap("Boulder", map, 3, 6, 1, 1, Color.grey).AddComponent<Wall>();
        wall.mapObjName = "Boulder";
        wall.worldPosition = new Vector2(3, 6);
        wall.gameObject.AddComponent<BoxCollider2D>();
        Wall neighbour = OnMap("BoulderEast", map, 4, 6, 1, 1, Color.grey).AddComponent<Wall>();
        neighbour.mapObjName = "Boulder";
        neighbour.worldPosition = new Vector2(4, 6);
        neighbour.gameObject.AddComponent<BoxCollider2D>();
        // The neighbour links are symmetric, so adding a boulder to the pair means updating every
        // list it belongs in.
        wall.neighbours = new List<Wall> { neighbour };
        neighbour.neighbours = new List<Wall> { wall };

        // The landmark sits at cell (8, 8), and its worldPosition matches that cell. Like the
        // walls, it gets a BoxCollider2D.
        Landmark landmark = OnMap("Beacon", map, 8, 8, 1, 1, Color.yellow).AddComponent<Landmark>();
        landmark.mapObjName = "Ancient Beacon";
        landmark.landmarkText = "A signal repeats: the way onward lies beyond the ridge.";
        landmark.worldPosition = new Vector2(8, 8);
        landmark.password = "4096";
        landmark.sceneToLoad = 6;
        landmark.gameObject.AddComponent<BoxCollider2D>();

        // The storm's worldPosition matches the cell (6, 1) that OnMap anchors it to.
        WeatherEvent storm = OnMap("DustStorm", map, 6, 1, 1, 1, new Color(0.8f, 0.6f, 0.3f, 0.5f)).AddComponent<WeatherEvent>();
        storm.mapObjName = "Dust Storm";
        storm.weatherDescription = "A drifting cloud of grit that scours the rover.";
        storm.worldPosition = new Vector2(6, 1);
        storm.velocity = new Vector2(-0.05f, 0.05f);
        storm.growthRate = new Vector2(0.02f, 0.02f);
        storm.size = new Vector2(2, 2);
        storm.lifespanInHours = 96;
        storm.physicalHealthChangePerHour = -1;
        storm.reverseDirectionAtAndOfMap = true;
        storm.buffInflictions = new List<BuffInfliction>
        {
            new BuffInfliction(6f, new Buff
            {
                buffName = "Clogged Panels",
                buffDescription = "Dust on the solar panels; my battery drains.",
                buffType = BuffType.Debuff,
                batteryEnergyChangeOverTime = -10,
                lifespan = 12
            })
        };
        // The storm's lists are assigned rather than appended to, so it carries exactly one buff
        // and no interrupts.
        storm.interrupts = new List<InterruptInfliction>();
    }

    /// <summary>
    /// The names come from the renaming loop in Map. A coordinate with no tile makes the lookup
    /// return null, and GetComponent then throws a NullReferenceException.
    /// </summary>
    static MapDataTile Tile(Transform tiles, int x, int y) =>
        tiles.Find("Tile_" + x + "_" + y).GetComponent<MapDataTile>();

    /// <summary>
    /// Scans only direct children and returns the first whose name matches, or null if none does.
    /// </summary>
    static Transform Find(this Transform parent, string name)
    {
        foreach (Transform child in parent)
            if (child.gameObject.name == name) return child;
        return null;
    }

    static UICommandList CommandPage(Transform screen, CommandExecutionSystem exec)
    {
        // The command library is a root object outside the canvas. It holds one named sprite per
        // command kind.
        GameObject library = new GameObject("CommandLibrary");
        UICommandLibrary lib = library.AddComponent<UICommandLibrary>();
        lib.sprite_cmd_move = global::Build.Sprite("cmd_move");
        lib.sprite_cmd_hibernate = global::Build.Sprite("cmd_hibernate");
        lib.sprite_cmd_dataCapture = global::Build.Sprite("cmd_scan");
        lib.sprite_cmd_drill = global::Build.Sprite("cmd_drill");
        lib.sprite_cmd_errReport = global::Build.Sprite("cmd_errreport");
        lib.sprite_cmd_inspect = global::Build.Sprite("cmd_inspect");

        // The command panel and the inbox panel share position (500, 60) and size 820 by 760, so
        // they occupy the same place on the command screen.
        Image pageImage = global::Build.Panel("CommandPanel", screen, 500, 60, 820, 760);
        UICommandPage page = pageImage.gameObject.AddComponent<UICommandPage>();
        page.totalTimeLimit = 24;
        Transform p = pageImage.transform;

        // This one helper text is shared by the resource icons, the list, every command node and
        // each queued command's icon.
        Text helper = global::Build.Text("CommandHelperText", p, "", 0, 300, 780, 80);
        page.commandHelperText = helper;
        Text addUpload = global::Build.Text("AddUploadText", p, "", -200, 240, 150, 30);
        Text addBattery = global::Build.Text("AddBatteryText", p, "", 0, 240, 150, 30);
        Text addTime = global::Build.Text("AddTimeText", p, "", 200, 240, 150, 30);
        // The three icons sit at x -300, -100 and 100, each just left of its matching add text at
        // -200, 0 and 200 on the same row.
        ResourceIcon("UploadIcon", p, -300, 240, helper, "Upload: the bandwidth the command takes to send.");
        ResourceIcon("EnergyIcon", p, -100, 240, helper, "Energy: the battery the command uses.");
        ResourceIcon("TimeIcon", p, 100, 240, helper, "Time: the hours the command takes.");

        GameObject listObj = global::Build.Image("CommandList", p, 120, -60, 540, 420, new Color(0.15f, 0.15f, 0.2f, 1f)).gameObject;
        listObj.AddComponent<VerticalLayoutGroup>().spacing = 4;
        UICommandList list = listObj.AddComponent<UICommandList>();
        list.page = page;
        list.commandPanels = new List<UICommandPanel>();
        list.commandHelperText = helper;
        // The page and the list reference each other, with both sides set here.
        page.cmdList = list;
        list.rearrangeBar = global::Build.Hidden(global::Build.Image("RearrangeBar", listObj.transform, 0, 0, 500, 6, Color.white).gameObject);
        list.textStatUpload = global::Build.Text("UploadStat", p, "", -200, -320, 180, 30);
        list.textStatDownload = global::Build.Text("EnergyStat", p, "", 0, -320, 180, 30);
        list.textStatTime = global::Build.Text("TimeStat", p, "", 200, -320, 180, 30);
        list.buttonSendToRover = global::Build.Button("SendButton", p, "Send", list.SendToRover, 330, -320, 140, 50);
        // The queued-command template is built after list.commandHelperText is set because its
        // icon handler copies that reference.
        list.commandPanelPrefab = CommandPanelPrefab(p, list);

        GameObject palette = global::Build.Rect("CommandPalette", p, -290, -60, 200, 420);
        UICommandOptionPanel options = palette.AddComponent<UICommandOptionPanel>();
        options.objects = new List<GameObject>();
        // names and types are parallel arrays: index i gives both the object names and the command
        // type, so they must keep the same length and order.
        string[] names = { "Move", "Hibernate", "Scan", "Drill", "ErrorReport", "Inspect" };
        RoverCommandType[] types = { RoverCommandType.MOVEMENT, RoverCommandType.HIBERNATE, RoverCommandType.DATA_CAPTURE, RoverCommandType.DRILL, RoverCommandType.ERR_REPORT, RoverCommandType.INSPECT };
        UICommandNode nodePrefab = null;
        for (int i = 0; i < names.Length; i++)
        {
            // Rows are 70 pixels apart, from y 175 down to -175 at i = 5, within the 420-pixel
            // palette. Each row has its node at x -40 and a + button at x 60.
            UICommandNode node = Node(names[i] + "Node", palette.transform, -40, 175 - i * 70, types[i], options, list, helper, addUpload, addBattery, addTime);
            options.objects.Add(node.gameObject);
            Button create = global::Build.Button(names[i] + "Create", palette.transform, "+", null, 60, 175 - i * 70, 50, 50);
            create.onClick.AddListener(node.CreateCommand);
            // On the first pass a seventh node of the Move type is built under the page rather
            // than the palette. It is not added to options.objects and becomes prefabCommandNode.
            if (i == 0) nodePrefab = Node("CommandNode", p, 0, 0, types[i], options, list, helper, addUpload, addBattery, addTime);
        }
        options.prefabCommandNode = Template(nodePrefab.gameObject);

        GameObject speed = global::Build.Rect("SpeedControl", p, 150, 200, 400, 40);
        ExecutionSpeedController speeds = speed.AddComponent<ExecutionSpeedController>();
        speeds.unselected = global::Build.Sprite("speed_unselected");
        speeds.selected = global::Build.Sprite("speed_selected");
        // speeds, labels and the order of radioButtons line up by index, with three entries each.
        speeds.speeds = new List<float> { 1.5f, 3f, 6f };
        speeds.radioButtons = new List<Button>();
        string[] labels = { "Speed1x", "Speed2x", "Speed4x" };
        for (int i = 0; i < labels.Length; i++)
        {
            // Substring(5) removes Speed, so Speed2x is labelled 2x. The buttons sit at x -120, 0
            // and 120.
            Button b = global::Build.Button(labels[i], speed.transform, labels[i].Substring(5), null, -120 + i * 120, 0, 100, 40);
            // b is declared inside the loop body, so each lambda captures its own button rather
            // than the last one.
            b.onClick.AddListener(() => speeds.OnSelected(b));
            speeds.radioButtons.Add(b);
        }
        return list;
    }

    static void ResourceIcon(string name, Transform parent, float x, float y, Text helper, string help)
    {
        // Each icon is a 30-pixel image that points its handler at the shared helper text and its
        // own help line.
        CommandResourceIconHandler icon = global::Build.Image(name, parent, x, y, 30, 30, Color.white).gameObject.AddComponent<CommandResourceIconHandler>();
        icon.commandHelperText = helper;
        icon.helpText = help;
    }

    /// <summary>
    /// Every node gets the same shared texts, option panel and list. Only the name, position and
    /// command type differ between calls.
    /// </summary>
    static UICommandNode Node(string name, Transform parent, float x, float y, RoverCommandType type, UICommandOptionPanel options,
        UICommandList list, Text helper, Text upload, Text battery, Text time)
    {
        GameObject go = global::Build.Image(name, parent, x, y, 60, 60, Color.white).gameObject;
        UICommandNode node = go.AddComponent<UICommandNode>();
        node.associatedType = type;
        node.panel = options;
        node.list = list;
        node.commandHelperText = helper;
        node.addUploadText = upload;
        node.addBatteryText = battery;
        node.addTimeText = time;
        go.AddComponent<dragtest>();
        return node;
    }

    static GameObject CommandPanelPrefab(Transform parent, UICommandList list)
    {
        // The queued-command row is 520 by 64, built under the page and wired to the list before
        // it is made a template.
        Image image = global::Build.Image("QueuedCommand", parent, 0, 0, 520, 64, new Color(0.25f, 0.25f, 0.3f, 1f));
        GameObject go = image.gameObject;
        UICommandPanel panel = go.AddComponent<UICommandPanel>();
        panel.commandList = list;
        Transform t = go.transform;
        panel.commandSprite = global::Build.Image("CommandIcon", t, -230, 0, 44, 44, Color.white);
        CommandPanelIconHandler icon = panel.commandSprite.gameObject.AddComponent<CommandPanelIconHandler>();
        icon.commandHelperText = list.commandHelperText;

        GameObject vec = global::Build.Rect("VectorField", t, -110, 0, 180, 50);
        VectorInputField vecField = vec.AddComponent<VectorInputField>();
        // The X and Y fields sit 45 pixels either side of the vector field's centre, each at
        // Field's default 80 by 40.
        vecField.leftInputField = global::Build.Field("XField", vec.transform, -45, 0);
        vecField.rightInputField = global::Build.Field("YField", vec.transform, 45, 0);
        panel.vecField = vecField;
        // The vector field, the integer field and the dropdown are all centred at (-110, 0) in the
        // row.
        panel.integerField = global::Build.Field("ValueField", t, -110, 0, 120, 40);
        panel.dataDropdown = global::Build.Image("DataDropdown", t, -110, 0, 120, 40, Color.white).gameObject.AddComponent<Dropdown>();
        // All three input fields report to the same OnEditValues handler when editing ends, added
        // as persistent listeners.
        foreach (InputField f in new[] { vecField.leftInputField, vecField.rightInputField, panel.integerField })
            UnityEventTools.AddVoidPersistentListener(f.onEndEdit, panel.OnEditValues);

        // Two pairs of + and - buttons, the second 40 pixels to the right, call the increment and
        // decrement methods for the first and second value.
        panel.valueChangeArrows = global::Build.Rect("Arrows", t, 0, 0, 30, 60);
        global::Build.Button("ValueUp", panel.valueChangeArrows.transform, "+", panel.IncrementVal, 0, 15, 30, 28);
        global::Build.Button("ValueDown", panel.valueChangeArrows.transform, "-", panel.DecrementVal, 0, -15, 30, 28);
        panel.valueChangeArrows2 = global::Build.Rect("Arrows2", t, 40, 0, 30, 60);
        global::Build.Button("ValueUp2", panel.valueChangeArrows2.transform, "+", panel.IncrementVal2, 0, 15, 30, 28);
        global::Build.Button("ValueDown2", panel.valueChangeArrows2.transform, "-", panel.DecrementVal2, 0, -15, 30, 28);

        // The cost texts sit at x 90, 140 and 190. Each is 50 pixels wide, so they just touch.
        panel.uploadCostText = global::Build.Text("UploadCost", t, "", 90, 0, 50, 30);
        panel.downloadText = global::Build.Text("EnergyCost", t, "", 140, 0, 50, 30);
        panel.timeText = global::Build.Text("TimeCost", t, "", 190, 0, 50, 30);

        // The close button is built with a null onClick because its listener belongs to the
        // UICommandPanelClose added to the same object.
        Button close = global::Build.Button("CloseButton", t, "x", null, 240, 15, 30, 30);
        UICommandPanelClose closer = close.gameObject.AddComponent<UICommandPanelClose>();
        closer.targetPanel = panel;
        close.onClick.AddListener(closer.onPress);
        // The drag handle sits under the close button, at y -15 against the close button's 15.
        UICommandPanelDrag drag = global::Build.Image("DragHandle", t, 240, -15, 30, 30, Color.grey).gameObject.AddComponent<UICommandPanelDrag>();
        drag.associatedPanel = panel;
        return Template(go);
    }

    static void Stats(Transform screen, CommandExecutionSystem exec)
    {
        // The stats box is centred at y 480, above the command panel. The status box and
        // chronograph are placed on the screen itself at x 90, outside the box.
        Image box = global::Build.Panel("RoverStats", screen, 500, 480, 820, 110);
        RoverStatsUpdater stats = box.gameObject.AddComponent<RoverStatsUpdater>();
        Transform b = box.transform;
        stats.text1 = global::Build.Text("StatsLabels", b, "", -300, 10, 200, 90);
        stats.text2 = global::Build.Text("CurrentCommand", b, "", 300, 10, 200, 90);
        stats.hpText = global::Build.Text("HealthText", b, "", -80, 25, 100, 30);
        stats.energyText = global::Build.Text("EnergyText", b, "", -80, -5, 100, 30);
        stats.hpBar = global::Build.Image("HealthBar", b, 30, 25, 100, 20, Color.red).gameObject;
        stats.energyBar = global::Build.Image("EnergyBar", b, 30, -5, 100, 20, Color.blue).gameObject;
        Image statusBox = global::Build.Image("StatusesBox", b, 150, 0, 200, 100, Dark);
        stats.text3 = global::Build.Text("Statuses", statusBox.transform, "", 0, 0, 190, 90);
        // The scroller is given the Statuses text it moves, and stats3Overflow points
        // RoverStatsUpdater at the same scroller.
        TextOverflowScroller scroller = statusBox.gameObject.AddComponent<TextOverflowScroller>();
        scroller.obj = stats.text3.gameObject;
        stats.stats3Overflow = scroller;

        exec.StatusBox = global::Build.Image("StatusBox", screen, 90, 480, 40, 40, Color.yellow).gameObject.AddComponent<StatusBoxHandler>();
        // The chronograph draws through a RawImage, and its handler is given that same RawImage.
        RawImage dial = global::Build.Rect("Chronograph", screen, 90, 420, 60, 60).AddComponent<RawImage>();
        ChronographHandler chrono = dial.gameObject.AddComponent<ChronographHandler>();
        chrono.chronograph = dial;
        exec.chronograph = chrono;
    }

    static void InboxPanel(Transform screen, Inbox inbox)
    {
        Image panel = global::Build.Panel("InboxPanel", screen, 500, 60, 820, 760);
        // ReportList is a direct child of InboxPanel. Taskbar later takes its parent to reach the
        // panel.
        GameObject reports = global::Build.Rect("ReportList", panel.transform, 0, -40, 780, 660);
        reports.AddComponent<VerticalLayoutGroup>().spacing = 4;
        inbox.reportListParent = (RectTransform)reports.transform;

        Image listing = global::Build.Image("ReportListing", panel.transform, 0, 0, 760, 150, new Color(0.2f, 0.2f, 0.25f, 1f));
        UIReportListing l = listing.gameObject.AddComponent<UIReportListing>();
        Transform t = listing.transform;
        l.txtReportNumber = global::Build.Text("ReportNumber", t, "", -330, 50, 80, 30);
        l.txtReportTitle = global::Build.Text("ReportTitle", t, "", -60, 50, 420, 30);
        l.txtReportText = global::Build.Text("ReportText", t, "", -60, -20, 560, 100);
        l.imgArrCommandImages = new List<Image>();
        for (int i = 0; i < 4; i++)
            l.imgArrCommandImages.Add(global::Build.Image("ReportIcon" + (i + 1), t, 250 + i * 30, 50, 26, 26, Color.white));
        global::Build.Button("OpenListing", t, "Open", l.OpenReport, 310, -40, 100, 40);
        // The listing is built inside the panel and then kept as the template for the inbox's
        // report listings.
        inbox.prefabReportListing = Template(listing.gameObject);
    }

    static void ReportWindowPrefab(Inbox inbox)
    {
        // After the anchor and pivot change below, anchoredPosition (460, -290) measures from the
        // parent's top-left corner to the window's top-left corner: 460 pixels right and 290 down.
        Image window = global::Build.Image("ReportWindow", inbox.windowHandler.transform, 460, -290, 600, 500, new Color(0.9f, 0.9f, 0.85f, 1f));
        UIReportWindow w = window.gameObject.AddComponent<UIReportWindow>();
        w.rectTransform = window.rectTransform;
        // TitleBar's drag bounds are written for a window anchored and pivoted at the screen's top left.
        w.rectTransform.anchorMin = w.rectTransform.anchorMax = w.rectTransform.pivot = new Vector2(0, 1);
        Transform t = window.transform;
        // Anchored to the window's top centre at y -15, the 30-pixel bar covers the window's top
        // 30 pixels.
        Image bar = global::Build.Image("TitleBar", t, 0, -15, 600, 30, Dark);
        w.titleBar = bar.rectTransform;
        w.titleBar.anchorMin = w.titleBar.anchorMax = new Vector2(0.5f, 1f);
        bar.gameObject.AddComponent<TitleBar>().windowToMove = window.rectTransform;
        w.windowTitle = global::Build.Text("WindowTitle", bar.transform, "", -80, 0, 400, 30);
        // The three window buttons sit at x 200, 235 and 270, inside the right half of the
        // 600-pixel bar.
        global::Build.Button("Minimise", bar.transform, "_", w.Minimize, 200, 0, 30, 26);
        global::Build.Button("Maximise", bar.transform, "[]", w.Maximize, 235, 0, 30, 26);
        global::Build.Button("Close", bar.transform, "x", w.CloseWindow, 270, 0, 30, 26);

        // The summary and detail panels occupy the same 580 by 440 area below the title bar.
        GameObject summary = global::Build.Rect("SummaryPanel", t, 0, -20, 580, 440);
        UIReportSummaryPanel summ = summary.AddComponent<UIReportSummaryPanel>();
        summ.reportWindowReference = w;
        GameObject summaryList = global::Build.Rect("SummaryList", summary.transform, 0, 0, 560, 420);
        summaryList.AddComponent<VerticalLayoutGroup>().spacing = 2;
        summ.summaryPanel = summaryList.transform;
        // The summary item gets its Button here rather than through Build.Button, so Trigger is
        // wired with AddListener on the next lines.
        Image item = global::Build.Image("SummaryItem", t, 0, 0, 540, 34, Color.white);
        UIReportSummaryButton itemButton = item.gameObject.AddComponent<UIReportSummaryButton>();
        Button itemClick = item.gameObject.AddComponent<Button>();
        itemClick.targetGraphic = item;
        itemClick.onClick.AddListener(itemButton.Trigger);
        global::Build.Image("SummaryItemIcon", item.transform, -250, 0, 30, 30, Color.white);
        global::Build.Text("SummaryItemTime", item.transform, "", -150, 0, 120, 30);
        global::Build.Text("SummaryItemCoords", item.transform, "", 50, 0, 200, 30);
        summ.commandSummaryPrefab = Template(item.gameObject);
        w.summPanel = summ;

        GameObject detail = global::Build.Rect("DetailPanel", t, 0, -20, 580, 440);
        UIReportDetailPanel deet = detail.AddComponent<UIReportDetailPanel>();
        GameObject detailList = global::Build.Rect("DetailList", detail.transform, 0, 0, 560, 420);
        detailList.AddComponent<VerticalLayoutGroup>().spacing = 6;
        deet.detailPanel = detailList.transform;
        Image content = global::Build.Image("DetailItem", t, 0, 0, 540, 160, Color.white);
        UIReportWindowDetail d = content.gameObject.AddComponent<UIReportWindowDetail>();
        Transform c = content.transform;
        d.headerImgCmd = global::Build.Image("DetailIcon", c, -250, 60, 30, 30, Color.white);
        d.headerTxtCmdName = global::Build.Text("DetailCommand", c, "", -130, 60, 180, 30);
        d.headerTxtTime = global::Build.Text("DetailTime", c, "", 40, 60, 120, 30);
        d.headerTxtMapCoords = global::Build.Text("DetailCoords", c, "", 180, 60, 120, 30);
        d.imagePanel = global::Build.Rect("DetailImagePanel", c, 0, -20, 520, 120);
        d.image = global::Build.Image("DetailImage", d.imagePanel.transform, 0, 0, 100, 100, Color.white);
        d.textPanel = global::Build.Rect("DetailTextPanel", c, 0, -20, 520, 120);
        d.text = global::Build.Text("DetailText", d.textPanel.transform, "", 0, 0, 520, 120);
        // One detail template serves all four content kinds: text, image, and both mixed layouts.
        // Its image panel and text panel overlap.
        GameObject detailPrefab = Template(content.gameObject);
        deet.prefabContentText = detailPrefab;
        deet.prefabContentImage = detailPrefab;
        deet.prefabContentMixedHorizontal = detailPrefab;
        deet.prefabContentMixedVertical = detailPrefab;
        w.deetPanel = deet;
        inbox.prefabUIReportWindow = Template(window.gameObject);
    }

    static UITaskbar Taskbar(Transform screen, Inbox inbox, UICommandList list)
    {
        // Centred at y -360 with height 60, the taskbar spans -390 to -330, just below the command
        // and inbox panels, which reach down to -320.
        Image bar = global::Build.Panel("Taskbar", screen, 500, -360, 820, 60);
        UITaskbar taskbar = bar.gameObject.AddComponent<UITaskbar>();
        taskbar.commandPanel = list.page.gameObject;
        // reportListParent.parent is InboxPanel because InboxPanel made ReportList its direct
        // child, so this line must run after InboxPanel.
        taskbar.inboxPanel = inbox.reportListParent.parent.gameObject;
        taskbar.reportContentPanel = inbox.reportListParent.gameObject;
        Transform t = bar.transform;
        global::Build.Button("CommandsTab", t, "Commands", taskbar.ToggleCommandPanel, -330, 0, 140, 44);
        global::Build.Button("InboxTab", t, "Inbox", taskbar.ToggleInboxPanel, -180, 0, 140, 44);
        global::Build.Button("ClearFilters", t, "All", taskbar.DisableAllFilters, 340, 0, 100, 44);
        taskbar.uiFilterButtons = new List<UIFilterButton>();
        // These are parallel arrays, like the palette's. Substring(6) removes Filter, so
        // FilterWall is labelled Wall. The buttons sit at x -40, 50, 140 and 230, left of the All
        // button at 340.
        string[] names = { "FilterWall", "FilterLandmark", "FilterWeather", "FilterMap" };
        InfoType[] types = { InfoType.Wall, InfoType.Landmark, InfoType.Weather, InfoType.Map };
        for (int i = 0; i < names.Length; i++)
        {
            Button b = global::Build.Button(names[i], t, names[i].Substring(6), null, -40 + i * 90, 0, 84, 44);
            UIFilterButton filter = b.gameObject.AddComponent<UIFilterButton>();
            filter.taskbar = taskbar;
            filter.type = types[i];
            filter.defColor = Color.white;
            filter.onColor = Color.green;
            b.onClick.AddListener(filter.Toggle);
            taskbar.uiFilterButtons.Add(filter);
        }
        return taskbar;
    }

    static GameObject SummaryScreen(Transform canvas)
    {
        GameObject screen = global::Build.Stretch("SummaryScreen", canvas);
        EndOfDaySummaryHandler s = screen.AddComponent<EndOfDaySummaryHandler>();
        // A full-screen, half-transparent button is laid down first. The panel created after it
        // draws on top and catches clicks inside itself, while clicks elsewhere reach
        // ClickAnywhereElse.
        Button elsewhere = global::Build.Button("ClickAnywhereElse", screen.transform, "", s.ClickAnywhereElse, 0, 0, 1920, 1080);
        elsewhere.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        Transform p = global::Build.Panel("SummaryPanel", screen.transform, 0, 0, 900, 600).transform;
        s.titleText = global::Build.Text("SummaryTitle", p, "", 0, 250, 600, 50);
        s.summaryText = global::Build.Text("SummaryText", p, "", 0, 60, 840, 300);
        s.healthChangeImg = global::Build.Image("HealthChangeIcon", p, -300, -150, 40, 40, Color.white);
        s.healthChangeText = global::Build.Text("HealthChange", p, "", -220, -150, 100, 40);
        s.batteryChangeImg = global::Build.Image("BatteryChangeIcon", p, -50, -150, 40, 40, Color.white);
        s.batteryChangeText = global::Build.Text("BatteryChange", p, "", 30, -150, 100, 40);
        s.commandsCompletedText = global::Build.Text("CommandsCompleted", p, "", 0, -210, 600, 40);
        s.openReportButton = global::Build.Button("SummaryOpenReport", p, "Open Report", s.OpenReportForDay, 0, -260, 240, 50);
        // The five status voice clips are empty clips named after their fields.
        s.VO_Status_Good = global::Build.Clip("VO_Status_Good");
        s.VO_Status_MedHP = global::Build.Clip("VO_Status_MedHP");
        s.VO_Status_MedBatt = global::Build.Clip("VO_Status_MedBatt");
        s.VO_Status_MedBattHP = global::Build.Clip("VO_Status_MedBattHP");
        s.VO_Status_LowHP = global::Build.Clip("VO_Status_LowHP");
        // The summary screen, like the other full screens below, is hidden as it is built.
        return global::Build.Hidden(screen);
    }

    static GameObject EndOfWeek(Transform canvas, GameObject social)
    {
        // A black full-screen image with one centred text. It is handed the social screen before
        // being hidden.
        Image screen = global::Build.Image("EndOfWeekScreen", canvas, 0, 0, 1920, 1080, Color.black);
        EndOfWeekHandler e = screen.gameObject.AddComponent<EndOfWeekHandler>();
        e.SocialMediaScreen = social;
        e.txt = global::Build.Text("EndOfWeekText", screen.transform, "", 0, 0, 800, 80);
        return global::Build.Hidden(screen.gameObject);
    }

    static GameObject SocialMedia(Transform canvas, GameObject commandScreen)
    {
        Image screen = global::Build.Image("SocialMediaScreen", canvas, 0, 0, 1920, 1080, Dark);
        SocialMediaResultsScreenManager m = screen.gameObject.AddComponent<SocialMediaResultsScreenManager>();
        m.CommandScreen = commandScreen;
        m.SocialMediaScreen = screen.gameObject;
        // Tweets and news stack in two vertical layout columns, at x -300 and 550.
        m.TweetContainer = global::Build.Rect("TweetContainer", screen.transform, -300, 0, 900, 900);
        m.TweetContainer.AddComponent<VerticalLayoutGroup>().spacing = 8;
        m.NewsContainer = global::Build.Rect("NewsContainer", screen.transform, 550, 0, 600, 900);
        m.NewsContainer.AddComponent<VerticalLayoutGroup>().spacing = 8;
        global::Build.Button("ContinueButton", screen.transform, "Continue", m.continueGame, 550, -480, 240, 60);

        Image tweet = global::Build.Image("Tweet", screen.transform, 0, 0, 880, 120, Color.white);
        TweetObject to = tweet.gameObject.AddComponent<TweetObject>();
        Transform t = tweet.transform;
        to.avatar = global::Build.Image("Avatar", t, -400, 20, 60, 60, Color.white);
        to.avatars = new List<Sprite> { global::Build.Sprite("avatar1"), global::Build.Sprite("avatar2") };
        to.tweetText = global::Build.Text("TweetText", t, "", 40, 20, 760, 80);
        to.replyCount = global::Build.Text("ReplyCount", t, "0", -100, -45, 80, 30);
        to.retweetCount = global::Build.Text("RetweetCount", t, "0", 50, -45, 80, 30);
        to.favCount = global::Build.Text("FavCount", t, "0", 250, -45, 80, 30);
        // The like button's TweetButton is pointed at the tweet's favourite count text.
        Button like = global::Build.Button("LikeButton", t, "Like", null, 180, -45, 60, 30);
        TweetButton likeCounter = like.gameObject.AddComponent<TweetButton>();
        likeCounter.text = to.favCount;
        like.onClick.AddListener(likeCounter.updateText);
        // Template returns the object, from which the TweetObject is read to fill the typed
        // TweetPrefab field. The news template is handled the same way.
        m.TweetPrefab = Template(tweet.gameObject).GetComponent<TweetObject>();

        Image news = global::Build.Image("News", screen.transform, 0, 0, 580, 120, Color.white);
        NewsObject n = news.gameObject.AddComponent<NewsObject>();
        n.newsText = global::Build.Text("NewsText", news.transform, "", 0, 0, 560, 110);
        m.newsObject = Template(news.gameObject).GetComponent<NewsObject>();
        return global::Build.Hidden(screen.gameObject);
    }

    static GameObject GameOver(Transform canvas)
    {
        // A black full-screen image whose text gives the rover's farewell and the restart prompt.
        Image screen = global::Build.Image("GameOverScreen", canvas, 0, 0, 1920, 1080, Color.black);
        GameOverScreen g = screen.gameObject.AddComponent<GameOverScreen>();
        g.text = global::Build.Text("GameOverText", screen.transform,
            "Captain, I have been damaged beyond repair and can no longer continue our mission together.\n"
            + "Goodbye captain. It was a pleasure working with you.\n\nPress Left Mouse Button to restart.", 0, 0, 1200, 300);
        return global::Build.Hidden(screen.gameObject);
    }

    static GameObject PauseMenu(Transform canvas)
    {
        GameObject pause = global::Build.Stretch("PauseMenu", canvas);
        Image panel = global::Build.Image("PauseMenuPanel", pause.transform, 0, 0, 1920, 1080, new Color(0, 0, 0, 0.8f));
        PauseMenuHandler h = panel.gameObject.AddComponent<PauseMenuHandler>();
        Transform p = panel.transform;

        // The root menu's buttons use Build.Button's default 300 by 50 size, 80 pixels apart from
        // y 200 to -200 inside the 600-pixel panel.
        h.RootMenu = global::Build.Panel("PauseRoot", p, 0, 0, 500, 600).gameObject;
        Transform r = h.RootMenu.transform;
        global::Build.Button("Resume", r, "Resume", h.exitPauseMenu, 0, 200);
        global::Build.Button("PauseHowToPlay", r, "How to Play", h.showHowToPlay, 0, 120);
        global::Build.Button("PauseSettings", r, "Settings", h.showSettingsMenu, 0, 40);
        global::Build.Button("PauseCredits", r, "Credits", h.showCreditsMenu, 0, -40);
        global::Build.Button("ReturnToMenu", r, "Main Menu", h.showReturnToMenuSubMenu, 0, -120);
        global::Build.Button("PauseQuit", r, "Quit", h.showQuitGameSubMenu, 0, -200);

        // Each submenu is a hidden panel on the same backdrop as the root, and every No or Back
        // button calls returnToRootMenu.
        h.ReturnToMenuSubMenu = global::Build.Hidden(global::Build.Panel("ReturnToMenuSubMenu", p, 0, 0, 500, 400).gameObject);
        global::Build.Text("ReturnQuestion", h.ReturnToMenuSubMenu.transform, "Return to the main menu?", 0, 100);
        global::Build.Button("ConfirmReturn", h.ReturnToMenuSubMenu.transform, "Yes", h.returnToMenu, 0, 0);
        global::Build.Button("CancelReturn", h.ReturnToMenuSubMenu.transform, "No", h.returnToRootMenu, 0, -80);

        h.QuitGameSubMenu = global::Build.Hidden(global::Build.Panel("PauseQuitSubMenu", p, 0, 0, 500, 400).gameObject);
        global::Build.Text("PauseQuitQuestion", h.QuitGameSubMenu.transform, "Quit the game?", 0, 100);
        global::Build.Button("ConfirmQuit", h.QuitGameSubMenu.transform, "Yes", h.quitGame, 0, 0);
        global::Build.Button("CancelQuit", h.QuitGameSubMenu.transform, "No", h.returnToRootMenu, 0, -80);

        h.HowToPlayMenu = global::Build.Hidden(global::Build.Panel("PauseHowToPlayMenu", p, 0, 0, 900, 500).gameObject);
        global::Build.Text("PauseHowToPlayText", h.HowToPlayMenu.transform,
            "Queue the day's commands and send them. Keep an eye on battery and health.", 0, 60, 800, 200);
        global::Build.Button("HowToPlayBack", h.HowToPlayMenu.transform, "Back", h.returnToRootMenu, 0, -180);

        h.SettingsMenu = global::Build.Hidden(global::Build.Panel("PauseSettingsMenu", p, 0, 0, 500, 400).gameObject);
        Transform s = h.SettingsMenu.transform;
        // Build.Label returns each toggle button's own label Text, so the handler holds the text
        // shown on that toggle. The starting strings read On, Fullscreen and Enabled.
        h.MuteAudioSettingText = global::Build.Label(global::Build.Button("PauseAudioToggle", s, "Audio: On", h.toggleMuteAudio, 0, 120));
        h.WindowModeSettingText = global::Build.Label(global::Build.Button("PauseWindowToggle", s, "Mode: Fullscreen", h.toggleWindowMode, 0, 40));
        h.VOSettingText = global::Build.Label(global::Build.Button("PauseVoiceoverToggle", s, "Voiceover: Enabled", h.toggleVoiceover, 0, -40));
        global::Build.Button("PauseSettingsBack", s, "Back", h.returnToRootMenu, 0, -120);

        h.CreditsMenu = global::Build.Hidden(global::Build.Panel("PauseCreditsMenu", p, 0, 0, 500, 400).gameObject);
        global::Build.Text("PauseCreditsText", h.CreditsMenu.transform, "Made by the rover team.", 0, 60);
        global::Build.Button("PauseCreditsBack", h.CreditsMenu.transform, "Back", h.returnToRootMenu, 0, -120);
        // The whole pause menu starts hidden. Inside it, the root menu is the only panel left
        // active.
        return global::Build.Hidden(pause);
    }
}
