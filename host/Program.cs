// The example host: loads the scene, runs frames at a fixed step and reads typed commands from
// standard input, one a line, until end of input or "quit":
//   click PATH           a click on that object, as NGUI sends it
//   drag PATH SURFACE    picks up that drag item and drops it on that surface, or over nothing for "-"
//   wait SECONDS         runs that much game time
//   show                 the screen as text: each label as "PATH: text", then what can be clicked
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public const float FrameTime = 0.05f;

    /// <summary>Objects this far from the centre are off the screen.</summary>
    const float ScreenHalfWidth = 960;
    const float ScreenHalfHeight = 540;

    public static int Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scene.Load();
        Run(1);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line.Trim()));
        }
        if (!quit) Application.Quit();
        return 0;
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
        {
            EngineLoop.Frame(FrameTime);
        }
    }

    /// <summary>Carries out one command and gives what it answers.</summary>
    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        switch (words[0])
        {
            case "click" when words.Length == 2:
                var target = Scene.Find(words[1]);
                if (target == null || !Reachable(target)) return "no object to click at " + words[1];
                target.SendMessage("OnClick");
                return "clicked " + words[1];
            case "drag" when words.Length == 3:
                var item = Scene.Find(words[1])?.GetComponent<UIDragDropItem>();
                var surface = Scene.Find(words[2]);
                if (item == null || !Reachable(item.gameObject)) return "no drag item at " + words[1];
                if (words[2] != "-" && (surface == null || !Reachable(surface))) return "no surface at " + words[2];
                item.StartDragging();
                item.StopDragging(surface);
                return "dropped " + words[1] + " on " + words[2];
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Run(seconds);
                return "waited " + words[1];
            case "show":
                return Show();
            case "quit":
                Application.Quit();
                return "bye";
            default:
                return "commands: click PATH | drag PATH SURFACE | wait SECONDS | show | quit";
        }
    }

    /// <summary>What is on the screen, in scene order.</summary>
    static List<GameObject> Shown()
    {
        return Scene.roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).Where(OnScreen).ToList();
    }

    public static string Show()
    {
        var shown = Shown();
        var labels = shown.Select(go => go.GetComponent<UILabel>()).Where(l => l != null && l.enabled)
            .Select(l => Scene.PathOf(l.gameObject) + ": " + l.text.Replace("\n", " "));
        var clickable = shown.Where(Clickable).Select(go => "[click] " + Scene.PathOf(go));
        return string.Join(Environment.NewLine, labels.Concat(clickable));
    }

    static bool OnScreen(GameObject go)
    {
        var position = go.transform.position;
        return go.activeInHierarchy && Math.Abs(position.x) <= ScreenHalfWidth && Math.Abs(position.y) <= ScreenHalfHeight;
    }

    static bool Clickable(GameObject go)
    {
        var button = go.GetComponent<UIButton>();
        return Reachable(go) && (button == null || button.isEnabled) && go.GetComponents<MonoBehaviour>().Any(b => EngineLoop.Handles(b, "OnClick"));
    }

    static int Depth(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
        {
            var panel = t.GetComponent<UIPanel>();
            if (panel != null) return panel.depth;
        }
        return 0;
    }

    /// <summary>
    /// NGUI hands a click to the topmost collider under the pointer: an object on the screen with a
    /// collider is reached unless an open panel's "bg" collider lies over it (in a deeper panel, or in
    /// the same panel depth later in the scene).
    /// </summary>
    static bool Reachable(GameObject go)
    {
        var collider = go.GetComponent<Collider>();
        if (collider == null || !collider.enabled || !OnScreen(go)) return false;
        var shown = Shown();
        int index = shown.IndexOf(go);
        int depth = Depth(go);
        return !shown.Any(bg => bg.name == "bg" && bg != go && bg.GetComponent<Collider>() != null
            && (Depth(bg) > depth || (Depth(bg) == depth && shown.IndexOf(bg) > index)));
    }
}
