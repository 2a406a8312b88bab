/*
 * Checks the skin chooser. Locked reads whether child 1 of a chooser slot is active. With 300
 * coins saved, the title shows its hint; using the model unlocks it, and the choice holds after a
 * relaunch. The other tests step both carousels and use the cheat.
 */
using UnityEngine;
using Xunit;

public class SkinTests : SceneTest {
    bool Locked(int slot) {
        return gc.cs.slots[slot].GetChild(1).gameObject.activeSelf;
    }

    [Fact]
    public void AMetConditionHintsTheSkinWhichUnlocksAndIsUsedAfterARelaunch() {
        PlayerPrefs.SetInt("coin", 300);
        Launch();
        Assert.True(gc.titleNew.activeSelf);
        Do("OnChooseClick");
        Assert.Equal(GameControl.GameState._Choosing, gc.state);
        Assert.True(Shown("choosing") && gc.choosingBar.gameObject.activeSelf);
        Assert.Equal(0, gc.bs.bannerNum[2]);
        Assert.Equal(0, gc.cs.modNum[2]);
        Assert.True(Locked(2));

        Do("choose.OnUseClick");
        Assert.False(Locked(2));
        Assert.Equal(JsonWorker.ModState._Unlocked, JsonWorker.GetModelBySetId(0, 0).State);
        // Using a locked model changes nothing. Stepping back and using model 0 makes customs[0]
        // the player's material.
        Do("choose.OnRightClick", "choose.OnUseClick");
        Assert.True(Locked(2));
        Do("choose.OnLeftClick", "choose.OnUseClick", "OnBackClickSimple");
        Assert.Equal(GameControl.GameState._Preparing, gc.state);
        Assert.False(gc.titleNew.activeSelf);
        Assert.Same(gc.bs.customs[0], gc.player.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material);

        // The coins are reset before the relaunch, yet the unlock and the choice persist.
        PlayerPrefs.SetInt("coin", 0);
        Launch();
        Assert.Equal(0, gc.cs.mdUsing_set);
        Assert.Equal(0, gc.bs.bannerNum[2]);
        Assert.Equal(1, gc.player.GetChild(0).childCount);
        Assert.Same(gc.bs.customs[0], gc.player.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material);
        Do("OnChooseClick");
        Wait(0.1f);
        Assert.False(Locked(2));
        Assert.True(gc.cs.slots[2].GetComponent<SlotScript>().bChosen);
    }

    [Fact]
    public void TheCarouselsMoveAndAnUnmetConditionKeepsTheLock() {
        Launch();
        Do("OnChooseClick");
        Wait(0.1f);
        Assert.False(Locked(2));
        Do("choose.OnRightClick");
        // One right step rotates modNum to 5, 0, 1, 2, 3, and the model now at index 2 is locked.
        Assert.Equal(new[] { 5, 0, 1, 2, 3 }, gc.cs.modNum);
        Assert.True(Locked(2));
        Assert.False(Locked(1));
        Do("choose.OnLeftClick", "banner.OnLeftClick");
        Assert.Equal(new[] { 4, 0, 1, 2, 3 }, gc.bs.bannerNum);
        Assert.Same(gc.bs.bannerTexes[1], gc.bs.slots[2].sprite);
        Assert.True(Locked(2));
        Do("choose.OnUseClick");
        Assert.True(Locked(2));
        // mdset is either unset or still 2, so using a locked model saved no other set.
        Assert.Equal(2, PlayerPrefs.GetInt("mdset", 2));
    }

    [Fact]
    public void TheCheatsUnlocksShowOnTheStage() {
        Launch();
        // After the cheat, all five chooser slots are unlocked.
        Do("OnCheatClick", "OnChooseClick", "banner.OnRightClick");
        for (int i = 0; i < 5; i++)
            Assert.False(Locked(i));
    }
}
