/*
 * Turns text commands into input for the running scenes. Start resets the engine with a data
 * folder, registers the scenes and parses every setting into a type, field and value. It then
 * hooks Engine.Built so that each component built later gets those values, and loads the first
 * scene. Command takes one line at a time and hands it to Tap, Touch, Wait, Pause or Screen, which
 * act through Engine's frame and wait calls. Screen reads the live objects back as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's commands: a finger on an object, a touch, time passing, pause and resume, and a look
/// at the screen. The tests drive the game through these too.
/// </summary>
public static class Player
{
    /// <summary>
    /// Start fills this and the Built hook reads it. The hook uses IsInstanceOfType, so a setting
    /// also reaches subclasses. Two settings on one field are applied in list order, so the later
    /// one wins.
    /// </summary>
    static readonly List<(Type type, FieldInfo field, object value)> settings = new List<(Type, FieldInfo, object)>();

    /// <summary>Starts a scene with a data folder; each setting "Component.field=value" is applied whenever a scene is built.</summary>
    public static void Start(string scene, string dataPath, IEnumerable<string> sets)
    {
        Engine.Reset(dataPath);
        Scenes.Register();
        settings.Clear();
        foreach (var set in sets) Setting(set);
        // Set before LoadScene, so the components that the load builds can already receive the
        // values.
        Engine.Built = c =>
        {
            foreach (var s in settings.Where(s => s.type.IsInstanceOfType(c))) s.field.SetValue(c, s.value);
        };
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    static void Setting(string set)
    {
        // Splits at the first '=' and the last '.' before it. For "PinPoints.pinTime=1.5" eq is 17
        // and dot is 9, which gives the type PinPoints, the field pinTime and the text 1.5. A line
        // with no '=' or no dot gets dot -1.
        int eq = set.IndexOf('='), dot = eq < 0 ? -1 : set.LastIndexOf('.', eq);
        if (dot < 0)
        {
            Engine.Print("bad setting " + set + ", expected Component.field=value");
            return;
        }
        string typeName = set.Substring(0, dot), fieldName = set.Substring(dot + 1, eq - dot - 1), text = set.Substring(eq + 1);
        // Looks for a Component subclass by its short name in the game's and the engine's
        // assemblies and takes the first match, so a namespace-qualified name never matches.
        var type = new[] { typeof(DataManager).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
        var field = type?.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field == null)
        {
            Engine.Print(type == null ? "unknown component " + typeName : typeName + " has no field " + fieldName);
            return;
        }
        // Converted once here with the invariant culture, so 1.5 reads the same on every machine.
        // A type that Convert cannot produce, such as an enum or an array, lands in the catch and
        // the setting is dropped.
        try { settings.Add((type, field, Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture))); }
        catch (Exception) { Engine.Print($"{text} is not a value for {typeName}.{fieldName}"); }
    }

    public static void ScreenSize(string size)
    {
        // Expects WIDTHxHEIGHT, such as 480x800. Any other form throws from the index or from
        // int.Parse.
        var parts = size.Split('x');
        UnityEngine.Screen.width = int.Parse(parts[0]);
        UnityEngine.Screen.height = int.Parse(parts[1]);
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // A word that is not a number becomes NaN instead of failing. Each case below then checks
        // the count and NaN in its guard, and a guard that fails falls through to the usage
        // message.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        switch (words[0])
        {
            // The name's words are joined again with single spaces, so a name with spaces works,
            // but runs of spaces collapse into one.
            case "tap" when words.Length > 1: Tap(string.Join(" ", words.Skip(1))); break;
            case "touch" when (numbers.Length == 2 || numbers.Length == 4) && !numbers.Any(float.IsNaN):
                // With two numbers the start is also the end, a touch in place. With four, the
                // last pair is where the finger lifts.
                Touch(numbers[0], numbers[1], numbers[numbers.Length - 2], numbers[numbers.Length - 1]);
                break;
            case "wait" when numbers.Length == 1 && numbers[0] >= 0: Wait(numbers[0]); break;
            case "pause": Pause(true); break;
            case "resume": Pause(false); break;
            case "screen": Console.Write(Screen()); break;
            default: Engine.Print("unknown command: " + line + " (tap NAME, touch X Y [X2 Y2], wait SECONDS, pause, resume, screen)"); break;
        }
    }

    public static void Wait(double seconds) => Engine.Wait(seconds);

    /// <summary>A finger on the object: its button where it has one, else OnMouseDown of its scripts.</summary>
    public static void Tap(string name)
    {
        // Several objects may share a name, and the first active one is used. The message tells
        // "no such name" apart from "only inactive matches".
        var named = Engine.Objects.Where(g => g.name == name).ToList();
        var target = named.FirstOrDefault(g => g.activeInHierarchy);
        var button = target?.GetComponent<Button>();
        // A disabled or non-interactable button is only reported, just like an inactive object.
        if (target == null) Engine.Print(named.Count == 0 ? "no object named " + name : name + " is not active");
        else if (button != null && !(button.enabled && button.interactable)) Engine.Print(name + " is not interactable");
        else Engine.Frame(() =>
        {
            // When there is a Button, only its onClick listeners run and OnMouseDown is not sent.
            if (button != null) button.onClick.Invoke();
            else Engine.Send(target, "OnMouseDown");
        });
    }

    /// <summary>A finger put down at x,y and lifted at x2,y2 over a few frames, in screen pixels from the bottom left.</summary>
    public static void Touch(float x, float y, float x2, float y2)
    {
        // Five positions, for i from 0 to 4. A touch from (0,0) to (100,0) reports x 0, 25, 50, 75
        // and 100 in phases Began, Moved, Moved, Moved, Ended. The delta is 0 first and 25 after
        // that.
        const int steps = 4;
        var last = new Vector2(x, y);
        for (int i = 0; i <= steps; i++)
        {
            var at = new Vector2(x + (x2 - x) * i / steps, y + (y2 - y) * i / steps);
            var phase = i == 0 ? TouchPhase.Began : i == steps ? TouchPhase.Ended : TouchPhase.Moved;
            Engine.Touches = new[] { new UnityEngine.Touch { position = at, deltaPosition = new Vector2(at.x - last.x, at.y - last.y), phase = phase } };
            last = at;
            // Each position is held for one frame's length before the next replaces it.
            Engine.Wait(Engine.FrameSeconds);
        }
        Engine.Touches = new UnityEngine.Touch[0];
    }

    public static void Pause(bool pause)
    {
        // Paused is cleared before the message frame and set only after it, so OnApplicationPause
        // is delivered whatever the earlier state was.
        Engine.Paused = false;
        Engine.Frame(() =>
        {
            foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy)) Engine.Send(g, "OnApplicationPause", pause);
        });
        Engine.Paused = pause;
    }

    /// <summary>What the screen shows: each active object that shows something, and the floating captions.</summary>
    public static string Screen()
    {
        var lines = new List<string>();
        // Letter objects are left out here and read as captions below.
        foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<FloatingLetter>() == null))
        {
            var parts = new List<string>();
            var text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text;
            if (!string.IsNullOrEmpty(text)) parts.Add("\"" + text.Replace("\n", " ") + "\"");
            var image = g.GetComponent<Image>();
            // A null sprite prints "-", and an alpha below 1 adds "faded".
            if (image != null && image.enabled) parts.Add("image " + (image.sprite?.name ?? "-") + (image.alpha < 1 ? " faded" : ""));
            var button = g.GetComponent<Button>();
            if (button != null) parts.Add(button.enabled && button.interactable ? "button" : "button off");
            var scrollbar = g.GetComponent<Scrollbar>();
            if (scrollbar != null) parts.Add("scroll bar at " + scrollbar.value.ToString("0.##", CultureInfo.InvariantCulture));
            var renderer = g.GetComponent<Renderer>();
            if (renderer != null) parts.Add((renderer.enabled ? "shown" : "hidden") + (renderer.material.changed ? " colour " + renderer.material.color : ""));
            var graphic = g.GetComponent<Graphic>();
            if (graphic != null && graphic.changed) parts.Add("colour " + graphic.color);
            var playing = g.GetComponent<Animation>()?.Playing.ToList();
            if (playing?.Count > 0) parts.Add("plays " + string.Join(" ", playing));
            var particles = g.GetComponent<ParticleSystem>();
            if (particles?.emitted > 0) parts.Add("particles " + particles.emitted);
            // The position is listed only for transforms marked changed. A zero x scale is called
            // out because the object is then invisible though still active.
            if (g.transform.changed) parts.Add("at " + g.transform.position + (g.transform.localScale.x == 0 ? " hidden by scale" : ""));
            if (parts.Count > 0) lines.Add(g.name + ": " + string.Join(", ", parts));
        }
        // A caption is a row of letter objects, each over its black outline: every second one reads.
        foreach (var parent in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            // Only the direct children of each active object are scanned, in child order, so one
            // caption's letters must share a parent.
            var letters = parent.transform.children.Select(c => c.gameObject)
                .Where(g => g.activeInHierarchy && g.GetComponent<FloatingLetter>() != null).ToList();
            var captions = new List<string>();
            float lastX = float.MaxValue;
            for (int i = 1; i < letters.Count; i += 2)
            {
                float x = letters[i].transform.localPosition.x;
                // lastX starts at float.MaxValue, so the first letter always opens a caption and
                // the index below is never -1. Any x not greater than the last, including an equal
                // one, starts a new caption. Readable letters at x 0, 10, 0 give two captions.
                if (x <= lastX) captions.Add("");
                captions[captions.Count - 1] += letters[i].GetComponent<Text>().text;
                lastX = x;
            }
            lines.AddRange(captions.Select(c => "caption: \"" + c + "\""));
        }
        // The trailing newline keeps back-to-back screen dumps apart. An empty screen prints a
        // lone newline.
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }
}
