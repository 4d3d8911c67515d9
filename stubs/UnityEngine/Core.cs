// Plain stand-in for the Unity engine: objects, components, transforms, behaviours, coroutines and
// Invoke. It renders nothing; the frame loop that drives it is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class UnityException : Exception { public UnityException(string m) : base(m) { } }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is null ? destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Clone(original, parent, worldPositionStays, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!Dead(obj)) Host.pendingDestroys.Add((obj, Time.time + t)); }
        [Obsolete] public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => !Dead(c)).ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Copies the whole hierarchy and each component's serialized fields; references inside the
        // copied hierarchy point at the copies, other fields keep their initial values.
        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Any other kind of Object, such as a ScriptableObject, comes back as the same
            // reference here, whereas Unity's Instantiate returns a new copy of it.
            if (!(original is GameObject) && !(original is Component)) return original;
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Host.building++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { Host.building--; }
            Host.Wake(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
            dst.activeSelfField = src.activeSelf;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = dst.AddComponent(c.GetType());
            foreach (Transform child in src.transform.children.ToList())
                if (!child.destroyed) CopyTree(child.gameObject, map).transform.SetParent(dst.transform, false);
            return dst;
        }

        static readonly Assembly engine = typeof(Object).Assembly;

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == engine;
                    if (!serialized || !Copyable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
                }
        }

        static bool Copyable(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            (t.IsArray && Copyable(t.GetElementType())) ||
            (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0])) ||
            (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t));

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A null field stays null in the copy, whereas Unity's serializer gives a field of
                // a plain serializable class a new default instance instead of null.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), arr.GetType().GetElementType(), map), i);
                    return arr;
                case IList list when type.IsGenericType:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                    return copy;
            }
            if (v.GetType().IsValueType) return v;
            // The copy keeps the value's runtime type, whereas Unity's default serializer stores a
            // plain serializable class field as its declared type and drops subclass data.
            var inst = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, inst, v.GetType(), map);
            return inst;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true, asset;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity raises an error when a tag is set
        /// that is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            Host.roots.Add(this);
        }
        public GameObject(string name, params Type[] types) : this(name) { foreach (var t in types) AddComponent(t); }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && activeSelfField && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            var before = Host.ActiveSet(this);
            activeSelfField = value;
            Host.ActivationChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            // Types named by RequireComponent on the added type are not added along with it here,
            // whereas Unity's AddComponent adds those required components as well.
            if (Host.building == 0 && Host.InScene(this) && activeInHierarchy) Host.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy) { var c = GetComponent<T>(); if (c != null) return c; }
            foreach (var child in transform.children)
            {
                var c = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (c != null) return c;
            }
            return default;
        }
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too here, whereas Unity's GetComponentInParent without
            // includeInactive skips components on inactive objects.
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// A tag that no object carries gives null here, whereas Unity throws a UnityException when
        /// the tag is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        /// <summary>
        /// Only a whole object name matches here, whereas Unity's GameObject.Find also accepts a
        /// path with '/' separators through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public bool CompareTag(string t) => go.tag == t;
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        [NonSerialized] internal bool awoken, started;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (awoken && !destroyed && go.activeInHierarchy && Host.InScene(go) && this is MonoBehaviour)
                    Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabledField && !destroyed && go.activeInHierarchy;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting => false;
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string method;
        internal object waitingOn;
        internal float resumeAt;
        internal int yieldedFrame;
        internal bool done, stopped, running;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Host.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Host.StartRoutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (var c in Host.coroutines.Where(c => c.owner == (object)this && c.method == methodName)) c.stopped = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Host.coroutines.Where(c => c.owner == (object)this && c.routine == routine)) c.stopped = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void StopAllCoroutines() { foreach (var c in Host.coroutines.Where(c => c.owner == (object)this)) c.stopped = true; }

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        public bool IsInvoking() => Host.invokes.Any(i => i.owner == (object)this);
        public bool IsInvoking(string methodName) => Host.invokes.Any(i => i.owner == (object)this && i.method == methodName);
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 localPos;
        [NonSerialized] Quaternion localRot = Quaternion.identity;
        [NonSerialized] Vector3 localScl = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public Transform root => parentTransform is null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// Root objects always report 0 and ignore SetSiblingIndex here, whereas Unity gives roots
        /// their order in the scene and lets them be reordered.
        /// </summary>
        public int GetSiblingIndex() => parentTransform is null ? 0 : parentTransform.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentTransform is null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTransform) if (ReferenceEquals(t, p)) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is Transform && p.destroyed) p = null;
            if (ReferenceEquals(p, parentTransform)) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            var before = Host.ActiveSet(go);
            if (parentTransform is null) Host.roots.Remove(go); else parentTransform.children.Remove(this);
            parentTransform = p;
            if (p is null) Host.roots.Add(go); else p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Host.ActivationChanged(go, before);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 lossyScale => parentTransform is null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);
        public Vector3 position
        {
            get => parentTransform is null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform is null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(Vector3 v, Space space) => position += space == Space.Self ? rotation * v : v;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space space)
        {
            var q = Quaternion.Euler(euler);
            if (space == Space.Self) localRot = localRot * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }
}
