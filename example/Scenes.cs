// The engine data that Unity would load: the scenes StartGame, MainGame and Refuge and the prefabs
// Pre/txt_warn and Pre/ui_good, built in code with just the objects that the scripts use. The art is
// missing: the sprites are blank placeholders carrying their names.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register fills Resources.assets and Engine.scenes. The Build methods run only when Engine.Load
/// calls them, and each one creates root objects, sets the scripts' fields and binds button actions
/// to that scene's script instances.
/// </summary>
public static class Scenes
{
    // The goods that Refuge.refrushUI shows as icons; every other good has a g_<id> object.
    static readonly int[] icon_ids = { 12, 13, 14, 15, 16, 18, 20, 21, 22, 25, 31, 47, 48, 49, 50 };

    public static void Register()
    {
        // Range(0, 53) gives the 53 sprites ui/ui_g_0 to ui/ui_g_52. Each sprite is named after
        // its path, which is what the screen print and the tests read back from an Image.
        foreach (var path in new[] { "btn_hand", "img_warn0", "img_warn1" }.Concat(Enumerable.Range(0, 53).Select(i => "ui/ui_g_" + i)))
        {
            Resources.assets[path] = new Sprite { name = path };
        }

        // Indexer assignment overwrites, so calling Register again, as each test does, swaps in
        // fresh prefabs and builders instead of failing on duplicate keys.
        var txt_warn = Prefab("Pre/txt_warn");
        // WarnTxt.txt points at the prefab's own Text. Instantiate redirects such fields to the
        // copy, so each spawned warning edits its own text.
        txt_warn.AddComponent<WarnTxt>().txt = txt_warn.AddComponent<Text>();
        var ui_good = Prefab("Pre/ui_good");
        ui_good.tag = "ui_good";
        ui_good.AddComponent<Image>();
        ui_good.AddComponent<UI_Good>();

        Engine.scenes["StartGame"] = BuildStartGame;
        Engine.scenes["MainGame"] = BuildMainGame;
        Engine.scenes["Refuge"] = BuildRefuge;
    }

    static void BuildStartGame()
    {
        var game = Add("StartGame").AddComponent<StartGame>();
        game.ui_start = Add("ui_start");
        AddButton("btn_start", game.ui_start, game.btnStart);
        game.ui_teach = Add("ui_teach");
    }

    static void BuildMainGame()
    {
        var main = Add("MainGame").AddComponent<MainGame>();
        main.game_layer = Enumerable.Range(0, 6).Select(i => Add("layer_" + i)).ToArray();
        // Every good lies in room index % 6; 125 and 137 are the large ones.
        foreach (int index in Enumerable.Range(0, 53).Append(125).Append(137))
        {
            // Example: good_8 lands in layer_2 (8 % 6 = 2), and both 125 and 137 land in layer_5.
            var good = Add("good_" + index, main.game_layer[index % 6]).AddComponent<BtnGood>();
            good.good_index = index;
            good.gameObject.tag = "good";
            good.gameObject.AddComponent<Button>().onClick = good.btnGet;
        }
        // btn_enter sits under layer_3 and the door under layer_1, so Engine.Click finds each of
        // them only while its layer is active.
        var enter = Add("btn_enter", main.game_layer[3]).AddComponent<Enter>();
        enter.gameObject.AddComponent<Button>().onClick = enter.btnEnter;
        var door = Add("door", main.game_layer[1]).AddComponent<BxDoor>();
        door.gameObject.AddComponent<Button>().onClick = door.btnOpen;

        main.btn_left = AddButton("btn_left", null, () => main.btnChangeLayer(0));
        main.btn_right = AddButton("btn_right", null, () => main.btnChangeLayer(1));
        main.ui_hand = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Each pass gets its own copy of i. Without it, the lambdas would share the for
            // variable and all see 2 after the loop.
            int hand = i;
            main.ui_hand[i] = AddButton("hand_" + i, null, () => main.btnHand(hand));
            main.ui_hand[i].AddComponent<Image>().sprite = (Sprite)Resources.Load("btn_hand");
        }
        main.txt_time = AddText("txt_time", null);
        main.txt_time.text = "60";
        main.txt_ts = AddText("txt_ts", null).gameObject;
        main.img_warn = Add("img_warn");
        main.img_warn.AddComponent<Image>();
        main.ui_warn = Add("ui_warn");
        main.ui_end = AddEnd(main.btnEnd_main);
        main.ui_exit = AddExit(main.btnExit, main.btnExit_yes, main.btnExit_no);
        main.as_warn = Add("as_warn").AddComponent<AudioSource>();
        main.as_get = Add("as_get").AddComponent<AudioSource>();
    }

    static void BuildRefuge()
    {
        var refuge = Add("Refuge").AddComponent<Refuge>();
        refuge.ui_layer = Add("ui_layer");
        refuge.other_layer = Add("other_layer");
        // Except drops the 15 icon ids, leaving 38 g_<id> objects tagged ggg. For example, 37 gets
        // g_37, while 12 gets none.
        foreach (int id in Enumerable.Range(0, 53).Except(icon_ids))
        {
            Add("g_" + id, refuge.other_layer).tag = "ggg";
        }
        refuge.ui_start = Add("ui_start");
        AddText("txt_info", refuge.ui_start);
        AddButton("btn_note", null, refuge.btnNote);
        refuge.ui_note = Add("ui_note");
        AddText("txt0", refuge.ui_note);
        AddText("txt_info", refuge.ui_note);
        AddButton("btn_note_ok", refuge.ui_note, refuge.btnNote_ok);
        refuge.ui_ts = Add("ui_ts");
        AddText("txt_info", refuge.ui_ts);
        AddButton("btn_ts_ok", refuge.ui_ts, refuge.btnTS_ok);
        refuge.ui_end = AddEnd(refuge.btnEnd_main);
        refuge.img_hand = Add("img_hand").AddComponent<Image>();
        refuge.img_hand.gameObject.AddComponent<ImgHand>();
        refuge.as_note = Add("as_note").AddComponent<AudioSource>();
        refuge.ui_exit = AddExit(refuge.btnExit, refuge.btnExit_yes, refuge.btnExit_no);
    }

    /// <summary>
    /// The GameObject constructor makes every object a root. SetParent takes it out of Engine.roots
    /// and puts it under the parent, while a null parent leaves it a root.
    /// </summary>
    static GameObject Add(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) { go.transform.SetParent(parent.transform, false); }
        return go;
    }

    static GameObject AddButton(string name, GameObject parent, Action onClick)
    {
        var go = Add(name, parent);
        go.AddComponent<Button>().onClick = onClick;
        return go;
    }

    static Text AddText(string name, GameObject parent) => Add(name, parent).AddComponent<Text>();

    static GameObject AddEnd(Action btnEnd_main)
    {
        var ui_end = Add("ui_end");
        AddText("txt_info", ui_end);
        AddButton("btn_end", ui_end, btnEnd_main);
        return ui_end;
    }

    static GameObject AddExit(Action btnExit, Action btnExit_yes, Action btnExit_no)
    {
        // btn_exit is made a root beside the panel, so it stays clickable while ui_exit is hidden.
        // Only the panel is returned to the caller.
        AddButton("btn_exit", null, btnExit);
        var ui_exit = Add("ui_exit");
        AddButton("btn_exit_yes", ui_exit, btnExit_yes);
        AddButton("btn_exit_no", ui_exit, btnExit_no);
        return ui_exit;
    }

    // A prefab is kept out of the scene: neither updated nor shown.
    static GameObject Prefab(string path)
    {
        // The object takes the last path segment as its name, so Pre/txt_warn becomes txt_warn. A
        // path without a slash keeps its whole text, since LastIndexOf gives -1.
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        // Once dropped from roots, the prefab gets no Awake, Start or Update from Engine and is
        // skipped by clicks and by the screen print.
        Engine.roots.Remove(go);
        Resources.assets[path] = go;
        return go;
    }
}
