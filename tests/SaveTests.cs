/*
 * Checks that progress written through Game.Save survives a scene reload. It also checks that
 * ProgressContainer.Load refuses a file holding another serialized type, and that a fresh
 * container can then be saved over that file.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests : World
{
    [Fact]
    public void SavedProgressComesBackInANewlyLoadedScene()
    {
        Load(Scenes.Level1Index);
        HeroStats.instance.totalCoins = 7;
        Game.instance.progressData.stats.coins = 3;
        Game.instance.progressData.settings.audioMusicVolume = 0.25f;
        // HeroStats' coin total is expected to be written along with progressData and restored in
        // the new scene.
        Game.instance.Save();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerInfo.dat")));

        Game before = Game.instance;
        Load(Scenes.Level1Index);
        Assert.NotSame(before, Game.instance);
        Assert.Equal(7, HeroStats.instance.totalCoins);
        Assert.Equal(3, Game.instance.progressData.stats.coins);
        Assert.Equal(0.25f, Game.instance.progressData.settings.audioMusicVolume);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ASaveNamingAnotherTypeIsRefused()
    {
        // The save file is replaced by a binary-serialized Hashtable, and Load must throw
        // SerializationException instead of returning data.
        using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "playerInfo.dat")))
            new BinaryFormatter().Serialize(file, new Hashtable { { "coins", 99 } });
        Assert.Throws<SerializationException>(() => ProgressContainer.Load(Application.persistentDataPath));

        ProgressContainer fresh = new ProgressContainer();
        fresh.stats.coins = 5;
        // Saving a new container over the refused file must work and read back 5.
        fresh.Save(Application.persistentDataPath);
        Assert.Equal(5, ProgressContainer.Load(Application.persistentDataPath).stats.coins);
    }
}
