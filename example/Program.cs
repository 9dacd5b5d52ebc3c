// The host's part: builds the scenes, reads typed input and runs the engine stand-in's frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// Runs the game as a console loop. It registers the scene builders and loads the main menu, then
// hands each input line to Game.Run and prints Game.Status after it. The loop stops at the end of
// input, or right after a line during which a frame set Engine.quit. Game.Run turns a line into
// engine frames: a count of empty frames, one button call followed by one frame, or one frame with
// a set of keys held. Status reads the result back from the scene: the active scene, the texts,
// the shown panels, the player's place and material, the sound buttons and whether time is
// stopped.
Scenes.Register();
Engine.Start("MainMenu");
Console.WriteLine(Game.Status());
for (string line; (line = Console.ReadLine()) != null;)
{
    Game.Run(line);
    if (Engine.quit)
    {
        Console.WriteLine("quit");
        break;
    }
    Console.WriteLine(Game.Status());
}

public static class Game
{
    // "wait N" runs N frames; "click Type.Method" presses a button, then one frame runs; any other
    // line names the keys pressed during one frame.
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int frames))
        {
            // The count is cut short once a frame quits: "wait 100" where Quit is called in the
            // third frame runs only three frames.
            for (int i = 0; i < frames && !Engine.quit; i++)
                Engine.Frame();
            return;
        }
        if (words.Length == 2 && words[0] == "click")
        {
            Click(words[1]);
            Engine.Frame();
            return;
        }
        var keys = new List<KeyCode>();
        foreach (var word in words)
        {
            // Enum.TryParse is case-sensitive here, so "escape" is unknown. It also accepts
            // numbers, so "3" gives K; IsDefined rejects numbers beyond the enum, such as "99".
            if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key))
                keys.Add(key);
            else
                Console.WriteLine("unknown: " + word);
        }
        // Unknown words are only reported, and the frame still runs with the keys that parsed; an
        // empty line runs one frame with no keys.
        Engine.Frame(keys.ToArray());
    }

    static void Click(string button)
    {
        var name = button.Split('.');
        // Matches the class name before the dot against behaviours on active objects only, taking
        // the first one found; a word with no dot or two dots leaves method null.
        var component = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).FirstOrDefault(c => c.GetType().Name == name[0]);
        // Type.EmptyTypes restricts the lookup to public methods without parameters.
        var method = name.Length == 2 ? component?.GetType().GetMethod(name[1], Type.EmptyTypes) : null;
        if (method == null)
            Console.WriteLine("unknown: " + button);
        else
            method.Invoke(component, null);
    }

    // What the screen shows.
    public static string Status()
    {
        var shown = new List<string> { SceneManager.GetActiveScene().name };
        shown.AddRange(UnityEngine.Object.FindObjectsOfType(typeof(TextMeshProUGUI)).Select(t => ((TextMeshProUGUI)t).text));
        shown.AddRange(GameObject.FindGameObjectsWithTag("Panel").Select(panel => panel.name));
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            var p = player.transform.position;
            // The invariant culture keeps the decimal point a dot on every machine, which the
            // tests' expected lines rely on.
            shown.Add(string.Format(CultureInfo.InvariantCulture, "player ({0:0.0}, {1:0.0}, {2:0.0}) ", p.x, p.y, p.z)
                + player.GetComponent<Renderer>().material.name);
        }
        foreach (changesound sound in UnityEngine.Object.FindObjectsOfType(typeof(changesound)))
            shown.Add("sound button " + sound.button.image.sprite.name);
        if (Time.timeScale == 0)
            shown.Add("time stopped");
        return string.Join(" | ", shown);
    }
}
