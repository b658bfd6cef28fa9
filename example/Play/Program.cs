// example/Play: does the engine's part so that the game can be played from a terminal. It loads the
// levels, runs frames on a fixed step, and turns typed commands into taps, drags, tilts and text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game
{
    /// <summary>How long a tap takes, from the press to the next action.</summary>
    public const float TapTime = 0.3f;
    /// <summary>
    /// This holds the dialogue line printed last, so Do prints a line only when it changes. Start
    /// clears it so the first line after a restart is always shown.
    /// </summary>
    static string lastText;

    /// <summary>
    /// There are 30 names: Title, OP and StageSelect, then st1 to st25, then Ending and Result.
    /// </summary>
    public static readonly string[] Levels = new[] { "Title", "OP", "StageSelect" }
        .Concat(Enumerable.Range(1, 25).Select(n => "st" + n)).Concat(new[] { "Ending", "Result" }).ToArray();

    /// <summary>Starts the game afresh at a level, with the given PlayerPrefs, and lets it run for 2 seconds.</summary>
    public static void Start(string level, params string[] prefs)
    {
        Engine.Restart();
        PlayerPrefs.DeleteAll();
        foreach (var pref in prefs)
        {
            // The split is limited to two parts, so the value may itself contain '='.
            var kv = pref.Split(new[] { '=' }, 2);
            if (kv.Length < 2) { Console.WriteLine("--pref takes key=value, not " + pref); continue; }
            int i; float f;
            // Each value is tried as an int, then as an invariant-culture float, then kept as a
            // string: "a=3" becomes an int, "a=0.5" a float and "a=x" a string.
            if (int.TryParse(kv[1], out i)) PlayerPrefs.SetInt(kv[0], i);
            else if (float.TryParse(kv[1], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) PlayerPrefs.SetFloat(kv[0], f);
            else PlayerPrefs.SetString(kv[0], kv[1]);
        }
        Engine.Levels = Levels;
        Engine.BuildLevel = Build;
        lastText = null;
        Engine.LoadLevel(level);
        Wait(2);
    }

    static void Build(string level)
    {
        Console.WriteLine("[level] " + level);
        Scene.Cameras();
        // StartsWith is case-sensitive, so StageSelect goes to Screens. A stage name has its
        // number parsed after the "st", so "st12" builds stage 12.
        if (level.StartsWith("st")) StageScene.Build(int.Parse(level.Substring(2)));
        else Screens.Build(level);
    }

    public static void Wait(float seconds)
    {
        // The small tolerance keeps float rounding, where a sum lands just below seconds, from
        // adding one extra frame.
        for (float t = 0; t < seconds - 0.0001f; t += Engine.FrameTime) Engine.Frame();
    }

    /// <summary>The object a tap on NAME would press: active, with an enabled collider where there is one.</summary>
    public static GameObject Find(string name)
    {
        var all = Engine.Objects().Where(g => g.name == name && g.activeInHierarchy).ToList();
        // An object with an enabled 3D or 2D collider is preferred. Otherwise the first active
        // object with that name is returned, or null when there is none.
        return all.FirstOrDefault(g => (g.collider != null && g.collider.enabled) || (g.collider2D != null && g.collider2D.enabled)) ?? all.FirstOrDefault();
    }

    static Vector3? ScreenPoint(GameObject g)
    {
        // The point is the transform position plus the 3D collider's center, if there is one. Null
        // is returned when it projects outside the screen rectangle.
        var center = g.transform.position + (g.collider != null ? g.collider.center : Vector3.zero);
        var p = Camera.main.WorldToScreenPoint(center);
        if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) return null;
        return p;
    }

    /// <summary>Presses and lifts the finger on NAME. What covers it in front takes the tap.</summary>
    public static bool Tap(string name)
    {
        var g = Find(name);
        var p = g == null ? null : ScreenPoint(g);
        if (p == null) { Console.WriteLine("[tap] no " + name + " on screen: the tap reaches nothing"); return false; }
        // The press lasts a single frame. The wait then takes TapTime less that frame, so the
        // whole tap spans TapTime.
        Input.SetPointer(p.Value, true);
        Engine.Frame();
        Input.SetPointer(p.Value, false);
        Wait(TapTime - Engine.FrameTime);
        return true;
    }

    /// <summary>Presses on NAME, moves the finger by dx, dy screen pixels over a few frames, and lifts it.</summary>
    public static bool Drag(string name, float dx, float dy)
    {
        var g = Find(name);
        var p = g == null ? null : ScreenPoint(g);
        if (p == null) { Console.WriteLine("[drag] no " + name + " on screen"); return false; }
        const int steps = 10;
        // With 10 steps the finger is held for 11 frames, moving from the start point to the full
        // offset. For dx 100 it moves 10 pixels per frame.
        for (int i = 0; i <= steps; i++)
        {
            Input.SetPointer(p.Value + new Vector3(dx * i / steps, dy * i / steps), true);
            Engine.Frame();
        }
        Input.SetPointer(p.Value + new Vector3(dx, dy), false);
        Wait(TapTime);
        return true;
    }

    public static void Tilt(float x, float y)
    {
        // Nothing resets this acceleration afterwards, so the tilt stays in effect until the next
        // tilt command.
        Input.acceleration = new Vector3(x, y, 0);
        Wait(TapTime);
    }

    /// <summary>Types into the text box on screen.</summary>
    public static void Type(string text)
    {
        // The value is set on the first active object that has a UIInput. When no such object
        // exists, nothing changes.
        var box = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UIInput>()).FirstOrDefault(i => i != null);
        if (box == null) { Console.WriteLine("[type] no text box on screen"); return; }
        box.value = text;
    }

    /// <summary>What a tap can reach now: each object that takes a tap on its own spot.</summary>
    public static List<string> Tappable()
    {
        var names = new List<string>();
        foreach (var g in Engine.Objects().Where(g => g.activeInHierarchy && ((g.collider != null && g.collider.enabled) || (g.collider2D != null && g.collider2D.enabled))))
        {
            var p = ScreenPoint(g);
            if (p == null) continue;
            var ray = Camera.main.ScreenPointToRay(p.Value);
            RaycastHit hit;
            // Among objects with an enabled collider, one counts only if the 3D ray's first hit is
            // the object itself, or if the 2D point test at the ray origin finds it.
            bool reached = g.collider != null && g.collider.enabled && Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.transform.gameObject == g;
            var hit2D = Physics2D.OverlapPoint(ray.origin);
            reached |= g.collider2D != null && hit2D != null && hit2D.gameObject == g;
            // An object with a UIEventTrigger must also be the frontmost one UICamera finds along
            // the ray.
            if (reached && (g.GetComponent<UIEventTrigger>() == null || UICamera.Front(ray) == g)) names.Add(g.name);
        }
        // Several objects can share a name, so repeated names are dropped.
        return names.Distinct().ToList();
    }

    public static string Text()
    {
        var character = UnityEngine.Object.FindObjectOfType<Character>();
        // Null means no dialogue is showing. This happens when there is no Character or when its
        // words object is inactive.
        if (character == null || !character.words.activeInHierarchy) return null;
        // The prefix is removed from the name plate's sprite name, leaving only the speaker part.
        // Line breaks in the text become spaces so the output stays on one line.
        var plate = Scene.Get<UISprite>(character, "namePlate").spriteName.Replace("セリフ_キャラ_名前_", "");
        return plate + ": " + character.WordsText.text.Replace("\n", " ");
    }

    public static void Show()
    {
        Console.WriteLine("level: " + Application.loadedLevelName);
        var buttons = UnityEngine.Object.FindObjectOfType<BtnManager>();
        if (buttons != null && buttons.RoomObject != null)
            Console.WriteLine("room: " + buttons.RoomNo + " (" + Scene.Get<UISprite>(Singleton<UIManager>.Instance, "locationName").spriteName + ")");
        Console.WriteLine("text: " + (Text() ?? "-"));
        var items = UnityEngine.Object.FindObjectOfType<ItemManager>();
        if (items != null && items.ItemName != null)
            Console.WriteLine("items: " + string.Join(", ", items.ItemName.Select((n, i) => n == "" ? "-" : n + (items.GetUsingItemName() == n ? " (chosen)" : ""))));
        Console.WriteLine("shown: " + string.Join(", ", Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UIWidget>())
            .Where(w => w != null && w.enabled && w.alpha >= 0.5f && w.collider2D == null).Select(w => w.name)));
        Console.WriteLine("tappable: " + string.Join(", ", Tappable()));
    }

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Do(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        // This sets how many numeric arguments follow the command name. For drag they sit at words
        // 2 and 3, for tilt at 1 and 2, and for wait at 1.
        int numbers = words[0] == "drag" || words[0] == "tilt" ? 2 : words[0] == "wait" ? 1 : 0;
        int needed = numbers + (words[0] == "drag" || words[0] == "tap" ? 2 : 1);
        // A command that is too short or has a non-numeric argument becomes "?", which falls to
        // the default branch and prints the help line. An unknown command reaches that branch as
        // well.
        if (words.Length < needed || words.Skip(needed - numbers).Take(numbers).Any(w => !float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out _))) words[0] = "?";
        switch (words[0])
        {
            case "tap": Tap(words[1]); break;
            case "drag": Drag(words[1], number(2), number(3)); break;
            case "tilt": Tilt(number(1), number(2)); break;
            // The text is everything after "type", so spaces inside it are kept. A bare "type"
            // sets an empty value.
            case "type": Type(line.Trim().Substring(4).TrimStart()); break;
            case "wait": Wait(number(1)); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "show": Show(); break;
            case "quit": return false;
            default: Console.WriteLine("commands: tap NAME, drag NAME DX DY, tilt X Y, type TEXT, wait SECONDS, pause, resume, show, quit"); break;
        }
        var text = Text();
        // After every command, including a failed one, the current dialogue line is printed only
        // when it differs from the last one seen.
        if (text != null && text != lastText) Console.WriteLine("[text] " + text);
        lastText = text;
        return true;
    }

    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        var prefs = new List<string>();
        string level = "Title";
        for (int i = 0; i < args.Length; i++)
        {
            // Each --pref takes the next argument. Any other argument replaces the level, so the
            // last one wins. A --pref with no value after it is taken as the level name and then
            // fails the level check.
            if (args[i] == "--pref" && i + 1 < args.Length) prefs.Add(args[++i]);
            else level = args[i];
        }
        // An unknown level prints the 30 valid names and exits without starting.
        if (Array.IndexOf(Levels, level) < 0) { Console.WriteLine("levels: " + string.Join(" ", Levels)); return; }
        Start(level, prefs.ToArray());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Each input line is echoed with "> " so the output reads as a transcript. Reading
            // ends on quit or at end of input.
            Console.WriteLine("> " + line);
            if (!Do(line)) break;
        }
    }
}
