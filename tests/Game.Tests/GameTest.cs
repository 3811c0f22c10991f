// Base of the tests: each starts from a reset engine and empty prefs, with the scenes that
// examples/Play builds, and plays through the same commands a player types.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected readonly List<string> Lines = new List<string>();

    protected GameTest()
    {
        Engine.Reset();
        Engine.Output = Lines.Add;
        Scenes.Register();
        // The only game static that no scene resets; some tests set it.
        PlayerController.Immortality = false;
    }

    /// <summary>
    /// Builds the scene and lets its first frame pass, as examples/Play does.
    /// </summary>
    protected void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    protected void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>
    /// Waits past the first second and taps to play.
    /// </summary>
    protected void StartRound()
    {
        Load("AmongNight");
        Play("wait 1", "press TapToPlay");
    }

    protected static GameObject Find(string name)
    {
        return Engine.SceneObjects.FirstOrDefault(o => o.name == name);
    }

    protected static bool Shown(string name)
    {
        return Engine.SceneObjects.Any(o => o.name == name && o.activeInHierarchy);
    }

    protected static int Count(string name)
    {
        return Engine.SceneObjects.Count(o => o.name == name);
    }

    protected bool Wrote(string line)
    {
        return Lines.Contains(line);
    }
}
