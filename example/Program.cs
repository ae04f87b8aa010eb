/*
 * Main calls Build once, then reads standard input until input ends or Application.Quit sets
 * quitRequested. Run splits each line into at most four words and dispatches on the first word:
 * frame waits, messages, pointer events, key presses, network and gyro settings, or a printout of
 * an object's components. Main catches any exception from a command, so a bad line prints its
 * message and the next line still runs.
 */
using System;
using System.Globalization;
using System.Linq;
using DaltaVia.PlayControl;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Does the engine's and the host's part: builds the scene named on the command line, then runs
/// the commands read from standard input, one a line.
/// </summary>
public static class Program {
    public static void Main(string[] args) {
        // With no argument this passes null, and Build's ArgumentException is not caught here, so
        // the program ends before it reads any input.
        Build(args.FirstOrDefault());
        string line;
        // quitRequested is checked before each read, so no line is read after a command quits.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            try {
                Run(line);
            } catch (Exception e) {
                Console.WriteLine(e.Message);
            }
        }
    }

    // Only each scene's root objects with scripts; the rest is made by the engine stand-in as the scripts look it up.
    public static void Build(string scene) {
        // Frames, input and settings are reset first, so the objects made below start a fresh
        // scene.
        Engine.NewScene();
        if (scene == "gaze") {
            GameObject playControl = new GameObject("PlayControl");
            MediaPlayer player = playControl.AddComponent<MediaPlayer>();
            playControl.AddComponent<PlayControl>().srcMedia = player;
        } else if (scene == "panels") {
            new GameObject("MediaPlayer").AddComponent<MediaPlayer>();
            new GameObject("normalMainPanel").AddComponent<NormalMainPanel>();
            new GameObject("vrMainPanel").AddComponent<VRMainPanel>();
            // AppMain comes last because its Awake starts VRApp.Init, which looks up MediaPlayer
            // and both panels by name.
            new GameObject("AppMain").AddComponent<AppMain>();
        } else {
            throw new ArgumentException("scene: gaze or panels");
        }
    }

    public static void Run(string line) {
        // At most four words are kept, and the fourth holds the rest of the line, so "send AppMain
        // SetPlayLists [ ... ]" passes the whole JSON with its spaces.
        string[] word = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0 || word[0].StartsWith("#")) {
            return;
        }
        switch (word[0]) {
            case "wait":
                Engine.Wait(Number(word[1]));
                break;
            case "send":
                GameObject.Find(word[1]).SendMessage(word[2], word.Length > 3 ? word[3] : null);
                break;
            case "click":
                EventSystem.current.Click(GameObject.Find(word[1]));
                break;
            case "enter":
                EventSystem.current.Enter(GameObject.Find(word[1]));
                break;
            case "exit":
                EventSystem.current.Exit(GameObject.Find(word[1]));
                break;
            case "slide":
                EventSystem.current.Slide(GameObject.Find(word[1]), Number(word[2]));
                break;
            case "tap":
                EventSystem.current.Tap(Number(word[1]), Number(word[2]));
                break;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(word[1]));
                break;
            case "net":
                // Any word but "on" makes the network unreachable, and gyro below works the same
                // way.
                Application.internetReachability = word[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            case "gyro":
                SystemInfo.supportsGyroscope = word[1] == "on";
                break;
            case "show":
                Show(GameObject.Find(word[1]));
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static float Number(string text) {
        // The invariant culture makes "0.5" parse the same in any locale; text that is not a
        // number throws FormatException, and Main prints it.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void Show(GameObject target) {
        Console.WriteLine(target.ToString());
        // Transform is left out because every object has one.
        foreach (Component component in target.GetComponents<Component>().Where(c => !(c is Transform))) {
            Console.WriteLine("  " + component);
        }
    }
}
