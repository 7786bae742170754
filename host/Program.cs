// The console player: plays the Unity editor's part. Reads commands, one a line, from a file or
// standard input, and builds, sets up and runs a scene on the engine stand-in. The folder it runs in
// is the project folder: Assets/ there is Application.dataPath, with Documents/ beside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Each input line is one command: Tokens splits it, Run dispatches on the first token, and ToValue
/// turns the remaining text arguments into typed values; any exception is printed and reading goes
/// on with the next line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Neither Static nor Instance is included, and reflection finds nothing without one of them,
    /// so Member and Call add the one they need. DeclaredOnly limits each lookup to a single type,
    /// which is why those methods walk BaseType themselves; that walk also reaches private members
    /// declared in base classes.
    /// </summary>
    private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static void Main(string[] args)
    {
        string folder = Directory.GetCurrentDirectory();
        // This is set before any command runs, so scripts that read dataPath see the Assets folder
        // under the current directory.
        Application.dataPath = Path.Combine(folder, "Assets");
        Directory.CreateDirectory(Application.dataPath);
        Directory.CreateDirectory(Path.Combine(folder, "Documents"));
        // With an argument, commands come from that file; without one they come from standard
        // input until it ends.
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // A blank line or a line holding only a comment yields no tokens and is skipped.
            List<string> tokens = Tokens(line);
            if (tokens.Count == 0)
                continue;
            try
            {
                // For example, set Cal.EasyCalendar year 2020 gives the command set and the
                // arguments Cal.EasyCalendar, year and 2020.
                Run(tokens[0], tokens.GetRange(1, tokens.Count - 1).ToArray());
            }
            catch (TargetInvocationException e)
            {
                // Methods run through reflection come back wrapped in TargetInvocationException,
                // so the inner exception is reported to show the script's own exception type and
                // message.
                Exception inner = e.InnerException ?? e;
                Console.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
            }
            catch (Exception e)
            {
                // Most errors here are ArgumentExceptions thrown by this class, and only their
                // message is printed.
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>Splits on whitespace; a double-quoted token may hold spaces; '#' starts a comment.</summary>
    private static List<string> Tokens(string line)
    {
        // A null builder means no token is open. Tracing set a "b c"d # x gives set, a and b cd. A
        // # ends the line only at the start of a token, so a#b stays one token.
        List<string> tokens = new List<string>();
        StringBuilder token = null;
        bool quoted = false;
        foreach (char ch in line)
        {
            // Inside quotes, every character except the closing quote is literal, including
            // whitespace and #.
            if (quoted && ch != '"')
                token.Append(ch);
            else if (ch == '"')
            {
                quoted = !quoted;
                // The builder is created even when the quotes are empty, so "" yields an empty
                // token. A quote in the middle of a token joins the text: ab"c d" becomes abc d.
                token = token ?? new StringBuilder();
            }
            else if (char.IsWhiteSpace(ch))
            {
                if (token != null)
                    tokens.Add(token.ToString());
                token = null;
            }
            else if (ch == '#' && token == null)
                break;
            else
                (token = token ?? new StringBuilder()).Append(ch);
        }
        // This flushes the last token, including one whose quote was never closed.
        if (token != null)
            tokens.Add(token.ToString());
        return tokens;
    }

    private static void Run(string command, string[] a)
    {
        // Each case first checks its argument count with Need, so the arguments are never indexed
        // out of range.
        switch (command)
        {
            case "new":
                Need(a, 1, 2);
                // The optional second argument names the parent. Find runs before the object is
                // created, so a missing parent leaves no new object; without a parent the object
                // stays at the root.
                Transform parent = a.Length > 1 ? Find(a[1]).transform : null;
                new GameObject(a[0]).transform.parent = parent;
                break;
            case "add":
                Need(a, 2, 2);
                Find(a[0]).AddComponent(ComponentType(a[1]));
                break;
            case "set":
                // Set takes a target, a dotted member path and one or more values. Several values
                // only suit an array member, because ToValue builds one element from each token.
                Need(a, 3, int.MaxValue);
                Type type;
                object target = Target(a[0], out type);
                SetPath(target, type, a[1].Split('.'), 0, a[2..]);
                break;
            case "get":
                Need(a, 2, 2);
                // The value at the end of the path is printed, with tables and lists expanded.
                Print(Get(a[0], a[1]), 0);
                break;
            case "call":
                Need(a, 2, int.MaxValue);
                Call(a[0], a[1], a[2..]);
                break;
            case "send":
                Need(a, 2, 3);
                // The argument is converted for type object, so it stays a string unless it begins
                // with @, which makes it a scene object.
                object arg = a.Length < 3 ? null : ToValue(a[2], typeof(object));
                Find(a[0]).SendMessage(a[1], arg, SendMessageOptions.RequireReceiver);
                break;
            case "frame":
                Need(a, 0, 1);
                // The default is one frame; frame 0 runs none.
                for (int n = a.Length > 0 ? (int)ToValue(a[0], typeof(int)) : 1; n > 0; n--)
                    Engine.Frame();
                break;
            case "wait":
                Need(a, 1, 1);
                // Seconds become frames at 60 per second, rounded half away from zero: 0.5 gives
                // 30 frames, 0.01 gives 0.6 and so 1 frame, and 0.008 gives 0.48 and so none. A
                // negative time runs no frames.
                for (double n = Math.Round((double)ToValue(a[0], typeof(double)) * 60, MidpointRounding.AwayFromZero); n > 0; n--)
                    Engine.Frame();
                break;
            case "click":
                Need(a, 2, 2);
                Engine.Click((float)ToValue(a[0], typeof(float)), (float)ToValue(a[1], typeof(float)));
                break;
            case "key":
                Need(a, 1, 1);
                // Key names are parsed case-insensitively as KeyCode members.
                Engine.Key((KeyCode)ToValue(a[0], typeof(KeyCode)));
                break;
            case "gui":
                Need(a, 0, 0);
                foreach (GuiEntry entry in Engine.gui)
                    Console.WriteLine(entry);
                break;
            default:
                throw new ArgumentException("unknown command " + command);
        }
    }

    private static void Need(string[] args, int min, int max)
    {
        // Both bounds are inclusive; int.MaxValue as max leaves the count open.
        if (args.Length < min || args.Length > max)
            throw new ArgumentException("wrong number of arguments");
    }

    private static GameObject Find(string name)
    {
        // A missing object becomes an ArgumentException so the main loop prints it as a normal
        // error.
        GameObject go = GameObject.Find(name);
        if (go == null)
            throw new ArgumentException("no object " + name);
        return go;
    }

    /// <summary>A type of the scripts or the stubs by its simple name, case-sensitive first.</summary>
    private static Type FindType(string name)
    {
        // The scripts' assembly, the one holding CalendarPrefab, is searched before the
        // UnityEngine one.
        Assembly[] assemblies = { typeof(CalendarPrefab).Assembly, typeof(UnityEngine.Object).Assembly };
        // An exact-case match in either assembly beats a case-only match, because the whole
        // ordinal pass runs first. Within a pass, the first type in GetTypes order wins, and only
        // simple names are compared, so namespaces are ignored.
        foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            foreach (Assembly assembly in assemblies)
                foreach (Type t in assembly.GetTypes())
                    if (string.Equals(t.Name, name, comparison))
                        return t;
        // Callers treat null as no such type and throw.
        return null;
    }

    private static Type ComponentType(string name)
    {
        Type t = FindType(name);
        if (t == null)
            throw new ArgumentException("no type " + name);
        // This rejects types such as ScriptableObject that AddComponent and GetComponent cannot
        // take.
        if (!typeof(Component).IsAssignableFrom(t))
            throw new ArgumentException(t.Name + " is not a Component");
        return t;
    }

    /// <summary>
    /// NAME is a game object, NAME.TYPE its component, else a type's name (the target is null and
    /// its static members are used).
    /// </summary>
    private static object Target(string target, out Type type)
    {
        // The whole name is tried as an object first, so an object named A.B wins over object A's
        // component B.
        GameObject go = GameObject.Find(target);
        int dot = target.LastIndexOf('.');
        // Only the last dot splits the name, so Panel.Sub.EasyCalendar means object Panel.Sub and
        // component EasyCalendar. A leading dot is not split.
        if (go == null && dot > 0)
        {
            // A dotted name that names no object is always split and Find throws, so types must be
            // given by simple name, such as Facebook rather than Prime31.Facebook.
            go = Find(target.Substring(0, dot));
            type = ComponentType(target.Substring(dot + 1));
            Component c = go.GetComponent(type);
            if (c == null)
                throw new ArgumentException(go.name + " has no " + type.Name);
            return c;
        }
        // Without a usable dot, the name is either an object or a type; for a type the returned
        // target is null.
        type = go != null ? typeof(GameObject) : FindType(target);
        if (type == null)
            throw new ArgumentException("no object or type " + target);
        return go;
    }

    /// <summary>
    /// Lookups run from the type up through its bases, checking a field before a property at each
    /// level, so the nearest declaration wins. Indexers are skipped. The error message says field
    /// even when a property was wanted.
    /// </summary>
    private static MemberInfo Member(Type type, string name, bool isStatic)
    {
        BindingFlags flags = All | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, flags);
            if (f != null)
                return f;
            PropertyInfo p = t.GetProperty(name, flags);
            if (p != null && p.GetIndexParameters().Length == 0)
                return p;
        }
        throw new ArgumentException(type.Name + " has no " + (isStatic ? "static " : "") + "field " + name);
    }

    private static Type MemberType(MemberInfo m)
    {
        return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
    }

    private static object GetValue(MemberInfo m, object target)
    {
        return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
    }

    /// <summary>A property without a setter throws ArgumentException "Property set method not found".</summary>
    private static void SetValue(MemberInfo m, object target, object value)
    {
        if (m is FieldInfo f)
            f.SetValue(target, value);
        else
            ((PropertyInfo)m).SetValue(target, value);
    }

    /// <summary>
    /// The type is never null at the start, because Target throws first.
    /// </summary>
    private static object Get(string target, string path)
    {
        Type type;
        object value = Target(target, out type);
        foreach (string name in path.Split('.'))
        {
            // The type is null only after an earlier member returned null, as in a.b.c where b is
            // null.
            if (type == null)
                throw new ArgumentException("null before " + name);
            // A null value means static lookup, which happens at the first step when the target is
            // a type. After each step, the next lookup uses the value's runtime type, so members
            // declared only on a subclass can be reached.
            value = GetValue(Member(type, name, value == null), value);
            type = value?.GetType();
        }
        return value;
    }

    /// <summary>Sets the member at path[i..] of target; a struct on the way is written back.</summary>
    private static void SetPath(object target, Type type, string[] path, int i, string[] values)
    {
        // Target is null only at i = 0 for a type target, because a null child throws before
        // recursing, so only the first segment is static.
        MemberInfo m = Member(type, path[i], target == null);
        Type mt = MemberType(m);
        if (i == path.Length - 1)
        {
            // All values are converted to the last member's declared type.
            SetValue(m, target, ToValue(values, mt));
            return;
        }
        // A struct member comes back as a boxed copy, which the recursion then changes in place.
        object child = GetValue(m, target);
        if (child == null)
            throw new ArgumentException(path[i] + " is null");
        SetPath(child, child.GetType(), path, i + 1, values);
        // Writing the changed box back is what stores a change into a struct. For example, setting
        // pos.x on a Vector3 field changes the copy and then writes it into pos. With nested
        // structs, each level writes back in turn as the recursion unwinds; reference types need
        // no write-back.
        if (mt.IsValueType)
            SetValue(m, target, child);
    }

    /// <summary>
    /// The first method that matches is invoked. Matching walks from the type up to its bases,
    /// requiring the name, the exact argument count and arguments that all convert.
    /// </summary>
    private static void Call(string target, string method, string[] args)
    {
        Type type;
        object obj = Target(target, out type);
        // This message is replaced by the most recent conversion failure, so a rejected overload
        // explains why when nothing fits.
        string why = "no method " + method + " with " + args.Length + " arguments";
        BindingFlags flags = All | (obj == null ? BindingFlags.Static : BindingFlags.Instance);
        for (Type t = type; t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                ParameterInfo[] ps = m.GetParameters();
                // Methods with open generic parameters cannot be invoked, so they are skipped.
                if (m.Name != method || ps.Length != args.Length || m.ContainsGenericParameters)
                    continue;
                object[] values = new object[ps.Length];
                try
                {
                    for (int k = 0; k < ps.Length; k++)
                        values[k] = ToValue(new[] { args[k] }, ps[k].ParameterType);
                }
                catch (ArgumentException e)
                {
                    why = e.Message;
                    // A failed conversion moves on to the next overload instead of ending the
                    // command.
                    continue;
                }
                object ret = m.Invoke(obj, values);
                // An IEnumerator returned by a MonoBehaviour's method is started as a coroutine on
                // that behaviour, as StartCoroutine would. Otherwise a non-void result is printed,
                // and a null result prints as null.
                if (ret is IEnumerator routine && obj is MonoBehaviour behaviour)
                    behaviour.StartCoroutine(routine);
                else if (m.ReturnType != typeof(void))
                    Print(ret, 0);
                return;
            }
        throw new ArgumentException(why);
    }

    private static object ToValue(string[] tokens, Type type)
    {
        // Each token becomes one element: three tokens for a string[] give a three-element array.
        if (type.IsArray)
        {
            Array array = Array.CreateInstance(type.GetElementType(), tokens.Length);
            for (int i = 0; i < tokens.Length; i++)
                array.SetValue(ToValue(tokens[i], type.GetElementType()), i);
            return array;
        }
        // Non-array types accept exactly one token.
        if (tokens.Length != 1)
            throw new ArgumentException(type.Name + " takes one value");
        return ToValue(tokens[0], type);
    }

    private static object ToValue(string token, Type type)
    {
        try
        {
            // The order of checks matters. A string target keeps the token as it is, even when it
            // begins with @. An object target keeps it unless it begins with @.
            if (type == typeof(string) || (type == typeof(object) && !token.StartsWith("@")))
                return token;
            if (token.StartsWith("@"))
                return SceneObject(token.Substring(1), type);
            if (type.IsEnum)
                return Enum.Parse(type, token, true);
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(token, type, CultureInfo.InvariantCulture);
            // Components are separated by commas, as in 1,2 for a Vector2 or 0,0,1,1 for a Color;
            // see Floats for the count rule.
            if (type == typeof(Vector2))
                return Floats(token, 2, f => new Vector2(f[0], f[1]));
            if (type == typeof(Vector3))
                return Floats(token, 3, f => new Vector3(f[0], f[1], f[2]));
            if (type == typeof(Rect))
                return Floats(token, 4, f => new Rect(f[0], f[1], f[2], f[3]));
            if (type == typeof(Color))
                return Floats(token, 4, f => new Color(f[0], f[1], f[2], f[3]));
            // The token names the callback's argument type; see Callback.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Action<>))
                return Callback(token, type.GetGenericArguments()[0]);
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                return Asset(token, type);
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
        {
        }
        catch (ArgumentException) when (type.IsEnum)
        {
        }
        // Every failed conversion, and every type none of the branches handle, ends here with one
        // ArgumentException, which Call uses to try another overload. Errors from SceneObject and
        // Asset keep their own messages unless the type is an enum.
        throw new ArgumentException("cannot convert '" + token + "' to " + type.Name);
    }

    private static object Floats(string token, int count, Func<float[], object> make)
    {
        string[] parts = token.Split(',');
        // The count must match exactly, so 1,2 for a Vector3 fails and ends as the cannot-convert
        // error.
        if (parts.Length != count)
            throw new FormatException();
        float[] f = new float[count];
        for (int i = 0; i < count; i++)
            f[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
        return make(f);
    }

    /// <summary>@NAME is a game object (or its component of the wanted type), @NAME.TYPE a component.</summary>
    private static object SceneObject(string name, Type type)
    {
        Type t;
        // The name is resolved as Target does for set. A bare type name yields a null target and
        // is rejected.
        object o = Target(name, out t);
        if (o == null)
            throw new ArgumentException("no object " + name);
        // Asking for a component type with @Name takes the object's component of that type, which
        // may be a subclass of it.
        if (o is GameObject go && typeof(Component).IsAssignableFrom(type))
            o = go.GetComponent(type);
        // This also catches @Name.TYPE given for a parameter of another type, such as
        // @Cal.EasyCalendar where a Transform is wanted.
        if (o == null || !type.IsInstanceOfType(o))
            throw new ArgumentException("@" + name + " is no " + type.Name);
        return o;
    }

    /// <summary>A file's text as a TextAsset, else a Resources asset, else a default GUISkin.</summary>
    private static object Asset(string token, Type type)
    {
        // An existing file path wins whenever the wanted type accepts a TextAsset. The path is
        // relative to the current folder, and the asset's name drops the extension: data/notes.txt
        // gives notes.
        if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(token))
            return new TextAsset(File.ReadAllText(token)) { name = Path.GetFileNameWithoutExtension(token) };
        UnityEngine.Object asset = Resources.Load(token);
        // The token default makes a new GUISkin only when Resources has no asset by that name.
        if (asset == null && type == typeof(GUISkin) && token == "default")
            return new GUISkin();
        if (asset == null)
            throw new ArgumentException("no asset " + token);
        if (!type.IsInstanceOfType(asset))
            throw new ArgumentException(token + " is a " + asset.GetType().Name + ", not a " + type.Name);
        return asset;
    }

    /// <summary>An Action&lt;T&gt; that prints its argument, for the token naming T.</summary>
    private static object Callback(string token, Type t)
    {
        // The token must match the type's CLR name ignoring case, so Action<bool> needs boolean
        // rather than bool.
        if (!string.Equals(token, t.Name, StringComparison.OrdinalIgnoreCase))
            throw new ArgumentException("cannot convert '" + token + "' to Action<" + t.Name + ">");
        // Printer is generic, so reflection closes it over T at run time.
        return typeof(Program).GetMethod("Printer", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(t).Invoke(null, null);
    }

    private static Action<T> Printer<T>()
    {
        // A byte[] argument prints only its length, as in callback: 1024 bytes.
        return x => Console.WriteLine("callback: " + (x is byte[] bytes ? bytes.Length + " bytes" : Show(x)));
    }

    private static string Show(object value)
    {
        if (value == null)
            return "null";
        // Formatting with the invariant culture prints 1.5 rather than 1,5 on any machine.
        return value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
    }

    /// <summary>Tables as key: value lines and lists item by item, nested ones indented.</summary>
    private static void Print(object value, int depth)
    {
        // Each level of depth indents by two spaces.
        string indent = new string(' ', depth * 2);
        // Tables are checked before lists because an IDictionary is also IEnumerable. A table
        // holding a:1 and b:[x,y] prints a: 1, then b:, then x and y one level deeper, in the
        // table's own enumeration order.
        if (value is IDictionary table)
        {
            foreach (DictionaryEntry e in table)
                if (IsList(e.Value))
                {
                    Console.WriteLine(indent + Show(e.Key) + ":");
                    Print(e.Value, depth + 1);
                }
                else
                    Console.WriteLine(indent + Show(e.Key) + ": " + Show(e.Value));
        }
        else if (IsList(value))
        {
            // A nested list or table inside a list is printed one level deeper.
            foreach (object item in (IEnumerable)value)
                if (IsList(item))
                    Print(item, depth + 1);
                else
                    Console.WriteLine(indent + Show(item));
        }
        else
            Console.WriteLine(indent + Show(value));
    }

    private static bool IsList(object value)
    {
        // Strings are excluded so that text prints whole rather than character by character.
        return value is IEnumerable && !(value is string);
    }
}
