/*
 * Keeps a player's per-level progress, overall stats and settings, and writes the whole graph with
 * BinaryFormatter to playerInfo.dat inside a given directory. Load reads it back through
 * ProgressBinder, which accepts only the listed types; a missing file yields a default container.
 * NewGame resets progress and stats, keeps settings, then calls Game.instance.Save().
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[Serializable]
public class ProgressContainer
{

    [Serializable]
    public class progressData
    {
        public int lastCheckPoint = 0;
        public int level;

        public int coins;
        public int skates;

        public List<int> pickedUpMonets = new List<int>();


        public bool notSaved = true;

        /// <summary>
        /// Created with four entries; a deserialized object gets whatever length was stored
        /// instead.
        /// </summary>
        public int[] statLevels = new int[4];
        public int[] skillLevels = new int[4];
    }

    public List<progressData> progress = new List<ProgressContainer.progressData>();

    [Serializable]
    public class Stats
    {
        /// <summary>
        /// NewGame raises this to 99 when Game.instance.unlockAllLevels is set.
        /// </summary>
        public int lastOpenedLevel = -1;
        public bool watchedDialog;
        public int coins;
        public int skates;
        public int energy;
        public int lastLevel;
        public bool hardcore;
        public int[] skillLevels = new int[4];
        public int[] statLevelsStats = new int[4];

        /// <summary>
        /// Each new Stats, including the one made by NewGame, starts with five lives.
        /// </summary>
        public int lives = 5;
        public int dies;

        public bool gameStarted;
    }

    [Serializable]
    public class Settings
    {
        public bool watchedBRATAVIA;
        public bool helpersHidden;

        public bool mute;
        public float audioMusicVolume = 1;
        public float audioSoundsVolume = 1;
    }

    public Stats stats = new Stats();

    public Settings settings = new Settings();

    public void Save(string path)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // The argument is a directory, so "saves" becomes "saves/playerInfo.dat".
        path += "/playerInfo.dat";
        // File.Create truncates an existing file, so each save replaces the previous one whole.
        FileStream file = File.Create(path);
        bf.Serialize(file, this);
        file.Close();
        Debug.Log("Saved : " + path);
    }

    public static ProgressContainer Load(string path)
    {
        path += "/playerInfo.dat";
        // A missing file is not an error; the caller gets a container with all defaults.
        if (!File.Exists(path))
            return new ProgressContainer();

        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new ProgressBinder();
        using FileStream file = File.Open(path, FileMode.Open);
        // Throws SerializationException when the file names any type outside ProgressBinder's
        // list; the file is closed either way.
        return (ProgressContainer)bf.Deserialize(file);
    }

    public void NewGame(bool hardcore)
    {
        // Settings are left untouched, so audio and display choices survive a new game.
        progress.Clear();
        stats = new Stats();
        stats.hardcore = hardcore;
        stats.gameStarted = true;

        if (Game.instance.unlockAllLevels)
        {
            stats.lastLevel = 99;
            stats.lastOpenedLevel = 99;
        }


        Game.instance.Save();
    }
}

// Restricts the save file to the types it is known to contain.
sealed class ProgressBinder : SerializationBinder
{
    /// <summary>
    /// Covers the container, its nested classes and the collections their fields use.
    /// </summary>
    private static readonly Type[] allowed =
    {
        typeof(ProgressContainer),
        typeof(ProgressContainer.progressData),
        typeof(ProgressContainer.Stats),
        typeof(ProgressContainer.Settings),
        typeof(List<ProgressContainer.progressData>),
        typeof(ProgressContainer.progressData[]),
        typeof(List<int>),
        typeof(int[])
    };

    public override Type BindToType(string assemblyName, string typeName)
    {
        // Matches on full type name alone; the assembly name is ignored. A generic type's name
        // also names its arguments' assemblies, which the runtime may write under older names, so
        // the name is resolved as well.
        Type named = Type.GetType(typeName);
        foreach (Type t in allowed)
        {
            if (t.FullName == typeName || t == named)
                return t;
        }

        // Any type name outside the list aborts the whole load.
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
