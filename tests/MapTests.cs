/*
 * Plays scripted sessions on the map scene through the StandIn Game helper. It checks the map, the
 * command palette and queue, a day's run and its effects on the rover and weather, and the
 * end-of-day and end-of-week screens. Each test starts a fresh Game(5), feeds input steps to Play
 * in order, runs the queued commands with RunDay and ends with Game.NoErrors, so each step leans
 * on what earlier ones left queued or shown. The tile-menu test shows the drag directions on the
 * tile button: left queues a move, up a scan, down nothing, and right opens the tile's report. The
 * rover starts at (3, 4), the origin for the costs and distances traced below.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs 7-15: the map scene and a day of commands, played by typed input.
/// </summary>
public class MapTests
{
    /// <summary>
    /// Shorthand for the command list, which holds the queued panels in order, their required
    /// bandwidth and the send button.
    /// </summary>
    static UICommandList List => Game.Exec.CommandList;

    [Fact]
    public void Map_is_built_with_the_rover_on_its_start_tile_and_hover_zoom_and_pan_work()
    {
        Game g = new Game(5);
        // The map's size matches the scene's, and [11, 11] is filled, so both sides are at least
        // 12.
        Assert.Equal(new Vector2Int(MapScene.Width, MapScene.Height), MapData.dimensions);
        Assert.NotNull(MapData.map[11, 11]);
        Map_Navigator nav = MapData.mapNavigator;
        // The rover icon sits at the world point of cell (3, 4), which the first information in
        // the starting report also names.
        Assert.Equal(nav.MapPtToWorldPt(new Vector2(3, 4)), (Vector2)nav.RoverLocationIcon.transform.position);
        InformationType start = InformationArchive.inst.RetrieveInformation(Inbox.inst.reports[0].attachedInfo[0]);
        Assert.Equal(new Vector2Int(3, 4), start.assocMapCoords);
        Game.Exec.OnApplicationFocus(true);
        Assert.Equal(1f, AudioListener.volume);

        // Hovering a tile shows the tile button and a tooltip headed by its coordinates. (5, 4)
        // has no information yet, while the start tile lists its condition.
        g.Play("point Tile_5_4");
        Assert.True(nav.TileButton.activeSelf);
        Assert.Equal(new Vector2Int(5, 4), nav.CurrentHoveredTile);
        Assert.Equal("(5, 4)\nNo Known Info", g.Text("TooltipText"));
        g.Play("point Tile_3_4");
        Assert.Contains("Condition: Planet Surface", g.Text("TooltipText"));
        // A screen point off the map hides the tile button.
        g.Play("point 1900 60");
        Assert.False(nav.TileButton.activeSelf);

        // One scroll step zooms the map to 1.5 times. A middle-button drag pans by the drag, 300
        // units, but a further 1000 stops at 450, so panning is bounded.
        g.Play("scroll Map 1");
        Assert.Equal(1.5f, nav.transform.localScale.x, 3);
        g.Play("drag Map 300 0 middle");
        Assert.Equal(300f, ((RectTransform)nav.transform).localPosition.x, 1);
        g.Play("drag Map 1000 0 middle");
        Assert.Equal(450f, ((RectTransform)nav.transform).localPosition.x, 1);

        Assert.True(Game.Named("MapMask").GetComponent<Mask>().enabled);
        Assert.Equal(2.8125f, Game.Exec.SpecialFXCamera.orthographicSize, 3);
        // The nebula's texture offset must have moved away from zero by this point.
        Assert.NotEqual(Vector2.zero, Game.Named("Nebula").GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex"));
        Game.NoErrors();
    }

    [Fact]
    public void Palette_nodes_show_their_costs_and_add_or_retype_command_panels()
    {
        // Hovering a palette node shows its help text and costs. A move takes 3 upload, plus 10
        // battery and 2 hours per KM. The upload icon shows its own help and no cost.
        Game g = new Game(5).Play("point MoveNode");
        Assert.Equal(UICommandLibrary.inst.GetHelperText(RoverCommandType.MOVEMENT), g.Text("CommandHelperText"));
        Assert.Equal("+ 3", g.Text("AddUploadText"));
        Assert.Equal("+ 10/KM", g.Text("AddBatteryText"));
        Assert.Equal("+ 2/KM", g.Text("AddTimeText"));
        g.Play("point UploadIcon");
        Assert.StartsWith("Upload", g.Text("CommandHelperText"));
        Assert.Equal("", g.Text("AddUploadText"));

        // Dropping a scan node on the list appends a scan, and HibernateCreate appends a hibernate
        // after it.
        g.Play("drag ScanNode CommandList", "click HibernateCreate");
        Assert.Equal(new[] { RoverCommandType.DATA_CAPTURE, RoverCommandType.HIBERNATE }, List.commandPanels.ConvertAll(p => p.commandType));
        // Dropping a drill node on the first queued command retypes it in place instead of adding
        // one, leaving two panels that need 5 bandwidth.
        g.Play("drag DrillNode QueuedCommand#1");
        Assert.Equal(new[] { RoverCommandType.DRILL, RoverCommandType.HIBERNATE }, List.commandPanels.ConvertAll(p => p.commandType));
        Assert.Equal(5, List.requiredSendBandwidth);
        // Hovering a queued icon shows the help for its current type, which is drill after the
        // retype.
        g.Play("point CommandIcon#1");
        Assert.Equal(UICommandLibrary.inst.GetHelperText(RoverCommandType.DRILL), g.Text("CommandHelperText"));
        g.Play("point CommandIcon#2");
        Assert.Equal(UICommandLibrary.inst.GetHelperText(RoverCommandType.HIBERNATE), g.Text("CommandHelperText"));
        Game.NoErrors();
    }

    [Fact]
    public void Editing_the_queue_normalises_values_keeps_totals_and_refuses_what_is_over_the_limits()
    {
        Game g = new Game(5);
        Assert.Equal("0 / 100", g.Text("EnergyStat"));
        // After ValueUp the X field reads 4, and the 20 typed in Y is pulled down to 11. The move
        // costs 14 hours and 70 energy, the 2/KM and 10/KM rates over 7 KM, and MapLines gains two
        // children.
        g.Play("click MoveCreate", "click ValueUp", "type YField 20");
        UICommandPanel move = List.commandPanels[0];
        Assert.Equal("4", move.vecField.leftInputField.text);
        Assert.Equal("11", move.vecField.rightInputField.text);
        Assert.Equal(14, move.estTimeCost);
        Assert.Equal("14 / 24", g.Text("TimeStat"));
        Assert.Equal("70 / 100", g.Text("EnergyStat"));
        Assert.True(List.buttonSendToRover.interactable);
        Assert.Equal(2, Game.Named("MapLines").transform.childCount);

        // A hibernate of 30 is capped at 24, and 14 + 24 gives 38 of 24 hours. The time stat turns
        // red, the send button is disabled and clicking it starts nothing.
        g.Play("click HibernateCreate", "type ValueField 30");
        Assert.Equal("24", List.commandPanels[1].integerField.text);
        Assert.Equal("38 / 24", g.Text("TimeStat"));
        Assert.Equal(Color.red, Game.Named("TimeStat").GetComponent<Text>().color);
        Assert.False(List.buttonSendToRover.interactable);
        g.Play("click SendButton");
        Assert.False(CommandExecutionSystem.isExecuting);

        // ValueDown on the second panel gives 23. Closing that panel brings time back under the
        // limit and re-enables sending.
        g.Play("click ValueDown#2");
        Assert.Equal("23", List.commandPanels[1].integerField.text);
        g.Play("click CloseButton#2");
        Assert.Single(List.commandPanels);
        Assert.True(List.buttonSendToRover.interactable);
        // A drill value typed as non-numeric text still reaches 2 after one ValueUp.
        g.Play("click DrillCreate", "type ValueField abc", "click ValueUp#2");
        Assert.Equal("2", List.commandPanels[1].integerField.text);
        g.Play("click CloseButton#2");

        // Each scan adds 3 upload to the move's 3: two scans give 9 and three give 12. The fourth
        // ScanCreate is refused, leaving four panels, and sending stays disabled.
        g.Play("click ScanCreate", "click ScanCreate");
        Assert.Equal(9, List.requiredSendBandwidth);
        g.Play("click ScanCreate", "click ScanCreate");
        Assert.Equal(12, List.requiredSendBandwidth);
        Assert.Equal(4, List.commandPanels.Count);
        Assert.False(List.buttonSendToRover.interactable);

        // Dragging the last handle up 180 leaves the move first. Dragging the move's handle down
        // 110 puts it third, and its sibling index follows the list order.
        g.Play("drag DragHandle#4 0 180");
        Assert.Equal(new[] { RoverCommandType.MOVEMENT, RoverCommandType.DATA_CAPTURE, RoverCommandType.DATA_CAPTURE, RoverCommandType.DATA_CAPTURE }, List.commandPanels.ConvertAll(p => p.commandType));
        g.Play("drag DragHandle#1 0 -110");
        Assert.Equal(RoverCommandType.MOVEMENT, List.commandPanels[2].commandType);
        Assert.Equal(List.commandPanels[2].transform.GetSiblingIndex(), List.commandPanels[1].transform.GetSiblingIndex() + 1);
        Game.NoErrors();
    }

    [Fact]
    public void Tile_menu_adds_a_move_or_scan_opens_a_report_or_cancels()
    {
        // The inbox tab is open beforehand, so the page check shows that adding a command brings
        // the command page back; the move holds the chosen tile.
        Game g = new Game(5).Play("click InboxTab", "point Tile_5_4", "drag TileButton -100 0");
        Assert.Single(List.commandPanels);
        Assert.Equal(RoverCommandType.MOVEMENT, List.commandPanels[0].commandType);
        Assert.Equal(new Vector2(5, 4), List.commandPanels[0].vecField.GetValues());
        Assert.True(List.page.gameObject.activeSelf);

        g.Play("point Tile_7_6", "drag TileButton 0 100");
        Assert.Equal(RoverCommandType.DATA_CAPTURE, List.commandPanels[1].commandType);
        Assert.Equal(new Vector2(7, 6), List.commandPanels[1].vecField.GetValues());

        // Dragging down adds nothing, and holding the tile button pressed for 0.5 s or 0.05 s
        // leaves its first child hidden.
        g.Play("point Tile_2_2", "drag TileButton 0 -100", "press TileButton", "wait 0.5", "release");
        Assert.Equal(2, List.commandPanels.Count);
        Assert.False(Game.Named("TileButton").transform.GetChild(0).gameObject.activeSelf);
        g.Play("press TileButton", "wait 0.05");
        Assert.False(Game.Named("TileButton").transform.GetChild(0).gameObject.activeSelf);
        g.Play("release");

        // Dragging right on the start tile, which has information, opens one report window.
        g.Play("point Tile_3_4", "drag TileButton 100 0");
        Assert.Equal(1, Inbox.inst.windowHandler.transform.childCount);
        Game.NoErrors();
    }

    [Fact]
    public void A_day_moves_the_rover_scans_rests_reports_and_moves_time_on()
    {
        // The 4x speed button sets the execution multiplier to 6.
        Game g = new Game(5).Play("click Speed4x");
        Assert.Equal(6f, TimeAndHistorySystem.executionLoopSpeedMultiplier);
        // Queues a move to (5, 4), a scan at (6, 5), a three-hour hibernate and an error report.
        g.Play("point Tile_5_4", "drag TileButton -100 0", "point Tile_6_5", "drag TileButton 0 100",
            "click HibernateCreate", "type ValueField 3", "click ErrorReportCreate");
        g.RunDay();

        // Using the rates below, the battery goes 100 − 20 − 10 + 30 − 10 = 90. All four commands
        // run, and the clock rolls over to day 1 hour 0.
        Assert.Equal(new Vector2Int(5, 4), RoverStateManager.getCurrentGridPosition());
        // move 4 h at 5/h, scan 1 h at 10/h, hibernate 3 h at +10/h, report 2 h at 5/h
        Assert.InRange(RoverStateManager.currBatteryEnergy, 89f, 90.01f);
        Assert.Equal(1, TimeAndHistorySystem.currentTime.day);
        Assert.Equal(0, TimeAndHistorySystem.currentTime.hour);
        Assert.Equal(4, Inbox.inst.RetrieveLatestReport().commandsExecuted);
        Assert.True(InformationArchive.inst.RetrieveAllInfoForMapCoordinates(new Vector2Int(6, 5)).Exists(i => i.origCmd == RoverCommandType.DATA_CAPTURE));
        // Afterwards the rover is idle, its move sound is stopped and the map lines for the
        // finished queue are gone.
        Assert.Equal("DAY 1 HOUR 0\nCurrent Command:\nIDLE", g.Text("CurrentCommand"));
        Assert.Equal("90/100", g.Text("EnergyText"));
        Assert.False(SoundHandler.handler.RoverMoveLoop.isPlaying);
        Assert.Equal(0, Game.Named("MapLines").transform.childCount);
        Game.NoErrors();
    }

    [Fact]
    public void A_wall_blocks_a_move_with_damage_and_a_blocked_interrupt()
    {
        // The move to (3, 8) is stopped by a boulder before y reaches 6, which costs 5 health and
        // reveals the walls.
        Game g = new Game(5).Play("click Speed4x", "point Tile_3_8", "drag TileButton -100 0");
        g.RunDay();
        Assert.Equal(95f, RoverStateManager.currPhysicalHealth);
        Assert.True(RoverStateManager.getCurrentGridPosition().y < 6);
        Assert.Contains("Move (3, 8) interrupted by Boulder.", Game.Exec.SummaryScreen.GetComponent<EndOfDaySummaryHandler>().summaryText.text);
        Assert.True(WallHandler.getWalls().TrueForAll(w => w.isVisible));
        Game.NoErrors();
    }

    [Fact]
    public void Drilling_the_mineral_tile_heals_and_takes_its_minerals()
    {
        // Health is lowered to 70 first so the gain from drilling the mineral tile (5, 4) shows.
        // The 2 KM move there costs 20 battery, and drilling takes the rest down to about 73,
        // leaving 30 minerals.
        Game g = new Game(5).Play("click Speed4x", "point Tile_5_4", "drag TileButton -100 0", "click DrillCreate", "type ValueField 2");
        RoverStateManager.SetCurrPhysicalHealth(70);
        g.RunDay();
        // 2 hours at 5 health per hour
        Assert.Equal(80f, RoverStateManager.currPhysicalHealth, 0);
        Assert.Equal(30f, MapData.map[5, 4].minerals, 0);
        Assert.InRange(RoverStateManager.currBatteryEnergy, 73f, 74.01f);
        Game.NoErrors();
    }

    [Fact]
    public void Inspecting_with_a_wrong_passcode_fails_and_away_from_a_landmark_finds_nothing()
    {
        // Inspecting at the start tile (3, 4) finds no landmark.
        Game g = new Game(5).Play("click Speed4x", "click InspectCreate");
        g.RunDay();
        string summary = Game.Exec.SummaryScreen.GetComponent<EndOfDaySummaryHandler>().summaryText.text;
        Assert.Contains("I inspected location (3, 4) but there is no landmark here.", summary);

        // At (8, 8), passcode 1111 is refused for Ancient Beacon and the scene stays 5, unlike
        // 4096 in InboxTests.
        g.Play("click ClickAnywhereElse", "point Tile_8_8", "drag TileButton -100 0", "click InspectCreate", "type ValueField 1111");
        g.RunDay();
        summary = Game.Exec.SummaryScreen.GetComponent<EndOfDaySummaryHandler>().summaryText.text;
        Assert.Contains("I attempted to inspect Ancient Beacon but the passcode was invalid.", summary);
        Assert.Equal(5, Player.ActiveScene);
        Game.NoErrors();
    }

    [Fact]
    public void An_empty_battery_interrupts_and_ends_the_game_unless_recharged()
    {
        // The 7 KM move to (10, 4) would need 70 energy at 10/KM, but only 20 is left. The move is
        // interrupted and a NoBatteryBuff applied, without ending the game.
        Game g = new Game(5).Play("click Speed4x", "point Tile_10_4", "drag TileButton -100 0");
        RoverStateManager.SetCurrBatteryEnergy(20);
        g.RunDay();
        Assert.True(RoverStateManager.hasBuff(typeof(NoBatteryBuff)));
        Assert.Contains("interrupted by Insufficient Battery Energy", Game.Exec.SummaryScreen.GetComponent<EndOfDaySummaryHandler>().summaryText.text);
        Assert.False(Game.Exec.GameOverScreen.activeSelf);

        // Two hours of hibernation recharge enough to clear the buff.
        g.Play("click ClickAnywhereElse", "click HibernateCreate", "type ValueField 2");
        g.RunDay();
        Assert.False(RoverStateManager.hasBuff(typeof(NoBatteryBuff)));
        Assert.False(Game.Exec.GameOverScreen.activeSelf);

        // After a further move toward (0, 4), an error report sent the next day ends the game
        // within 10 s, and its text appears 2.5 s later.
        g.Play("click ClickAnywhereElse", "point Tile_0_4", "drag TileButton -100 0");
        g.RunDay();
        g.Play("click ClickAnywhereElse", "click ErrorReportCreate", "click SendButton", "wait 10");
        Assert.True(Game.Exec.GameOverScreen.activeSelf);
        g.Play("wait 2.5");
        Assert.StartsWith("Captain, my battery has been permanently depleted", g.Text("GameOverText"));
        Game.NoErrors();
    }

    [Fact]
    public void Weather_drifts_grows_and_expires_and_afflicts_the_rover_on_contact()
    {
        Game g = new Game(5).Play("click Speed4x");
        // The first weather event is kept so it can be followed across days.
        WeatherEvent storm = WeatherSystem.weatherEvents[0];
        g.Play("point Tile_6_2", "drag TileButton -100 0");
        g.RunDay();
        // After a day's move to (6, 2), the storm has drifted, grown past 2 in x and become
        // visible. It has also damaged the rover, adding Clogged Panels and a summary line.
        Assert.True(storm.worldPosition.x < 6 && storm.worldPosition.y > 1);
        Assert.True(storm.size.x > 2);
        Assert.True(storm.isVisible);
        Assert.True(RoverStateManager.currPhysicalHealth < 100);
        Assert.True(RoverStateManager.hasBuff("Clogged Panels"));
        Assert.Contains("I Encountered weather: Dust Storm", Game.Exec.SummaryScreen.GetComponent<EndOfDaySummaryHandler>().summaryText.text);

        // Three more days of error reports let every weather event expire.
        for (int day = 1; day < 4; day++) g.Play("click ClickAnywhereElse", "click ErrorReportCreate").RunDay();
        Assert.Empty(WeatherSystem.weatherEvents);
        Game.NoErrors();
    }

    [Fact]
    public void Tiles_give_statuses_dialogue_and_interrupts_by_chance()
    {
        // The rocks at (3, 1) give Bent Wheel and their dialogue within 0.9 s of sending; the sand
        // at (1, 1) later interrupts a move.
        Game g = new Game(5).Play("click Speed4x", "point Tile_3_1", "drag TileButton -100 0", "click SendButton", "wait 0.9");
        Assert.True(RoverStateManager.hasBuff("Bent Wheel"));
        Assert.Equal("These rocks are hard on my wheels, Captain.", CommandExecutionSystem.getCurrRoverDialogueText());
        g.RunDay();

        g.Play("click ClickAnywhereElse", "point Tile_1_1", "drag TileButton -100 0");
        g.RunDay();
        Assert.Contains("interrupted by Stuck in Sand", Game.Exec.SummaryScreen.GetComponent<EndOfDaySummaryHandler>().summaryText.text);
        Game.NoErrors();

        // Ending the move on the rocks rolls their dialogue once, on arrival.
        g = new Game(5).Play("click Speed4x", "point Tile_3_2", "drag TileButton -100 0", "click SendButton");
        // Each extra line gets a null voice entry, so both lists grow together and the tile has
        // more lines to pick from.
        for (int i = 0; i < 3; i++)
        {
            MapData.map[3, 2].roverDialogue.Add("Line " + i);
            MapData.map[3, 2].roverDialogueVO.Add(null);
        }
        HashSet<string> shown = new HashSet<string>();
        // Polls every 0.02 s until no command is current, collecting each dialogue text shown.
        // With the empty text removed, exactly one line must remain.
        while (CommandExecutionSystem.GetCurrentRoverCommand() != null)
        {
            g.Play("wait 0.02");
            shown.Add(Game.Exec.RoverDialogueTxt.text);
        }
        shown.Remove("");
        Assert.Single(shown);
    }

    [Fact]
    public void A_command_that_finishes_in_the_frame_an_interrupt_is_queued_ends_once()
    {
        Game g = new Game(5).Play("click Speed4x");
        // The storm is parked on the rover with no velocity and given an interrupt that fails
        // commands, so a zero-hour hibernate ends in the same frame the interrupt is queued.
        WeatherEvent storm = WeatherSystem.weatherEvents[0];
        storm.worldPosition = new Vector2(3, 4);
        storm.velocity = Vector2.zero;
        storm.interrupts.Add(new InterruptInfliction(60f, new RoverInterrupt { interruptName = "Sandblasted", interruptType = InterruptType.FailedCommand }));
        g.Play("click ErrorReportCreate", "click HibernateCreate", "type ValueField 0").RunDay();
        Assert.Contains("Hibernate 0 hours interrupted by Sandblasted.", g.Text("SummaryText"));
        Game.NoErrors();
    }

    [Fact]
    public void End_of_day_summary_shows_the_results_and_closes_or_opens_the_report()
    {
        // A 2 KM move to (5, 4) costs 20 battery at 10/KM. The summary shows -20 with a red
        // battery image and no health change.
        Game g = new Game(5).Play("click Speed4x", "point Tile_5_4", "drag TileButton -100 0");
        g.RunDay();
        Assert.True(Game.Exec.SummaryScreen.activeSelf);
        Assert.Equal("DAY #0 SUMMARY", g.Text("SummaryTitle"));
        Assert.Equal("Good morning Captain. I'm feeling good today.\nI travelled 2 KM.\n", g.Text("SummaryText"));
        Assert.Equal("-20", g.Text("BatteryChange"));
        Assert.Equal("+0", g.Text("HealthChange"));
        Assert.Equal("1/1 COMMANDS EXECUTED", g.Text("CommandsCompleted"));
        Assert.Equal(Color.red, Game.Exec.SummaryScreen.GetComponent<EndOfDaySummaryHandler>().batteryChangeImg.color);
        g.Play("click ClickAnywhereElse");
        Assert.False(Game.Exec.SummaryScreen.activeSelf);

        // The next day runs an error report, then moves 2 KM back to (3, 4). Its report is the
        // third, Report 2, stamped hour 2, and opening it from the summary closes the summary.
        g.Play("click ErrorReportCreate", "point Tile_3_4", "drag TileButton -100 0").RunDay();
        Assert.Contains("I travelled 2 KM.", g.Text("SummaryText"));
        g.Play("click SummaryOpenReport");
        Assert.False(Game.Exec.SummaryScreen.activeSelf);
        Assert.Equal("Report 2 On Day 1 Hour 2", Game.Named("WindowTitle").GetComponent<Text>().text);
        Game.NoErrors();
    }

    [Fact]
    public void After_the_fifth_day_the_week_screen_and_social_feed_show_and_continue_returns()
    {
        Game g = new Game(5).Play("click Speed4x");
        // Five days each move one tile east, 1 KM a day, from (4, 4) to (8, 4). Only the first
        // four summaries are closed, because after the fifth day the end-of-week screen shows
        // instead.
        for (int day = 0; day < 5; day++)
        {
            g.Play("point Tile_" + (4 + day) + "_4", "drag TileButton -100 0").RunDay();
            if (day < 4) g.Play("click ClickAnywhereElse");
        }
        Assert.Equal(5, TimeAndHistorySystem.currentTime.day);
        Assert.False(Game.Exec.SummaryScreen.activeSelf);
        Assert.True(Game.Exec.EndOfWeekScreen.activeSelf);
        Assert.Equal("END OF WEEK 1", g.Text("EndOfWeekText"));

        // After 4.5 s the social feed holds one tweet citing the 5 KM total and five news items.
        g.Play("wait 4.5");
        SocialMediaResultsScreenManager social = Game.Exec.SocialMediaScreen.GetComponent<SocialMediaResultsScreenManager>();
        Assert.True(Game.Exec.SocialMediaScreen.activeSelf);
        Assert.Equal(1, social.TweetContainer.transform.childCount);
        Assert.Equal(5, social.NewsContainer.transform.childCount);
        Assert.Matches("5( kilometers|KM)", g.Text("TweetText"));
        Assert.Empty(social.roverEvents);

        string likes = g.Text("FavCount");
        // Liking raises the shown count by one. Continue closes both screens, returns to the
        // command screen and clears the tweets.
        g.Play("click LikeButton");
        Assert.Equal(int.Parse(likes) + 1, int.Parse(g.Text("FavCount")));
        g.Play("click ContinueButton", "wait 0.1");
        Assert.False(Game.Exec.SocialMediaScreen.activeSelf);
        Assert.False(Game.Exec.EndOfWeekScreen.activeSelf);
        Assert.True(Game.Exec.CommandScreen.activeSelf);
        Assert.Equal(0, social.TweetContainer.transform.childCount);
        Game.NoErrors();
    }

    [Fact]
    public void Game_over_at_zero_health_shows_its_text_and_a_click_returns_to_the_menu()
    {
        // With health at 4, the boulder at (3, 8) costs 5, as the wall test shows, so health ends
        // at exactly 0.
        Game g = new Game(5).Play("click Speed4x", "point Tile_3_8", "drag TileButton -100 0");
        RoverStateManager.SetCurrPhysicalHealth(4);
        g.Play("click SendButton", "wait 5");
        Assert.True(Game.Exec.GameOverScreen.activeSelf);
        Assert.Equal(0f, RoverStateManager.currPhysicalHealth);
        g.Play("wait 2.5");
        Assert.StartsWith("Captain, I have been damaged beyond repair", g.Text("GameOverText"));
        Assert.False(Game.Exec.CommandScreen.activeSelf);

        // A click with no target, after the text, returns to the menu scene 0 with health reset to
        // 100.
        g.Play("click", "wait 0.1");
        Assert.Equal(0, Player.ActiveScene);
        Assert.Equal(100f, RoverStateManager.currPhysicalHealth);
        Game.NoErrors();
    }
}
