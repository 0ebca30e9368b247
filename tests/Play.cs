/*
 * Shared base for the tests: every test constructs a fresh instance, which clears the engine, all
 * static object references in the game assembly, two static flags and the three environment
 * variables, then captures the console and installs the scenes. Start loads the menu, Battle goes
 * from there into a started battle, and Do feeds text commands to Program.Run. Count and Output
 * read the captured console, which is where activity calls and other log lines show up.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, fresh settings and the example's scenes.</summary>
public abstract class Play
{
    /// <summary>
    /// Captures everything written to Console for this test only.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Engine.Reset();
        // Setting every static field of a UnityEngine.Object type to null clears singletons such
        // as ADManager._instance, so no test sees a previous test's objects.
        foreach (FieldInfo f in typeof(ADManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        typeof(InertEnable).GetField("intime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        typeof(guoneishow).GetField("hasshow", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        // Cleared so that each test starts with no ad mode, language or video behaviour until it
        // calls Set.
        foreach (string name in new[] { "GG_TYPE", "LANGUAGE_TYPE", "AD_VIDEO" }) Environment.SetEnvironmentVariable(name, null);
        // Console is process-wide, which is one reason parallel test runs are disabled.
        Console.SetOut(output);
        Scenes.Install();
    }

    protected static void Set(string name, string value) => Environment.SetEnvironmentVariable(name, value);

    /// <summary>Loads the menu and runs its first frame; before runs between Awake and Start.</summary>
    protected static void Start(Action before = null)
    {
        Engine.Load(0);
        before?.Invoke();
        Engine.Step(Program.Step);
    }

    /// <summary>From the menu into a started battle.</summary>
    protected static GameController Battle()
    {
        Start();
        Application.LoadLevel(1);
        Do("wait 2.1", "click StartGame");
        return GameController._instance;
    }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Run(c);
    }

    protected static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.name == name);
    protected static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected string Output => output.ToString();
    /// <summary>
    /// Counts non-overlapping occurrences: "a X b X" splits into 3 pieces, giving 2.
    /// </summary>
    protected int Count(string text) => Output.Split(text).Length - 1;
}
