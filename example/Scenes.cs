// Unity's part: the game's two scenes built in code, with the objects and inspector values that
// the scripts expect. Build index 0 is the menu, 1 the battle; each button calls what its onClick
// would.
using System;
using LunarCatsStudio.SuperCombiner;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Engine.Load calls this with loading set, so nothing built here wakes until the whole scene
    /// exists; any index other than 0 builds the battle.
    /// </summary>
    public static void Install() => SceneManager.Builder = index => { if (index == 0) Menu(); else Battle(); };

    /// <summary>
    /// The constructor adds the object to the roots, and SetParent moves it under its parent; an
    /// object made inactive here keeps its scripts asleep, because Load activates only objects
    /// whose own flag is set and recurses only into such children.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The listener goes in before any script wakes; the GameObject is returned so that callers can
    /// add more components to it.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, Action onClick, bool active = true)
    {
        Button b = Add<Button>(name, parent, active);
        b.onClick.AddListener(onClick);
        return b.gameObject;
    }

    static Text Txt(string name, GameObject parent, string text, bool active = true)
    {
        Text t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    static void Menu()
    {
        // Inspector values of ADManager, set before Load wakes it.
        ADManager ad = Add<ADManager>("ADManager");
        ad.isGuoNei = true;
        ad.hasMore = true;
        ad.startAdtime = 1;
        // This Canvas sits under the first root, so GameObject.Find("Canvas") returns it rather
        // than the main canvas while both are active.
        GameObject adCanvas = Obj("Canvas", ad.gameObject);
        Btn("Button", adCanvas, ad.more);
        Add<Image>("Image", adCanvas).sprite = new Sprite("logo");
        Obj("ADGGtypeManager").AddComponent<ADGGtypeManager>();
        Obj("AdManager").AddComponent<AdManager>();
        Add<LanguageManager>("LanguageManager").font = new Font { name = "zh-font" };
        PayManager pay = Add<PayManager>("PayManager");
        Obj("Splash").AddComponent<splash>();
        // CnLoading starts inactive, so its loadingEnable stays asleep until something activates
        // it; guoneishow on ICP is given the reference.
        GameObject cnLoading = Obj("CnLoading", null, false);
        cnLoading.AddComponent<loadingEnable>();

        MenuManager menu = Add<MenuManager>("MenuManager");
        menu.Soundobj = Obj("SoundFx");
        menu.Soundobj.AddComponent<AudioSource>();
        menu.Musicobj = Obj("BgMusic");
        menu.Musicobj.AddComponent<AudioSource>();
        menu.SoundsImage = new[] { new Sprite("sound_on"), new Sprite("sound_off") };
        // Heroes and each Hero start inactive; Guns[i] pairs with Gunprice[i], so Hero0 costs 0
        // and Hero3 costs 1000.
        menu.Weapons = Obj("Heroes", null, false);
        menu.Guns = new GameObject[4];
        for (int i = 0; i < 4; i++) menu.Guns[i] = Obj("Hero" + i, menu.Weapons, false);
        menu.Gunprice = new[] { 0, 300, 600, 1000 };

        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<TranslateObject>();
        GameObject main = Obj("MainPanel", canvas), hero = Obj("HeroPanel", canvas, false), level = Obj("LevelPanel", canvas, false),
            exit = Obj("ExitPanel", canvas, false), loading = Obj("LoadingPanel", canvas, false),
            setting = Obj("SettingPanel", canvas, false), privacy = Obj("PrivacyPanel", canvas, false);
        // Panel indexes are MainPanel 0, HeroPanel 1, LevelPanel 2, ExitPanel 3, LoadingPanel 4,
        // SettingPanel 5 and PrivacyPanel 6; only MainPanel starts active.
        menu.Panels = new[] { main, hero, level, exit, loading, setting, privacy };

        Image title = Add<Image>("Title", main);
        title.sprite = new Sprite("title");
        title.gameObject.AddComponent<ItemChange>().spite = new Sprite("title_cn");
        Txt("Slogan", main, "Heroes").gameObject.AddComponent<ItemTransalte>().transstr = "英雄";
        Txt("ICP", main, "ICP").gameObject.AddComponent<guoneishow>().loading = cnLoading;
        menu.Coinstext = Txt("Coins", main, "");
        menu.Killstext = Txt("Kills", main, "");
        Button play = Btn("Play", main, menu.Play).GetComponent<Button>();
        play.transition = Selectable.Transition.SpriteSwap;
        play.spriteState = new SpriteState { pressedSprite = new Sprite("btn_play", 2, 1) };
        Btn("RateUs", main, menu.RateUs);
        Btn("More", main, menu.More);
        Btn("Setting", main, menu.Setting);
        Btn("Privacy", main, menu.ShowPrivacypolicy);
        Btn("Exit", main, menu.Exit);
        // Rewards gets index 0 and 1 here, and 2 from VideoAmmo on the hero panel.
        Btn("Video500", main, () => menu.Rewards(0)).AddComponent<ADGGType>();
        Btn("SkipLevel", main, () => menu.Rewards(1)).AddComponent<ADGGType>();
        pay.adbtn = Btn("RemoveAds", main, pay.click_showpay);
        // NoAdTip starts inactive, so its BuyNoAds and CloseTip buttons can't be clicked until it
        // is shown.
        pay.noadtip = Obj("NoAdTip", main, false);
        Btn("BuyNoAds", pay.noadtip, pay.clickbtn_noad);
        Btn("CloseTip", pay.noadtip, pay.click_colsepaytip);
        Obj("AdSpace", main).AddComponent<bingGDGameObject>();
        Obj("Shop", main).AddComponent<IfHasJifei>();

        Btn("Nextveh", hero, menu.Nextveh);
        Btn("Previousveh", hero, menu.Previousveh);
        menu.Buybtn = Btn("Buyweapon", hero, menu.Buyweapon);
        menu.Selectbtn = Btn("Selectweapon", hero, menu.Selectweapon);
        menu.Gunpricetext = Txt("Price", hero, "");
        menu.Weaponsspecs = new[] { Add<Slider>("Speed", hero), Add<Slider>("Power", hero) };
        Btn("VideoAmmo", hero, () => menu.Rewards(2)).AddComponent<ADGGType>();
        Btn("Setting", hero, menu.Setting);
        Btn("Playweapon", hero, menu.Playweapon);

        level.AddComponent<InertEnable>();
        Txt("LevelTitle", level, "LEVEL ").gameObject.AddComponent<TranslateObject_enable>();
        // Level1 calls PlayLevel and Level2 calls SelectLevel(2); each level button then gets a
        // Number text as its child.
        menu.Levels = new[] { Btn("Level1", level, menu.PlayLevel), Btn("Level2", level, () => menu.SelectLevel(2)) };
        foreach (GameObject l in menu.Levels) Txt("Number", l, "");

        // Exityes first calls exitGame on ADManager's static instance, then the menu's Exityes.
        Btn("Exityes", exit, () => { ADManager._instance.exitGame(); menu.Exityes(); });
        Btn("ExitNo", exit, menu.ExitNo);
        Txt("Loading", loading, "Loading...");

        menu.Soundbtn = Btn("Sound", setting, menu.Sound);
        menu.Soundbtn.AddComponent<Image>();
        menu.Musicbtn = Btn("Music", setting, menu.Music);
        Btn("Settingback", setting, menu.Settingback);
        // The settings panel is bound to NativeAd, an inactive sibling under the canvas rather
        // than a child of the panel.
        setting.AddComponent<BindObjectActive>().bindActive = Obj("NativeAd", canvas, false);

        Btn("Agree", privacy, menu.AgreePrivacypolicy);
        Btn("Disagree", privacy, menu.DisAgreePrivacypolicy);
        Btn("Policy", privacy, ad.yizc);
        menu.videoerror = Txt("VideoError", canvas, "Video not ready", false).gameObject;
    }

    static void Battle()
    {
        // The battle builds its own AdManager; on a scene change, Engine.Step destroys every root
        // that DontDestroyOnLoad did not mark.
        Obj("AdManager").AddComponent<AdManager>();
        GameController gc = Add<GameController>("GameController");
        gc.Environments = new GameObject[2];
        gc.EnvironmentEffect = new GameObject[2];
        gc.EnvironmentSkybox = new Material[2];
        // The three arrays share an index, so Environment0 goes with Effect0 and Sky0; all of
        // these objects start inactive.
        for (int i = 0; i < 2; i++)
        {
            gc.Environments[i] = Obj("Environment" + i, null, false);
            gc.EnvironmentEffect[i] = Obj("Effect" + i, null, false);
            gc.EnvironmentSkybox[i] = new Material { name = "Sky" + i };
        }
        // The combined mesh lists IDs 11, 12 and 13; Props below targets 12, and with the
        // CombinedMeshModification shown, only the first removal of 12 prints a line.
        gc.Environments[0].AddComponent<CombinedMeshModification>().combinedInstanceIDs.AddRange(new[] { 11, 12, 13 });
        // Props is a child of the inactive Environment0, so its script stays asleep until that
        // environment is activated.
        RemoveMeshFromCombined props = Add<RemoveMeshFromCombined>("Props", gc.Environments[0]);
        props.meshModifier = gc.Environments[0].GetComponent<CombinedMeshModification>();
        props.instanceID.Add(12);

        gc.Players = new GameObject[4];
        gc.playerpos = new GameObject[4];
        // Four inactive heroes tagged Player line up with PlayerHealths by index, so Hero3 pairs
        // with 200; the spawn points sit at x = 0, 2, 4 and 6.
        for (int i = 0; i < 4; i++)
        {
            gc.Players[i] = Obj("Hero" + i, null, false);
            gc.Players[i].tag = "Player";
            gc.playerpos[i] = Obj("Spawn" + i);
            gc.playerpos[i].transform.position = new Vector3(2 * i, 0, 0);
        }
        gc.PlayerHealths = new[] { 100, 120, 150, 200 };

        // Enemy is an inactive template with 100 health; Guard is active with 50, and both share
        // the DeadEnemy object.
        Ai_Damaged enemy = Add<Ai_Damaged>("Enemy", null, false);
        enemy.My_Health = 100;
        enemy.Damage = 50;
        enemy.Dead_Dear = Obj("DeadEnemy", null, false);
        Ai_Damaged guard = Add<Ai_Damaged>("Guard");
        guard.My_Health = 50;
        guard.Damage = 50;
        guard.Dead_Dear = enemy.Dead_Dear;
        // The navigator and its NavMeshAgent share an object that is separate from the guard it
        // names as Owner.
        NavigatorInstance nav = Add<NavigatorInstance>("GuardNavigator");
        nav.gameObject.AddComponent<NavMeshAgent>();
        nav.Owner = guard.gameObject;
        // The spawner root starts inactive, so no Spawner updates until it is shown; after that,
        // each of the three keeps one active Enemy(Clone) at the origin.
        gc.Enemyspawner = Obj("Enemyspawner", null, false);
        gc.Enemyspawner.AddComponent<ObjectSpawner>();
        // Clones are new roots added after Guard, so shoot hits Guard first while it is active.
        for (int i = 0; i < 3; i++) Add<Spawner>("Spawner" + i, gc.Enemyspawner).Enemy = enemy.gameObject;
        gc.Map = Add<RadarSystem>("Map");
        gc.Map.enabled = false;

        SkinnedMeshMovements walker = Add<SkinnedMeshMovements>("Civilian");
        walker.gameObject.AddComponent<Rigidbody>();
        walker.waypoints = new Transform[3];
        // Waypoints sit at x = -10, 0 and 10, all at z = 10; the Rigidbody lets the civilian move
        // by velocity.
        for (int i = 0; i < 3; i++)
        {
            walker.waypoints[i] = Obj("Waypoint" + i).transform;
            walker.waypoints[i].position = new Vector3(10 * (i - 1), 0, 10);
        }

        GameObject canvas = Obj("Canvas");
        GameObject start = Obj("StartPanel", canvas, false), hud = Obj("HUD", canvas, false), pause = Obj("PausePanel", canvas, false),
            fail = Obj("FailPanel", canvas, false), win = Obj("WinPanel", canvas, false), revive = Obj("RevivePanel", canvas, false),
            loading = Obj("Loading", canvas), controls = Obj("Controls", canvas, false);
        // Panel indexes are StartPanel 0, HUD 1, PausePanel 2, FailPanel 3, WinPanel 4,
        // RevivePanel 5, Loading 6 and Controls 7; only Loading starts active.
        gc.Panels = new[] { start, hud, pause, fail, win, revive, loading, controls };
        // StartGame is itself inactive, so showing StartPanel is not enough to click it; the
        // button must be activated too.
        gc.Startbtn = Btn("StartGame", start, gc.StartGame, false);
        gc.Enemytextfield = Txt("EnemyText", hud, "");
        gc.ObjectiveText = Txt("Objective", hud, "Kill the enemies");
        gc.PlayerHealth = Add<Slider>("Health", hud);
        gc.PlayerHealth.value = 1;
        gc.Reloadslider = Add<Image>("Reload", hud);
        Btn("Resume", pause, gc.Resume);
        pause.AddComponent<InertEnable>();
        pause.AddComponent<BindObjectActive>().bindActive = Obj("PauseAd", canvas, false);
        Txt("WinTitle", win, "You Win").gameObject.AddComponent<TranslateObject_enable>();
        // GameOverText[0] is on the win panel and GameOverText[1] on the fail panel.
        gc.GameOverText = new[] { Txt("WinText", win, ""), Txt("FailText", fail, "") };
        Btn("Next", win, gc.Next);
        // Each of these panels gets its own Restart and MainMenu buttons; click takes the first
        // active one in pause, fail, win order, and all of them call the same methods.
        foreach (GameObject panel in new[] { pause, fail, win })
        {
            Btn("Restart", panel, gc.Restart);
            Btn("MainMenu", panel, gc.MainMenu);
        }
        Btn("WatchVideo", revive, gc.WatchVideo);
        Btn("SkipVideo", revive, gc.SkipVideo);
        Txt("Loading", loading, "Loading...");
        gc.videoerror = Txt("VideoError", canvas, "Video not ready", false).gameObject;
    }
}
