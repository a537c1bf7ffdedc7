// Stand-in for the Unity engine's core (UnityEngine): objects, components and transforms, the
// player loop with its messages and coroutines, input, box-collider physics, cameras, textures and
// the few assets the scripts use. The renderer and the audio device are not rebuilt. Engine, and
// the Press/Release/MoveMouse/Scroll members of Input, are the host's side: the example drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs a player loop on each call the host makes to Engine.Frame and sends script messages by
    /// reflection; unlike Unity, it never sends Awake, FixedUpdate, LateUpdate or OnDestroy, so a
    /// script's Awake never runs and a destroyed behaviour gets at most OnDisable.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy with its components and their field values; references and
        /// event listeners that point inside it point at the copy's counterparts.
        /// </summary>
        static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object target && map.TryGetValue(target, out Object counterpart))
                            field.SetValue(component, counterpart);
                        else if (value is UnityEventBase unityEvent)
                            field.SetValue(component, unityEvent.CloneFor(map));
                    }
                }
            }
            Engine.Sync(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and unserialized ones too, and the
                // clone shares lists and arrays with the original, with no remapping of the
                // references inside them; Unity copies only serialized fields, gives the clone its
                // own lists and remaps references in those too.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is Behaviour behaviour)
                    behaviour.started = behaviour.live = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame, or after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.doomed.Add((obj, Engine.time + t));
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            scene = Engine.building ?? Engine.active;
            scene.roots.Add(this);
            components.Add(new Transform { gameObject = this });
        }

        public Transform transform => (Transform)components[0];
        public Scene scene { get; internal set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Sync(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            Engine.Sync(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Itself first, then its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null && child.gameObject.activeSelf)
                    found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public enum Space { World, Self }

    /// <summary>
    /// Children keep their local pose when the parent moves.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set
            {
                // The engine takes the all-zero default value as no rotation.
                if (value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0)
                    value = Quaternion.identity;
                localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        /// <summary>
        /// Only this transform's own localScale is applied, where Unity applies every ancestor's
        /// scale as well, so the two differ once any ancestor is scaled: under a parent at the
        /// origin with scale 2, a child at local zero maps (1, 0, 0) to (1, 0, 0) here but to (2,
        /// 0, 0) in Unity.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(localScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parent == null)
                gameObject.scene.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
            parent = newParent;
            if (parent == null)
                gameObject.scene.roots.Add(gameObject);
            else
            {
                parent.children.Add(this);
                gameObject.scene = parent.gameObject.scene;
            }
            // World position and rotation are kept but not scale; Unity also changes localScale so
            // that the world scale stays.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool started, live;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Engine.Sync(gameObject);
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Send(this, methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int dueFrame;
        internal float dueTime;
        internal bool endOfFrame;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Game time and real time are the same here.
    /// </summary>
    public sealed class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    /// <summary>
    /// The player loop. Each frame: due scene loads, OnEnable, Start, Update, coroutines, end of
    /// frame coroutines, due Destroys.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// The code that builds each scene, by name; the host fills it.
        /// </summary>
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        internal static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly List<string> loads = new List<string>();
        internal static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static Scene active, building;
        internal static int frame;
        internal static float time;
        static bool endPass;

        /// <summary>
        /// Runs one frame; beforeUpdate is the host's input that reaches the UI before the scripts'
        /// Update.
        /// </summary>
        public static void Frame(Action beforeUpdate = null)
        {
            frame++;
            time = frame * Time.deltaTime;
            foreach (string name in loads.ToList())
            {
                loads.Remove(name);
                building = new Scene(name);
                scenes.Add(building);
                Builders[name]();
                building.isLoaded = true;
                active ??= building;
                building = null;
            }
            foreach (GameObject root in scenes.SelectMany(scene => scene.roots).ToList())
                Sync(root);
            beforeUpdate?.Invoke();
            List<MonoBehaviour> behaviours = All<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live && !b.started))
            {
                behaviour.started = true;
                if (Send(behaviour, "Start") is IEnumerator routine)
                    StartCoroutine(behaviour, routine);
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live && b.started))
                Send(behaviour, "Update");
            foreach (Coroutine routine in routines.ToList())
            {
                if (!routine.endOfFrame && routine.dueFrame <= frame && time >= routine.dueTime - 1e-4f && routines.Contains(routine))
                    Step(routine);
            }
            endPass = true;
            foreach (Coroutine routine in routines.ToList())
            {
                if (routine.endOfFrame && routine.dueFrame <= frame && routines.Contains(routine))
                    Step(routine);
            }
            endPass = false;
            foreach (var due in doomed.Where(d => time >= d.time - 1e-4f).ToList())
            {
                doomed.Remove(due);
                DestroyNow(due.obj);
            }
            scenes.RemoveAll(scene => scene.unloading);
            if (!scenes.Contains(active))
                active = scenes.FirstOrDefault();
            Input.EndFrame();
        }

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            root.transform.children.SelectMany(child => Tree(child.gameObject)).Prepend(root);

        /// <summary>
        /// The components of type T on active objects of the loaded scenes, in hierarchy order.
        /// </summary>
        internal static IEnumerable<T> All<T>() =>
            scenes.Where(scene => scene.isLoaded).SelectMany(scene => scene.roots.ToList())
                .SelectMany(Tree).Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());

        /// <summary>
        /// Calls OnEnable or OnDisable on the behaviours under root whose state changed; deactivating
        /// or destroying stops their coroutines.
        /// </summary>
        internal static void Sync(GameObject root)
        {
            foreach (GameObject o in Tree(root).ToList())
            {
                foreach (MonoBehaviour behaviour in o.GetComponents<MonoBehaviour>())
                {
                    bool now = !behaviour.destroyed && behaviour.isActiveAndEnabled && o.scene.isLoaded;
                    if (now == behaviour.live)
                        continue;
                    behaviour.live = now;
                    Send(behaviour, now ? "OnEnable" : "OnDisable");
                    if (!o.activeInHierarchy || behaviour.destroyed)
                        routines.RemoveAll(r => r.owner == behaviour);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject o)
            {
                if (o.destroyed)
                    return;
                foreach (GameObject part in Tree(o))
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                }
                Sync(o);
                if (o.transform.parent == null)
                    o.scene.roots.Remove(o);
                else
                    o.transform.parent.children.Remove(o.transform);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                Sync(c.gameObject);
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>
        /// Calls a message by name, private or public; a script's exception is printed and the
        /// frame goes on, as in the engine.
        /// </summary>
        internal static object Send(MonoBehaviour behaviour, string message)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method == null)
                    continue;
                try
                {
                    return method.Invoke(behaviour, null);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine(e.InnerException);
                    return null;
                }
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(coroutine);
                return;
            }
            object current = coroutine.routine.Current;
            // Only WaitForEndOfFrame and WaitForSeconds are told apart; any other value, a
            // Coroutine or an AsyncOperation included, resumes on the next frame, where Unity
            // waits for that coroutine to end or that operation to finish.
            coroutine.endOfFrame = current is WaitForEndOfFrame;
            coroutine.dueFrame = frame + (coroutine.endOfFrame && !endPass ? 0 : 1);
            coroutine.dueTime = current is WaitForSeconds wait ? time + wait.seconds : 0;
        }
    }

    /// <summary>
    /// Each frame lasts 1/60 s of game time.
    /// </summary>
    public static class Time
    {
        public static float deltaTime => 1f / 60;
    }

    public enum KeyCode
    {
        A, B, D, S, W, X, Z, Space, Return, Escape, Delete, Insert, KeypadEnter, KeypadPlus, KeypadMinus,
        UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Vector3 mouse, lastMouse;
        static float wheel;

        /// <summary>
        /// Pixels from the bottom left of a 1920x1080 screen.
        /// </summary>
        public static Vector3 mousePosition => mouse;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                // Each key axis jumps straight to -1, 0 or 1, where Unity's default Horizontal and
                // Vertical axes move toward the value over several frames with their sensitivity
                // and gravity.
                case "Vertical":
                    return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                case "Horizontal":
                    return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Mouse X":
                    return (mouse.x - lastMouse.x) * 0.1f;
                case "Mouse Y":
                    return (mouse.y - lastMouse.y) * 0.1f;
                case "Mouse ScrollWheel":
                    return wheel;
            }
            // An axis name not listed gives 0, where Unity throws an ArgumentException for an axis
            // that is not set up.
            return 0;
        }

        static float Axis(KeyCode key, KeyCode other) => GetKey(key) || GetKey(other) ? 1 : 0;

        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
            up.Add(key);
        }

        public static void MoveMouse(Vector3 position) => mouse = position;

        public static void Scroll(float delta) => wheel = delta;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            wheel = 0;
            lastMouse = mouse;
        }
    }

    public enum CursorLockMode { None, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting, and the frames go on; a built Unity player also shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Resources
    {
        /// <summary>
        /// Frees nothing, unlike Unity, which unloads assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public struct LayerMask
    {
        /// <summary>
        /// The project's layer names, by index; the host adds its own.
        /// </summary>
        public static readonly List<string> layerNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;

        public static int NameToLayer(string layerName) => layerNames.IndexOf(layerName);
        /// <summary>
        /// A name missing from layerNames gives layer -1, and 1 &lt;&lt; -1 sets bit 31, where
        /// Unity leaves unknown names out of the mask; GetMask("Water") gives 16 in both.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, name) => mask | 1 << NameToLayer(name));
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }

    /// <summary>
    /// Every collider is a world-axis box through its transform's position and scale.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual Bounds local => new Bounds(Vector3.zero, Vector3.one);

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(scale, local.center), Vector3.Scale(scale, local.size));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds local => new Bounds(center, size);
    }

    /// <summary>
    /// The 1x1x1 cube of its transform.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// This cast and the sphere casts below take -1, every layer, where Unity's default mask
        /// leaves out the Ignore Raycast layer, so objects on layer 2 are hit here.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, -1);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            First(Cast(ray, 0, maxDistance, layerMask), out hitInfo);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) =>
            First(Cast(ray, radius, maxDistance, -1), out hitInfo);

        /// <summary>
        /// The hits come nearest first; Unity's SphereCastAll returns them in no set order.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) =>
            Cast(new Ray(origin, direction), radius, maxDistance, -1);

        static bool First(RaycastHit[] hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>
        /// A ray against enabled colliders on active objects, the boxes grown by radius; the nearest
        /// first, each point on its box.
        /// </summary>
        static RaycastHit[] Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider collider in Engine.All<Collider>())
            {
                if (!collider.enabled || (layerMask & 1 << collider.gameObject.layer) == 0)
                    continue;
                Bounds box = collider.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float origin = ray.origin[axis], direction = ray.direction[axis];
                    // Growing the box by radius on every axis makes its edges and corners square,
                    // where Unity's sweep is round: a sphere of radius 1 cast along x with y = z =
                    // 1.4 past a unit box at the origin hits it here, though its centre passes
                    // about 1.27 from the box's nearest edge.
                    float min = box.min[axis] - radius, max = box.max[axis] + radius;
                    if (direction == 0)
                    {
                        if (origin < min || origin > max)
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter >= 0 && enter <= maxDistance)
                {
                    Vector3 point = ray.GetPoint(enter);
                    for (int axis = 0; axis < 3; axis++)
                        point[axis] = Mathf.Clamp(point[axis], box.min[axis], box.max[axis]);
                    hits.Add(new RaycastHit { collider = collider, point = point, distance = enter });
                }
            }
            return hits.OrderBy(hit => hit.distance).ToArray();
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    /// <summary>
    /// A perspective camera on the 1920x1080 screen. The renderer is not rebuilt: Render fills the
    /// target with the background colour.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor;
        public RenderTexture targetTexture;

        public static Camera main => Engine.All<Camera>().FirstOrDefault(camera => camera.enabled && camera.CompareTag("MainCamera"));

        float PixelSlope => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) / 540;

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, transform.rotation * new Vector3((position.x - 960) * PixelSlope, (position.y - 540) * PixelSlope, 1));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(960 + view.x / view.z / PixelSlope, 540 + view.y / view.z / PixelSlope, view.z);
        }

        public void Render()
        {
            targetTexture?.Fill(backgroundColor);
        }
    }

    public enum TextureFormat { RGB24 }

    /// <summary>
    /// Pixels are kept as 8-bit RGB, row by row.
    /// </summary>
    public class Texture : Object
    {
        public readonly int width, height;
        internal readonly byte[] pixels;

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }
        /// <summary>
        /// The format and mipChain are ignored: every texture here holds three bytes a pixel with
        /// no mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height) { }

        /// <summary>
        /// Copies the source area of RenderTexture.active to (destX, destY).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                Array.Copy(from.pixels, (((int)source.y + y) * from.width + (int)source.x) * 3, pixels, ((destY + y) * width + destX) * 3, (int)source.width * 3);
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, stream, quality);
                return stream.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth) : base(width, height) { }

        internal void Fill(Color color)
        {
            byte[] rgb = { (byte)(color.r * 255), (byte)(color.g * 255), (byte)(color.b * 255) };
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = rgb[i % 3];
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float spotAngle = 30;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// The audio device is not rebuilt: it plays nothing and prints what it would play.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("AudioSource on " + gameObject.name + " plays " + clip.name);
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public class TerrainLayer : Object
    {
        public Texture2D diffuseTexture;
    }

    /// <summary>
    /// The splat map holds, for each cell [y, x], the weight of each layer; a new map puts all
    /// weight on the first layer.
    /// </summary>
    public class TerrainData : Object
    {
        public Vector3 size;
        public TerrainLayer[] terrainLayers = new TerrainLayer[0];
        float[,,] alphamaps = new float[0, 0, 0];

        public int alphamapWidth => alphamaps.GetLength(1);
        public int alphamapHeight => alphamaps.GetLength(0);

        public int alphamapResolution
        {
            get => alphamapWidth;
            set
            {
                alphamaps = new float[value, value, terrainLayers.Length];
                for (int y = 0; y < value; y++)
                    for (int x = 0; x < value; x++)
                        alphamaps[y, x, 0] = 1;
            }
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var map = new float[height, width, alphamaps.GetLength(2)];
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                    for (int n = 0; n < map.GetLength(2); n++)
                        map[i, j, n] = alphamaps[y + i, x + j, n];
            return map;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (int i = 0; i < map.GetLength(0); i++)
                for (int j = 0; j < map.GetLength(1); j++)
                    for (int n = 0; n < map.GetLength(2); n++)
                        alphamaps[y + i, x + j, n] = map[i, j, n];
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float this[int index]
        {
            get => index == 0 ? x : index == 1 ? y : z;
            set
            {
                if (index == 0) x = value;
                else if (index == 1) y = value;
                else z = value;
            }
        }

        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public void Normalize() => this = normalized;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", Round(x), Round(y), Round(z));

        static float Round(float f) => (float)Math.Round(f, 2) + 0f;
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad / 2);
            return new Quaternion(n.x, n.y, n.z, Mathf.Cos(angle * Mathf.Deg2Rad / 2));
        }

        /// <summary>
        /// Rotates z degrees about z, then x about x, then y about y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(upwards, f).normalized, u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = Mathf.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float t = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = (float)Math.PI / 180;

        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Ranges over [0, 1), where Unity's Random.value can also give 1.
        /// </summary>
        public static float value => (float)random.NextDouble();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}

// The scripts name these in a using and use nothing of them; a namespace needs one type to be seen
// from another assembly.
namespace UnityEngine.UIElements
{
    internal class Placeholder
    {
    }
}

namespace UnityEngine.Rendering
{
    internal class Placeholder
    {
    }
}
