using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Plays an input script: one command per line, '#' starts a comment; a command at frame F acts
// once F frames have run (Engine.Step), before the next one:
//   F key down|up KeyCode
//   F mouse down|move|up x y        (a world point)
//   F ui objectName Method [arg]    (a tap: the public method of a component on the object or a parent,
//                                    the one whose parameter the argument fits; "onClick" runs a Button's)
//   F focus true|false
//   F end                           (without it the run stops 60 frames after the last command)
public static class InputScript
{
    public static void RunFile(string path) => Run(File.ReadAllLines(path));

    public static void Run(IEnumerable<string> lines)
    {
        foreach (var raw in lines)
        {
            var line = raw.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int frame = int.Parse(w[0]);
            while (Time.frameCount < frame) Engine.Step();
            if (w[1] == "end") return;
            Do(w);
        }
        Engine.Run(60);
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Do(string[] w)
    {
        switch (w[1])
        {
            case "key":
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[3], true), w[2] == "down");
                break;
            case "mouse":
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(F(w[3]), F(w[4]), 0));
                if (w[2] != "move") Input.SetMouseButton(0, w[2] == "down");
                break;
            case "ui":
                Tap(w[2], w[3], w.Length > 4 ? string.Join(" ", w.Skip(4)) : null);
                break;
            case "focus":
                Engine.SetApplicationFocus(bool.Parse(w[2]));
                break;
            default:
                throw new FormatException("unknown command: " + string.Join(" ", w));
        }
    }

    /// <summary>Calls the public method the argument fits (or a Button's onClick) on the named object (active first, else any in the scene) or its parents.</summary>
    public static object Tap(string objectName, string method, string arg = null)
    {
        var go = GameObject.Find(objectName) ?? Object.FindObjectsOfType<Transform>(true)
            .Where(t => t.name == objectName).Select(t => t.gameObject).FirstOrDefault();
        if (go == null) throw new ArgumentException("no object named " + objectName);
        for (var t = go.transform; t != null; t = t.parent)
            foreach (var c in t.GetComponents<MonoBehaviour>())
            {
                if (method == "onClick" && c is Button button) { button.onClick.Invoke(); return null; }
                foreach (var m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(x => x.Name == method))
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && arg == null) return m.Invoke(c, null);
                    if (ps.Length == 1 && Arg(ps[0].ParameterType, arg) is object value) return m.Invoke(c, new[] { value });
                }
            }
        throw new ArgumentException(objectName + " has no method " + method + (arg == null ? "" : " taking " + arg));
    }

    // The argument as the parameter's type, or null where it does not fit.
    static object Arg(Type type, string arg)
    {
        if (typeof(BaseEventData).IsAssignableFrom(type))
            return new PointerEventData(EventSystem.current) { position = Input.mousePosition };
        if (arg == null) return null;
        if (type == typeof(string)) return arg;
        if (type == typeof(bool) && bool.TryParse(arg, out var b)) return b;
        if (type == typeof(int) && int.TryParse(arg, out var i)) return i;
        if (type == typeof(float) && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) return f;
        return null;
    }
}
