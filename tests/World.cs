using System;
using System.IO;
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
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.Register();
    }

    protected static void Load(int scene)
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static void Click(string name) => Program.Click(name);

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Application.persistentDataPath, true);
    }
}
