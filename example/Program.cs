// The example host: does Unity's part for the game. It loads "Start", then takes typed commands
// (key, keyup, click, send, wait, show, quit) as a player, the UI and the animations would.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Drives the game from console lines as a player would. It registers the scene builders, asks for
// "Start", runs one frame so the load takes effect, and prints the scene. Each later line is
// chosen by its first word: key, keyup, click and send act and then run one frame, wait runs its
// own frames, and show or a blank line run none. A failing command prints its message, and reading
// goes on until end of input or a line reading quit. The invariant culture keeps float.Parse and
// the printed numbers on a dot decimal point.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
// LoadLevel only records the name; the Frame below builds the scene and starts its scripts.
Application.LoadLevel("Start");
Host.Frame();
Show();
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    // Dropping empty entries makes runs of spaces harmless; a blank line gives no words, so
    // FirstOrDefault yields null and reaches case null.
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (w.FirstOrDefault())
        {
            case "key":
                // Enum.Parse throws on a name that is not a KeyCode, and a missing second word
                // throws on w[1]; the catch prints either.
                Host.Press(Enum.Parse<KeyCode>(w[1]));
                break;
            case "keyup":
                Host.Release(Enum.Parse<KeyCode>(w[1]));
                break;
            case "click":
                // Takes the first public parameterless method of that name on any component from
                // the game's assembly, in scene order. Invoke wraps the method's exception, which
                // is why the catch prints the inner one.
                var button = Host.objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
                    .Where(c => c.GetType().Assembly == typeof(Ninja).Assembly)
                    .Select(c => (c, m: c.GetType().GetMethod(w[1], Type.EmptyTypes)))
                    .FirstOrDefault(p => p.m != null);
                if (button.m == null) throw new ArgumentException("No button calls " + w[1]);
                button.m.Invoke(button.c, null);
                break;
            case "send":
                // An id match wins over a name, so an object whose name is digits is reached only
                // when no id equals them.
                var target = Host.objects.FirstOrDefault(o => o.id.ToString() == w[1]) ?? Host.objects.FirstOrDefault(o => o.name == w[1]);
                if (target == null) throw new ArgumentException("No object " + w[1]);
                target.SendMessage(w[2], w.Length > 3 ? float.Parse(w[3]) : null);
                break;
            case "wait":
                // One frame is 0.02 seconds, so "wait 0.5" runs 25 frames; continue skips the
                // extra frame other commands get.
                for (int i = 0; i < Math.Round(float.Parse(w[1]) / 0.02f); i++) Host.Frame();
                continue;
            case "show":
                Show();
                continue;
            case null:
                continue;
            default:
                throw new ArgumentException("Unknown command " + w[0]);
        }
        Host.Frame();
    }
    catch (Exception e)
    {
        Console.WriteLine((e.InnerException ?? e).Message);
    }
}

static void Show()
{
    Console.WriteLine($"scene {Application.loadedLevelName}, timeScale {Time.timeScale}, sound {PlayerPrefs.GetInt("sound")}, health {PlayerPrefs.GetInt("health")}, hp {PlayerPrefs.GetFloat("hp")}");
    foreach (var o in Host.objects.Where(o => o.transform.parent == null)) Print(o.transform, "");
}

static void Print(Transform t, string indent)
{
    var g = t.gameObject;
    var line = $"{indent}{g.id} {g.name}{(g.activeSelf ? "" : " inactive")} x {t.position.x:0.##} y {t.position.y:0.##} turn {t.eulerAngles.y:0}";
    if (t.localScale.x != 1 || t.localScale.y != 1) line += $" scale {t.localScale.x:0.##} {t.localScale.y:0.##}";
    // The game's own scripts list their public instance and static fields that are numbers, bools
    // or strings, and collections as a count; Transform adds nothing.
    foreach (var c in g.GetComponents<Component>())
        line += c switch
        {
            Animator a => $" | Animator {a.state}" + string.Concat(a.parameters.Select(p => $" {p.Key} {p.Value}")),
            Rigidbody2D r => $" | velocity {r.velocity.x:0.##} {r.velocity.y:0.##}",
            Image i => $" | Image fill {i.fillAmount:0.##} {i.sprite?.name}",
            AudioSource s => s.isPlaying ? " | playing" : " | paused",
            _ when c.GetType().Assembly == typeof(Ninja).Assembly => $" | {c.GetType().Name}" + string.Concat(
                c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                    .Select(f => (f.Name, v: f.GetValue(c)))
                    .Where(p => p.v is float or int or bool or string or ICollection)
                    .Select(p => $" {p.Name} {(p.v is ICollection l ? l.Count : p.v)}")),
            _ => ""
        };
    Console.WriteLine(line);
    for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
}
