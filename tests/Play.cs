/*
 * Gives each test a fresh run of the program, with a PlayerPrefs file of its own, reset engine
 * state and a new GameManager. It also provides helpers that send commands and read scene objects
 * by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the start in this process, from the logo, with a PlayerPrefs file of its own.
public abstract class Play : IDisposable
{
    protected readonly List<string> printed = new List<string>();

    protected Play()
    {
        // A new file name per test keeps saved best times from leaking between tests, and Dispose
        // deletes the file.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Restart();
    }

    public void Dispose() { File.Delete(PlayerPrefs.path); }

    // A new run of the program: the engine's state as at launch, and a new GameManager.
    protected void Restart()
    {
        // Print is pointed at this test's list again on each restart, so output after a Restart
        // lands in the same list.
        Engine.Print = printed.Add;
        Engine.quit = false;
        Engine.frameRate = 0;
        Application.targetFrameRate = -1;
        AudioListener.volume = 1;
        UnityEngine.Object.DestroyImmediate(GameManager.Instance);
        Scenes.Register();
        Engine.Load("logo");
    }

    protected void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Command(c);
    }

    /// <summary>
    /// Returns null when the object is missing, whereas At and Alpha throw instead.
    /// </summary>
    protected static T Find<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

    protected static Vector3 At(string name) => GameObject.Find(name).transform.position;

    protected static float Alpha(string name) => Find<Image>(name).color.a;

    protected void ToMenu(string hand = "Right") => Do("run 5.1", $"click {hand}Button", "run 0.6");

    protected void ToGameplay(string level, string hand = "Right")
    {
        ToMenu(hand);
        Do("click PlayButton", "run 2", $"click {level}Button", "run 0.6");
        Assert.Equal("gameplay", Engine.scene);
    }

    protected static GameplayManager Manager => Find<GameplayManager>("GameplayManager");
    protected static PlayerMovement Runner => Find<PlayerMovement>("Player");
    protected static Score[] Coins => GameObject.Find("Scores").GetComponentsInChildren<Score>();
}
