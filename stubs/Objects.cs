// Engine stand-in (Unity is not rebuilt): objects, components, transforms and behaviours with their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName = string.Empty;
        internal bool destroyed;
        public virtual string name { get => ownName; set => ownName = value; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.toDestroy.Add(obj); }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.GetValue(c) == null)
                {
                    Type t = f.FieldType;
                    if (t == typeof(string)) f.SetValue(c, string.Empty);
                    else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                    else if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
                }
            Attach(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToList();
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren(type));
            return found.ToArray();
        }

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours when its active state changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        // With a value, a method that takes it is called, else one that takes nothing.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !c.destroyed) Engine.Call(b, methodName, value);
        }

        /// <summary>
        /// Compares the whole name, so a path with slashes never matches, whereas Unity's Find also
        /// follows such paths through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = Quaternion.Normalized(parent == null ? value : Quaternion.Inverse(parent.rotation) * value);
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? v : parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 v) => rotation * v;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = Quaternion.Normalized(localRotation * Quaternion.Euler(eulers));
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

        public void Translate(Vector3 v, Space relativeTo) => position += relativeTo == Space.World ? v : TransformDirection(v);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls no OnEnable or OnDisable, as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int yieldFrame;
        internal float resumeTime;
        internal object waitingFor;

        // Runs the coroutine up to its next yield; false once it has ended.
        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.Report(e); more = false; }
            if (!more) { done = true; return; }
            waitingFor = routine.Current;
            yieldFrame = Engine.frameCount;
            if (waitingFor is WaitForSeconds w) resumeTime = Time.time + w.seconds;
            if (waitingFor is IEnumerator inner) waitingFor = owner.StartCoroutine(inner);
        }

        internal bool Ready => waitingFor switch
        {
            null => Engine.frameCount > yieldFrame,
            WaitForSeconds _ => Time.time >= resumeTime,
            WWW www => www.isDone,
            Coroutine c => c.done,
            _ => Engine.frameCount > yieldFrame,
        };
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
    }
}
