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

    protected static string Label(string name)
    {
        return Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>Drags the stick away from the target (the arrow flies opposite the drag), lets go and waits out the 0.3 s cooldown.</summary>
    protected void ShootAt(Vector3 target)
    {
        Vector3 aim = (target - Bow.bow.transform.position).normalized * 0.9f;
        Play(FormattableString.Invariant($"stick {-aim.x} {-aim.y}"), "release", "wait 0.3");
    }

    /// <summary>Lets time pass until an object of that name shows; returns it.</summary>
    protected GameObject WaitFor(string name, float seconds)
    {
        for (float t = 0; t < seconds && !Shown(name); t += 0.1f)
        {
            Play("wait 0.1");
        }
        Assert.True(Shown(name), name + " never showed");
        return Engine.SceneObjects.First(o => o.name == name && o.activeInHierarchy);
    }
}
