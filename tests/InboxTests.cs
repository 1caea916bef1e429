/*
 * Plays scripted sessions through the StandIn Game helper and checks the inbox, report windows,
 * pause menu, cheat keys and landmark scene change by reading static game state and UI text. Each
 * test builds a fresh Game(5), whose scene then reads as 5 in Player.ActiveScene. It feeds input
 * steps to Play in order, runs a queued day with RunDay and ends with Game.NoErrors. The steps
 * build on each other, so later assertions rely on the windows, filters or settings left by
 * earlier ones.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs 16-19: inbox and report windows, the pause menu, cheats and the landmark's scene change.
/// </summary>
public class InboxTests
{

    [Fact]
    public void Reports_are_listed_newest_first_open_in_windows_and_filter_by_kind()
    {
        // A move to (5, 4) and a scan at (6, 5) are queued through the tile menu, so the day's
        // report carries the scan of (6, 5).
        Game g = new Game(5).Play("click Speed4x", "point Tile_5_4", "drag TileButton -100 0", "point Tile_6_5", "drag TileButton 0 100");
        // ClickAnywhereElse closes the end-of-day summary before the inbox tab is opened, and the
        // tab hides the command list in its place.
        g.RunDay().Play("click ClickAnywhereElse", "click InboxTab");
        Assert.True(Inbox.inst.reportListParent.gameObject.activeInHierarchy);
        Assert.False(Game.Exec.CommandList.gameObject.activeInHierarchy);
        // The two reports are the one present from the start and the one the day produced. Listing
        // #1 shows the newer one, holding (6, 5), so the list reads newest first.
        Assert.Equal(2, Inbox.inst.reports.Count);
        Assert.Equal("#1", Game.Named("ReportNumber").GetComponent<Text>().text);
        Assert.Equal("REPORT: Day 0 Hour 0", g.Text("ReportTitle"));
        Assert.Contains("====(6, 5)====", g.Text("ReportText"));

        // The second listing opens the starting report, titled Report 0.
        g.Play("click OpenListing#2");
        UIReportWindow window = Object.FindObjectOfType<UIReportWindow>();
        Assert.Equal("Report 0 On Day 0 Hour 0", window.windowTitle.text);
        // Reopening through the first listing shows reports[1], the newest, at detail size, with
        // one detail row per attached piece of information.
        g.Play("click Close", "click OpenListing", "wait 0.1");
        window = Object.FindObjectOfType<UIReportWindow>();
        Assert.Equal(UIReportWindow.ReportSize.DETAIL, window.size);
        Assert.Equal(Inbox.inst.reports[1].attachedInfo.Count, window.deetPanel.detailPanel.childCount);
        Assert.Contains("Ground Condition", g.Text("DetailText"));

        g.Play("click Minimise");
        Assert.Equal(UIReportWindow.ReportSize.SUMMARY, window.size);
        Assert.True(window.summPanel.gameObject.activeSelf);
        // Clicking a summary entry returns the window to detail size.
        g.Play("click SummaryItem", "wait 0.5");
        Assert.Equal(UIReportWindow.ReportSize.DETAIL, window.size);
        // Choosing the second summary entry scrolls the detail panel so that row sits at its top.
        // The panel's y is the negative of that row's y, which must be non-zero for the check to
        // mean anything.
        g.Play("click Minimise", "click SummaryItem#2", "wait 0.5");
        float second = window.deetPanel.detailPanel.GetChild(1).GetComponent<RectTransform>().anchoredPosition.y;
        Assert.NotEqual(0f, second);
        Assert.Equal(-second, ((RectTransform)window.deetPanel.detailPanel).anchoredPosition.y);
        // Each Minimise steps down one size: detail, then summary, then a window 30 units tall.
        // Maximise climbs only one step, back to summary.
        g.Play("click Minimise", "click Minimise");
        Assert.Equal(30f, window.rectTransform.sizeDelta.y);
        g.Play("click Maximise");
        Assert.Equal(UIReportWindow.ReportSize.SUMMARY, window.size);

        Vector2 before = window.rectTransform.anchoredPosition;
        g.Play("drag TitleBar 60 -40");
        Assert.Equal(before + new Vector2(60, -40), window.rectTransform.anchoredPosition);
        // With a second window open and dragged aside, clicking the first window's title moves it
        // to the last sibling slot, index 1 of two.
        g.Play("click OpenListing#2", "wait 0.1", "drag TitleBar#2 400 0", "click WindowTitle");
        Assert.Same(window.transform, Inbox.inst.windowHandler.transform.GetChild(1));
        // Ten more openings make twelve windows in all, yet only ten stay under the handler, and
        // the first window is destroyed; the == null check uses Unity's destroyed-object
        // comparison.
        for (int i = 0; i < 10; i++) g.Play("click OpenListing");
        g.Play("wait 0.1");
        Assert.Equal(10, Inbox.inst.windowHandler.transform.childCount);
        Assert.True(window == null);

        // No listing matches the landmark filter. With the map filter also clicked, a listing
        // shows again. After ClearFilters, the weather filter alone matches none.
        g.Play("click FilterLandmark");
        Assert.Null(Game.Named("ReportListing"));
        g.Play("click FilterMap");
        Assert.NotNull(Game.Named("ReportListing"));
        g.Play("click ClearFilters", "click FilterWeather");
        Assert.Null(Game.Named("ReportListing"));
        g.Play("click ClearFilters", "click CommandsTab");
        Assert.True(Game.Exec.CommandList.gameObject.activeInHierarchy);
        Assert.False(Inbox.inst.reportListParent.gameObject.activeInHierarchy);

        g.Play("click HelpButton", "wait 0.1");
        Assert.NotNull(Game.Named("HelpScreen1"));
        // Three clicks with no target step past the help pages and close them, leaving the command
        // screen shown.
        g.Play("click", "click", "click");
        Assert.Null(Game.Named("HelpText3"));
        Assert.True(Game.Exec.CommandScreen.activeSelf);
        Game.NoErrors();
    }

    [Fact]
    public void Escape_pauses_between_runs_and_return_to_menu_resets()
    {
        // The short wait lets the music start, which the first assertion needs.
        Game g = new Game(5).Play("wait 0.1");
        AudioSource music = SoundHandler.handler.Music;
        Assert.True(music.isPlaying);
        g.Play("key Escape");
        Assert.True(Game.Exec.PauseMenu.activeSelf);
        Assert.False(music.isPlaying);

        // Turning audio off writes 0 to the Volume preference; passing a default of 1 means a
        // missing key would fail the check.
        g.Play("click PauseSettings", "click PauseAudioToggle");
        Assert.Equal("Audio: Off", g.Text("PauseAudioToggleLabel"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Volume", 1));
        g.Play("click PauseVoiceoverToggle");
        Assert.False(SoundHandler.VOEnabled);
        Assert.Equal(0f, SoundHandler.handler.RoverVO.volume);
        g.Play("click PauseSettingsBack", "click PauseHowToPlay");
        Assert.NotNull(Game.Named("PauseHowToPlayText"));
        g.Play("click HowToPlayBack", "click PauseCredits");
        Assert.NotNull(Game.Named("PauseCreditsText"));
        g.Play("click PauseCreditsBack", "key Escape");
        Assert.False(Game.Exec.PauseMenu.activeSelf);
        Assert.True(music.isPlaying);

        // Escape is ignored while sent commands run. The pause menu opens only once the day is
        // done and its summary closed.
        g.Play("click MoveCreate", "click SendButton", "key Escape");
        Assert.False(Game.Exec.PauseMenu.activeSelf);
        g.RunDay().Play("click ClickAnywhereElse", "key Escape", "click Resume");
        Assert.False(Game.Exec.PauseMenu.activeSelf);
        Assert.True(music.isPlaying);

        // Quit is cancelled first, then Return to Menu is confirmed, which loads scene 0 and puts
        // the clock back from the day 1 left by RunDay to day 0.
        g.Play("key Escape", "click PauseQuit", "click CancelQuit", "click ReturnToMenu", "click ConfirmReturn");
        Assert.Equal(0, Player.ActiveScene);
        Assert.Equal(0, TimeAndHistorySystem.currentTime.day);
        Game.NoErrors();
    }

    [Fact]
    public void Cheats_need_left_ctrl_and_alt_and_change_health_battery_map_and_maps()
    {
        // F2 without the modifier keys changes nothing.
        Game g = new Game(5).Play("key F2");
        Assert.False(RoverStateManager.infHealth);
        g.Play("key LeftControl LeftAlt F2", "key LeftControl LeftAlt F3");
        Assert.Equal(999f, RoverStateManager.currPhysicalHealth);
        Assert.Equal(999f, RoverStateManager.currBatteryEnergy);

        // F4 adds one report, making two, whose information holds one entry per map tile plus four
        // more; it also reveals the first landmark.
        g.Play("key LeftControl LeftAlt F4");
        Assert.Equal(2, Inbox.inst.reports.Count);
        Assert.Equal(MapScene.Width * MapScene.Height + 2 + 1 + 1, Inbox.inst.reports[1].attachedInfo.Count);
        Assert.True(LandmarkSystem.getLandmarks()[0].isVisible);

        // F5 turns off every wall's collider, so the move to (3, 8), which a wall stops in
        // MapTests, now reaches its target.
        g.Play("key LeftControl LeftAlt F5");
        Assert.True(WallHandler.getWalls().TrueForAll(w => !w.GetComponent<BoxCollider2D>().enabled));
        g.Play("point Tile_3_8", "drag TileButton -100 0").RunDay();
        Assert.Equal(new Vector2Int(3, 8), RoverStateManager.getCurrentGridPosition());
        // F6 sets the Map3 preference to 1, and F7 puts it back to 0.
        g.Play("key LeftControl LeftAlt F6");
        Assert.Equal(1, PlayerPrefs.GetInt("Map3"));
        g.Play("key LeftControl LeftAlt F7");
        Assert.Equal(0, PlayerPrefs.GetInt("Map3"));
        g.Play("key LeftControl LeftAlt F9");
        Assert.True(RoverStateManager.noPassword);

        // F8 loads scene 7. A new game then uses F3 before F1, and F1 loads scene 0.
        g.Play("key LeftControl LeftAlt F8");
        Assert.Equal(7, Player.ActiveScene);
        g = new Game(5).Play("key LeftControl LeftAlt F3", "key LeftControl LeftAlt F1");
        Assert.Equal(0, Player.ActiveScene);
        Game.NoErrors();
    }

    [Fact]
    public void The_landmark_with_the_right_passcode_fades_to_the_next_scene_keeping_the_rover()
    {
        // The rover is sent to (8, 8), the landmark that MapTests shows refusing passcode 1111,
        // and inspects it with 4096; the hour is set to 0 between queueing and sending.
        Game g = new Game(5).Play("click Speed4x", "point Tile_8_8", "drag TileButton -100 0", "click InspectCreate", "type ValueField 4096");
        TimeAndHistorySystem.currentTime.hour = 0;
        // Three seconds in, the scene is still 5, but a FadeOut exists and the commands have
        // already used battery.
        g.Play("click SendButton", "wait 3");
        Assert.Equal(5, Player.ActiveScene);
        Assert.NotNull(Object.FindObjectOfType<FadeOut>());
        float battery = RoverStateManager.currBatteryEnergy;
        Assert.True(battery < 100);

        // After 2.5 s more, scene 6 is loaded with the battery carried over, the clock at day 1
        // hour 0, nothing executing and no landmarks.
        g.Play("wait 2.5");
        Assert.Equal(6, Player.ActiveScene);
        Assert.Equal(battery, RoverStateManager.currBatteryEnergy);
        Assert.Equal(1, TimeAndHistorySystem.currentTime.day);
        Assert.Equal(0, TimeAndHistorySystem.currentTime.hour);
        Assert.False(CommandExecutionSystem.isExecuting);
        Assert.Empty(LandmarkSystem.getLandmarks());
        Game.NoErrors();
    }
}
