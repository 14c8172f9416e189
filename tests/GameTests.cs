/*
 * Plays the game through text commands passed to Game.Run and checks the scene name, the active
 * objects, their texts, colors and scales, PlayerPrefs and the lines that Engine.log prints. Do
 * runs a batch of commands, then fails the test if Engine.errors holds anything. Map, Play, PickUp
 * and Deliver build on each other: each level test reaches gameplay through the splash wait, the
 * vehicle screen's Next and a level button. Parallel runs are turned off because Engine, Time,
 * PlayerPrefs and QualitySettings keep static state that every test shares.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the example's scenes and commands, from the splash with the PlayerPrefs
/// cleared; a script's exception fails the test.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives every line Engine.log prints, so tests can look for the "[sound] ", "[open] " and
    /// "[quit]" lines of the stubs and count "== scene" lines to count scene loads.
    /// </summary>
    readonly List<string> printed = new List<string>();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a new capture list and a new
    /// Game.Start.
    /// </summary>
    public GameTests()
    {
        // Engine.log is static, so it must be pointed at this instance's list before Game.Start,
        // or the first lines would go to the previous test's list.
        Engine.log = printed.Add;
        Game.Start();
    }

    void Do(params string[] commands)
    {
        foreach (var command in commands)
            Game.Run(command);
        // The error list is checked only after the whole batch, so a failure in any earlier
        // command in the batch is reported here, not at that command.
        Assert.Empty(Engine.errors);
    }
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// GameObject.Find skips inactive objects, so a hidden object counts as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Throws NullReferenceException when the object is hidden or has no Text, because Find then
    /// returns null.
    /// </summary>
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    static int Pref(string key) => PlayerPrefs.GetInt(key);

    /// <summary>
    /// The unlock level is stored before the splash's 0.2 s wait, and clicking Next on the vehicle
    /// screen opens the level map.
    /// </summary>
    void Map(int unlocked)
    {
        PlayerPrefs.SetInt("UnlockedLevel", unlocked);
        Do("wait 0.2", "click Next", "wait 0.1");
    }
    /// <summary>
    /// Levels above 5 are on the map's second page, which Right shows: Play(7, 7) runs Map(7), then
    /// click Right, then click Level7.
    /// </summary>
    void Play(int level, int unlocked = 1)
    {
        Map(unlocked);
        if (level > 5)
            Do("click Right");
        Do("click Level" + level, "wait 0.1");
    }
    /// <summary>
    /// For stop n, the second number is 40 × n, so stop 2 gives "drive 0 80 0". The 7.1 s wait is
    /// longer than the 3 + 4 s after which the parking test's held drive goes through.
    /// </summary>
    void PickUp(int stop) => Do($"drive 0 {40 * stop} 0", "wait 7.1");
    void Deliver(int stop)
    {
        PickUp(stop);
        // The drop-off drive is 20 units further on the second number and at -20 on the first:
        // stop 1 gives "drive -20 60 0", followed by another 7.1 s wait.
        Do($"drive -20 {40 * stop + 20} 0", "wait 7.1");
    }
    /// <summary>How often the object's scale turns from shrinking to growing, and its smallest, over the time.</summary>
    (int, float) Pulse(Transform t, float seconds)
    {
        var sizes = new List<float>();
        // Takes about 30 samples a second, each 0.0334 s apart: 1.3 s gives 39 samples and 2.5 s
        // gives 75.
        for (int i = 0; i < seconds * 30; i++)
        {
            Do("wait 0.0334");
            sizes.Add(t.localScale.x);
        }
        // Sample i - 1 counts as a dip only when both neighbours are strictly larger, so a flat
        // bottom of equal samples does not count. With 39 samples, Range(2, 37) checks the indices
        // 2 to 38.
        return (Enumerable.Range(2, sizes.Count - 2).Count(i => sizes[i - 2] > sizes[i - 1] && sizes[i] > sizes[i - 1]), sizes.Min());
    }

    [Fact]
    public void Splash_opens_the_vehicle_screen()
    {
        Do("wait 0.2");
        Assert.Equal("Vehicle Selection", Engine.scene);
    }

    [Fact]
    public void Vehicle_screen_browses_with_arrows_hidden_at_the_ends_and_shows_specs_prices_and_earnings()
    {
        PlayerPrefs.SetInt("TotalEarning", 700);
        Do("wait 0.2");
        Assert.False(Shown("Left"));
        Do("click Right", "click Right", "click Right");
        Assert.True(Shown("Vehicle4") && !Shown("Vehicle1") && !Shown("Right"));
        Assert.Equal("Speed 110 km/h, 60 seats", TextOf("Specs4"));
        Do("click Right", "click Left", "click Left", "wait 1");
        Assert.True(Shown("Vehicle2") && Shown("Left") && Shown("Right"));
        Assert.Equal("$ 1500", TextOf("Price2"));
        // A precision of 1 compares after rounding to one decimal place, so any value that rounds
        // to 65.0 passes.
        Assert.Equal(65, Find("VehiclePanel").transform.localPosition.y, 1);
        Assert.Equal("$ 700", TextOf("Earnings"));
    }

    [Fact]
    public void Next_on_a_locked_vehicle_buys_it_and_Next_on_an_owned_one_saves_it_and_opens_the_map()
    {
        PlayerPrefs.SetInt("TotalEarning", 2000);
        Do("wait 0.2", "click Right", "click Next");
        // 2000 minus the $1500 price that Price2 shows leaves 500.
        Assert.Equal(500, Pref("TotalEarning"));
        Assert.Equal(1, Pref("Vehicle2"));
        Assert.Equal("Vehicle Selection", Engine.scene);
        Do("click Next");
        Assert.Equal(2, Pref("Vehicle"));
        Assert.Equal("Level Selection", Engine.scene);
    }

    [Fact]
    public void A_purchase_the_earnings_do_not_cover_shows_the_popup_for_two_seconds_and_Unlock_buys_as_Next_does()
    {
        PlayerPrefs.SetInt("TotalEarning", 2000);
        // Vehicle 3 costs more than the 2000 held, so Next shows the popup instead of buying.
        Do("wait 0.2", "click Right", "click Right", "click Next");
        Assert.True(Shown("InsufficientCash"));
        Do("wait 2", "click Unlock");
        Assert.False(Shown("InsufficientCash"));
        Assert.Equal(0, Pref("Vehicle3"));
        // Back on vehicle 2, Unlock buys it as Next would: 2000 - 1500 = 500.
        Do("click Left", "click Unlock");
        Assert.Equal(1, Pref("Vehicle2"));
        Assert.Equal(500, Pref("TotalEarning"));
    }

    [Theory]
    [InlineData("Yes")]
    [InlineData("Quit")]
    public void Escape_shows_the_exit_dialog_No_hides_it_and_Yes_or_Quit_ends_the_program(string button)
    {
        Do("wait 0.2", "key Escape");
        Assert.True(Shown("ExitDialog"));
        Do("click No");
        Assert.False(Shown("ExitDialog"));
        Assert.False(Engine.quit);
        Do("key Escape", "click " + button);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Graphics_quality_is_ticked_set_and_kept_and_the_closed_dialog_stays_closed_until_asked_for()
    {
        Do("wait 0.2");
        Assert.True(Shown("LowTick"));
        // Goes to the map and back, so the quality dialog closed by Close must not appear again on
        // its own.
        Do("click High", "click Close", "click Next", "click Back", "wait 0.1");
        Assert.False(Shown("QualityDialog"));
        Do("click Graphics");
        Assert.True(Shown("HighTick") && !Shown("LowTick") && !Shown("MediumTick"));
        // High corresponds to quality level 2.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void More_and_Rate_open_the_store()
    {
        Do("wait 0.2", "click More", "click Rate");
        Assert.Contains("[open] https://play.google.com/store/apps/developer?id=Sample+Publisher", printed);
        Assert.Contains("[open] https://play.google.com/store/apps/details?id=com.example.transitgame", printed);
    }

    [Fact]
    public void Level_map_whitens_the_unlocked_levels_pulses_the_highest_pages_and_goes_back()
    {
        Map(3);
        Assert.Equal(Color.white, Find("Level3").GetComponent<Image>().color);
        Assert.NotEqual(Color.white, Find("Level4").GetComponent<Image>().color);
        Assert.True(Find("Level3").GetComponent<BubbleFast>().enabled);
        Assert.False(Find("Level2").GetComponent<BubbleFast>().enabled);
        // Level 3 is the highest unlocked level, so its button is the one expected to pulse.
        var (dips, smallest) = Pulse(Find("Level3").transform, 1.3f);
        Assert.True(dips >= 2);
        // 0.88 at a precision of 2 is the smallest scale of the pulse.
        Assert.Equal(0.88f, smallest, 2);
        Do("click Right");
        Assert.True(Shown("Page2") && !Shown("Page1") && Shown("Left") && !Shown("Right"));
        Do("click Left");
        Assert.True(Shown("Page1") && !Shown("Left"));
        Do("click Back", "wait 0.1", "click Next", "key Escape");
        // Three vehicle screens: one after the splash, one from Back and one from Escape on the
        // map.
        Assert.Equal(3, printed.Count(p => p == "== Vehicle Selection"));
        Assert.Equal("Vehicle Selection", Engine.scene);
    }

    [Fact]
    public void An_unlocked_level_opens_its_gameplay_and_a_locked_one_flashes_the_locked_popup()
    {
        Map(2);
        Do("click Level3");
        Assert.True(Shown("Locked"));
        Do("wait 2.1");
        Assert.False(Shown("Locked"));
        Assert.Equal("Level Selection", Engine.scene);
        Do("click Level2");
        Assert.Equal("GamePlay", Engine.scene);
        Assert.Equal(2, Pref("Level"));
    }

    [Fact]
    public void The_rate_prompt_closes_on_Escape_without_leaving_the_map()
    {
        PlayerPrefs.SetInt("ShowRateUsPanel", 1);
        Map(1);
        Do("wait 0.8");
        Assert.True(Shown("RateUs"));
        Do("key Escape");
        Assert.False(Shown("RateUs"));
        Assert.Equal("Level Selection", Engine.scene);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(4)]
    public void A_level_starts_with_the_chosen_vehicle_at_its_spawn_the_first_stop_the_clock_and_the_camera_behind(int vehicle)
    {
        Do("wait 0.2");
        // The vehicle is chosen by clicking Right once for each vehicle before it, so vehicle 4
        // needs three clicks.
        for (int i = 1; i < vehicle; i++)
            Do("click Right");
        Play(1);
        Assert.Equal(new Vector3(0, 0.5f, 0), Find("Vehicle" + vehicle).transform.position);
        Assert.True(Shown("Stop1") && !Shown("Stop2") && !Shown("Vehicle2"));
        Do("wait 1");
        // Any reading starting with " 4:5" passes after 1 s of play.
        Assert.StartsWith(" 4:5", TextOf("Time"));
        // With a precision of 1, the camera must be at -6 on z, to one decimal place.
        Assert.Equal(-6, Find("Main Camera").transform.position.z, 1);
    }

    [Fact]
    public void Parking_within_ten_degrees_boards_the_passengers_starts_the_drop_timer_and_holds_the_bus()
    {
        Play(1);
        // A turn of 12 is outside the ten degrees, so only the parking prompt shows. A turn of -9
        // is within them and boards the passengers.
        Do("drive 0 40 12", "wait 1");
        Assert.True(Shown("Parking"));
        Assert.False(Shown("DropTimer"));
        Do("drive 0 40 -9", "wait 3");
        Assert.True(!Shown("Parking") && !Shown("Passenger1") && Shown("EndPoint"));
        // 76 or 77 seconds both pass, since the timer may have ticked once during the 3 s wait.
        Assert.Matches("^7[67] sec$", TextOf("DropSeconds"));
        Do("drive -20 60 0");
        Assert.Contains("the vehicle is held while passengers move", printed);
        Do("wait 4", "drive -20 60 0");
        Assert.Equal(100, Pref("Earning"));
    }

    [Fact]
    public void A_delivery_earns_and_lets_the_passengers_out_and_the_last_one_completes_the_level()
    {
        Play(1);
        PickUp(1);
        Do("drive -20 60 0");
        Assert.Equal(100, Pref("Earning"));
        Assert.Contains("[sound] dollar", printed);
        Assert.True(Shown("Passenger1") && Shown("Stop2"));
        Do("wait 7.1");
        Assert.False(Shown("Stop1"));
        PickUp(2);
        // The MissionComplete banner must have slid to x = 0 within 3.5 s.
        Do("drive -20 100 0", "wait 3.5");
        Assert.Equal(0, Find("MissionComplete").transform.localPosition.x, 1);
        Do("wait 2");
        Assert.True(Shown("LevelComplete"));
        Assert.Equal("$ 200", TextOf("Earning"));
    }

    [Fact]
    public void A_missed_passenger_shows_the_banner_and_the_next_stop_and_a_last_miss_fails_without_a_delivery()
    {
        Play(1);
        PickUp(1);
        // 7.1 + 75 = 82.1 s after parking, which is past the 76–77 s drop timer, so the passenger
        // is missed.
        Do("wait 75");
        Assert.Equal(0, Find("PassengerMissed").transform.localPosition.x, 1);
        Assert.True(Shown("Stop2") && !Shown("DropTimer"));
        PickUp(2);
        Do("wait 74");
        Assert.True(Shown("Crash"));
    }

    [Fact]
    public void A_last_miss_after_a_delivery_completes_the_level()
    {
        Play(1);
        Deliver(1);
        PickUp(2);
        Do("wait 80");
        Assert.True(Shown("LevelComplete"));
    }

    [Fact]
    public void When_the_clock_runs_out_without_a_delivery_the_level_is_time_up()
    {
        Play(2, 2);
        // After 345 s the clock reads under ten seconds in red, and 6 s more let it run out.
        Do("wait 345");
        Assert.Matches(@"^ 0\d Sec$", TextOf("Time"));
        Assert.Equal(Color.red, Find("Time").GetComponent<Text>().color);
        Do("wait 6");
        Assert.True(Shown("TimeUp"));
    }

    [Fact]
    public void When_the_clock_runs_out_after_a_delivery_the_level_is_complete()
    {
        Play(1);
        Deliver(1);
        // 290 s more runs the clock out. The single delivery leaves 100 in TotalEarning.
        Do("wait 290");
        Assert.True(Shown("LevelComplete"));
        Assert.Equal(100, Pref("TotalEarning"));
    }

    [Fact]
    public void Running_out_of_fuel_crashes_and_loses_the_level_earnings()
    {
        Play(7, 7);
        Deliver(1);
        // Level 7 runs out of fuel within 405 s, and the delivery's 100 is not added to
        // TotalEarning.
        Do("wait 405");
        Assert.True(Shown("Crash"));
        Assert.Equal(0, Pref("TotalEarning"));
    }

    [Fact]
    public void Pause_freezes_and_mutes_Resume_goes_on_Horn_sounds_and_the_exit_panel_answers_No_and_Yes()
    {
        Play(1);
        Do("click Pause");
        string time = TextOf("Time");
        Do("wait 2", "click Horn");
        Assert.Equal(time, TextOf("Time"));
        Assert.True(Find("Main Camera").GetComponent<AudioSource>().mute);
        Assert.DoesNotContain("[sound] horn", printed);
        Do("click Resume", "click Horn", "key Escape");
        Assert.Contains("[sound] horn", printed);
        Assert.True(Shown("ExitPanel") && !Shown("PauseMenu"));
        Do("click No", "wait 2");
        Assert.NotEqual(time, TextOf("Time"));
        Do("key Escape", "click Yes");
        Assert.Equal("Vehicle Selection", Engine.scene);
    }

    [Fact]
    public void Restart_reloads_the_level_after_two_seconds_and_Menu_opens_the_vehicle_screen()
    {
        Play(1);
        Do("wait 5", "click Pause", "click Restart", "wait 2.1");
        Assert.Equal(2, printed.Count(p => p == "== GamePlay"));
        Assert.StartsWith(" 4:5", TextOf("Time"));
        Do("click Pause", "click Menu");
        Assert.Equal("Vehicle Selection", Engine.scene);
    }

    [Fact]
    public void Skip_shows_the_skip_panel_and_Later_resumes()
    {
        Play(1);
        Do("click Skip");
        Assert.True(Shown("SkipPanel"));
        // Time.timeScale is static, so the value set by the skip panel is read directly.
        Assert.Equal(0.001f, Time.timeScale);
        Do("click Later");
        Assert.False(Shown("SkipPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Skipping_a_level_shows_the_skipped_panel_and_unlocks_the_next_level()
    {
        Play(3, 3);
        Do("click Skip", "click SkipLevel", "wait 0.1");
        Assert.Equal("You have skiped level# 3", TextOf("SkipText"));
        // Skipping level 3 unlocks level 4 but adds no earnings.
        Assert.Equal(4, Pref("UnlockedLevel"));
        Assert.Equal(0, Pref("TotalEarning"));
    }

    [Fact]
    public void A_completed_highest_level_unlocks_the_next_adds_the_earnings_and_Next_opens_the_map_with_the_rate_prompt()
    {
        Play(2, 2);
        Deliver(1);
        // Delivering level 2's stop completes it as the highest unlocked level, so UnlockedLevel
        // goes from 2 to 3.
        Assert.Equal(3, Pref("UnlockedLevel"));
        Assert.Equal(100, Pref("TotalEarning"));
        Assert.True(Pulse(Find("Next").transform, 2.5f).Item1 >= 2);
        Do("click Rate", "click Next", "wait 0.8");
        Assert.Contains("[open] https://play.google.com/store/apps/dev?id=0000000000000000000", printed);
        Assert.True(Shown("RateUs"));
        Do("click Later");
        Assert.False(Shown("RateUs"));
    }

    [Theory]
    [InlineData("click Restart", "GamePlay")]
    [InlineData("click Home", "Vehicle Selection")]
    [InlineData("key Escape", "Level Selection")]
    public void Replaying_an_earlier_level_unlocks_nothing_and_the_results_go_where_asked(string command, string scene)
    {
        // Level 2 is played with 3 already unlocked, so completing it leaves UnlockedLevel at 3.
        Play(2, 3);
        Deliver(1);
        Assert.Equal(3, Pref("UnlockedLevel"));
        Do(command);
        Assert.Equal(scene, Engine.scene);
    }

    [Fact]
    public void Finishing_the_last_level_leaves_a_map_with_all_levels_unlocked_and_the_tenth_pulsing()
    {
        Play(10, 10);
        // Level 10 has four stops, and there is no Next after its completion.
        for (int stop = 1; stop <= 4; stop++)
            Deliver(stop);
        Assert.True(Shown("LevelComplete") && !Shown("Next"));
        Do("key Escape", "wait 0.1");
        // levelButton lists the map's ten level buttons, and index 9 is level 10.
        Assert.All(LevelSelection.instance.levelButton, b => Assert.Equal(Color.white, b.GetComponent<Image>().color));
        Assert.True(LevelSelection.instance.levelButton[9].GetComponent<BubbleFast>().enabled);
    }

    [Fact]
    public void Vehicle_screen_Next_pulses_from_its_resting_scale_each_time_it_is_shown()
    {
        Do("wait 0.2");
        var next = Find("Next");
        // Hides and shows Next four times, 0.3 s apart. If the pulse kept building on the
        // interrupted scale instead of starting from the resting scale, the smallest scale would
        // drift from 0.88.
        for (int i = 0; i < 4; i++)
        {
            Do("wait 0.3");
            next.SetActive(false);
            next.SetActive(true);
        }
        var (dips, smallest) = Pulse(next.transform, 2.5f);
        Assert.True(dips >= 2);
        Assert.Equal(0.88f, smallest, 2);
    }
}
