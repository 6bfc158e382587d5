using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the start, as a player does: a new launch for each test, typed commands,
/// and what the screen shows. The engine's state is static, so the tests run one at a time.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter console = new StringWriter();
    readonly TextWriter output = Console.Out;

    protected Play()
    {
        Engine.Reset();
        Console.SetOut(console);
    }

    public void Dispose() => Console.SetOut(output);

    protected static void run(params string[] commands)
    {
        foreach (var c in commands)
            Host.command(c);
    }

    /// <summary>From scene 0 to the menu.</summary>
    protected static void launch(string prefs = null)
    {
        Host.boot(prefs);
        run("wait 4.2");
    }

    /// <summary>From scene 0 through the menu's area, gun and map screens into the hunt.</summary>
    protected static void hunt(int area, int map = 0)
    {
        launch();
        run("Menu.playpressed", "location" + (area + 1) + ".locationselectpressed", "Menu.gunnextscreenpressed",
            "map" + (area + 1) + ".mapselectpressed " + map, "Menu.huntpressed", "wait 5.5");
    }

    protected static GameObject find(string path) => Engine.objects.First(go => Host.path(go.transform) == path);
    protected static bool open(string path) => find(path).activeInHierarchy;
    protected static string text(string path) => find(path).GetComponent<Text>().text;
    protected static int pref(string key) => PlayerPrefs.GetInt(key);
    protected static int scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    protected static DuckHandle flock => find("Ducks").GetComponent<DuckHandle>();

    protected void clean() => Assert.True(Engine.exceptions == 0, console.ToString());

    /// <summary>Runs frames until the condition holds, as a player waits for something to happen.</summary>
    protected static void until(Func<bool> condition, float seconds = 30)
    {
        for (float t = 0; !condition(); t += Engine.frame)
        {
            Assert.True(t < seconds, "waited in vain");
            run("wait " + Engine.frame.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A live target within the aim's reach that no other live collider stands near, on the camera's line to it.</summary>
    protected static Transform lone(string tag = "duck")
    {
        if (!Camera.main)
            return null;
        var eye = Camera.main.transform.position;
        var live = Engine.objects.Where(go => go.activeInHierarchy && go.GetComponent<BoxCollider>() is BoxCollider b && b.enabled)
            .Select(go => go.transform).ToList();
        float off(Transform o, Vector3 dir)
        {
            var v = o.position - eye;
            float along = Vector3.Dot(v, dir);
            return along < 0 ? float.MaxValue : (v - dir * along).magnitude;
        }
        return live.Where(t => t.tag == tag && MathF.Abs(t.position.x - eye.x) < 1.6f * (t.position.z - eye.z)).FirstOrDefault(t =>
            live.All(o => o == t || off(o, (t.position - eye).normalized) > 1.8f));
    }

    /// <summary>Drags the aim, as a player does, until the target's screen point is at the crosshair.</summary>
    protected static void aim(Transform target)
    {
        float perPixel = MathF.Tan(Camera.main.fieldOfView / 2 * Mathf.Deg2Rad) / (Screen.height / 2f);
        for (int i = 0; i < 12; i++)
        {
            var p = Camera.main.WorldToScreenPoint(target.position);
            float dx = p.x - Screen.width / 2f, dy = p.y - Screen.height / 2f;
            if (MathF.Abs(dx) < 5 && MathF.Abs(dy) < 5)
                return;
            float yaw = MathF.Atan(dx * perPixel) * Mathf.Rad2Deg, pitch = MathF.Atan(dy * perPixel) * Mathf.Rad2Deg;
            run(FormattableString.Invariant($"drag {-3 * yaw} {-2 * pitch}"));
        }
        throw new Exception("could not aim at " + target.name);
    }

    /// <summary>Aims at a lone target and presses the shoot button.</summary>
    protected static Transform shoot(string tag = "duck")
    {
        until(() => lone(tag) != null);
        var t = lone(tag);
        aim(t);
        run("Canvas.shootPressed");
        return t;
    }
}
