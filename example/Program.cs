// The host: the engine's and the scene's part. Builds the scene, runs frames at a fixed step and takes typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Seconds of game time each tick advances; at 1/30 a second is 30 ticks, which is how the wait
    /// command turns seconds into a tick count.
    /// </summary>
    const float Step = 1f / 30f;

    /// <summary>
    /// Runs the built scene, then hands each input line to Execute until input ends or the game
    /// asks to quit; PlayerPrefs are saved on either way out and the exit code is always 0.
    /// </summary>
    public static int Main()
    {
        Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) Execute(line);
        if (Application.quitRequested) Console.WriteLine("the game has quit");
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Start()
    {
        // The scene objects exist before Engine.LoadScene is called, and one frame runs before the
        // first command is read.
        Scene.Build();
        Engine.LoadScene();
        Frames(1);
    }

    /// <summary>One typed command.</summary>
    public static void Execute(string line)
    {
        // Trimmed first, so a line of only spaces counts as empty; blank lines and lines starting
        // with # are skipped, which lets a command script carry comments.
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        // Empty pieces are dropped, so doubled spaces still give the right words; a non-number
        // (FormatException from Num) or a missing argument (IndexOutOfRangeException) prints bad
        // command instead of ending the run, while any other exception still propagates.
        try { Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
        catch (FormatException) { Console.WriteLine("bad command: " + line); }
        catch (IndexOutOfRangeException) { Console.WriteLine("bad command: " + line); }
    }

    /// <summary>
    /// Runs up to n ticks and stops early once the game asks to quit; the input action goes only to
    /// the first tick, so a click runs once however many ticks follow.
    /// </summary>
    static void Frames(int n, Action input = null)
    {
        for (int i = 0; i < n && !Application.quitRequested; i++) Engine.Tick(Step, i == 0 ? input : null);
    }

    /// <summary>
    /// Invariant culture makes 0.5 parse with a dot on any machine locale.
    /// </summary>
    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string[] c)
    {
        // c[0] always exists: Execute rejects empty lines, and splitting a non-empty trimmed line
        // leaves at least one word.
        switch (c[0])
        {
            case "click":
            case "press":
            case "release":
                GameObject target = Active(c[1]);
                UIButton button = target == null ? null : target.GetComponent<UIButton>();
                if (button == null) { Console.WriteLine("no active button " + c[1]); return; }
                if (!button.isEnabled) { Console.WriteLine("button " + c[1] + " is disabled"); return; }
                // Copied to a local so the lambda, which runs inside the tick, sees this command's
                // verb.
                string verb = c[0];
                Frames(1, () =>
                {
                    // press sends OnPress(true), release OnPress(false); an object without a
                    // receiver is not an error.
                    if (verb != "click") { target.SendMessage("OnPress", verb == "press", SendMessageOptions.DontRequireReceiver); return; }
                    // A click plays the button sound, sends OnClick, then runs the action Scene
                    // registered for this object, if any, all inside one tick.
                    AudioManager.instance.BtnClickAudio();
                    target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    Action wired;
                    if (Scene.Clicks.TryGetValue(target, out wired)) wired();
                });
                break;
            case "slide":
                GameObject s = Active(c[1]);
                UISlider slider = s == null ? null : s.GetComponent<UISlider>();
                if (slider == null) { Console.WriteLine("no active slider " + c[1]); return; }
                // The value is set before the tick, and the slider's registered action, if any,
                // runs as that tick's input, so it reads the new value.
                slider.sliderValue = Num(c[2]);
                Action changed;
                Frames(1, Scene.Clicks.TryGetValue(s, out changed) ? changed : null);
                break;
            case "key":
                Input.TapKey(c[1]);
                Frames(1);
                break;
            case "hold":
            case "letgo":
                Input.HoldKey(c[1], c[0] == "hold");
                Frames(1);
                break;
            case "drag":
                // Arguments are start x y and offset dx dy. For drag 100 200 50 0: Began at
                // (100,200), Moved at (150,200) with delta (50,0), Ended at (150,200), one tick
                // each.
                Vector2 from = new Vector2(Num(c[1]), Num(c[2])), by = new Vector2(Num(c[3]), Num(c[4]));
                Input.AddTouch(new Touch { position = from, phase = TouchPhase.Began });
                Frames(1);
                Input.AddTouch(new Touch { position = from + by, deltaPosition = by, phase = TouchPhase.Moved });
                Frames(1);
                Input.AddTouch(new Touch { position = from + by, phase = TouchPhase.Ended });
                Frames(1);
                break;
            case "wait":
                // Seconds become ticks rounded to the nearest, at least one: wait 1 gives 30
                // ticks, wait 0.01 rounds to 0 and is raised to 1.
                Frames(Math.Max(1, (int)Math.Round(Num(c[1]) / Step)));
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command " + c[0] + " (click, press, release, key, hold, letgo, drag, slide, wait, show)");
                break;
        }
    }

    /// <summary>
    /// Sliders are searched after buttons, so a slider sharing a button's name wins, and among
    /// same-named objects of one kind the last one found wins; null when nothing matches.
    /// </summary>
    static GameObject Active(string name)
    {
        GameObject found = null;
        foreach (UIButton b in UnityEngine.Object.FindObjectsOfType<UIButton>()) if (b.name == name) found = b.gameObject;
        foreach (UISlider s in UnityEngine.Object.FindObjectsOfType<UISlider>()) if (s.name == name) found = s.gameObject;
        return found;
    }

    /// <summary>The game state, coins and life, every active label and every active button.</summary>
    static string Show()
    {
        StringBuilder b = new StringBuilder();
        b.AppendLine("state: " + Data.YouxiZhuangTai + "  coins: " + Data.JinBiShu + "  life: " + Player.CurLifeValue);
        foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
            if (l.enabled && l.text.Length > 0) b.AppendLine("  " + l.name + ": " + l.text.Replace("\n", " "));
        b.Append("buttons:");
        foreach (UIButton btn in UnityEngine.Object.FindObjectsOfType<UIButton>()) b.Append(" " + btn.name + (btn.isEnabled ? "" : "(off)"));
        // Only sliders with an entry in Scene.Clicks are listed, with two decimals in invariant
        // culture: 0.5 shows as [slider 0.50].
        foreach (UISlider s in UnityEngine.Object.FindObjectsOfType<UISlider>()) if (Scene.Clicks.ContainsKey(s.gameObject)) b.Append(" " + s.name + "[slider " + s.sliderValue.ToString("0.00", CultureInfo.InvariantCulture) + "]");
        b.AppendLine();
        return b.ToString();
    }
}
