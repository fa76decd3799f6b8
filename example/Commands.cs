/*
 * Runs one typed command: the first word picks an action, and the command returns the text it
 * prints. Input commands feed the simulated Input and advance frames through Host. The click and
 * type commands act on named UI found in the scene, and screen lists the UI. The set and get
 * commands walk a dotted path: Inspect resolves its head, Member steps through fields, properties
 * and list indexes, Parse turns text into a member's type, and Format turns values back into text.
 * Exceptions thrown while a command runs come back as a message, so the caller's read loop keeps
 * going.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands: what a player's hands, the inspector and the screen do. Run returns what
/// the command prints.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Invariant culture makes "0.5" parse and print with a dot whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static string Run(string line)
    {
        // Splits on single spaces, so a doubled space yields an empty word: "mouse  at 1 2" has ""
        // as words[1] and is treated as a button press.
        var words = line.Split(' ');
        // Rejoins every word from index n onward, keeping inner spaces: for "type Name hello
        // world", Rest(2) is "hello world".
        string Rest(int n) => string.Join(" ", words.Skip(n));
        try
        {
            // A missing argument throws IndexOutOfRangeException, which the catch below reports.
            // An empty line gives words[0] == "" and falls to the unknown-command case.
            switch (words[0])
            {
                case "frames":
                    Host.Frames(int.Parse(words[1]));
                    return "";
                // This guarded case must stay above the plain "mouse" case, because cases are
                // tried in order and "mouse at" would otherwise be read as a button press.
                case "mouse" when words[1] == "at":
                    Input.mousePosition = new Vector3(F(words[2]), F(words[3]), 0);
                    return "";
                case "mouse":
                    // "mouse 0 down" presses button 0; any word other than "down" releases it.
                    Input.SetMouseButton(int.Parse(words[1]), words[2] == "down");
                    return "";
                case "key":
                    Input.SetButton(words[1], words[2] == "down");
                    return "";
                case "axis":
                    Input.SetAxis(words[1], F(words[2]));
                    return "";
                case "touch":
                    Input.BeginTouch(new Vector2(F(words[1]), F(words[2])));
                    return "";
                case "click":
                    var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                    if (button == null)
                        return "no button " + words[1];
                    // A button that is not interactable ignores the click, as on screen.
                    if (button.interactable)
                        button.onClick.Invoke();
                    return "";
                case "type":
                    var field = Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == words[1]);
                    if (field == null)
                        return "no input field " + words[1];
                    field.text = Rest(2);
                    return "";
                case "gui":
                    var rest = Rest(1);
                    // The first " = " splits a control name from its value: "gui Player name =
                    // Bob" types "Bob" into "Player name".
                    var eq = rest.IndexOf(" = ");
                    if (eq < 0)
                        GUI.HostClick(rest);
                    else
                        GUI.HostType(rest.Substring(0, eq), rest.Substring(eq + 3));
                    return "";
                case "set":
                case "get":
                    // For set, the value is everything after the path: "set Time.timeScale 0.5"
                    // walks ["Time", "timeScale"] and writes 0.5.
                    return Inspect(words[0] == "set", words[1].Split('.'), Rest(2));
                case "screen":
                    return ShowScreen();
                default:
                    return "unknown command: " + line;
            }
        }
        catch (Exception e)
        {
            // Getters and setters called through reflection throw TargetInvocationException, so
            // the inner exception is the one that names the real cause.
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            return e.GetType().Name + ": " + e.Message;
        }
    }

    static float F(string s) => float.Parse(s, Inv);

    /// <summary>
    /// path[0] is a component type (the first active one, in creation order), else an object's name,
    /// else an engine class; the rest walks fields, properties and list indexes.
    /// </summary>
    static string Inspect(bool set, string[] path, string value)
    {
        // Components are tried before object names, and IsType also matches base class names, so
        // "Collider2D" finds a BoxCollider2D.
        object target = Object.FindObjectsOfType<Component>().FirstOrDefault(c => IsType(c.GetType(), path[0]))
            ?? (object)GameObject.Find(path[0]);
        // Else an engine class's static members, such as Time.timeScale.
        var type = target?.GetType() ?? typeof(Object).Assembly.GetType("UnityEngine." + path[0]);
        if (type == null)
            return "no " + path[0];
        // For set, the walk stops one step short, so target owns the member to write. In "set
        // PlayerController.moveSpeed 12", last is 1, the loop never runs, and moveSpeed is written
        // on the component.
        int last = set ? path.Length - 1 : path.Length;
        for (int i = 1; i < last; i++)
        {
            target = Member(type, target, path[i], null, false);
            // A null part way along answers "null" for get and set alike.
            if (target == null)
                return "null";
            // The runtime type is used for the next step, so members of a derived object reached
            // through a base-typed field are still found.
            type = target.GetType();
        }
        if (!set)
            return Format(target);
        Member(type, target, path[last], value, true);
        return "";
    }

    static bool IsType(Type t, string name)
    {
        for (; t != null; t = t.BaseType)
            if (t.Name == name)
                return true;
        return false;
    }

    // Reads (or writes) a field or property, public or not, declared on the type or a base.
    static object Member(Type type, object target, string name, string value, bool set)
    {
        // A numeric step such as "items.0" indexes a list before any member lookup; an
        // out-of-range index throws and is reported by Run.
        if (target is IList list && int.TryParse(name, out var index))
            return list[index];
        // DeclaredOnly with the walk up BaseType finds private fields of base classes too. At each
        // level a field is checked before a property, and the match nearest the runtime type wins.
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
            BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = type; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, all);
            if (f != null)
            {
                if (!set)
                    return f.GetValue(target);
                f.SetValue(target, Parse(f.FieldType, value));
                return null;
            }
            var p = t.GetProperty(name, all);
            // Indexers are skipped because they need index arguments.
            if (p != null && p.GetIndexParameters().Length == 0)
            {
                if (!set)
                    return p.GetValue(target);
                p.SetValue(target, Parse(p.PropertyType, value));
                return null;
            }
        }
        throw new MissingMemberException(type.Name, name);
    }

    // Numbers, bools, strings and enums; structs such as Vector3 and Color from "x,y,z".
    static object Parse(Type t, string s)
    {
        if (t == typeof(string))
            return s;
        if (t.IsEnum)
            return Enum.Parse(t, s);
        if (t == typeof(LayerMask))
            return (LayerMask)int.Parse(s);
        if (t.IsPrimitive || t == typeof(decimal))
            return Convert.ChangeType(s, t, Inv);
        // Parts fill public instance fields in the order GetFields returns them; fewer parts leave
        // the rest at their defaults, and more parts than fields throw.
        var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
        var parts = s.Split(',');
        object v = Activator.CreateInstance(t);
        for (int i = 0; i < parts.Length; i++)
            fields[i].SetValue(v, Convert.ChangeType(parts[i], fields[i].FieldType, Inv));
        return v;
    }

    static string Format(object v)
    {
        switch (v)
        {
            case null:
                return "null";
            case string s:
                return s;
            case Object o:
                // A destroyed engine object converts to false, so it prints "null" rather than its
                // name.
                return o ? o.name : "null";
            // Dictionaries are matched before IEnumerable, and strings before both, because both
            // are enumerable and would otherwise print as lists.
            case IDictionary d:
                return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Format(k) + ": " + Format(d[k]))) + "}";
            case IEnumerable e:
                return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
            // Only numbers take this path, printing 0.5f as "0.5"; bool is not IFormattable and
            // enums are not primitive, so both fall through to ToString.
            case IFormattable f when v.GetType().IsPrimitive || v is decimal:
                return f.ToString(null, Inv);
        }
        var t = v.GetType();
        // Structs print their public fields recursively, so a Vector3 shows as "(1, 2, 3)".
        if (t.IsValueType && !t.IsPrimitive && !t.IsEnum)
            return "(" + string.Join(", ", t.GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Select(f => Format(f.GetValue(v)))) + ")";
        return v.ToString();
    }

    // The scene's name, then each active Text, input field and button in creation order.
    static string ShowScreen()
    {
        var sb = new StringBuilder(SceneManager.GetActiveScene().name);
        foreach (var c in Object.FindObjectsOfType<Component>())
        {
            if (c is Text text)
                sb.Append("\n" + text.name + ": " + text.text);
            else if (c is InputField input)
                sb.Append("\n" + input.name + ": [" + input.text + "]");
            else if (c is Button button)
                sb.Append("\n[" + button.name + "]" + (button.interactable ? "" : " (off)"));
        }
        return sb.ToString();
    }
}
