using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that example/ builds, as a player would, and reads the screen.
/// </summary>
public abstract class Play
{
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Time.timeScale = 1;
        MainGame.good_list.Clear();
        Scenes.Register();
    }

    /// <summary>
    /// How often the game has written this so far (sounds, ads, logs).
    /// </summary>
    protected int Printed(string text) => Regex.Matches(output.ToString(), Regex.Escape(text)).Count;

    protected static void Click(params string[] names)
    {
        foreach (var name in names) { Assert.True(Engine.Click(name), "no clickable " + name); }
    }

    protected static GameObject Find(string name) => Find(Engine.roots, name);

    static GameObject Find(IEnumerable<GameObject> objects, string name)
    {
        return objects.Select(g => g.name == name ? g : Find(g.transform.children.Select(c => c.gameObject), name)).FirstOrDefault(g => g != null);
    }

    protected static bool Shown(string name) => Find(name).activeInHierarchy;
    protected static bool Enabled(string name) => Find(name).GetComponent<Button>().interactable;
    protected static string Sprite(string name) => Find(name).GetComponent<Image>().sprite?.name;
    protected static Text Text(string parent, string name = "txt_info") => Find(parent).transform.Find(name).GetComponent<Text>();

    /// <summary>
    /// Lives through the shelter's weeks until the game leaves the shelter or ends, returning each
    /// panel that was shown.
    /// </summary>
    protected static List<(Color32 color, string text)> LiveWeeks()
    {
        var panels = new List<(Color32, string)>();
        for (int i = 0; i < 200 && Engine.scene == "Refuge" && !Shown("ui_end"); i++)
        {
            if (Shown("ui_ts")) { panels.Add((Text("ui_ts").color, Text("ui_ts").text)); }
            Assert.True(Engine.Click("btn_ts_ok") || Engine.Click("btn_note_ok") || Engine.Click("btn_note"));
        }
        return panels;
    }

    /// <summary>
    /// Lets the countdown run down to the given second.
    /// </summary>
    protected static void RunTo(int seconds)
    {
        while (MainGame.game_time > seconds) { Engine.Frame(); }
    }
}
