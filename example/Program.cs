// The start: loads the menu, runs Unity's frame loop at a fixed step and reads typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds of game time per simulated frame; "wait 1" becomes Math.Round(1 / 0.02) = 50 frames.
    /// </summary>
    public const float Step = 0.02f;

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Install();
        // Load builds scene 0 and runs only Awake and OnEnable; the Step after it gives each
        // script its Start before the first command arrives.
        Engine.Load(0);
        Engine.Step(Step);
        string line;
        // The loop ends when a script quits the application or when standard input closes, where
        // ReadLine gives null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Run(line.Trim());
    }

    /// <summary>Carries out one command, then runs a frame.</summary>
    public static void Run(string line)
    {
        // Splitting into at most two parts keeps everything after the verb as one argument, spaces
        // included.
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        float value;
        switch (words[0])
        {
            case "click":
                // Names repeat across panels, such as Setting on the main and hero panels, so the
                // button clicked is the first active match in hierarchy order.
                GameObject b = Engine.Objects().FirstOrDefault(g => g.name == arg && g.activeInHierarchy && g.GetComponent<Button>() != null);
                if (b == null) Console.WriteLine("no active button " + arg);
                else b.GetComponent<Button>().onClick.Invoke();
                break;
            case "key":
                if (Enum.TryParse(arg, out KeyCode key)) Engine.PressKey(key);
                else Console.WriteLine("unknown key " + arg);
                break;
            case "button":
                Engine.ReleaseButton(arg);
                break;
            case "shoot":
                // The selector gives null for objects without the script, and FirstOrDefault(a =>
                // a) uses Object's bool conversion to skip those and destroyed ones.
                Ai_Damaged enemy = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Ai_Damaged>()).FirstOrDefault(a => a);
                if (enemy == null) Console.WriteLine("no active enemy");
                else enemy.Get_Damage();
                break;
            case "hurt":
                if (GameController._instance == null) Console.WriteLine("no battle");
                else if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) GameController._instance.UpdateHealth(value);
                else Console.WriteLine("not a number: " + arg);
                break;
            case "wait":
                // On a bad number, value stays 0, so no frame runs; wait and show return without
                // the extra frame that the other commands get.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) Console.WriteLine("not a number: " + arg);
                for (int i = 0; i < Math.Round(value / Step) && !Engine.quit; i++) Engine.Step(Step);
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        Engine.Step(Step);
    }

    static void Show()
    {
        foreach (GameObject g in Engine.Objects().Where(g => g.activeInHierarchy))
        {
            string line = g.name;
            // Two spaces of indent per ancestor show the depth.
            for (Transform p = g.transform.parent; p != null; p = p.parent) line = "  " + line;
            if (g.GetComponent<Button>() != null) line += " [button]";
            if (g.GetComponent<Text>() is Text t) line += " \"" + t.text.Replace("\n", " | ") + "\"";
            if (g.GetComponent<Slider>() is Slider s) line += " =" + s.value.ToString("0.##", CultureInfo.InvariantCulture);
            if (g.GetComponent<Image>()?.sprite is Sprite sp) line += " <" + sp.name + " " + sp.textureRect.width + "x" + sp.textureRect.height + ">";
            Console.WriteLine(line);
        }
    }
}
