/*
 * Drives the battle scene through the GameController singleton: environment choice, spawner
 * sizing, wins, losses with or without a revival, pausing, and the helper components
 * NavigatorInstance, SkinnedMeshMovements and CombinedMeshModification. Progress and money are
 * read back from PlayerPrefs, and the clock advances only through Do waits. The last test runs the
 * AndroidMainfestScript editor tool against temporary manifest and settings files.
 */
using System;
using System.IO;
using System.Linq;
using LunarCatsStudio.SuperCombiner;
using UnityEngine;
using Xunit;

public class BattleTests : Play
{
    [Fact]
    public void BattleStartPicksAnotherEnvironmentSizesSpawnersAndWaitsForStart()
    {
        // Hero 2, level 4 and previous environment 1 pick Environment0, spawner sizes {2, 2, 1}
        // and 150 health.
        PlayerPrefs.SetInt("weapon", 2);
        PlayerPrefs.SetInt("Level", 4);
        PlayerPrefs.SetInt("PreviousEnvironment", 1);
        Start();
        Application.LoadLevel(1);
        Do("wait 0.1");
        GameController gc = GameController._instance;
        Assert.True(Find("Environment0").activeSelf);
        Assert.True(Find("Effect0").activeSelf);
        Assert.Equal("Sky0", RenderSettings.skybox.name);
        Assert.Equal(new[] { 2, 2, 1 }, Find("Enemyspawner").transform.GetComponentsInChildren<Spawner>(true).Select(s => s.MaxSpwawn));
        Assert.Equal(150, gc.ThisPlayerHealth);
        Assert.True(Find("Hero2").activeSelf);
        Assert.False(Find("Loading").activeSelf);
        Assert.True(Find("StartPanel").activeSelf);
        // After the start panel's 2 s the game is paused at timeScale 0 until StartGame is
        // clicked.
        Do("wait 2");
        Assert.Equal(0, Time.timeScale);
        Do("click StartGame");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find("HUD").activeSelf);
        // The target is the sum of the spawner sizes, 2 + 2 + 1 = 5.
        Assert.Equal(" 0 / 5", Text("EnemyText"));
        Assert.Equal(4, Find("Hero2").transform.position.x);
        // Enemies appear between 4.9 s and 5.1 s after the start, all five at once.
        Do("wait 4.9");
        Assert.Equal(0, Engine.Objects().Count(g => g.name == "Enemy(Clone)"));
        Do("wait 0.2");
        Assert.Equal(5, Engine.Objects().Count(g => g.name == "Enemy(Clone)"));
        Application.LoadLevel(1);
        Do("wait 0.02");
        // With the array cut to one element before the first frame, that single environment is the
        // one made active.
        Find("GameController").GetComponent<GameController>().Environments = new[] { Find("Environment0") };
        Do("wait 0.02");
        Assert.True(Find("Environment0").activeSelf);
    }

    [Fact]
    public void LowLevelsRaiseTheSpawnerSizeToOne()
    {
        PlayerPrefs.SetInt("Level", 2);
        Battle();
        // At level 2 a spawner is expected to hold 1 enemy.
        Assert.Equal(1, Find("Spawner0").GetComponent<Spawner>().MaxSpwawn);
    }

    [Fact]
    public void KillsCountAndTheWinPaysOnceAfter3s()
    {
        PlayerPrefs.SetInt("Level", 1);
        GameController gc = Battle();
        // Level 1 has two enemies; the shot after the 5.1 s spawn kills one and leaves a DeadEnemy
        // clone.
        Do("wait 5.1", "shoot");
        Assert.Equal("1 / 2", Text("EnemyText"));
        Assert.NotNull(Find("DeadEnemy(Clone)"));
        Do("shoot");
        // An immediate second shot does not raise the count above 1.
        Assert.Equal(1, gc.Enemieskilled);
        Do("shoot", "wait 2.9");
        // The win panel appears between 2.9 s and 3.1 s after the last kill.
        Assert.False(Find("WinPanel").activeSelf);
        Do("wait 0.2");
        Assert.True(Find("WinPanel").activeSelf);
        Assert.Equal(2, Pref("Level"));
        // Two kills pay 100 coins; in the mode-zero test one kill pays 50.
        Assert.Equal(100, Pref("Coins"));
        Assert.Equal(2, Pref("TotalKills"));
        Assert.StartsWith("Enemies Killed : 2\nTotal Coins : 100", Text("WinText"));
        // The win leaves time stopped, so time is restarted here to show that a later wait pays
        // nothing twice and the level stays at 2.
        Time.timeScale = 1;
        Do("wait 3.1");
        Assert.Equal(2, Pref("Level"));
        Do("click Next", "wait 0.1");
        Assert.NotSame(gc, GameController._instance);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void ALossOffersARevivalThatKeepsTheKills()
    {
        PlayerPrefs.SetInt("Level", 2);
        GameController gc = Battle();
        // Health 0.05 counts as a loss; the revival panel follows about 3 s later.
        Do("shoot", "hurt 0.05", "wait 2.9");
        Assert.False(Find("RevivePanel").activeSelf);
        Do("wait 0.2");
        Assert.True(Find("RevivePanel").activeSelf);
        Do("click WatchVideo", "wait 0.1");
        Assert.NotSame(gc, GameController._instance);
        // The reloaded battle keeps the kill in memory while the Enemykilled preference is 0.
        Assert.Equal(1, GameController._instance.Enemieskilled);
        Assert.Equal(0, Pref("Enemykilled"));
    }

    [Fact]
    public void ModeZeroFailsWithoutARevivalAndOnlyHealthUnder01Fails()
    {
        Set("GG_TYPE", "0");
        PlayerPrefs.SetInt("Level", 2);
        Battle();
        // 0.1 is not a loss, but 0.09 is.
        Do("shoot", "hurt 0.1", "wait 3.1");
        Assert.False(Find("FailPanel").activeSelf);
        Do("hurt 0.09", "wait 3.1");
        Assert.True(Find("FailPanel").activeSelf);
        // Mode 0 goes straight to failure with no revival offer, and one kill still pays 50 coins.
        Assert.False(Find("RevivePanel").activeSelf);
        Assert.Equal(50, Pref("Coins"));
        Assert.StartsWith("Enemies Killed : 1 \nTotal Coins : 50", Text("FailText"));
    }

    [Fact]
    public void SkippingTheRevivalVideoFails()
    {
        Battle();
        // Health 0 offers the revival; skipping it fails about 3 s later with time stopped.
        Do("hurt 0", "wait 3.1", "click SkipVideo", "wait 3.1");
        Assert.True(Find("FailPanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseResumeRestartAndMainMenu()
    {
        GameController gc = Battle();
        Do("button Pause");
        Assert.True(Find("PausePanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Pausing disables the map and asks for an interstitial; resuming enables the map again.
        Assert.False(gc.Map.enabled);
        Assert.Contains("[activity] showInsert", Output);
        Do("click Resume");
        Assert.True(Find("HUD").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(gc.Map.enabled);
        Do("button Pause", "click Restart", "wait 0.1");
        Assert.NotSame(gc, GameController._instance);
        // The restarted battle needs its own 2 s start panel and StartGame before it can be paused
        // again.
        Do("wait 2.1", "click StartGame", "button Pause", "click MainMenu", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Find("MainPanel").activeSelf);
    }

    [Fact]
    public void NavigatorMovesToItsDestinationAndGoesWithItsOwner()
    {
        Battle();
        NavigatorInstance nav = Find("GuardNavigator").GetComponent<NavigatorInstance>();
        nav.SetDestination(new Vector3(0, 0, 1));
        // The guard is moved after the destination was set, yet the direction still points along
        // +z toward the destination.
        Find("Guard").transform.position = new Vector3(5, 0, 0);
        Assert.Equal(1, nav.GetDirection().z, 3);
        Do("wait 1");
        Assert.Equal(1, nav.transform.position.z, 3);
        Do("shoot", "wait 0.1");
        // Unity's overloaded equality makes a destroyed component compare equal to null.
        Assert.True(nav == null);
    }

    [Fact]
    public void CivilianWalksTowardARandomWaypointAndPicksANewOneThere()
    {
        Battle();
        SkinnedMeshMovements walker = Find("Civilian").GetComponent<SkinnedMeshMovements>();
        Vector3 from = walker.transform.position;
        Do("wait 0.5");
        Vector3 step = walker.transform.position - from;
        // Half a second of walking covers about 1.5 units along the direction of one of the
        // waypoints.
        Assert.Equal(1.5, step.magnitude, 1);
        Assert.Contains(walker.waypoints, w => (Vector3.Normalize(w.position - from) - step.normalized).magnitude < 0.01f);
        Assert.Equal(Quaternion.LookRotation(step).y, walker.transform.rotation.y, 3);
        // Every waypoint is moved 0.5 ahead, so the walker arrives and picks again; its rigidbody
        // speed is then 1.
        foreach (Transform w in walker.waypoints) w.position = walker.transform.position + new Vector3(0, 0, 0.5f);
        Do("wait 0.02");
        Assert.Equal(1, walker.GetComponent<Rigidbody>().velocity.magnitude, 3);
    }

    [Fact]
    public void ListedMeshesLeaveTheCombinedMesh()
    {
        PlayerPrefs.SetInt("PreviousEnvironment", 1);
        Battle();
        // Only instance IDs 11 and 13 remain in the combined mesh.
        Assert.Equal(new[] { 11, 13 }, Find("Environment0").GetComponent<CombinedMeshModification>().combinedInstanceIDs);
    }

    [Fact]
    public void SplashAndTheChineseLoadingScreenHideAfter2s()
    {
        Set("LANGUAGE_TYPE", "1");
        Start();
        Assert.True(Find("Splash").activeSelf);
        Assert.True(Find("CnLoading").activeSelf);
        Do("wait 2.1");
        Assert.False(Find("Splash").activeSelf);
        Assert.False(Find("CnLoading").activeSelf);
    }

    [Fact]
    public void ManifestToolWritesThePackageKeyOrientationAndProjectSettings()
    {
        // The tool is given no paths, so its files are found relative to the current directory;
        // that directory is restored in finally so that later tests do not run in the temporary
        // one.
        string dir = Directory.CreateTempSubdirectory().FullName, before = Environment.CurrentDirectory;
        Directory.CreateDirectory(Path.Combine(dir, "Assets/Plugins/Android"));
        Directory.CreateDirectory(Path.Combine(dir, "ProjectSettings"));
        string manifest = Path.Combine(dir, "Assets/Plugins/Android/AndroidManifest.xml"), settings = Path.Combine(dir, "ProjectSettings/ProjectSettings.asset");
        File.WriteAllLines(manifest, new[] { "<meta-data android:name=\"Package_Name\" android:value=\"old\"/>",
            "<meta-data android:name=\"UMENG_APPKEY\" android:value=\"old\"/>", "<activity android:screenOrientation=\"portrait\">" });
        File.WriteAllLines(settings, new[] { "  companyName: OldCo", "  productName: Old", "  applicationIdentifier:",
            "    Android: com.old.game", "    iPhone: com.old.ios", "  scriptingBackend:", "    Android: 1", "  bundleVersion: 0.9", "  AndroidBundleVersionCode: 7" });
        Environment.CurrentDirectory = dir;
        try
        {
            AndroidMainfestScript tool = new GameObject("Tool").AddComponent<AndroidMainfestScript>();
            // With islandscape set, the orientation becomes landscape.
            tool.islandscape = true;
            tool.init_pkg_value("com.new.game", "KEY1");
            tool.init_pkg_value1("New", "NewCo", "com.new.game");
        }
        finally { Environment.CurrentDirectory = before; }
        Assert.Equal(new[] { "<meta-data android:name=\"Package_Name\" android:value=\"com.new.game\"/>",
            "<meta-data android:name=\"UMENG_APPKEY\" android:value=\"KEY1\"/>", "<activity android:screenOrientation=\"landscape\">" }, File.ReadAllLines(manifest));
        // The Android identifier changes while the iPhone one and the Android scripting backend
        // stay the same; the version resets to 1.0 and the version code to 1.
        Assert.Equal(new[] { "  companyName: NewCo", "  productName: New", "  applicationIdentifier:",
            "    Android: com.new.game", "    iPhone: com.old.ios", "  scriptingBackend:", "    Android: 1", "  bundleVersion: 1.0", "  AndroidBundleVersionCode: 1" }, File.ReadAllLines(settings));
    }
}
