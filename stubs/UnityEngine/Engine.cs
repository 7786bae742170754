// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs. Awake on play (or at
// once for a component added while playing), Start before the first Update, then a frame: Update,
// coroutines and plug-in callbacks, LateUpdate, one OnGUI pass, WaitForEndOfFrame coroutines.
// Time advances 1/60 s a frame. Unity itself is a host program that is not rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine { }

    public class YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double since;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> awoken = new List<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static List<Routine> routines = new List<Routine>();
        private static List<Action> later = new List<Action>();

        private static bool playing;
        private static int frameCount;

        /// <summary>What the last OnGUI pass drew.</summary>
        public static List<GuiEntry> gui { get { return GUI.drawn; } }

        /// <summary>A new empty scene, not playing, at time 0.</summary>
        public static void Reset()
        {
            objects.Clear();
            awoken.Clear();
            started.Clear();
            routines.Clear();
            later.Clear();
            playing = false;
            frameCount = 0;
            Time.now = 0;
            GUI.BeginPass();
        }

        /// <summary>Runs an action on the next frame, as a plug-in's answer or event arrives.</summary>
        public static void Later(Action action) { later.Add(action); }

        public static void Frame()
        {
            if (!playing)
            {
                playing = true;
                foreach (GameObject o in objects.ToArray())
                    foreach (Component c in o.components.ToArray())
                        Awake(c);
            }
            else
                Time.now += Time.deltaTime;
            frameCount++;
            foreach (Component c in Scripts())
                if (started.Add(c))
                    Invoke(c, "Start", null);
            foreach (Component c in Scripts())
                if (started.Contains(c))
                    Invoke(c, "Update", null);
            List<Action> now = later;
            later = new List<Action>();
            foreach (Action a in now)
                Call(a);
            Resume(r => !(r.body.Current is WaitForEndOfFrame) && r.frame < frameCount && Ready(r));
            foreach (Component c in Scripts())
                if (started.Contains(c))
                    Invoke(c, "LateUpdate", null);
            GUI.BeginPass();
            foreach (Component c in Scripts())
                Invoke(c, "OnGUI", null);
            Resume(r => r.body.Current is WaitForEndOfFrame);
            GUI.click = null;
            Input.down.Clear();
        }

        /// <summary>One frame with a click at a GUI point (y down from the top).</summary>
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, Screen.height - y, 0);
            GUI.click = new Vector2(x, y);
            Input.down.Add(KeyCode.Mouse0);
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.down.Add(key);
            Frame();
        }

        private static List<Component> Scripts()
        {
            return awoken.FindAll(c => c && c is MonoBehaviour);
        }

        internal static void Added(Component c)
        {
            if (playing)
                Awake(c);
        }

        private static void Awake(Component c)
        {
            if (awoken.Contains(c))
                return;
            awoken.Add(c);
            Invoke(c, "Awake", null);
        }

        private static void Call(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Calls a script's method by name, with no argument or with the one given. Returns whether
        /// the script has that method; an exception it throws is logged.
        /// </summary>
        internal static bool Invoke(Component c, string method, object arg)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = ps.Length == 0 ? null : new[] { arg };
                    if (ps.Length > 1 || (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)))
                        continue;
                    try
                    {
                        object ret = m.Invoke(c, args);
                        if (ret is IEnumerator routine)
                            StartCoroutine((MonoBehaviour)c, routine);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return true;
                }
            return false;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        private static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            r.frame = frameCount;
            r.since = Time.now;
            routines.Add(r);
        }

        private static bool Ready(Routine r)
        {
            if (r.body.Current is WaitForSeconds w)
                return Time.now + 1e-6 >= r.since + w.seconds;
            if (r.body.Current is WWW www)
                www.Wait();
            return true;
        }

        private static void Resume(Predicate<Routine> ready)
        {
            List<Routine> due = routines.FindAll(r => ready(r));
            routines.RemoveAll(r => due.Contains(r));
            foreach (Routine r in due)
                if (r.owner)
                    Step(r);
        }

        /// <summary>
        /// Fills the null public or [SerializeField] fields of a [System.Serializable] class type
        /// with new objects, at every depth, as Unity's serializer leaves them.
        /// </summary>
        internal static void Fill(object target, int depth)
        {
            if (depth > 8)
                return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || !ft.IsClass
                        || (ft.Attributes & TypeAttributes.Serializable) == 0 || ft.Namespace != null && ft.Namespace.StartsWith("System")
                        || ft.IsAbstract || ft.IsArray || ft.GetConstructor(Type.EmptyTypes) == null)
                        continue;
                    object value = f.GetValue(target);
                    if (value == null)
                        f.SetValue(target, value = Activator.CreateInstance(ft));
                    Fill(value, depth + 1);
                }
        }
    }
}
