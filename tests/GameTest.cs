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

    /// <summary>
    /// Plays until the first enemy archer has come.
    /// </summary>
    protected static EnamyShoot FirstArcher()
    {
        Play();
        Engine.Run(10);
        return ManagerEnamy.instance.enamyOnSceen[0].GetComponent<EnamyShoot>();
    }

    /// <summary>
    /// A player arrow set flying at the target from dx to its left, as a shot arrives.
    /// </summary>
    protected static GameObject ShootAt(Transform target, float dy = 0, float dx = 1)
    {
        GameObject arrow = UnityEngine.Object.Instantiate(Controil.instance.arrchypreabfab, target.position + new Vector3(-dx, dy, 0), Quaternion.identity);
        Rigidbody2D body = arrow.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        body.velocity = new Vector2(10, 0);
        arrow.GetComponent<Arrow>().inshot = true;
        Engine.Run(0.2f);
        return arrow;
    }
}
