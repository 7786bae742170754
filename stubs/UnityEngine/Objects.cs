// Stand-in for the Unity engine (UnityEngine): objects, game objects and the components that the
// scripts use. Unity itself is a host program that is not rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destruction takes effect at once in this stub, unlike Unity, which defers it until the
        /// end of the current frame; a Transform is also removed here, whereas Unity refuses to
        /// destroy one.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (IsNull(o))
                return;
            o.destroyed = true;
            if (o is GameObject go)
            {
                Engine.objects.Remove(go);
                foreach (Component c in go.components)
                    c.destroyed = true;
                foreach (Transform child in go.transform.children.ToArray())
                    Destroy(child.gameObject);
            }
            else if (o is Component c)
                c.gameObject.components.Remove(c);
        }

        public static void DestroyObject(Object o) { Destroy(o); }

        /// <summary>No scene is ever unloaded here, so every object already lasts.</summary>
        public static void DontDestroyOnLoad(Object o) { }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only an exact match on the whole name is found in this stub, unlike Unity, which reads a
        /// name containing '/' as a path through the hierarchy and skips inactive objects.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name);
        }

        public Transform transform { get { return GetComponent<Transform>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Engine.Fill(c, 0);
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

        /// <summary>Calls the method of that name on every script of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                received |= Engine.Invoke(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Collider collider { get { return gameObject.GetComponent<Collider>(); } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                    _parent.children.Remove(this);
                _parent = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// The given angles are simply added to each Euler component here, unlike Unity, which
        /// composes the rotation as a quaternion in local space, so results differ once more than
        /// one axis turns.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            eulerAngles = new Vector3(eulerAngles.x + eulers.x, eulerAngles.y + eulers.y, eulerAngles.z + eulers.z);
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public bool orthographic;
        public float orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public CameraClearFlags clearFlags;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;

        /// <summary>Nothing is rasterised: the target is filled with the background colour.</summary>
        public void Render()
        {
            if (targetTexture != null)
                Array.Fill(targetTexture.pixels, backgroundColor);
        }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public TextAsset() { }

        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle label = new GUIStyle();
    }

    public class Font : Object { }
}
