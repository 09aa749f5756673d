/*
 * Tests that load a game scene, drive it by clicking named objects and stepping frames or the
 * countdown, then check sprites, enabled and shown states, texts, the time scale,
 * MainGame.good_list and printed lines. The third test fills good_list before it loads Refuge, and
 * the last one sets the platform to Android before loading.
 */
using System.Linq;
using admob;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void A_large_good_needs_both_hands_free_fills_both_hands_goes_back_whole_and_is_listed_once()
    {
        Engine.Load("MainGame");
        // Four right moves reach goods 5 and 125; good_125 stays enabled while hand_1 still shows
        // the empty btn_hand sprite.
        Click("btn_right", "btn_right", "btn_right", "btn_right", "good_5", "good_125");
        Assert.True(Enabled("good_125"));
        Assert.Equal("btn_hand", Sprite("hand_1"));
        // With hand_0 free and good_11 in hand_1, clicking good_125 changes neither hand, because
        // it needs both hands free.
        Click("good_11", "hand_0", "good_125");
        Assert.Equal(("btn_hand", "ui/ui_g_11"), (Sprite("hand_0"), Sprite("hand_1")));
        Assert.True(Enabled("good_125"));
        // Once hand_1 is free too, good_125 fills both hands with ui_g_25 and is disabled.
        Click("hand_1", "good_125");
        Assert.Equal(("ui/ui_g_25", "ui/ui_g_25"), (Sprite("hand_0"), Sprite("hand_1")));
        Assert.False(Enabled("good_125"));
        // Clicking only one of its hands returns the whole good and frees both hands.
        Click("hand_1");
        Assert.Equal(("btn_hand", "btn_hand"), (Sprite("hand_0"), Sprite("hand_1")));
        Assert.True(Enabled("good_125"));
        // It is taken again and carried back to the entrance, yet good_list holds 125 just once.
        Click("good_125", "btn_left", "btn_left", "btn_enter");
        Assert.Equal(new[] { 125 }, MainGame.good_list);
    }

    [Fact]
    public void The_warning_sign_shows_only_in_room_3_and_stops_with_the_countdown()
    {
        Engine.Load("MainGame");
        // One right move shows no sign; the next reaches room 3, where the sign uses img_warn0.
        Click("good_0", "btn_right");
        Assert.False(Shown("img_warn"));
        Click("btn_right");
        Assert.Equal((true, "img_warn0"), (Shown("img_warn"), Sprite("img_warn")));
        Click("btn_enter");
        Assert.False(Shown("img_warn"));
        // The extra frame lets the sign switch to img_warn1 once the countdown reaches 15.
        RunTo(15);
        Engine.Frame();
        Assert.Equal((true, "img_warn1"), (Shown("img_warn"), Sprite("img_warn")));
        Click("btn_left");
        // After the countdown ends and one more second passes, room 3 shows no sign and txt_time
        // reads 0.
        RunTo(0);
        Engine.Wait(1);
        Click("btn_right");
        Assert.False(Shown("img_warn"));
        Assert.Equal("0", Find("txt_time").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void Short_supplies_warn_in_blue_and_a_need_that_nothing_meets_kills_in_red()
    {
        // Water 13, food 12 and one drug 25; no entertainment and no axe.
        MainGame.good_list.AddRange(new[] { 13, 13, 13, 13, 12, 12, 12, 25 });
        Engine.Load("Refuge");
        var panels = LiveWeeks();
        var blue = new Color32(0, 0, 255, 255);
        Assert.Contains((blue, "But our water is running out."), panels);
        Assert.Contains((blue, "Has water, consciousness has been blurred."), panels);
        Assert.Contains((blue, "But our food is running out."), panels);
        Assert.Contains((blue, "Without drugs, you're going to die, damn it."), panels);
        Assert.Equal((blue, "Without any entertainment, everybody has gone mad."), panels[1]);
        // Week 6 needs entertainment: its ok text comes first, then the chain finds the shortage.
        Assert.Equal(new[] {
            (new Color32(0, 0, 0, 255), "There is a game to play, and the time has passed a lot faster."),
            (blue, "Has water, consciousness has been blurred."),
            (blue, "We have nothing to eat. It's not the way to go on like this."),
            (new Color32(255, 0, 0, 255), "We broke down and started attacking each other, nightmares...") }, panels.TakeLast(4));

        // The red panel ends the run with time frozen at scale 0, and btn_end returns to StartGame
        // at scale 1.
        Assert.Equal("You haven't survived.", Text("ui_end").text);
        Assert.Equal(0, Time.timeScale);
        Click("btn_end");
        Assert.Equal("StartGame", Engine.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Without_a_ready_interstitial_a_Unity_ad_is_shown()
    {
        Application.platform = RuntimePlatform.Android;
        Engine.Load("Refuge");
        // With the handler cleared, no interstitial is ready, so the end screen must fall back to
        // a Unity ad.
        Admob.Instance().interstitialEventHandler = null;
        Admob.Instance().showInterstitial();
        Assert.False(Admob.Instance().isInterstitialReady());
        // With nothing brought the first week kills, and the end shows an ad.
        Click("btn_note", "btn_note_ok", "btn_ts_ok");
        Assert.True(Shown("ui_end"));
        Assert.Equal(1, Printed("[ad] Unity Ads video of game"));
    }
}
