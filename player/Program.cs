// The start: does the engine's part. Registers the scenes, loads scene 0 and runs frames on the
// commands typed on standard input, one a line:
//   key <KeyCode>            press a key for one frame
//   hold <KeyCode> <frames>  hold a key for that many frames
//   click <object name>      click an active button (its onClick), then run a frame
//   event <object> <message> send an animation event to an active object, then run a frame
//   frames <n>               run n frames
//   quit                     stop
// Saves go to the folder "saves" under the current directory.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        Application.persistentDataPath = Path.GetFullPath("saves");
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.Register();
        Engine.LoadScene(Scenes.MenuIndex);
        Engine.Step();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (!Run(words)) break;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        return 0;
    }

    static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                Input.SetKey(key, true);
                Engine.Step();
                Input.SetKey(key, false);
                return true;
            case "hold":
                KeyCode held = Enum.Parse<KeyCode>(words[1]);
                Input.SetKey(held, true);
                Engine.Step(int.Parse(words[2]));
                Input.SetKey(held, false);
                return true;
            case "click":
                Click(string.Join(" ", words, 1, words.Length - 1));
                Engine.Step();
                return true;
            case "event":
                GameObject receiver = GameObject.Find(words[1]);
                if (receiver) receiver.SendMessage(words[2]);
                else Console.WriteLine("? no active object " + words[1]);
                Engine.Step();
                return true;
            case "frames":
                Engine.Step(int.Parse(words[1]));
                return true;
            case "quit":
                return false;
            default:
                Console.WriteLine("? commands: key <KeyCode>, hold <KeyCode> <frames>, click <object name>, event <object> <message>, frames <n>, quit");
                return true;
        }
    }

    /// <summary>Clicks the active button of that name, as a tap on it would.</summary>
    public static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        Button button = target ? target.GetComponent<Button>() : null;
        if (button == null)
        {
            Console.WriteLine("? no active button " + name);
            return;
        }
        button.OnPointerClick(new PointerEventData(EventSystem.current));
    }
}
