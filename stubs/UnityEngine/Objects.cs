/*
 * Stand-in for Unity's object model (UnityEngine is not on these machines and is not rebuilt):
 * Object with Unity's null for a destroyed object, GameObject, Component, Transform and
 * RectTransform, Behaviour and MonoBehaviour with coroutines, and the attributes the scripts use.
 * The frame loop that calls the scripts' messages lives in EngineLoop.cs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        internal bool destroyed_;
        private string name_ = string.Empty;

        public virtual string name { get { return name_; } set { name_ = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = (object)a == null || a.destroyed_;
            bool b_null = (object)b == null || b.destroyed_;
            if (a_null || b_null) return a_null && b_null;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        /// <summary>
        /// Compares references only. A destroyed object's Equals(null) is therefore false here,
        /// while Unity's Equals follows the == rule and gives true.
        /// </summary>
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // Destruction happens at the end of the current frame, as in Unity.
        public static void Destroy(Object obj) { EngineLoop.Destroy(obj); }

        // There is one scene only, so every object already outlives a scene load.
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            var component = original as Component;
            GameObject clone = EngineLoop.Clone(component != null ? component.gameObject : (GameObject)original);
            return component != null ? clone.GetComponent(component.GetType()) : clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components_ = new List<Component>();
        internal bool active_ = true;
        internal bool asset_;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)EngineLoop.Attach(this, new Transform());
            EngineLoop.objects_.Add(this);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active_; } }
        public bool activeInHierarchy
        {
            get { return active_ && !asset_ && (transform.parent_ == null || transform.parent_.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value != active_) EngineLoop.ChangeHierarchy(transform, () => active_ = value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return EngineLoop.AddComponent(this, componentType); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components_) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components_) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        private static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.children_) Collect(child, includeInactive, list);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (var c in components_.ToArray())
                {
                    if (c is MonoBehaviour) received |= EngineLoop.Call(c, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_.transform; } }
        /// <summary>
        /// Read-only in this stub; Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return gameObject_.tag; } }
        public override string name { get { return gameObject_.name; } set { gameObject_.name = value; } }

        public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject_.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject_.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject_.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject_.SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject_.SendMessage(methodName, value, options);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal List<Transform> children_ = new List<Transform>();
        internal Vector3 localPosition_ = Vector3.zero;
        internal Quaternion localRotation_ = Quaternion.identity;
        internal Vector3 localScale_ = Vector3.one;

        public Vector3 localPosition { get { return localPosition_; } set { localPosition_ = value; } }
        public Quaternion localRotation { get { return localRotation_; } set { localRotation_ = value; } }
        public Vector3 localScale { get { return localScale_; } set { localScale_ = value; } }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_); }
            set { localPosition_ = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parent_ == null ? localRotation_ : parent_.rotation * localRotation_; }
            set { localRotation_ = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parent_ == null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent { get { return parent_; } set { SetParent(value); } }
        public int childCount { get { return children_.Count; } }
        public Transform GetChild(int index) { return children_[index]; }

        // Like Unity, the object keeps its world position, rotation and scale under the new parent.
        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, parent_)) return;
            Vector3 world_position = position;
            Quaternion world_rotation = rotation;
            Vector3 world_scale = lossyScale;
            EngineLoop.ChangeHierarchy(this, () =>
            {
                if (parent_ != null) parent_.children_.Remove(this);
                parent_ = parent;
                if (parent != null) parent.children_.Add(this);
                position = world_position;
                rotation = world_rotation;
                Vector3 parent_scale = parent != null ? parent.lossyScale : Vector3.one;
                localScale_ = new Vector3(world_scale.x / parent_scale.x, world_scale.y / parent_scale.y, world_scale.z / parent_scale.z);
            });
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 v = localPosition_ + localRotation_ * Vector3.Scale(localScale_, point);
            return parent_ == null ? v : parent_.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 v = parent_ == null ? point : parent_.InverseTransformPoint(point);
            v = Quaternion.Inverse(localRotation_) * (v - localPosition_);
            return new Vector3(v.x / localScale_.x, v.y / localScale_.y, v.z / localScale_.z);
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children_).GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    public class Behaviour : Component
    {
        internal bool awoken_;
        internal bool started_;
        private bool enabled_ = true;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (value == enabled_) return;
                enabled_ = value;
                if (awoken_ && gameObject.activeInHierarchy) EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabled_ && gameObject.activeInHierarchy; } }
    }

    public sealed class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds_;
        public WaitForSeconds(float seconds) { seconds_ = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        private class Routine
        {
            public IEnumerator body_;
            public int frame_;
            public float resume_at_;
        }

        private List<Routine> routines_ = new List<Routine>();

        // Runs to the first yield at once; yield return null resumes next frame, WaitForSeconds
        // after that much game time.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even when the GameObject is inactive, where Unity logs an error
            // and starts nothing.
            var r = new Routine { body_ = routine };
            if (Advance(r)) routines_.Add(r);
            return new Coroutine();
        }

        public void StopAllCoroutines() { routines_.Clear(); }

        // A copy made by Instantiate starts with no coroutines of its own.
        internal void StopAllCoroutinesOfCopy() { routines_ = new List<Routine>(); }

        private static bool Advance(Routine r)
        {
            try
            {
                if (!r.body_.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            // A yielded value other than WaitForSeconds, including a nested IEnumerator or a
            // Coroutine, only resumes on the next frame. Unity would wait for that inner routine
            // to finish.
            var wait = r.body_.Current as WaitForSeconds;
            r.frame_ = EngineLoop.frameCount_;
            r.resume_at_ = wait != null ? Time.time + wait.seconds_ : 0f;
            return true;
        }

        internal void RunCoroutines()
        {
            foreach (var r in routines_.ToArray())
            {
                if (!routines_.Contains(r) || r.frame_ >= EngineLoop.frameCount_ || Time.time + 0.0001f < r.resume_at_) continue;
                if (!Advance(r)) routines_.Remove(r);
            }
        }
    }
}
