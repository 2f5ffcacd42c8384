/*
 * Runs the game as a text session. Main registers the four scene builders, loads the main menu,
 * runs 0.1 s of game time, prints the screen, then executes one line at a time until input ends,
 * "quit" is typed or the game requests quitting. Commands turns each line into input through
 * EngineHost, followed by frames so effects appear before ScreenPrinter prints the active objects
 * again. Objects are addressed by the GameObject names the scene builders set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: registers the scenes, loads the main menu, then plays one command a line from standard input.
static class Program
{
    static void Main()
    {
        // Registration must come before LoadNow, which looks the scene up by name.
        Scenes.RegisterAll();
        EngineHost.LoadNow("MainMenu");
        // Game time runs before the first print so that start-up code has already acted.
        EngineHost.Run(0.1f);
        Console.Write(ScreenPrinter.Render());
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A false return ends the loop without printing again.
            if (!Commands.Execute(line)) break;
            Console.Write(ScreenPrinter.Render());
        }
    }
}

public static class Scenes
{
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("MainMenu", MainMenuScene.Build);
        EngineHost.RegisterScene("MapScene", MapScene.Build);
        EngineHost.RegisterScene("CityScene", CityScene.Build);
        EngineHost.RegisterScene("WarScene", WarScene.Build);
    }
}

// The player's commands; false once the game should end.
public static class Commands
{
    const string Help = "commands: click NAME, click LIST ITEM, hold NAME SECONDS, tap X Y, drag DX DY, pinch D, back, wait SECONDS, offline, online, show, quit";

    public static bool Execute(string line)
    {
        // A null separator array splits on any whitespace, and empty entries are dropped, so blank
        // lines do nothing.
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        try
        {
            switch (a[0])
            {
                case "quit": return false;
                case "show": break;
                // A missing argument throws IndexOutOfRangeException, which the catch reports
                // without ending the session.
                case "click": Press(a[1], 0, a.Length > 2 ? a[2] : null); break;
                case "hold": Press(a[1], F(a[2]), null); break;
                case "tap": EngineHost.Tap(new Vector3(F(a[1]), F(a[2]), 0)); EngineHost.Frame(); break;
                // A drag is one finger starting at (640, 360).
                case "drag": Gesture(new Vector2(640, 360), new Vector2(F(a[1]), F(a[2]))); break;
                case "pinch": // two fingers 200 px apart move apart by d each
                    // For example, "pinch 100" moves each finger 50 px outward, so the 200 px gap
                    // grows to 300.
                    float d = F(a[1]) / 2;
                    Gesture(new Vector2(540, 360), new Vector2(-d, 0), new Vector2(740, 360), new Vector2(d, 0));
                    break;
                case "back": EngineHost.Back(); EngineHost.Frame(); EngineHost.Frame(); break; // the 2nd frame starts what it opened
                case "wait": EngineHost.Run(F(a[1])); break;
                case "offline": case "online": EngineHost.SetOnline(a[0] == "online"); break;
                default: Console.WriteLine(Help); break;
            }
        }
        catch (Exception e)
        {
            // An exception wrapped by reflective invocation is unwrapped, so the exception
            // actually thrown is the one reported.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("! " + e.GetType().Name + ": " + e.Message);
        }
        // A quit the game requested ends the session even after a command that succeeded.
        return !EngineHost.QuitRequested;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any locale; malformed text throws
    /// FormatException into the catch.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // A gesture as a phone makes it: each finger (start, move) moves over 0.3 s, then the fingers lift.
    static void Gesture(params Vector2[] fingers)
    {
        // At step s a finger is at start + move * s / 9, so step 9 lands on start + move; "drag 90
        // 0" moves 10 px a frame.
        const int steps = 9;
        Touch[] touches = null;
        for (int s = 1; s <= steps; s++)
        {
            // fingers holds (start, move) pairs, so there is one touch per pair. At least one pair
            // is needed, or touches[0] below fails.
            touches = new Touch[fingers.Length / 2];
            for (int i = 0; i < touches.Length; i++)
            {
                Vector2 start = fingers[2 * i], move = fingers[2 * i + 1] * (1f / steps);
                touches[i] = new Touch { phase = TouchPhase.Moved, position = new Vector2(start.x + move.x * s, start.y + move.y * s), deltaPosition = move };
            }
            EngineHost.Touches(touches);
            EngineHost.Frame();
        }
        EngineHost.Touches(new Touch { phase = TouchPhase.Ended, position = touches[0].position });
        EngineHost.Frame();
    }

    // An NGUI click: press, (hold), release, click; then frames for what it started. `click LIST ITEM` chooses in a popup list.
    static void Press(string name, float seconds, string item)
    {
        // GameObject.Find returns only active objects, so hidden panels answer "no active object".
        GameObject go = GameObject.Find(name);
        if (go == null) { Console.WriteLine("no active object " + name); return; }
        // of several active objects of that name (a province and its attack sprite), the one that takes clicks
        go = EngineHost.SceneObjects().Find(g => g.name == name && g.activeInHierarchy
            && (g.GetComponent<UIButton>() != null || g.GetComponent<UIToggle>() != null || g.GetComponent<UIPopupList>() != null)) ?? go;
        UIPopupList list = go.GetComponent<UIPopupList>();
        if (list != null && item != null)
        {
            // The item must match an entry exactly.
            if (!list.items.Contains(item)) { Console.WriteLine(item + " is not in " + name); return; }
            list.value = item;
            EngineHost.Frame();
            return;
        }
        // Objects that are neither buttons nor toggles, including popup lists clicked without an
        // item, are refused.
        if (go.GetComponent<UIButton>() == null && go.GetComponent<UIToggle>() == null) { Console.WriteLine(name + " is no button"); return; }
        // The press stays down for the given seconds of game time, which continuous buttons see as
        // a hold.
        go.SendMessage("OnPress", true);
        if (seconds > 0) EngineHost.Run(seconds);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnClick");
        EngineHost.Frame();
        // Two frames after the click let anything the click opened start.
        EngineHost.Frame();
    }
}

// The screen as text: each active object holding labels or buttons, by parent; squads and provinces in short.
public static class ScreenPrinter
{
    public static string Render()
    {
        StringBuilder sb = new StringBuilder("== scene " + SceneManager.GetActiveScene().name + "\n");
        List<GameObject> panels = new List<GameObject>();
        Dictionary<GameObject, StringBuilder> lines = new Dictionary<GameObject, StringBuilder>();
        foreach (GameObject go in EngineHost.SceneObjects())
        {
            string item = go.activeInHierarchy ? Item(go) : null;
            if (item == null) continue;
            // Items are grouped under their parent; a root object forms its own group.
            GameObject panel = go.transform.parent != null ? go.transform.parent.gameObject : go;
            if (!lines.TryGetValue(panel, out StringBuilder l))
            {
                lines[panel] = l = new StringBuilder(panel.name + ":");
                // panels records the order in which groups first appear, which is the order they
                // are printed in.
                panels.Add(panel);
            }
            l.Append(' ').Append(item);
        }
        foreach (GameObject panel in panels) sb.Append(lines[panel]).Append('\n');

        // One line per squad gives its name, side, tile and tile position, lives and actions, and
        // marks the selected squad.
        foreach (Squad s in UnityEngine.Object.FindObjectsOfType<Squad>())
        {
            sb.Append("squad ").Append(s.name).Append(' ').Append(s.armySide);
            if (s.walkTile_ != null) sb.Append(" tile ").Append(s.walkTile_.name).Append(' ').Append(s.walkTile_.tilePosition);
            if (s.unitParams != null) sb.Append(" lives ").Append(s.unitParams.CurrentLive).Append(" actions ").Append(s.unitParams.ActionsLeft);
            sb.Append(s == GameSettings.selectedSquad ? " SELECTED\n" : "\n");
        }

        MapElement[] provinces = UnityEngine.Object.FindObjectsOfType<MapElement>();
        if (provinces.Length > 0) sb.Append("provinces (* yours, ! attackable):");
        foreach (MapElement p in provinces)
            sb.Append(' ').Append(p.name).Append('=').Append(p.race).Append(p.conquered ? "*" : p.IsFightEnabled() ? "!" : "");
        if (provinces.Length > 0) sb.Append('\n');
        return sb.ToString();
    }

    static string Item(GameObject go)
    {
        UILabel label = go.GetComponent<UILabel>();
        // Newlines become " / " so each group stays on one line; a disabled label contributes no
        // text.
        string text = label != null && label.enabled ? "\"" + label.text.Replace("\n", " / ") + "\"" : null;
        UIPopupList list = go.GetComponent<UIPopupList>();
        // Popup lists are checked first and show their value and all their items.
        if (list != null) return go.name + "=" + list.value + " {" + string.Join("|", list.items) + "}";
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null) return "[" + go.name + (toggle.value ? " on]" : " off]");
        UIButton button = go.GetComponent<UIButton>();
        // A button shows the text of a label on its own object, if it has one.
        if (button != null) return "[" + go.name + (text != null ? " " + text : "") + (button.isEnabled ? "]" : " disabled]");
        // An object with neither label text nor a control gives null and is skipped.
        return text != null ? go.name + "=" + text : null;
    }
}
