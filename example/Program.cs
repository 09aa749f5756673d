// The engine's part: loads the scenes that Scenes builds, runs the frames, takes the player's
// clicks and prints the screen.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Enum.TryParse writes the parsed name straight into Application.platform, so an argument such as
// Android picks the platform before the first scene loads. With no argument the field keeps its
// default, LinuxPlayer.
if (args.Length > 0 && !Enum.TryParse(args[0], out Application.platform))
{
    Console.WriteLine("unknown platform " + args[0] + "; use Android or IPhonePlayer");
    return 1;
}
bool quit = false;
// The handler only sets the flag. The loop tests it before reading the next line, so a click that
// quits still finishes its frame and then ends the session.
Application.quitting += () => quit = true;
Scenes.Register();
Engine.Load("StartGame");
PrintScreen();

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // A count of 2 keeps all text after the first space as the argument, so a name with spaces
    // stays whole. An empty line gives one empty word and falls to the unknown-command branch.
    string[] words = line.Trim().Split(' ', 2);
    if (words[0] == "click" && words.Length == 2)
    {
        if (!Engine.Click(words[1]))
        {
            Console.WriteLine("no clickable button named " + words[1]);
            continue;
        }
    }
    else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        Engine.Wait(seconds);
    }
    else
    {
        Console.WriteLine("unknown command '" + line + "'; use click NAME or wait SECONDS");
        continue;
    }
    // Printing after the command shows whatever scene Engine switched to during the frames that
    // the command ran.
    if (quit) { Console.WriteLine("The game quit."); } else { PrintScreen(); }
}
return 0;

static void PrintScreen()
{
    Console.WriteLine("== " + Engine.scene);
    foreach (var go in Engine.roots) { Print(go, 0); }
}

// An active object, indented by depth, with what is not the default.
static void Print(GameObject go, int depth)
{
    if (!go.activeSelf) { return; }
    string line = new string(' ', 2 * depth) + go.name;
    var text = go.GetComponent<Text>();
    if (text != null) { line += " \"" + text.text + "\"" + (text.color.Equals(default(Color32)) ? "" : " " + text.color); }
    var image = go.GetComponent<Image>();
    if (image?.sprite != null) { line += " [" + image.sprite.name + "]"; }
    if (!go.transform.localPosition.Equals(default(Vector3))) { line += " at " + go.transform.localPosition; }
    if (!go.transform.localScale.Equals(new Vector3(1, 1, 1))) { line += " scale " + go.transform.localScale; }
    var button = go.GetComponent<Button>();
    if (button != null && !button.interactable) { line += " (disabled)"; }
    Console.WriteLine(line);
    foreach (var child in go.transform.children) { Print(child.gameObject, depth + 1); }
}
