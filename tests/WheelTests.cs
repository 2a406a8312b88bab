/*
 * Checks the prize wheel. Prizes joins the sector texts with commas, so an empty text shows as
 * ",,". One test keeps the prizes the same between openings; the other makes five draws, each
 * followed by a five-minute countdown, and checks that a new day resets the count.
 */
using UnityEngine;
using Xunit;

public class WheelTests : SceneTest {
    string Prizes() {
        string prizes = "";
        foreach (UnityEngine.UI.Text t in gc.drawModule.sectorTxts)
            prizes += t.text + ",";
        return prizes;
    }

    [Fact]
    public void TheWheelKeepsItsPrizesUntilADrawAndCloses() {
        Launch();
        Do("OnMenuDrawClick");
        Assert.True(Shown("wheel"));
        string prizes = Prizes();
        Assert.DoesNotContain(",,", prizes);
        Assert.All(gc.drawModule.sectorImgs, img => Assert.NotNull(img.sprite));
        Do("wheel.OnBackClick");
        Assert.False(Shown("wheel"));
        Do("OnMenuDrawClick");
        Assert.Equal(prizes, Prizes());
    }

    [Fact]
    public void FiveDrawsADayEachAfterTheCountdown() {
        Launch();
        for (int draw = 1; draw <= 5; draw++) {
            // Each draw adds coins or items and raises dttoday. The button is then disabled, and a
            // second click does not draw again.
            Do("OnMenuDrawClick", "wheel.OnDrawClick");
            int items = 0;
            foreach (Slot s in gc.inventroy.slots)
                items += s.num;
            Assert.True(gc.coinNum > 0 || items > 0);
            Assert.Equal(draw, PlayerPrefs.GetInt("dttoday"));
            Assert.False(gc.drawModule.but.interactable);
            Assert.Equal("5:00", gc.drawCountdownTxt_menu.text);
            Do("wheel.OnDrawClick");
            Assert.Equal(draw, gc.drawModule.drawTimesToday);
            Wait(1);
            Assert.Equal("4:59", gc.drawCountdownTxt_draw.text);
            Do("wheel.OnBackClick");
            // Waiting 300 s runs out the 5:00 countdown; the button returns only after draws 1 to
            // 4.
            Wait(300);
            Assert.Equal("", gc.drawCountdownTxt_menu.text);
            Assert.Equal(draw < 5, gc.drawModule.but.interactable);
        }
        Assert.NotEqual(Color.white, gc.menuDrawImg.color);
        Do("OnMenuDrawClick");
        Assert.False(Shown("wheel"));

        Launch();
        Do("OnMenuDrawClick");
        Assert.False(Shown("wheel"));
        // With the sign date set to yesterday, the next launch allows draws again, and one draw
        // sets dttoday to 1.
        PlayerPrefs.SetString("signData", System.DateTime.Today.AddDays(-1).ToString());
        Launch();
        Do("OnMenuDrawClick", "wheel.OnDrawClick");
        Assert.Equal(1, PlayerPrefs.GetInt("dttoday"));
    }
}
