/*
 * Checks the menu scene's shop, heroes, settings, video rewards, privacy and exit flows, together
 * with LanguageManager's swaps of text, sprites and fonts when LANGUAGE_TYPE selects Chinese.
 * Buttons are pressed by name through Do, and the results are read from UI components, PlayerPrefs
 * keys and the captured activity and toast lines.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void RemoveAdsStaysUnpaidUntilTheActivityConfirmsAPayment()
    {
        Start();
        PayManager pay = PayManager._instance;
        // payid maps a product name to an index, and payaddcoins maps that index to the coin
        // amount.
        Assert.Equal(55000, pay.payaddcoins[pay.payid["iap_currency_pack_55k"]]);
        Do("click RemoveAds");
        Assert.True(Find("NoAdTip").activeSelf);
        // The pay request reaches the activity, but the payFalse answer leaves pay_noad at 0 and
        // the tip open.
        Do("click CloseTip", "click RemoveAds", "click BuyNoAds", "wait 0.1");
        Assert.Contains("[activity] pay 0 2.99 Remove advertising", Output);
        Assert.Contains("==payFalse==", Output);
        Assert.Equal(0, Pref("pay_noad"));
        Assert.True(Find("NoAdTip").activeSelf);
        // Only an explicit paySuccess for product "0" sets the flag and hides the ad objects.
        pay.paySuccess("0");
        Assert.Equal(1, Pref("pay_noad"));
        Assert.False(Find("RemoveAds").activeSelf);
        Assert.False(Find("NoAdTip").activeSelf);
        Assert.False(Find("AdSpace").activeSelf);
    }

    [Fact]
    public void LanguageManagerSwapsImagesButtonSpritesAndFontsOffEnglish()
    {
        Set("LANGUAGE_TYPE", "1");
        Start();
        LanguageManager lm = LanguageManager._instance;
        // The pressed sprite of the Play button must be the very sprite stored in ht under
        // "btn_play_2_1".
        Assert.Same(lm.ht["btn_play_2_1"], Find("Play").GetComponent<Button>().spriteState.pressedSprite);
        Assert.Same(lm.font, Find("Coins").GetComponent<Text>().font);
        GameObject part = new GameObject("Part");
        Image play = Image("btn_play", part), title = Image("title", part);
        lm.changeTextPart(part);
        // changeTextPart replaces sprites by name; the widths 2 and 4 tell the replacements apart
        // from the originals.
        Assert.Equal(2, play.sprite.textureRect.width);
        Assert.Equal(4, title.sprite.textureRect.width);
        lm.languagType = 0;
        // languagType 0 is reported as 2; the title added after that keeps a sprite of width 0
        // when changeTextPart runs again.
        Assert.Equal(2, LanguageManager.getLanguageType());
        title = Image("title", part);
        lm.changeTextPart(part);
        Assert.Equal(0, title.sprite.textureRect.width);
    }

    /// <summary>
    /// Builds a child Image whose sprite carries the given name, the key that changeTextPart
    /// matches on.
    /// </summary>
    static Image Image(string sprite, GameObject parent)
    {
        Image image = new GameObject(sprite).AddComponent<Image>();
        image.transform.SetParent(parent.transform);
        image.sprite = new Sprite(sprite);
        return image;
    }

    [Fact]
    public void LanguageCodesAndTextsMapToChineseAndUnknownOnesFallBack()
    {
        Set("LANGUAGE_TYPE", "1");
        Start();
        Assert.Equal("关卡 ", LanguageManager.getLanguageText("Level "));
        // A text with no entry is returned unchanged.
        Assert.Equal("Enemies Killed : ", LanguageManager.getLanguageText("Enemies Killed : "));
        LanguageManager._instance.languagType = 13;
        // languagType 13 is reported as 7, and an unknown 99 falls back to 2.
        Assert.Equal(7, LanguageManager.getLanguageType());
        LanguageManager._instance.languagType = 99;
        Assert.Equal(2, LanguageManager.getLanguageType());
        Assert.Equal("You Win", LanguageManager.getLanguageText("You Win"));
    }

    [Fact]
    public void TranslationComponentsInChinese()
    {
        Set("LANGUAGE_TYPE", "1");
        Start();
        Assert.Equal("title_cn", Find("Title").GetComponent<Image>().sprite.name);
        Assert.Equal("英雄", Text("Slogan"));
        Assert.Equal("关卡", Text("LevelTitle"));
        Assert.True(Find("ICP").activeSelf);
        // The label is overwritten with "HINT" so that the next screen's translation is
        // observable.
        Find("LevelTitle").GetComponent<Text>().text = "HINT";
        Do("click Play", "click Playweapon");
        Assert.Equal("提示", Text("LevelTitle"));
    }

    [Fact]
    public void MenuStartShowsSavedCoinsKillsSoundAndLevels()
    {
        PlayerPrefs.SetInt("Coins", 700);
        PlayerPrefs.SetInt("TotalKills", 9);
        PlayerPrefs.SetInt("Level", 3);
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.SetInt("privacypolicy", 1);
        Start();
        Assert.Equal("700", Text("Coins"));
        Assert.Equal("9", Text("Kills"));
        Assert.Equal(1, Pref("weapon0"));
        Assert.False(Find("SoundFx").activeSelf);
        Assert.Equal("sound_off", Find("Sound").GetComponent<Image>().sprite.name);
        Assert.True(Find("BgMusic").activeSelf);
        // A saved level of 3 makes the first level button read 4 and the second 5, i.e. level + 1
        // and level + 2.
        Assert.Equal("4", Find("Level1").transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("5", Find("Level2").transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void BuyingAndSelectingAHero()
    {
        PlayerPrefs.SetInt("Coins", 400);
        Start();
        // Next from hero 0 shows hero 1, whose speed slider reads 0.5.
        Do("click Play", "click Nextveh");
        Assert.True(Find("Hero1").activeSelf);
        Assert.Equal(0.5f, Find("Speed").GetComponent<Slider>().value);
        Do("click Buyweapon", "click Selectweapon");
        // Hero 1 costs 300 here: 400 coins leave 100, in both the preference and the label.
        Assert.Equal(100, Pref("Coins"));
        Assert.Equal("100", Text("Coins"));
        Assert.Contains("[activity] androidToast 解锁成功", Output);
        Assert.False(Find("Buyweapon").activeSelf);
        Assert.Equal(1, Pref("weapon"));
    }

    [Fact]
    public void HeroBrowsingWrapsAtBothEndsAndTooFewCoinsBuyNothing()
    {
        PlayerPrefs.SetInt("Coins", 200);
        Start();
        // Previous from hero 0 wraps to the last hero, 3.
        Do("click Play", "click Previousveh");
        Assert.True(Find("Hero3").activeSelf);
        Assert.Equal(1f, Find("Power").GetComponent<Slider>().value);
        Do("click Buyweapon");
        // 200 coins are not enough; nothing is deducted and a toast is shown instead.
        Assert.Equal(200, Pref("Coins"));
        Assert.Contains("[activity] androidToast 金币不足", Output);
        Assert.True(Find("Buyweapon").activeSelf);
        // Next from hero 3 wraps to hero 0, which is already owned and offers Select.
        Do("click Nextveh");
        Assert.True(Find("Hero0").activeSelf);
        Assert.False(Find("Hero3").activeSelf);
        Assert.True(Find("Selectweapon").activeSelf);
    }

    [Fact]
    public void SettingsHideTheHeroesAndToggleSoundAndMusic()
    {
        Start();
        Do("click Play", "click Setting");
        Assert.False(Find("Heroes").activeSelf);
        Do("click Sound", "click Music");
        Assert.Equal(0, Pref("Sound"));
        Assert.False(Find("SoundFx").activeSelf);
        Assert.Equal(0, Pref("Music"));
        Assert.False(Find("BgMusic").activeSelf);
        Do("click Settingback");
        Assert.True(Find("Heroes").activeSelf);
    }

    [Fact]
    public void VideoRewardsGiveCoinsALevelOrAmmo()
    {
        Start();
        // Each reward needs the 0.1 s wait before the next click, since the grant arrives a frame
        // later.
        Do("click Video500", "wait 0.1", "click SkipLevel", "wait 0.1", "click Play", "click VideoAmmo", "wait 0.1");
        Assert.Equal(500, Pref("Coins"));
        Assert.Equal("500", Text("Coins"));
        Assert.Equal(1, Pref("Level"));
        Assert.Equal("2", Find("Level1").transform.GetChild(0).GetComponent<Text>().text);
        // Level moves from 0 to 1, so the first button reads 2; the ammo reward sets Ammo1 to 7
        // and leaves reward at 0.
        Assert.Equal(7, Pref("Ammo1"));
        Assert.Equal(0, Pref("reward"));
    }

    [Fact]
    public void ALevelButtonShowsLoadingAndLoadsTheBattleAfter1s()
    {
        Start();
        Do("click Play", "click Playweapon", "click Level2");
        Assert.True(Find("LoadingPanel").activeSelf);
        // Loading waits about a second: level 0 at 0.9 s, level 1 at 1.1 s.
        Do("wait 0.9");
        Assert.Equal(0, Application.loadedLevel);
        Do("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Find("GameController"));
    }

    [Fact]
    public void PrivacyExitDialogEscapeAndStorePages()
    {
        Start();
        Do("click Privacy", "click Agree");
        Assert.Equal(1, Pref("privacypolicy"));
        Assert.False(Find("PrivacyPanel").activeSelf);
        // Escape from the hero screen returns to the main panel; Escape on the main panel opens
        // the exit dialog.
        Do("click Play", "key Escape");
        Assert.True(Find("MainPanel").activeSelf);
        Do("key Escape");
        Assert.True(Find("ExitPanel").activeSelf);
        Do("click ExitNo", "click RateUs", "click More");
        Assert.False(Find("ExitPanel").activeSelf);
        // RateUs and More each open one store URL.
        Assert.Equal(2, Count("OpenURL https://play.google.com/store/apps/"));
        Do("click Exit", "click Exityes");
        Assert.True(Engine.quit);
    }
}
