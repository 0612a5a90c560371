// The example host: does Unity's part for the scripts. It loads a scene by name, runs frames of 1/60 s,
// turns the typed commands into keys, mouse and UI events, and prints what the screen would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using StandIn;
using UnityEngine;

/// <summary>
/// Reads commands from standard input one line at a time, echoes each one, runs it through Run,
/// then prints and clears the engine log, until input ends.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed unchanged by the help command. Each command word listed here must match a case label
    /// in Run, so edit both together.
    /// </summary>
    const string Help = @"commands, one a line:
  frames N                      run N frames of 1/60 s
  key K                         press K for a frame, then release it (K: a KeyCode, e.g. Q, Mouse1, Plus)
  hold K / release K            press or release K; it counts from the next frame
  mouse X Y                     aim at the world point (X, Y) through the main camera
  pixel X Y                     put the mouse at the screen pixel (X, Y) from the bottom-left
  scroll D                      turn the wheel by D in the next frame
  set OBJECT Component.member VALUE   what a user types or picks (a text, a slider, a dropdown choice)
                                member may go on through fields, e.g. CentralServer.toPoint.x
  send OBJECT Method [ARG]      a UI event reaching the handler that a button or a hover would call
  show OBJECT                   what the screen shows of it, and its scripts' public fields
  tree                          the active objects
OBJECT: a name, a path a/b, and #N for the N-th of that name (clones are named X(Clone)).";

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // Both the default for new threads and the current thread's culture are set, so number
        // text in Show (Vector3 values, the "0.0" rotation) uses a dot on any machine locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Unity's working directory is the project root, where Save.json is
        string dir = AppContext.BaseDirectory;
        // Climbs parent by parent from the executable's folder until one holds
        // src/Assembly-CSharp.csproj. Path.GetDirectoryName yields null past the root, which ends
        // the loop. BaseDirectory ends in a separator, so the first step yields the same folder
        // again and it is checked twice.
        while (dir != null && !File.Exists(Path.Combine(dir, "src", "Assembly-CSharp.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        // When no such folder is found, the working directory stays where the program was
        // launched.
        if (dir != null)
        {
            Directory.SetCurrentDirectory(Path.Combine(dir, "src"));
        }
        // With no argument, the Game scene loads.
        string scene = args.Length > 0 ? args[0] : "Game";
        Engine.LoadScene(scene);
        // as in Unity, the scene's first frame (Awake, Start) runs before the user can do anything
        Engine.Frames(1);
        Console.WriteLine("scene " + scene + " loaded; 'help' lists the commands");
        Flush();
        string line;
        // ReadLine returns null at end of input, so a piped script runs to its end and the program
        // exits. Blank lines and lines starting with # are skipped without an echo.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // Echoing the command keeps a transcript readable, with each block of output following
            // its command.
            Console.WriteLine("> " + line);
            // A bad number, a missing argument or an unknown object throws. The message is printed
            // and the loop goes on, and Flush still shows any log lines written before the
            // failure.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Flush();
        }
    }

    /// <summary>
    /// Prints every pending log line, then clears the list, so each line appears once, after the
    /// command that produced it.
    /// </summary>
    static void Flush()
    {
        foreach (string log in Engine.Log)
        {
            Console.WriteLine("log: " + log);
        }
        Engine.Log.Clear();
    }

    static void Run(string line)
    {
        // Run only gets trimmed, non-empty lines, so p[0] exists. Repeated spaces give no empty
        // words.
        string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (p[0])
        {
            case "help":
                Console.WriteLine(Help);
                break;
            case "frames":
                Engine.Frames(int.Parse(p[1]));
                break;
            case "key":
                // Two frames in all: one with the key down and one after the release, so "key Q"
                // advances the clock by 2/60 s.
                Engine.Press(Key(p[1]));
                Engine.Frames(1);
                Engine.Release(Key(p[1]));
                Engine.Frames(1);
                break;
            case "hold":
                // No frame runs here; the press takes effect with the next frames or key command.
                Engine.Press(Key(p[1]));
                break;
            case "release":
                Engine.Release(Key(p[1]));
                break;
            case "mouse":
                // The world point has z 0 and goes through the main camera, so the same X Y lands
                // on a different pixel once the camera moves.
                Engine.Mouse(Camera.main.WorldToScreenPoint(new Vector3(F(p[1]), F(p[2]), 0)));
                break;
            case "pixel":
                Engine.Mouse(new Vector3(F(p[1]), F(p[2]), 0));
                break;
            case "scroll":
                Engine.Scroll(F(p[1]));
                break;
            case "set":
                // The value is the rest of the line after the member text, so it may hold spaces.
                // In "set Cmd/Input/Text Text.text hello world" it is "hello world".
                Set(Find(p[1]), p[2], line.Substring(line.IndexOf(p[2]) + p[2].Length).Trim());
                break;
            case "send":
                // Only the fourth word is passed on; any words after it are dropped.
                Engine.Send(Find(p[1]), p[2], p.Length > 3 ? p[3] : null);
                break;
            case "show":
                Show(Find(p[1]));
                break;
            case "tree":
                foreach (GameObject g in Engine.Objects)
                {
                    // Only active roots start a branch; Tree filters the children.
                    if (g.transform.parent == null && g.activeInHierarchy)
                    {
                        Tree(g.transform, "");
                    }
                }
                break;
            default:
                Console.WriteLine("unknown command; 'help' lists them");
                break;
        }
    }

    /// <summary>
    /// Invariant parsing, so "1.5" always reads as one and a half; anything that is not a number
    /// throws FormatException.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Case-insensitive, so "q" and "Q" both give KeyCode.Q.
    /// </summary>
    static KeyCode Key(string s) => (KeyCode)Enum.Parse(typeof(KeyCode), s, true);

    // a name, a path a/b, and #N for the N-th match
    public static GameObject Find(string spec)
    {
        // Matching runs over Engine.Objects in order, counting matches down from index. For
        // "Player(Clone)/HPLine#2", the second HPLine whose parent is named Player(Clone) is
        // returned. With #0 or a negative N the count never reaches zero, so the ArgumentException
        // follows.
        int index = 1;
        int hash = spec.LastIndexOf('#');
        // The test is hash > 0, so a # in the first position is kept as part of the name.
        if (hash > 0)
        {
            index = int.Parse(spec.Substring(hash + 1));
            spec = spec.Substring(0, hash);
        }
        string[] path = spec.Split('/');
        foreach (GameObject g in Engine.Objects)
        {
            Transform t = g.transform;
            int i = path.Length - 1;
            // The path is compared from its last segment upward through the parents, so it need
            // not start at a root. "b" matches any b, and "a/b" matches any b whose parent is a.
            while (i >= 0 && t != null && t.name == path[i])
            {
                t = t.parent;
                i--;
            }
            if (i < 0 && --index == 0)
            {
                return g;
            }
        }
        throw new ArgumentException("no object " + spec);
    }

    static void Set(GameObject g, string member, string value)
    {
        // The first segment names a component type by its short name, and the first such component
        // on the object wins. Middle segments are fields walked into. The last segment is a field
        // or, if there is none, a property.
        string[] cm = member.Split('.');
        object target = Array.Find(Engine.Components(g), x => x.GetType().Name == cm[0])
            ?? throw new ArgumentException(g.name + " has no " + cm[0]);
        // Each field passed on the way is remembered with its owner so that boxed structs can be
        // written back. Trace for "CentralServer.toPoint.x": (server, toPoint) is pushed, and
        // target becomes a boxed copy of the Vector3. x is set on that copy, then the loop below
        // stores the copy back into server.toPoint.
        Stack<(object owner, FieldInfo field)> owners = new Stack<(object owner, FieldInfo field)>();
        for (int i = 1; i < cm.Length - 1; i++)
        {
            FieldInfo on = target.GetType().GetField(cm[i]);
            owners.Push((target, on));
            target = on.GetValue(target);
        }
        string name = cm[cm.Length - 1];
        FieldInfo f = target.GetType().GetField(name);
        PropertyInfo pi = target.GetType().GetProperty(name);
        Type t = f != null ? f.FieldType : pi?.PropertyType ?? throw new ArgumentException("no member " + member);
        // Strings pass through unchanged, Vector3 goes through Vector, and anything else goes
        // through Convert.ChangeType with the invariant culture.
        object v = t == typeof(string) ? value : t == typeof(Vector3) ? Vector(value) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        if (f != null)
        {
            f.SetValue(target, v);
        }
        else
        {
            pi.SetValue(target, v);
        }
        // a struct on the way is a boxed copy: write it back into its owner, outwards
        while (owners.Count > 0 && target.GetType().IsValueType)
        {
            (object owner, FieldInfo field) = owners.Pop();
            // Write-back stops at the first owner that is a class. That owner holds the changed
            // value in place, and everything outside it already refers to it.
            field.SetValue(owner, target);
            target = owner;
        }
    }

    static Vector3 Vector(string s)
    {
        // Takes "(x,y)" or "x,y,z", with or without parentheses. A missing z becomes 0, so "(1,2)"
        // gives (1, 2, 0).
        string[] p = s.Trim('(', ')').Split(',');
        return new Vector3(F(p[0]), F(p[1]), p.Length > 2 ? F(p[2]) : 0);
    }

    static void Tree(Transform t, string indent)
    {
        Console.WriteLine(indent + t.name);
        // Each level adds two spaces. Only children with activeSelf set are printed; the root is
        // active in hierarchy, so they are too.
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                Tree(t.GetChild(i), indent + "  ");
            }
        }
    }

    static void Show(GameObject g)
    {
        Transform t = g.transform;
        // Rotation is the z Euler angle alone, with one decimal, as in a 2D scene.
        Console.WriteLine(g.name + (g.activeInHierarchy ? " active" : " inactive") + " tag=" + g.tag + " layer=" + g.layer
            + " position=" + t.position + " rotation=" + t.eulerAngles.z.ToString("0.0") + " scale=" + t.localScale);
        foreach (Component c in Engine.Components(g))
        {
            Type type = c.GetType();
            if (type == typeof(Transform))
            {
                continue;
            }
            StringBuilder s = new StringBuilder("  " + type.Name);
            // Walks from the component's type up its bases while they share its assembly, stopping
            // at Component. A script's chain ends at its first base outside its own assembly; a
            // built-in component's chain runs until Component. DeclaredOnly keeps each level from
            // listing inherited members again.
            for (Type b = type; b.Assembly == type.Assembly && b != typeof(Component); b = b.BaseType)
            {
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    s.Append(" " + f.Name + "=" + Value(f.GetValue(c), 0));
                }
                foreach (PropertyInfo pi in b.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Indexed properties need arguments to read, so they are skipped. Properties
                    // of Transform and its subclasses are left out, so a RectTransform shows its
                    // fields only.
                    if (pi.GetIndexParameters().Length == 0 && !typeof(Transform).IsAssignableFrom(b))
                    {
                        s.Append(" " + pi.Name + "=" + Value(pi.GetValue(c), 0));
                    }
                }
            }
            Console.WriteLine(s);
        }
    }

    static string Value(object v, int depth)
    {
        // Unity objects print as their name, or as null.
        if (v is UnityEngine.Object o)
        {
            return o == null ? "null" : o.name;
        }
        if (v == null)
        {
            return "null";
        }
        // Must come before the IEnumerable test, because a string is also a sequence of chars.
        // Line breaks are escaped so each component stays on one output line.
        if (v is string str)
        {
            return "\"" + str.Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
        }
        if (v is float f)
        {
            // At most three decimals, with trailing zeros dropped: 1.23456 gives "1.235" and 2
            // gives "2".
            return f.ToString("0.###", CultureInfo.InvariantCulture);
        }
        // Simple values are printed at any depth; only collections and plain objects are cut off
        // below.
        if (v.GetType().IsPrimitive || v.GetType().IsEnum || v is Vector3 || v is Vector2 || v is Color || v is Delegate)
        {
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }
        // Show calls with depth 0. A field holding a list of lists prints both levels (depths 0
        // and 1), but a list or object met at depth 2, such as an object inside a list inside a
        // list, shows as "...".
        if (depth > 1)
        {
            return "...";
        }
        if (v is IEnumerable list)
        {
            StringBuilder s = new StringBuilder("[");
            foreach (object e in list)
            {
                s.Append((s.Length > 1 ? ", " : "") + Value(e, depth + 1));
            }
            return s + "]";
        }
        StringBuilder fields = new StringBuilder("{");
        // Any other object lists its public instance fields, inherited ones included, separated by
        // spaces.
        foreach (FieldInfo fi in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            fields.Append((fields.Length > 1 ? " " : "") + fi.Name + "=" + Value(fi.GetValue(v), depth + 1));
        }
        return fields + "}";
    }
}
