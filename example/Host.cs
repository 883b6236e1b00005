/*
 * Drives the scenes from typed lines. Start registers the Menu and Game builders, loads Menu and
 * runs one frame. Execute then takes one line at a time, splits off the command word and turns it
 * into input on the running engine: button taps, stick axes, the height slider, keys, clicks,
 * waiting, context-menu calls, or a printout of what is on screen. Tap, key, click and menu end by
 * running Frame. Stick and height only set values that a later frame reads. Bad input prints one
 * line and returns.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Carries out the typed commands against the running scenes, one a line. A command it cannot
/// carry out says why in one line and the run goes on.
/// </summary>
public class Host
{
    const string Usage = "commands: tap NAME | stick X Y | height V | key NAME | click | wait SECONDS | show | menu OBJECT ITEM | quit";

    public void Start()
    {
        Engine.RegisterScene("Menu", MenuScene.Build);
        Engine.RegisterScene("Game", GameScene.Build);
        Engine.LoadScene("Menu");
        Engine.Frame();
    }

    public void Execute(string line)
    {
        line = line.Trim();
        // A blank or all-space line does nothing, so parts below always has a first element.
        if (line.Length == 0) return;
        Console.WriteLine("> " + line);
        // Splits into at most two parts, so "tap Eat" gives the command "tap" and the argument
        // "Eat", while any further spaces stay in the argument.
        var parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        var arg = parts.Length > 1 ? parts[1].Trim() : "";
        float x, y;
        switch (parts[0].ToLowerInvariant())
        {
            case "tap":
                Tap(arg);
                break;
            case "stick":
                var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (xy.Length != 2 || !Number(xy[0], out x) || !Number(xy[1], out y))
                {
                    Console.WriteLine("stick needs two numbers: stick X Y");
                    return;
                }
                // Values are clamped to -1 to 1, so "stick 2 -0.5" sets Horizontal 1 and Vertical
                // -0.5.
                CrossPlatformInputManager.SetAxis("Horizontal", Mathf.Clamp(x, -1, 1));
                CrossPlatformInputManager.SetAxis("Vertical", Mathf.Clamp(y, -1, 1));
                break;
            case "height":
                Height(arg);
                break;
            case "key":
                KeyCode key;
                // Matching ignores case, so "space" finds KeyCode.Space.
                if (!Enum.TryParse(arg, true, out key))
                {
                    Console.WriteLine("Unknown key: " + arg);
                    return;
                }
                Input.PressKey(key);
                Frame();
                break;
            case "click":
                Input.Click();
                Frame();
                break;
            case "wait":
                if (!Number(arg, out x) || x < 0)
                {
                    Console.WriteLine("wait needs a number of seconds");
                    return;
                }
                // Converts seconds to frames by the unscaled frame time. With a frame time of
                // 0.02, "wait 1" runs 50 frames. It stops early once a quit is requested.
                for (int i = Mathf.RoundToInt(x / Time.unscaledDeltaTime); i > 0 && !Engine.QuitRequested; i--) Engine.Frame();
                break;
            case "show":
                Show();
                break;
            case "menu":
                Menu(arg);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("Unknown command: " + parts[0] + ". " + Usage);
                break;
        }
    }

    /// <summary>One frame; when it made a new scene, that scene's first frame too, as a user sees it drawn.</summary>
    static void Frame()
    {
        // Compares the engine's load counter before and after the frame, which tells whether that
        // frame loaded a scene.
        int loads = Engine.SceneLoads;
        Engine.Frame();
        if (Engine.SceneLoads != loads) Engine.Frame();
    }

    static bool Number(string s, out float value)
    {
        // The invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>Active and under no disabled Canvas: what the screen draws.</summary>
    static bool OnScreen(Behaviour c)
    {
        // Walks from the component up through every parent. Any disabled Canvas on the way hides
        // it, whatever its own state.
        for (var t = c.transform; t != null; t = t.parent)
        {
            var canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return false;
        }
        return c.isActiveAndEnabled;
    }

    static void Tap(string name)
    {
        // Collects all objects with the name that carry a Button, inactive ones included, so the
        // three messages can tell a missing button from a hidden or unpressable one.
        var buttons = Engine.GameObjects().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).Where(b => b != null).ToList();
        if (buttons.Count == 0)
        {
            Console.WriteLine("No button named " + name);
            return;
        }
        if (!buttons.Any(OnScreen))
        {
            Console.WriteLine("The button " + name + " is not on screen");
            return;
        }
        // Any stops at the first on-screen button whose Press returns true, so at most one is
        // pressed. The frame runs only after a successful press.
        if (!buttons.Where(OnScreen).Any(b => b.Press()))
        {
            Console.WriteLine("The button " + name + " cannot be pressed now");
            return;
        }
        Frame();
    }

    static void Height(string arg)
    {
        float v;
        if (!Number(arg, out v))
        {
            Console.WriteLine("height needs a number from -1 to 1");
            return;
        }
        var slider = Engine.ActiveComponents<HeigthSlider>().FirstOrDefault();
        if (slider == null)
        {
            Console.WriteLine("No height slider on screen");
            return;
        }
        // Zero releases the slider. Any other value presses it and sets the value clamped to -1 to
        // 1. No frame is run here.
        if (v == 0)
        {
            slider.OnPointerUp(new PointerEventData());
            return;
        }
        slider.OnPointerDown(new PointerEventData());
        slider.value = Mathf.Clamp(v, -1, 1);
    }

    /// <summary>Runs a [ContextMenu] item of a component on the object of that name, as the editor would.</summary>
    static void Menu(string arg)
    {
        var parts = arg.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 2)
        {
            Console.WriteLine("menu needs an object and an item: menu OBJECT ITEM");
            return;
        }
        // Active objects come first, so a live object wins over an inactive one with the same
        // name.
        var objects = Engine.GameObjects().Where(g => g.name == parts[0]).OrderBy(g => g.activeInHierarchy ? 0 : 1);
        foreach (var go in objects)
        {
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                // Picks the first method marked with a ContextMenu whose item matches, ignoring
                // case and outer spaces, and whose parameters are all optional so their defaults
                // can be passed.
                var method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.GetParameters().All(p => p.IsOptional) && m.GetCustomAttributes<UnityEngine.ContextMenu>()
                        .Any(a => string.Equals(a.menuItem.Trim(), parts[1].Trim(), StringComparison.OrdinalIgnoreCase)));
                if (method == null) continue;
                try
                {
                    method.Invoke(c, method.GetParameters().Select(p => p.DefaultValue).ToArray());
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown inside the item is logged, and the frame below still
                    // runs.
                    Debug.LogException(e);
                }
                Frame();
                // Only the first matching item is run.
                return;
            }
        }
        Console.WriteLine("No menu item '" + parts[1] + "' on an object named " + parts[0]);
    }

    /// <summary>What the screen shows: texts, buttons, bars, sliders, the radar and the player.</summary>
    static void Show()
    {
        Console.WriteLine("Scene: " + Engine.SceneName + (Time.timeScale == 0 ? " (paused)" : ""));
        // TextMesh texts are printed without the OnScreen check, since they are not under a
        // Canvas.
        foreach (var m in Engine.ActiveComponents<TextMesh>()) Console.WriteLine("  " + m.name + ": " + m.text);
        foreach (var c in Engine.ActiveComponents<Behaviour>())
        {
            if (!OnScreen(c)) continue;
            if (c is Text t && t.text.Length > 0) Console.WriteLine("  " + c.name + ": " + t.text.Replace("\n", " / "));
            else if (c is Button b) Console.WriteLine("  [" + c.name + "]" + (b.interactable ? "" : " (cannot be pressed)"));
            else if (c is Slider s) Console.WriteLine("  " + c.name + " slider: " + s.value.ToString("0.##", CultureInfo.InvariantCulture));
            else if (c is Indicator i) Console.WriteLine("  " + c.name + " bar: " + i.fill.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            else if (c is HealthIndicator h && h.sr_fill.color.a > 0) Console.WriteLine("  " + h.transform.parent.name + " health bar: " + h.value.ToString("0.##", CultureInfo.InvariantCulture));
            else if (c is Radar r) ShowRadar(r);
            else if (c is Camera && c.GetComponent<CameraUnderwater>() != null) Console.WriteLine("  View: " + (RenderSettings.fog ? "underwater" : "clear"));
            else if (c is PlayerController p) ShowPlayer(p);
        }
    }

    static void ShowRadar(Radar radar)
    {
        // GetComponentsInChildren includes the radar's own image, followed by RadarPlayer, so
        // skipping two leaves Dot1 to Dot40. Unused dots are clear and are filtered out.
        foreach (var dot in radar.GetComponentsInChildren<Image>().Skip(2).Where(d => d.color.a > 0))
        {
            var p = dot.transform.localPosition;
            // The radar is flat UI, so its local y is printed as the world z.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  Radar: {0} dot at x {1:0}, z {2:0}",
                dot.color == Color.red ? "red" : dot.color == Color.yellow ? "yellow" : "green", p.x, p.y));
        }
    }

    static void ShowPlayer(PlayerController player)
    {
        var p = player.transform.position;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  Player at x {0:0.#}, y {1:0.#}, z {2:0.#}, heading {3:0}",
            p.x, p.y, p.z, player.transform.eulerAngles.y));
        var task = TaskController.Instance;
        // The arrow line is printed only when a task controller exists, its arrow is active and
        // the current task has a point.
        if (task != null && task.arrow.gameObject.activeInHierarchy && task.current_task.point != null)
        {
            var target = task.current_task.point.position;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  Arrow to x {0:0.#}, y {1:0.#}, z {2:0.#} ({3:0} away)",
                target.x, target.y, target.z, Vector3.Distance(p, target)));
        }
    }
}
