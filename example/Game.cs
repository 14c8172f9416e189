/*
 * Runs the game from standard input, one command a line. Main calls Start, which registers the
 * scene builders, resets the engine, zeroes the announce counter and loads the splash. Run then
 * turns each line into a tap, key press, vehicle move, timed wait or tree dump. Every command that
 * advances time goes through Frame, which runs one engine frame and then Announce, so each scene
 * load is printed once. A malformed command prints the command list and the loop goes on; the loop
 * stops on quit, at end of input or when a script sets Engine.quit.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: starts at the splash, runs frames at 30 a second and reads one command a line.
/// </summary>
public static class Game
{
    /// <summary>
    /// Holds the value of Engine.loads that was last printed. Engine.Reset does not reset loads, so
    /// Start sets this to 0, and the splash load always differs from it and is announced.
    /// </summary>
    static int shown;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // A missing word gives IndexOutOfRangeException, a bad number gives
                // FormatException, and an unknown key or command gives ArgumentException; any
                // other exception ends Main.
                Console.WriteLine("commands: click NAME, key Escape, drive X Z YAW, wait SECONDS, show, quit");
            }
        }
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.Reset();
        shown = 0;
        Engine.Load("Splash");
        Announce();
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                Click(words[1]);
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                Frame();
                break;
            case "drive":
                Drive(Number(words[1]), Number(words[2]), Number(words[3]));
                break;
            case "wait":
                // At 1/30 s a frame, "wait 2" runs 60 frames and "wait 0.01" rounds 0.3 down to no
                // frames; a script that sets quit cuts the wait short.
                for (int i = (int)Math.Round(Number(words[1]) / Engine.frameTime); i > 0 && !Engine.quit; i--)
                    Frame();
                break;
            case "show":
                Engine.log("scene " + Engine.scene);
                foreach (var g in Engine.roots)
                    Show(g, 1);
                Engine.log("prefs " + string.Join(", ", Engine.prefs.Select(p => p.Key + "=" + p.Value)));
                break;
            default:
                throw new ArgumentException(line);
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Frame(Action input = null)
    {
        Engine.Frame(input);
        Announce();
    }

    static void Announce()
    {
        // Comparing the load count rather than the scene name means a reload of the same scene is
        // announced too.
        if (Engine.loads != shown)
        {
            shown = Engine.loads;
            Engine.log("== " + Engine.scene);
        }
    }

    /// <summary>Taps the button in the next frame, as the UI would; a hidden or locked one is refused.</summary>
    static void Click(string name) => Frame(() =>
    {
        // This runs inside the engine frame, after Start and before Update, and the first button
        // whose name matches exactly is the one used.
        var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null || !button.interactable)
            Engine.log("no button " + name + " to click here");
        else
            button.onClick.Invoke();
    });

    /// <summary>Stands in for the driving controls of the vehicle package, which is not part of the project.</summary>
    static void Drive(float x, float z, float yaw)
    {
        var bus = GameObject.FindGameObjectWithTag("Player");
        if (bus == null)
            Engine.log("no vehicle here");
        else if (bus.GetComponent<Rigidbody>().isKinematic)
            Engine.log("the vehicle is held while passengers move");
        else
        {
            bus.transform.position = new Vector3(x, bus.transform.position.y, z);
            bus.transform.rotation = Quaternion.Euler(0, yaw, 0);
        }
        // A frame runs in every branch, so a refused drive still advances time.
        Frame();
    }

    static void Show(GameObject g, int depth)
    {
        // Returning here skips the whole subtree, because children are reached only through the
        // recursion below.
        if (!g.activeSelf)
            return;
        string line = new string(' ', depth * 2) + g.name;
        if (g.GetComponent<Text>() is Text text)
            line += " \"" + text.text + "\"";
        if (g.GetComponent<Image>() is Image image)
            line += $" fill {image.fillAmount:F2} {image.color}";
        if (g.GetComponent<BoxCollider>() != null)
            line += " at " + g.transform.position;
        Engine.log(line);
        for (int i = 0; i < g.transform.childCount; i++)
            Show(g.transform.GetChild(i).gameObject, depth + 1);
    }
}
