// The host: plays the engine's part for the scripts. It starts on scene "menu" (or the one it is
// given), runs frames and delivers clicks, presses, tilt and contacts, one command a line:
//   wait S | click NAME | press NAME X Y | release NAME | tilt X Y | hit A B | show NAME
// NAME may be a path A/B/C: the first active A, then its children by name.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
    public static void Start(string scene = "menu")
    {
        Scenes.Register();
        Engine.Boot(scene);
        Engine.Frame();
    }

    public static void Run(TextReader input)
    {
        for (var line = input.ReadLine(); line != null; line = input.ReadLine()) Do(line.Trim());
    }

    public static void Do(string line)
    {
        var space = line.IndexOf(' ');
        var command = space < 0 ? line : line[..space];
        var rest = space < 0 ? "" : line[(space + 1)..];
        var words = rest.Split(' ');
        switch (command)
        {
            case "wait": Wait(Number(rest)); break;
            case "click": Send(rest, "OnClick"); break;
            case "press":
                Engine.Mouse(Number(words[^2]), Number(words[^1]));
                Send(string.Join(' ', words[..^2]), "OnMouseDown");
                break;
            case "release": Send(rest, "OnMouseUp"); break;
            case "tilt": Engine.Tilt(Number(words[0]), Number(words[1])); break;
            case "hit": Hit(rest); break;
            case "show": Console.WriteLine(Show(rest)); break;
            case "": break;
            default: Console.WriteLine("unknown command: " + command); break;
        }
    }

    public static void Wait(float seconds)
    {
        for (var i = (int)Math.Round(seconds * 60f); i > 0; i--) Engine.Frame();
    }

    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        var go = GameObject.Find(names[0]);
        foreach (var name in names.Skip(1)) go = go?.transform.Find(name)?.gameObject;
        return go;
    }

    public static void Send(string name, string message, object value = null)
    {
        var go = Find(name);
        if (go == null) Console.WriteLine("not found: " + name);
        else go.SendMessage(message, value);
    }

    /// <summary>A contact: A gets OnTriggerEnter with B's collider and B with A's.</summary>
    public static void Hit(string names)
    {
        var words = names.Split(' ');
        for (var i = 1; i < words.Length; i++)
        {
            var a = Find(string.Join(' ', words[..i]));
            var b = Find(string.Join(' ', words[i..]));
            if (a == null || b == null) continue;
            Hit(a, b);
            return;
        }
        Console.WriteLine("not found: " + names);
    }

    public static void Hit(GameObject a, GameObject b) => Engine.Contact(a, b);

    public static string Show(string name)
    {
        var go = Find(name);
        if (go == null) return "not found: " + name;
        var t = go.transform;
        var text = go.GetComponent<UILabel>()?.text ?? go.GetComponent<GUIText>()?.text ?? go.GetComponent<UISlider>()?.value.ToString(CultureInfo.InvariantCulture);
        var velocity = go.GetComponent<Rigidbody>() is Rigidbody body ? $", velocity {body.velocity}" : "";
        return FormattableString.Invariant(
            $"{name}: active {go.activeSelf}, position {t.position}, rotation {t.rotation}, scale {t.localScale}{velocity}, alpha {go.GetComponent<TweenAlpha>()?.value ?? 1f}, text {text}");
    }

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
