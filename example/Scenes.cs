/*
 * Builds each scene's object tree in code and wires its buttons to script methods. Register gives
 * Engine one builder for each scene name. Engine.Load runs that builder while it is building, a
 * state in which Engine.Wake does nothing, and wakes the active objects only after the builder
 * returns. Every field set here is therefore in place before Awake, OnEnable and Start run.
 * GamePlay lays out ten levels of stops from the stops table, four tagged vehicles and the HUD,
 * and Results starts with its Next button locked.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that each scene holds for its scripts, with their public fields set as
/// the scene would set them. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    // Stops a level holds, as HoodScript counts its passengers.
    static readonly int[] stops = { 2, 1, 1, 2, 2, 2, 3, 3, 3, 4 };

    /// <summary>
    /// These names are the keys Engine.Load looks up; loading any other name throws
    /// KeyNotFoundException from the dictionary.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Splash", () =>
        {
            // Both are root objects. ADController asks in its Awake to be kept across loads, while
            // Splash is unloaded with the scene.
            Make("Splash", null, true, typeof(Splash));
            Make("ADController", null, true, typeof(ADController));
        });
        Engine.Register("Vehicle Selection", VehicleSelection);
        Engine.Register("Level Selection", LevelMap);
        Engine.Register("GamePlay", GamePlay);
        Engine.Register("Game Over", Results);
    }

    /// <summary>
    /// Passing false to SetParent keeps the local values that the caller sets afterwards, and a
    /// null parent makes a root. SetActive wakes nothing here, because Engine.Wake returns while a
    /// builder runs.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true, params Type[] types)
    {
        var g = new GameObject(name, types);
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }
    static GameObject Ui(string name, Transform parent, bool active = true) => Make(name, parent, active, typeof(RectTransform));
    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        var label = Ui(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }
    /// <summary>
    /// Each button also gets an Image, which LevelMap recolours and Results fades.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction call, bool active = true)
    {
        var g = Ui(name, parent, active);
        g.AddComponent<Image>();
        var button = g.AddComponent<Button>();
        button.onClick.AddListener(call);
        return button;
    }
    static GameObject OffScreen(string name, Transform parent, string text, float x, float y)
    {
        var g = Label(name, parent, text).gameObject;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }
    static BoxCollider Box(GameObject g, Vector3 size, bool trigger)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }
    static GameObject MainCamera()
    {
        var cam = Make("Main Camera", null, true, typeof(Camera), typeof(AudioSource));
        cam.tag = "MainCamera";
        return cam;
    }

    static void VehicleSelection()
    {
        MainCamera();
        var canvas = Ui("Canvas", null).transform;
        var cars = Make("CarChange", null).AddComponent<CarChange>();
        var anim = Make("Contents", null).AddComponent<VehicleSelectionAnimation>();
        // Index 0 holds the vehicle panel and index 1 the link panel; the loop below puts both 400
        // units under the centre in local space.
        anim.contents = new[] { Ui("VehiclePanel", canvas), Ui("LinkPanel", canvas) };
        foreach (var panel in anim.contents)
            panel.transform.localPosition = new Vector3(0, -400, 0);
        Btn("More", anim.contents[1].transform, anim.More);
        Btn("Rate", anim.contents[1].transform, anim.Rate);

        string[] specs = { "Speed 80 km/h, 30 seats", "Speed 90 km/h, 40 seats", "Speed 100 km/h, 50 seats", "Speed 110 km/h, 60 seats" };
        int[] prices = { 0, 1500, 3000, 5000 };
        // prices[0] is never given to CarChange, because the first vehicle starts owned. For
        // example, index 2 gives Vehicle3Price 3000 and the label "$ 3000".
        cars.Vehicle2Price = prices[1];
        cars.Vehicle3Price = prices[2];
        cars.Vehicle4Price = prices[3];
        cars.carList = new GameObject[4];
        cars.Car_Specs = new Transform[4];
        cars.Car_Prices = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Only index 0 is built active, so Vehicle1 and its specs and price labels are the
            // ones shown when the scene wakes; the other three start inactive.
            cars.carList[i] = Make("Vehicle" + (i + 1), null, i == 0);
            cars.Car_Specs[i] = Label("Specs" + (i + 1), anim.contents[0].transform, specs[i], i == 0).transform;
            cars.Car_Prices[i] = Label("Price" + (i + 1), anim.contents[0].transform, i == 0 ? "Owned" : "$ " + prices[i], i == 0).transform;
        }
        cars.click = new AudioClip("click");
        cars.totalEarningTxt = Label("Earnings", canvas);
        cars.leftButton = Btn("Left", canvas, cars.LeftFun).gameObject;
        cars.rightButton = Btn("Right", canvas, cars.RightFun).gameObject;
        Btn("Next", canvas, cars.NextBtnFun).gameObject.AddComponent<bubbleEffectBig>();
        Btn("Unlock", canvas, cars.UnlockYesFun);
        Btn("Buy", canvas, cars.BuyFun);
        Btn("Quit", canvas, cars.QuitFun);
        cars.exitdlg = Ui("ExitDialog", canvas, false);
        Btn("Yes", cars.exitdlg.transform, cars.Yes);
        Btn("No", cars.exitdlg.transform, cars.No);
        cars.insuficientCash = Label("InsufficientCash", canvas, "Not enough cash", false).gameObject;
        cars.loading = Label("Loading", canvas, "Loading...", false).gameObject;

        var quality = Make("Quality", null).AddComponent<Quality>();
        quality.qualityDlg = Ui("QualityDialog", canvas);
        var dialog = quality.qualityDlg.transform;
        quality.lowTick = Ui("LowTick", dialog);
        quality.mediumTick = Ui("MediumTick", dialog);
        quality.highTick = Ui("HighTick", dialog);
        Btn("Low", dialog, quality.lowClick);
        Btn("Medium", dialog, quality.mediumClick);
        Btn("High", dialog, quality.highClick);
        Btn("Close", dialog, quality.crosCLK);
        Btn("Graphics", canvas, quality.qualitybtnClick);
    }

    static void LevelMap()
    {
        MainCamera();
        var canvas = Ui("Canvas", null).transform;
        var map = Make("LevelSelection", null).AddComponent<LevelSelection>();
        map.click = new AudioClip("click");
        map.mapPages = new GameObject[3];
        for (int p = 0; p < 3; p++)
            map.mapPages[p] = Ui("Page" + (p + 1), canvas, p == 0);
        map.levelButton = new Button[10];
        for (int i = 0; i < 10; i++)
        {
            // Each pass makes its own copy, so every lambda keeps its own level. Capturing i
            // instead would make every button call LoadLevel(11), because i is 10 after the loop.
            int level = i + 1;
            // i / 5 puts levels 1 to 5 on page 1 and levels 6 to 10 on page 2; page 3 gets no
            // level buttons.
            map.levelButton[i] = Btn("Level" + level, map.mapPages[i / 5].transform, () => map.LoadLevel(level));
            map.levelButton[i].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
            map.levelButton[i].gameObject.AddComponent<BubbleFast>();
        }
        // Left starts hidden and Right shown, because the map opens on page 1.
        map.leftbtn = Btn("Left", canvas, map.leftFun, false).gameObject;
        map.rightbtn = Btn("Right", canvas, map.RightFun).gameObject;
        map.locked = Label("Locked", canvas, "Level locked", false).gameObject;
        map.rateUs = Ui("RateUs", canvas, false);
        Btn("Later", map.rateUs.transform, map.Later);
        map.loading = Label("Loading", canvas, "Loading...", false).gameObject;
        Btn("Back", canvas, map.BackButton);
    }

    /// <summary>
    /// Every level starts at the origin facing north. Stop k (from 1) parks at (0, 40k) facing north
    /// and drops at (-20, 40k + 20) facing north; its two passengers wait 5 east of the parking.
    /// </summary>
    static void GamePlay()
    {
        var game = Make("GameManager", null).AddComponent<GameManager>();
        game.spawnPoint = Make("SpawnPoints", null);
        game.parkingPoint = Make("ParkingPoints", null);
        // Each of the ten levels gets one spawn point and one group of stops, named Spawn1 to
        // Spawn10 and Level1 to Level10.
        for (int l = 0; l < 10; l++)
        {
            Make("Spawn" + (l + 1), game.spawnPoint.transform).transform.localPosition = new Vector3(0, 0.5f, 0);
            var level = Make("Level" + (l + 1), game.parkingPoint.transform);
            // stops[l] sets how many stops a level has. For example, level 7 reads stops[6] = 3,
            // which gives stops at z = 40, 80 and 120 from the level's origin.
            for (int s = 0; s < stops[l]; s++)
            {
                var stop = Make("Stop" + (s + 1), level.transform);
                stop.transform.localPosition = new Vector3(0, 0, 40 * (s + 1));
                var group = Make("Passengers", stop.transform);
                for (int p = 0; p < 2; p++)
                {
                    var man = Make("Passenger" + (p + 1), group.transform, true, typeof(PassengerEnterAI));
                    // The two passengers stand 2 apart along z, at (5, 0, 0) and (5, 0, 2) from
                    // the stop.
                    man.transform.localPosition = new Vector3(5, 0, 2 * p);
                    man.tag = "Passengers";
                    man.GetComponent<PassengerEnterAI>().targetTagName = "Door";
                    // A trigger 0.6 x 2 x 0.6 centred 1 up spans the passenger from the feet, 0 to
                    // 2. Because it is a trigger, Engine reports its overlap with any other box.
                    Box(man, new Vector3(0.6f, 2, 0.6f), true).center = new Vector3(0, 1, 0);
                    Make("Model", man.transform, true, typeof(Animator));
                }
                // Only Parking starts active. EndPoint is inactive, so its collider stays out of
                // Engine's overlap checks until something turns it on.
                Marker("Parking", stop.transform, 0, 0, true);
                Marker("EndPoint", stop.transform, -20, 20, false);
            }
        }
        game.vehicles = new GameObject[4];
        for (int v = 0; v < 4; v++)
        {
            // All four vehicles are built inactive, each with a Rigidbody and the Player tag that
            // Game.Drive searches for.
            var bus = game.vehicles[v] = Make("Vehicle" + (v + 1), null, false, typeof(Rigidbody));
            bus.tag = "Player";
            // The 3 x 3 x 10 body box is solid, not a trigger, so it counts only against trigger
            // boxes such as the passengers' boxes.
            Box(bus, new Vector3(3, 3, 10), false).center = new Vector3(0, 1.5f, 0);
            Make("RayCaster", bus.transform, true, typeof(RayCastControllerScript)).transform.localPosition = new Vector3(0, 1, 0);
            // The door is a trigger 2 to the right and 1 up, and it carries the Door tag that each
            // passenger's targetTagName names.
            var door = Make("Door", bus.transform, true, typeof(PassengersControllingScript));
            door.tag = "Door";
            door.transform.localPosition = new Vector3(2, 1, 0);
            Box(door, new Vector3(1, 2, 1), true);
        }
        // Hardle has a tag and a position but no collider, so it never takes part in a trigger
        // pair.
        var hardle = Make("Hardle", null);
        hardle.tag = "Hardle";
        hardle.transform.localPosition = new Vector3(-30, 0, 0);

        var sounds = Make("All Audio Sources", null, true, typeof(AudioSource));
        var hud = Ui("HUD", null).AddComponent<HoodScript>();
        var h = hud.transform;
        hud.source = sounds.GetComponent<AudioSource>();
        // The warning sound sits on an inactive child of the audio root.
        hud.timeWarningClip = Make("TimeWarning", sounds.transform, false, typeof(AudioSource)).GetComponent<AudioSource>();
        hud.buttonclick = new AudioClip("click");
        hud.dollarEffect = new AudioClip("dollar");
        hud.hornEffect = new AudioClip("horn");
        hud.timeText = Label("Time", h);
        // bubbleEffect is added but disabled here, as it is on the Next button in Results.
        hud.timeText.gameObject.AddComponent<bubbleEffect>().enabled = false;
        hud.passengerDropTime = Label("DropTimer", h, "Drop in", false);
        Label("DropSeconds", hud.passengerDropTime.transform);
        hud.passengerEarning = Label("Earning", h);
        hud.fuel = Ui("Fuel", h);
        hud.fuel.AddComponent<Image>();
        // The four banners are labels placed 1000 units away in local space: the dollar banner
        // below, the others to the left.
        hud.goodJobImage = OffScreen("GoodJob", h, "Good job!", -1000, 0);
        hud.dollarSign = OffScreen("Dollar", h, "+ $100", 0, -1000);
        hud.passengerMissed = OffScreen("PassengerMissed", h, "Passenger missed", -1000, 0);
        hud.missCompleteImage = OffScreen("MissionComplete", h, "Mission complete", -1000, 0);
        Btn("LaterRate", hud.missCompleteImage.transform, hud.LaterRatebtn);
        Btn("Pause", h, hud.pauseFunction);
        Btn("Horn", h, hud.HornFun);
        Btn("Skip", h, hud.LevelSkip);
        hud.pauseMenu = Ui("PauseMenu", h, false);
        Btn("Resume", hud.pauseMenu.transform, hud.ResumeFun);
        Btn("Restart", hud.pauseMenu.transform, hud.RestartFun);
        Btn("Menu", hud.pauseMenu.transform, hud.MenuFun);
        hud.exitPanel = Ui("ExitPanel", h, false);
        Btn("Yes", hud.exitPanel.transform, hud.YesFun);
        Btn("No", hud.exitPanel.transform, hud.No);
        hud.skipPanel = Ui("SkipPanel", h, false);
        Btn("Later", hud.skipPanel.transform, hud.LaterSkipbtn);
        Btn("SkipLevel", hud.skipPanel.transform, hud.SkipLevelbtn);
        hud.loading = Label("Loading", h, "Loading...", false).gameObject;
        MainCamera().AddComponent<SmoothFollowCSharp>();
    }

    static void Marker(string name, Transform stop, float x, float z, bool active)
    {
        var marker = Make(name, stop, active);
        marker.tag = name;
        marker.transform.localPosition = new Vector3(x, 0, z);
        // Markers are flat solid boxes, 4 wide, 0.2 high and 12 long; because they are not
        // triggers, Engine reports them only against trigger boxes.
        Box(marker, new Vector3(4, 0.2f, 12), false);
    }

    static void Results()
    {
        var over = Make("GameOver", null, true, typeof(AudioSource)).AddComponent<GameOver>();
        var c = over.transform;
        over.levelCompleteClip = new AudioClip("level complete");
        over.clip = new AudioClip("click");
        over.crash = Label("Crash", c, "Crashed", false).gameObject;
        over.timeUp = Label("TimeUp", c, "Time up", false).gameObject;
        over.levelComplete = Label("LevelComplete", c, "Level complete", false).gameObject;
        over.levelSkippedpanel = Ui("LevelSkipped", c, false);
        over.levelskiptext = Label("SkipText", over.levelSkippedpanel.transform);
        over.totalEarningTxt = Label("Earning", c);
        over.timeTxt = Label("Time", c);
        var next = Btn("Next", c, over.NextBtnFun);
        // Next starts locked and half transparent, and Game.Click refuses it until a script sets
        // interactable to true.
        next.interactable = false;
        next.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        next.gameObject.AddComponent<bubbleEffect>().enabled = false;
        over.nextButton = next.gameObject;
        Btn("Restart", c, over.RestartBtnFun);
        Btn("Home", c, over.HomeBtnFun);
        Btn("Rate", c, over.Rate);
        over.loading = Label("Loading", c, "Loading...", false).gameObject;
    }
}
