/*
 * Gives each test a reset engine, an empty error log, the game's registered scenes and its own
 * empty temporary persistentDataPath, then resets the engine and deletes that folder on Dispose.
 * Parallel test runs are disabled because the engine, input, time and error log are static and
 * shared by all tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine with the player's scenes and an empty save folder for each test.</summary>
public abstract class World : IDisposable
{
    protected World()
    {
        Engine.Reset();
        Debug.errors.Clear();
        // A new GUID in "N" format gives each test its own folder, so no save file is carried over
        // from another test.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.Register();
    }

    protected static void Load(int scene)
    {
        Engine.LoadScene(scene);
        // One step lets the loaded scene's objects run their first frame before a test builds on
        // them.
        Engine.Step();
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static void Click(string name) => Program.Click(name);

    /// <summary>Presses a key for one frame.</summary>
    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    protected static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    public void Dispose()
    {
        Engine.Reset();
        // The recursive delete also removes any save files the test wrote.
        Directory.Delete(Application.persistentDataPath, true);
    }
}
