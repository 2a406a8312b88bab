using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {
    [Fact]
    public void LaunchShowsTheTitleAndWhatTheLastLaunchSaved() {
        Launch();
        Assert.True(Shown("title"));
        Assert.Equal("0", gc.coinTxt.text);
        Assert.Equal("Level 1", gc.levelTxt.text);
        for (int i = 0; i < 6; i++)
            Assert.Equal(ItemFactory.GetItem(i + 1).shortname, gc.shop.slots[i].nameTxt.text);
        Do("OnMenuVideoClick");
        gc.inventroy.AddItem(2, 3);
        PlayerPrefs.SetInt("level", 4);

        Launch();
        Assert.Equal("10", gc.coinTxt.text);
        Assert.Equal("Level 5", gc.levelTxt.text);
        Assert.Equal(2, gc.inventroy.slots[0].itemID);
        Assert.Equal("3", gc.inventroy.slots[0].numTxt.text);
    }

    [Fact]
    public void SettingsKeepTheVolumesAndSwapTheLanguage() {
        Launch();
        Do("OnMenuSettingClick");
        Assert.True(Shown("setting"));
        Do("OnSettingClick", "OnMusicMute");
        Assert.Equal(0, gc.music.value);
        Assert.Equal("Off", gc.settmusic.text);
        Do("OnMusicMute", "OnEffectMute");
        Assert.Equal(0.5f, gc.bgmSource.volume);
        Assert.Equal("On", gc.settmusic.text);
        Assert.Equal(0, gc.effectSource.volume);
        Assert.Equal("Off", gc.settsound.text);
        Do("music=0.3", "effects=0.6");
        Assert.Equal(0.3f, gc.bgmSource.volume);

        Do("OnSettLanClick");
        Assert.True(Shown("languages"));
        Do("OnSettLanChineseClick");
        Assert.False(Shown("languages"));
        Assert.Same(gc.titlesp[0], gc.titleimg.sprite);
        Assert.Same(gc.theme2sp[0], gc.bs.bannerTexes[2]);
        Assert.Equal("中文", gc.settlan.text);
        Do("OnSettLanClick", "OnSettLanEnglishClick");
        Assert.Same(gc.titlesp[1], gc.titleimg.sprite);
        Assert.Equal("English", gc.settlan.text);
        Do("OnSettLanClick", "OnSettLanBlankClick");
        Assert.False(Shown("languages"));
        Assert.Equal("English", gc.settlan.text);

        Do("OnTouchBlank");
        Assert.Equal(GameControl.GameState._Preparing, gc.state);
        Assert.False(Shown("setting"));
        Launch();
        Assert.Equal(0.3f, gc.music.value);
        Assert.Equal(0.6f, gc.effects.value);
    }

    [Fact]
    public void MenuVideosGiveTenCoinsFiveADay() {
        Launch();
        for (int i = 0; i < 6; i++)
            Do("OnMenuVideoClick");
        Assert.Equal(50, gc.coinNum);
        Assert.Equal("50", gc.coinTxt.text);
        Assert.NotEqual(Color.white, gc.menuVideoImg.color);
        Launch();
        Do("OnMenuVideoClick");
        Assert.Equal(50, gc.coinNum);
    }

    [Fact]
    public void ShopSellsWhatTheCoinsCover() {
        PlayerPrefs.SetInt("coin", 200);
        Launch();
        Do("OnMenuShopClick");
        Assert.True(Shown("shop"));
        Assert.Equal(1, gc.shop.chosenid);
        Do("shopslot2.OnShopSlotClick");
        Assert.Equal(3, gc.shop.chosenid);
        Assert.False(gc.shop.slots[0].bChosen);
        Assert.Equal(ItemFactory.GetItem(3).name, gc.shop.chosen_name.text);
        Do("shopslot2.OnShopSlotClick");
        Assert.Equal(-1, gc.shop.chosenid);
        Assert.False(gc.shop.ui_chosen.activeSelf);

        Do("shopslot2.OnShopSlotClick", "shop.OnPurchaseClick");
        Assert.Equal(200 - ItemFactory.GetItem(3).price, gc.coinNum);
        Assert.Equal(3, gc.inventroy.slots[0].itemID);
        Do("shopslot0.OnShopSlotClick", "shop.OnPurchaseClick");
        Assert.Equal(200 - ItemFactory.GetItem(3).price, gc.coinNum);
        Assert.Equal(0, gc.inventroy.slots[1].itemID);
        Do("shop.OnBackClick");
        Assert.False(Shown("shop"));

        Launch();
        Assert.Equal(3, gc.inventroy.slots[0].itemID);
        Assert.Equal(1, gc.inventroy.slots[0].num);
    }

    [Fact]
    public void InventoryEquipsOneItemAndKeepsIt() {
        Launch();
        gc.inventroy.AddItem(4, 2);
        gc.inventroy.AddItem(5, 1);
        Do("OnMenuInventroyClick");
        Assert.True(Shown("inventroy"));
        Assert.Equal(ItemFactory.GetItem(4).name, gc.inventroy.chosen_name.text);
        Do("invslot1.OnSlotClick");
        Assert.Equal(ItemFactory.GetItem(5).name, gc.inventroy.chosen_name.text);
        Do("invslot1.OnSlotClick");
        Assert.False(gc.inventroy.ui_chosen.activeSelf);

        Do("invslot0.OnEquipClick");
        Assert.Equal(4, Player.equipped.id);
        Assert.Equal("Equipped", gc.inventroy.slots[0].equipTxt.text);
        Do("invslot1.OnEquipClick");
        Assert.False(gc.inventroy.slots[0].bEquipped);
        Do("invslot1.OnEquipClick");
        Assert.Null(Player.equipped);
        Do("invslot0.OnEquipClick", "inventroy.OnBackClick");
        Assert.False(Shown("inventroy"));

        Launch();
        Assert.True(gc.inventroy.slots[0].bEquipped);
        Assert.Equal(4, Player.equipped.id);
    }

    [Fact]
    public void CheatGivesItemsUnlocksModelsAndStartsTheLastLevel() {
        Launch();
        Do("OnCheatClick");
        for (int i = 0; i < 6; i++) {
            Assert.Equal(i + 1, gc.inventroy.slots[i].itemID);
            Assert.Equal(50, gc.inventroy.slots[i].num);
        }
        Assert.Empty(JsonWorker.models.FindAll(m => m.State != JsonWorker.ModState._Unlocked));
        Do("OnBeginClick");
        Assert.Equal("Level 50", gc.levelTxt.text);
        Assert.Equal(GameControl.GameState._Playing, gc.state);
        Assert.Equal(40, gc.raceTrack.GetChild(0).childCount);
    }
}
