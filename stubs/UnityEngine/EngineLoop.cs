/*
 * The stand-in's own frame loop (not a Unity member): what Unity's player does for the scripts.
 * Awake once a component's object is active, OnEnable and OnDisable as activity changes, Start
 * before a component's first Update, then each frame Update, the coroutines and OnGUI, all called
 * by name as Unity does. A host calls Step once a frame (1/30 s of game time), registers the
 * prefabs that Resources.Load hands out, and Reset clears the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime_g = 1f / 30f;

        internal static readonly List<GameObject> objects_ = new List<GameObject>();
        internal static readonly List<Component> components_ = new List<Component>();
        internal static readonly Dictionary<string, Object> prefabs_ = new Dictionary<string, Object>();
        private static readonly List<Object> destroy_list_ = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> methods_g = new Dictionary<string, MethodInfo>();
        internal static int frameCount_;

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            frameCount_++;
            Time.Advance(FrameTime_g);
            var behaviours = new List<Behaviour>();
            foreach (var c in components_) if (c is MonoBehaviour) behaviours.Add((Behaviour)c);

            foreach (var b in behaviours)
            {
                if (IsLive(b) && !b.started_)
                {
                    b.started_ = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in behaviours) if (IsLive(b) && b.started_) Call(b, "Update");
            foreach (var b in behaviours)
            {
                if (!b.destroyed_ && b.gameObject.activeInHierarchy) ((MonoBehaviour)b).RunCoroutines();
            }
            foreach (var b in behaviours) if (IsLive(b)) Call(b, "OnGUI");
            FlushDestroy();
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += FrameTime_g) Step();
        }

        /// <summary>Makes a GameObject a prefab asset under its Resources path.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            ChangeHierarchy(prefab.transform, () => prefab.asset_ = true);
            prefabs_[path] = prefab;
        }

        /// <summary>Destroys every object at once and starts the clock again.</summary>
        public static void Reset()
        {
            foreach (var go in objects_.ToArray())
            {
                if (go.transform.parent_ == null) DestroyNow(go);
            }
            destroy_list_.Clear();
            prefabs_.Clear();
            Resources.cache_.Clear();
            Time.Reset();
        }

        private static bool IsLive(Behaviour b)
        {
            return !b.destroyed_ && b.awoken_ && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static Component Attach(GameObject go, Component c)
        {
            c.gameObject_ = go;
            go.components_.Add(c);
            components_.Add(c);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 == typeof(RectTransform)) MakeRectTransform(go);
                else if (go.GetComponent(require.m_Type0) == null) AddComponent(go, require.m_Type0);
            }
            if (type == typeof(RectTransform))
            {
                return MakeRectTransform(go);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            var b = c as Behaviour;
            if (b != null && go.activeInHierarchy) Wake(b);
            return c;
        }

        // A UI object's Transform is replaced by a RectTransform, as Unity does.
        private static RectTransform MakeRectTransform(GameObject go)
        {
            var rect = go.transform as RectTransform;
            if (rect != null) return rect;
            Transform old = go.transform;
            rect = new RectTransform
            {
                parent_ = old.parent_, children_ = old.children_, localPosition_ = old.localPosition_,
                localRotation_ = old.localRotation_, localScale_ = old.localScale_, gameObject_ = go,
            };
            if (old.parent_ != null) old.parent_.children_[old.parent_.children_.IndexOf(old)] = rect;
            foreach (var child in rect.children_) child.parent_ = rect;
            go.components_[go.components_.IndexOf(old)] = rect;
            components_[components_.IndexOf(old)] = rect;
            go.transform = rect;
            return rect;
        }

        private static void Wake(Behaviour b)
        {
            if (!b.awoken_)
            {
                b.awoken_ = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed_ && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        /// <summary>Applies a change and sends Awake, OnEnable or OnDisable where activity changed.</summary>
        internal static void ChangeHierarchy(Transform root, Action change)
        {
            var list = new List<GameObject>();
            CollectTree(root, list);
            var before = new List<bool>();
            foreach (var go in list) before.Add(go.activeInHierarchy);
            change();
            for (int i = 0; i < list.Count; ++i)
            {
                GameObject go = list[i];
                if (go.destroyed_ || go.activeInHierarchy == before[i]) continue;
                foreach (var c in go.components_.ToArray())
                {
                    var b = c as Behaviour;
                    if (b == null) continue;
                    if (!before[i])
                    {
                        if (go.activeInHierarchy) Wake(b);
                    }
                    else if (b.awoken_ && b.enabled)
                    {
                        Call(b, "OnDisable");
                        var mono = b as MonoBehaviour;
                        if (mono != null) mono.StopAllCoroutines();
                    }
                }
            }
        }

        private static void CollectTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var child in t.children_.ToArray()) CollectTree(child, list);
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !destroy_list_.Contains(obj)) destroy_list_.Add(obj);
        }

        private static void FlushDestroy()
        {
            while (destroy_list_.Count > 0)
            {
                Object obj = destroy_list_[0];
                destroy_list_.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed_) return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = obj as Component;
                if (c == null) { obj.destroyed_ = true; return; }
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                var b = c as Behaviour;
                if (b != null && b.awoken_)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                c.gameObject_.components_.Remove(c);
                components_.Remove(c);
                c.destroyed_ = true;
                return;
            }
            foreach (var child in go.transform.children_.ToArray()) DestroyNow(child.gameObject);
            if (go.activeInHierarchy) ChangeHierarchy(go.transform, () => go.active_ = false);
            foreach (var c in go.components_.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && b.awoken_) Call(b, "OnDestroy");
                components_.Remove(c);
                c.destroyed_ = true;
            }
            Transform parent = go.transform.parent_;
            if (parent != null) parent.children_.Remove(go.transform);
            objects_.Remove(go);
            go.destroyed_ = true;
        }

        /// <summary>Copies a GameObject with its children and components, as Instantiate does.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                var c = pair.Value as Component;
                if (c != null && !(c is Transform)) Remap(c, map);
            }
            if (original.active_) ChangeHierarchy(clone.transform, () => clone.active_ = true);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag };
            go.active_ = original.active_ && parent != null;
            map[original] = go;
            Transform t = go.transform;
            if (original.transform is RectTransform) t = MakeRectTransform(go);
            t.localPosition_ = original.transform.localPosition_;
            t.localRotation_ = original.transform.localRotation_;
            t.localScale_ = original.transform.localScale_;
            if (parent != null)
            {
                t.parent_ = parent;
                parent.children_.Add(t);
            }
            map[original.transform] = t;
            foreach (var c in original.components_)
            {
                if (c is Transform) continue;
                var copy = (Component)MemberwiseCopy(c);
                copy.destroyed_ = false;
                var b = copy as Behaviour;
                if (b != null) { b.awoken_ = false; b.started_ = false; }
                Attach(go, copy);
                map[c] = copy;
            }
            foreach (var child in original.transform.children_) CloneTree(child.gameObject, t, map);
            return go;
        }

        private static object MemberwiseCopy(object o)
        {
            var copy = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
            var mono = copy as MonoBehaviour;
            if (mono != null) mono.StopAllCoroutinesOfCopy();
            return copy;
        }

        // References into the copied hierarchy point at the copies; arrays and lists are copied.
        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    var obj = value as Object;
                    Object mapped;
                    if (obj != null && map.TryGetValue(obj, out mapped)) f.SetValue(c, mapped);
                    else if (value is Array) f.SetValue(c, RemapList(((Array)value).Clone() as IList, map));
                    else if (value is IList && value.GetType().IsGenericType) f.SetValue(c, RemapList((IList)Activator.CreateInstance(value.GetType(), value), map));
                }
            }
        }

        private static IList RemapList(IList list, Dictionary<Object, Object> map)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                var obj = list[i] as Object;
                Object mapped;
                if (obj != null && map.TryGetValue(obj, out mapped)) list[i] = mapped;
            }
            return list;
        }

        /// <summary>Calls a message by name, private ones too; an exception is logged and the loop goes on.</summary>
        internal static bool Call(Component target, string method, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null) return false;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods_g.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
                }
                if (found != null) break;
            }
            methods_g[key] = found;
            return found;
        }
    }
}
