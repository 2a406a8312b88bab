/*
 * Checks the daily sign panel across launches. LaunchNextDay saves yesterday as the last sign
 * date, so each launch counts as a new day. One test goes through all seven days and their
 * rewards, others check when the panel appears, and the sign click tests start TimeServer on
 * ProxyPort, where every HTTP request goes; with no server the click stores nothing.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class SignTests : SceneTest {
    // A launch on the day after the last one.
    void LaunchNextDay(int level = 3) {
        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.SetString("signData", DateTime.Today.AddDays(-1).ToString());
        Launch();
    }

    [Fact]
    public void SevenDaysBringTheSevenRewardsInTurn() {
        for (int day = 0; day < 7; day++) {
            LaunchNextDay();
            Signup sign = gc.signmodule;
            Assert.True(Shown("sign"));
            Assert.True(sign.gi.gameObject.activeSelf);
            Assert.False(sign.back.gameObject.activeSelf);
            Assert.True(sign.toggles[day].GetComponent<SignToggle>().sign.GetComponent<Animation>().isPlaying);
            Assert.Equal(day, PlayerPrefs.GetInt("signNum"));
            Wait(1.1f);
            Assert.False(sign.gi.gameObject.activeSelf);
            // The gi object ends at charPos on days 1 and 6 and at InvPos on the other days.
            // Meanwhile signNum goes from day to day + 1 and the toggles up to day are on.
            Assert.Equal((day == 1 || day == 6 ? sign.charPos : sign.InvPos).position, sign.gi.transform.position);
            Assert.True(sign.back.gameObject.activeSelf);
            Assert.Equal(day + 1, PlayerPrefs.GetInt("signNum"));
            for (int i = 0; i < 7; i++)
                Assert.Equal(i <= day, sign.toggles[i].isOn);
            Do("sign.OnBackClick");
            Assert.False(Shown("sign"));
        }
        // After seven days: 200 coins, items 1, 2, 4, 6 in the first four slots with counts 1, 5,
        // 3, 2, and two models unlocked.
        Assert.Equal(200, gc.coinNum);
        Assert.Equal(new[] { 1, 2, 4, 6 }, gc.inventroy.slots.ConvertAll(s => s.itemID).GetRange(0, 4));
        Assert.Equal(new[] { 1, 5, 3, 2 }, gc.inventroy.slots.ConvertAll(s => s.num).GetRange(0, 4));
        Assert.Equal(JsonWorker.ModState._Unlocked, JsonWorker.GetModelBySetId(1, 0).State);
        Assert.Equal(JsonWorker.ModState._Unlocked, JsonWorker.GetModelBySetId(2, 5).State);
        Do("OnChooseClick");
        // Steps both carousels until set 2 and model 5 sit at index 2, where the lock must be off.
        while (gc.bs.bannerNum[2] != 2)
            Do("banner.OnRightClick");
        while (gc.cs.modNum[2] != 5)
            Do("choose.OnRightClick");
        Assert.False(gc.cs.slots[2].GetChild(1).gameObject.activeSelf);

        LaunchNextDay();
        Assert.False(Shown("sign"));
    }

    [Fact]
    public void NoPanelTwiceADayNorBelowTheFourthLevel() {
        // Level 2 shows no panel. A relaunch at level 3 without resetting the sign date shows none
        // either; only LaunchNextDay at level 3 does.
        LaunchNextDay(2);
        Assert.False(Shown("sign"));
        PlayerPrefs.SetInt("level", 3);
        Launch();
        Assert.False(Shown("sign"));
        LaunchNextDay();
        Assert.True(Shown("sign"));
    }

    [Fact]
    public void TheWinThatOpensTheFourthLevelOpensThePanel() {
        PlayerPrefs.SetInt("intro", 9);
        LaunchNextDay(2);
        Do("OnBeginClick");
        // Up to 14 rounds of clearing and one-second waits bring the level 2 run to a win. The
        // panel stays hidden on the win screen and shows after the back click.
        for (int i = 0; i < 14 && gc.state == GameControl.GameState._Playing; i++) {
            ClearObstacles();
            Wait(1);
        }
        Assert.Equal(GameControl.GameState._Wining, gc.state);
        Assert.False(Shown("sign"));
        Do("OnBackClick");
        Assert.True(Shown("sign"));
    }

    [Fact]
    public void TheSignClickSignsOnceByTheTimeServersDate() {
        // Stderr is captured during a launch with no server listening, to check no exception is
        // logged. The click then saves no signNum and leaves the state at _Preparing.
        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(log);
        try {
            LaunchNextDay();
            Thread.Sleep(300);
            Wait(0.1f);
        } finally {
            Console.SetError(stderr);
        }
        Assert.DoesNotContain("Exception", log.ToString());
        Do("sign.OnSignClick");
        Assert.False(PlayerPrefs.HasKey(Signup.SignNumPrefs));
        Assert.Equal(GameControl.GameState._Preparing, gc.state);

        TcpListener server = TimeServer.Start(ProxyPort);
        try {
            LaunchNextDay();
            // Clicks every 20 ms, at most 100 times, until signNum exists. A second click on the
            // same day keeps it at 1.
            for (int i = 0; i < 100 && !PlayerPrefs.HasKey(Signup.SignNumPrefs); i++) {
                Thread.Sleep(20);
                Do("sign.OnSignClick");
            }
        } finally {
            server.Stop();
        }
        Assert.Equal(1, PlayerPrefs.GetInt(Signup.SignNumPrefs));
        Assert.Equal(DateTime.Today, DateTime.Parse(PlayerPrefs.GetString(Signup.SignDataPrefs)).Date);
        Assert.True(gc.signmodule.toggles[0].isOn);
        Do("sign.OnSignClick");
        Assert.Equal(1, PlayerPrefs.GetInt(Signup.SignNumPrefs));
    }

    // Progress of an earlier week is cleared at launch; this week's stays.
    [Fact]
    public void TheSignClickCountsTheDaysOfThisWeekOnly() {
        TcpListener server = TimeServer.Start(ProxyPort);
        try {
            PlayerPrefs.SetInt(Signup.SignNumPrefs, 7);
            PlayerPrefs.SetString(Signup.SignDataPrefs, DateTime.Today.AddDays(-7).ToString());
            LaunchNextDay();
            // Waits until the launch has removed the old signNum (7, dated a week back), so the
            // click saves 1.
            for (int i = 0; i < 100 && PlayerPrefs.HasKey(Signup.SignNumPrefs); i++) {
                Thread.Sleep(20);
                Wait(0.1f);
            }
            Do("sign.OnSignClick");
            Assert.Equal(1, PlayerPrefs.GetInt(Signup.SignNumPrefs));

            PlayerPrefs.SetInt(Signup.SignNumPrefs, 2);
            LaunchNextDay();
            for (int i = 0; i < 100 && !gc.signmodule.toggles[1].isOn; i++) {
                Thread.Sleep(20);
                Wait(0.1f);
            }
        } finally {
            server.Stop();
        }
        // This click runs after the server has stopped, and signNum stays at the 2 saved before
        // the launch.
        Do("sign.OnSignClick");
        Assert.Equal(2, PlayerPrefs.GetInt(Signup.SignNumPrefs));
    }
}
