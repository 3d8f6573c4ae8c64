using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh through GameScene on a reset engine, with a fixed random
/// seed and the stand-ins' printed lines captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
        GameScene.Start();
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }

    protected static GameObject Find(string name)
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(Transform), true).Cast<Transform>().First(t => t.name == name).gameObject;
    }

    /// <summary>
    /// Starts play, past the first-play how-to-play pause.
    /// </summary>
    protected static void Play()
    {
        PlayerPrefs.SetInt("Howplay", 1);
        Uimanager.instance.OnPlay();
        Engine.Run(0.4f);
    }

    protected static void Drag(float x0, float y0, float x1, float y1)
    {
        Engine.Mouse(x0, y0, true, false);
        Engine.Frame();
        Engine.Mouse(x1, y1, false, false);
        Engine.Frame();
        Engine.Mouse(x1, y1, false, true);
        Engine.Frame();
    }
}
