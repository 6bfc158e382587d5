using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part for the game. It builds the scenes by build index from
/// scene 0, runs frames of 1/30 s and takes typed commands, one a line, each followed by one frame:
///   OBJECT.method [ARG]  presses a button: a public method of a component on the active object
///                        of that name; ARG is an int or the name of an active object
///   key Space|Escape     the key goes down in this frame and up in the next
///   drag DX DY           OnDrag with that delta on the active drag handlers
///   wait SECONDS         runs frames
///   show                 the active objects, their texts and the colliders' screen points
/// A FILE argument keeps the PlayerPrefs there as key=value lines, from one launch to the next.
/// </summary>
public static class Host
{
    static void Main(string[] args)
    {
        boot(args.Length > 0 ? args[0] : null);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try { command(line); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot read " + line + ": " + e.Message);
            }
        }
    }

    public static void boot(string prefs)
    {
        if (prefs != null)
            PlayerPrefs.Load(prefs);
        Engine.sceneBuilder = Scenes.build;
        Engine.Load(0);
    }

    public static void command(string line)
    {
        var words = line.Trim().Split(' ');
        float number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "":
                return;
            case "wait":
                for (int n = Math.Max(1, (int)Math.Round(number(1) / Engine.frame)); n > 0 && !Engine.quit; n--)
                    Engine.Frame();
                return;
            case "key":
                Engine.Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "drag":
                var data = new PointerEventData { delta = new Vector2(number(1), number(2)) };
                foreach (var go in Engine.objects.ToArray())
                    if (go.activeInHierarchy)
                        foreach (var handler in go.GetComponents<IDragHandler>())
                            Engine.Call(handler, typeof(IDragHandler).GetMethod("OnDrag"), data);
                break;
            case "show":
                show();
                break;
            default:
                press(line.Trim());
                break;
        }
        Engine.Frame();
    }

    static void press(string line)
    {
        int dot = line.IndexOf('.'), space = line.IndexOf(' ', Math.Max(dot, 0));
        var go = dot > 0 ? GameObject.Find(line.Substring(0, dot)) : null;
        if (!go)
        {
            Console.WriteLine("no active object for " + line);
            return;
        }
        string method = space < 0 ? line.Substring(dot + 1) : line.Substring(dot + 1, space - dot - 1);
        var args = new object[0];
        if (space > 0)
        {
            string arg = line.Substring(space + 1);
            args = new object[] { int.TryParse(arg, out int i) ? i : GameObject.Find(arg) };
        }
        foreach (var b in go.GetComponents<MonoBehaviour>())
        {
            var m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m != null)
            {
                Engine.Call(b, m, args);
                return;
            }
        }
        Console.WriteLine("no button " + method + " on " + go.name);
    }

    public static string path(Transform t) => t.parent == null ? t.name : path(t.parent) + "/" + t.name;

    static void show()
    {
        var cam = Camera.main;
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (var go in Engine.objects)
        {
            if (!go.activeInHierarchy)
                continue;
            string line = path(go.transform);
            var text = go.GetComponent<Text>();
            if (text)
                line += " \"" + text.text + "\"";
            var box = go.GetComponent<BoxCollider>();
            if (box && box.enabled && cam)
            {
                var p = cam.WorldToScreenPoint(go.transform.position);
                if (p.z > 0)
                    line += " at (" + p.x.ToString("F0") + ", " + p.y.ToString("F0") + ")";
            }
            Console.WriteLine(line);
        }
    }
}
