// The console host: does Unity's part for the game. It builds a scene, then reads the player's
// commands from standard input, one a line (# starts a comment), and lets one frame pass after each:
//   wait S | press NAME | stick X Y | release | show | quit
// Usage: dotnet run --project examples/Play [-- SCENE] [--no-fill]   (SCENE defaults to AmongNight;
// --no-fill: the ad network has no ad to give, so every ad load fails).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CnControls;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static bool touching;

    static Program()
    {
        Engine.Resetting += () => touching = false;
    }

    public static void Main(string[] args)
    {
        Engine.PrefsPath = "play.prefs";
        MobileAds.FailLoads = args.Contains("--no-fill");
        Scenes.Register();
        Engine.LoadScene(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "AmongNight");
        Engine.Step();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>Carries out one command, then lets one frame pass; false once the run should end.</summary>
    public static bool Run(string line)
    {
        var hash = line.IndexOf('#');
        var words = (hash < 0 ? line : line.Substring(0, hash)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        var command = words.Length > 0 ? words[0] : "";
        if (command == "quit")
        {
            return false;
        }
        float x = 0, y = 0;
        if (command == "wait" && words.Length == 2 && Number(words[1], out x))
        {
            Engine.Wait(x);
        }
        else if (command == "press" && words.Length == 2)
        {
            Press(words[1]);
        }
        else if (command == "stick" && words.Length == 3 && Number(words[1], out x) && Number(words[2], out y))
        {
            CnInputManager.SetAxis("Horizontal", x);
            CnInputManager.SetAxis("Vertical", y);
            if (!touching)
            {
                // The finger lands: the touch reaches the bow after a frame that moved the stick, so
                // Bow.touching sees the aim (an arrow storm shoots on it); then the command's frame.
                touching = true;
                Engine.Step();
                if (Bow.bow != null)
                {
                    Bow.bow.touching(true);
                }
            }
        }
        else if (command == "release")
        {
            if (touching && Bow.bow != null)
            {
                Bow.bow.touching(false);
            }
            touching = false;
            CnInputManager.SetAxis("Horizontal", 0);
            CnInputManager.SetAxis("Vertical", 0);
        }
        else if (command == "show")
        {
            Show();
        }
        else if (command != "")
        {
            Engine.Write("unknown command: " + string.Join(" ", words) + " (wait S, press NAME, stick X Y, release, show, quit)");
        }
        Engine.Step();
        return !Engine.QuitRequested;
    }

    /// <summary>Presses the on-screen button of that name, if one is active.</summary>
    static void Press(string name)
    {
        var button = Engine.SceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null);
        if (button == null)
        {
            Engine.Write("no active button " + name);
            return;
        }
        button.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Prints the screen: active UI objects (texts with their text), live sprites in view, and the round's numbers.</summary>
    static void Show()
    {
        var active = Engine.SceneObjects.Where(o => o.activeInHierarchy).ToList();
        foreach (var root in active.Where(o => o.transform.parent == null))
        {
            ShowUi(root, active);
        }
        foreach (var o in active.Where(o => o.GetComponent<SpriteRenderer>() != null && o.GetComponent<SpriteRenderer>().enabled && OnScreen(o.transform.position)))
        {
            Engine.Write(o.name + " " + Format(o.transform.position.x) + " " + Format(o.transform.position.y));
        }
        Engine.Write("hearts " + PlayerController.hearts + " kills " + GameManager.kills + " score " + GameManager.score
            + " money " + GameManager.money + " frost " + bufController.frostArrowCount + (PlayerController.frostArrow ? " (armed)" : "")
            + " super " + PlayerController.superArrow + (bufController.superArrowActivated ? " (armed)" : ""));
    }

    /// <summary>Prints a UI object, indented by its depth, then its active children in order.</summary>
    static void ShowUi(GameObject o, List<GameObject> active)
    {
        var indent = new string(' ', 2 * Depth(o.transform));
        var text = o.GetComponent<Text>();
        var toggle = o.GetComponent<Toggle>();
        var image = o.GetComponent<Image>();
        if (text != null)
        {
            Engine.Write(indent + o.name + ": \"" + text.text + "\"");
        }
        else if (o.GetComponent<Button>() != null)
        {
            Engine.Write(indent + "[" + o.name + "]" + (toggle == null ? "" : toggle.isOn ? " on" : " off"));
        }
        else if (image != null)
        {
            Engine.Write(indent + o.name + (image.fillAmount < 1 ? " " + Format(image.fillAmount) : ""));
        }
        foreach (var child in active.Where(c => c.transform.parent == o.transform))
        {
            ShowUi(child, active);
        }
    }

    /// <summary>Inside the main camera's view, taken as a 16:9 landscape screen.</summary>
    static bool OnScreen(Vector3 p)
    {
        var camera = Camera.main;
        if (camera == null)
        {
            return true;
        }
        var centre = camera.transform.position;
        var size = camera.orthographicSize;
        return Math.Abs(p.x - centre.x) <= size * 16 / 9 && Math.Abs(p.y - centre.y) <= size;
    }

    static int Depth(Transform t)
    {
        var depth = 0;
        for (; t.parent != null; t = t.parent)
        {
            depth++;
        }
        return depth;
    }

    static bool Number(string s, out float value) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static string Format(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
}
