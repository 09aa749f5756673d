/*
 * Tests that play the scenes through loads, clicks, waits and single frames, then check what is
 * shown, what was printed and the static game state through the inherited helpers. Each test
 * starts from what the base constructor resets: captured console, the LinuxPlayer platform, time
 * scale 1, an empty MainGame.good_list and freshly registered scenes. MainGame.good_list carries
 * goods from MainGame into Refuge, so the shelter tests fill it directly before loading Refuge.
 * Time passes in fixed steps of 0.02 seconds.
 */
using System.Collections.Generic;
using System.Linq;
using admob;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job in ../shared/JOBS.md.
/// </summary>
public class JobTests : Play
{
    /// <summary>
    /// Single throws unless exactly one layer is active, so every call also checks that only one
    /// room shows.
    /// </summary>
    static int Room() => Enumerable.Range(0, 6).Single(i => Shown("layer_" + i));

    [Fact]
    public void Title_screen_shows_the_tutorial_once_and_starts_the_game()
    {
        Engine.Load("StartGame");
        Assert.True(Shown("ui_start"));
        Assert.False(Shown("ui_teach"));
        // Example: 1.9 s is Round(1.9 / 0.02) = 95 frames and 0.2 s adds 10 more, so the tutorial
        // must appear after frame 95 and by frame 105.
        Engine.Wait(1.9f);
        Assert.False(Shown("ui_teach"));
        Engine.Wait(0.2f);
        Assert.True(Shown("ui_teach"));
        Click("btn_start");
        Assert.Equal("MainGame", Engine.scene);
    }

    [Fact]
    public void Rooms_run_1_0_2_3_4_5_with_no_arrow_past_the_ends()
    {
        Engine.Load("MainGame");
        var rooms = new List<int> { Room() };
        Click("btn_left");
        rooms.Add(Room());
        Assert.False(Shown("btn_left"));
        // Engine.Click returns false once btn_right is hidden or disabled, which ends the loop at
        // the last room without failing.
        while (Engine.Click("btn_right")) { rooms.Add(Room()); }
        Assert.Equal(new[] { 0, 1, 0, 2, 3, 4, 5 }, rooms);
        Assert.True(Shown("btn_left"));
    }

    [Fact]
    public void Picking_up_fills_hand_0_then_hand_1_then_nothing()
    {
        Engine.Load("MainGame");
        Click("good_0");
        Assert.Equal(("ui/ui_g_0", "btn_hand"), (Sprite("hand_0"), Sprite("hand_1")));
        Assert.False(Enabled("good_0"));
        Click("good_6");
        Assert.Equal("ui/ui_g_6", Sprite("hand_1"));
        Click("good_12");
        // With both hands full, a third pick changes nothing, so only two pickup sounds were
        // printed.
        Assert.True(Enabled("good_12"));
        Assert.Equal(("ui/ui_g_0", "ui/ui_g_6"), (Sprite("hand_0"), Sprite("hand_1")));
        Assert.Equal(2, Printed("[sound] as_get"));
    }

    [Fact]
    public void A_good_goes_back_only_in_its_own_room()
    {
        Engine.Load("MainGame");
        // good_0 lies in layer_0. btn_right moves to another room, where putting the good back
        // fails and the hand keeps it.
        Click("good_0", "btn_right", "hand_0");
        Assert.Equal("ui/ui_g_0", Sprite("hand_0"));
        Click("btn_left", "hand_0");
        Assert.Equal("btn_hand", Sprite("hand_0"));
        Assert.True(Enabled("good_0"));
    }

    [Fact]
    public void Goods_carried_into_the_shelter_are_listed_and_empty_hands_enter_late()
    {
        Engine.Load("MainGame");
        // Goods 0 and 6 are both in layer_0 (index % 6), and two right clicks go 0 to 2 to 3, the
        // layer that holds btn_enter.
        Click("good_0", "good_6", "btn_right", "btn_right", "btn_enter");
        Assert.Equal(new[] { 0, 6 }, MainGame.good_list);
        Assert.Equal(("btn_hand", "btn_hand"), (Sprite("hand_0"), Sprite("hand_1")));

        Click("btn_enter");
        var warning = Find("ui_warn").transform.children.Single();
        Assert.Equal("The resource is not enough,then to collect!", warning.GetComponent<UnityEngine.UI.Text>().text);
        // 0.5 s is 25 frames, enough for the warning to rise past y 125. After 50 more frames it
        // has been destroyed and detached from ui_warn.
        Engine.Wait(0.5f);
        Assert.True(warning.localPosition.y > 125);
        Engine.Wait(1);
        Assert.Empty(Find("ui_warn").transform.children);
        Assert.Equal("MainGame", Engine.scene);

        // Entering succeeds only once the countdown is down to 15; RunTo runs single frames until
        // then.
        RunTo(15);
        Click("btn_enter");
        Assert.Equal("Refuge", Engine.scene);
        Assert.Equal(new[] { 0, 6 }, MainGame.good_list);
    }

    [Fact]
    public void Countdown_warns_at_15_and_the_bomb_ends_the_game_at_0()
    {
        Engine.Load("MainGame");
        Engine.Wait(1.1f);
        Assert.Equal("59", Find("txt_time").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(Shown("txt_ts"));
        RunTo(15);
        Assert.Equal(1, Printed("[sound] as_warn"));
        Assert.True(Shown("txt_ts"));
        Assert.Equal("Enter the shelter!", Find("txt_ts").GetComponent<UnityEngine.UI.Text>().text);

        RunTo(0);
        Assert.Equal(1, Printed("[sound] as_warn"));
        Assert.Equal("0", Find("txt_time").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("You don't succeed into shelters, unfortunately killed by the bomb.", Text("ui_end").text);
        Assert.True(Shown("ui_end"));
        // The bomb sets the time scale to 0, so frames skip FixedUpdate, but clicks still run and
        // reach btn_end.
        Assert.Equal(0, Time.timeScale);
        Click("btn_end");
        Assert.Equal("StartGame", Engine.scene);
    }

    [Fact]
    public void A_door_opens()
    {
        Engine.Load("MainGame");
        Click("btn_left", "door");
        Assert.False(Shown("door"));
    }

    [Theory]
    [InlineData("MainGame")]
    [InlineData("Refuge")]
    public void Quitting_asks_first(string scene)
    {
        int quits = 0;
        System.Action quit = () => quits++;
        // Application.quitting is static, so the counter is unsubscribed at the end to keep it out
        // of later tests.
        Application.quitting += quit;
        Engine.Load(scene);
        Assert.False(Shown("ui_exit"));
        Click("btn_exit");
        Assert.True(Shown("ui_exit"));
        Click("btn_exit_no");
        Assert.False(Shown("ui_exit"));
        Assert.Equal(0, quits);
        Click("btn_exit", "btn_exit_yes");
        Application.quitting -= quit;
        Assert.Equal(1, quits);
    }

    [Fact]
    public void The_shelter_shows_icons_in_a_grid_and_other_goods_in_place()
    {
        // good_list is read when Refuge loads, so it is filled first. Goods 0 and 137 are not icon
        // ids, and the thirteen copies of 12 become thirteen icons.
        MainGame.good_list.AddRange(new[] { 0, 137 }.Concat(Enumerable.Repeat(12, 13)));
        Engine.Load("Refuge");
        Assert.True(Shown("g_0"));
        Assert.True(Shown("g_37"));
        Assert.False(Shown("g_1"));
        var icons = Find("ui_layer").transform.children;
        Assert.Equal(13, icons.Count);
        Assert.Equal("ui/ui_g_12", icons[0].GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(new Vector3(-490, 270, 0), icons[0].localPosition);
        Assert.Equal(new Vector3(-400, 270, 0), icons[1].localPosition);
        // Icons step 90 to the right. The thirteenth wraps back to x -490 one row (80) lower, so a
        // row holds twelve.
        Assert.Equal(new Vector3(-490, 190, 0), icons[12].localPosition);

        Assert.Equal("Week 1", Text("ui_start").text);
        Assert.False(Shown("img_hand"));
        Engine.Wait(1.1f);
        Assert.False(Shown("ui_start"));
        Assert.True(Shown("img_hand"));
        var scales = new List<float>();
        // Forty frames are sampled to catch the hand's scale pulsing between about 0.5 and 0.6.
        for (int i = 0; i < 40; i++)
        {
            Engine.Frame();
            scales.Add(Find("img_hand").transform.localScale.x);
        }
        Assert.InRange(scales.Min(), 0.49f, 0.52f);
        Assert.InRange(scales.Max(), 0.58f, 0.62f);
    }

    [Fact]
    public void Twelve_weeks_lived_on_enough_goods_end_at_the_title()
    {
        // Water 13, food 12, entertainment 2, drugs 25, an axe 34: just what the weeks need.
        MainGame.good_list.AddRange(Enumerable.Repeat(13, 7).Concat(Enumerable.Repeat(12, 6)).Concat(new[] { 2, 2, 25, 25, 34 }));
        Engine.Load("Refuge");
        Click("btn_note");
        Assert.Equal("Week 1", Text("ui_note", "txt0").text);
        Assert.Equal("Time flies so fast, it has passed in a week, and we have gradually adapted to the environment here.", Text("ui_note").text);
        Assert.Equal(1, Printed("[sound] as_note"));
        Click("btn_note_ok");
        // 18 goods went in (7 + 6 + 5), and 15 of them are icon ids (13, 12 and 25). One icon good
        // is used up in the first week, leaving 17 goods and 14 icons.
        Assert.Equal(17, MainGame.good_list.Count);
        Assert.Equal(14, Find("ui_layer").transform.children.Count);
        Assert.Equal("Fortunately, we have sufficient preparations.", Text("ui_ts").text);
        Assert.Equal(new Color32(0, 0, 0, 255), Text("ui_ts").color);
        Click("btn_ts_ok");
        Assert.Equal("Week 2", Text("ui_start").text);
        Assert.True(Shown("ui_start"));

        var panels = LiveWeeks();
        Assert.Equal("StartGame", Engine.scene);
        Assert.Equal("Although we still have food and water, we still die here.", panels.Last().text);
        Assert.Empty(MainGame.good_list);
    }

    [Fact]
    public void On_an_iPhone_the_iOS_ads_are_shown_and_reloaded()
    {
        // The platform is set after the base constructor's reset. The AdMob handler is cleared
        // because the singleton outlives earlier tests' scenes.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Admob.Instance().interstitialEventHandler = null;
        Engine.Load("StartGame");
        Click("btn_start");
        Assert.True(Admob.Instance().isInterstitialReady());
        RunTo(15);
        Click("btn_right", "btn_right", "btn_enter");
        Assert.Equal("Refuge", Engine.scene);
        Assert.Equal(1, Printed("[ad] AdMob interstitial YOUR_ADMOB_INTERSTITIAL_ID_IOS of app YOUR_ADMOB_APP_ID_IOS"));
        // With nothing brought the first week kills, and the end shows the next interstitial.
        Click("btn_note", "btn_note_ok", "btn_ts_ok");
        // The shorter text also matches the first ad line, so a count of 2 means one more
        // interstitial was shown.
        Assert.Equal(2, Printed("[ad] AdMob interstitial YOUR_ADMOB_INTERSTITIAL_ID_IOS"));
        Assert.True(Admob.Instance().isInterstitialReady());
    }
}
