// Stand-in for Unity's Instantiate: a deep copy of a GameObject tree; references inside the tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, (Vector3 pos, Quaternion rot)? place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // assets (ScriptableObject, Material...): a field-by-field copy
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // Every non-readonly field is copied here, those of game classes included, whereas
                // Unity copies only an asset's serialized data and leaves its other fields at
                // their initial values.
                CopyFields(original, copy, new Dictionary<object, object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var kv in map.ToList())
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, c.GetType().Assembly == typeof(Object).Assembly);

            // place it while inactive, then wake the copy (Awake/OnEnable) as one tree
            bool active = root.activeSelfFlag;
            root.activeSelfFlag = false;
            if (parent != null) root.transform.SetParent(parent, false);
            if (place != null) { root.transform.position = place.Value.pos; root.transform.rotation = place.Value.rot; }
            root.activeSelfFlag = active;
            if (root.activeInHierarchy) Engine.HierarchyActiveChanged(root, true);
            return original is Component oc ? (Object)map[oc] : root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.activeSelfFlag = src.activeSelfFlag;
            map[src] = dst;
            Transform s = src.transform, d = dst.transform;
            map[s] = d;
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            // Of the RectTransform's own values only sizeDelta is copied here, whereas Unity's
            // copy keeps all of them, anchors and pivot included.
            if (s is RectTransform sr && d is RectTransform dr) dr.sizeDelta = sr.sizeDelta;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = dst;
                if (c is Behaviour b) ((Behaviour)nc).on = b.on;
                dst.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform ch in s.children)
            {
                GameObject cc = CopyTree(ch.gameObject, map);
                cc.transform.parentT = d;
                d.children.Add(cc.transform);
            }
            return dst;
        }

        /// <summary>Game classes: their serialized fields. Stand-in classes: all their own fields.</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, bool allFields)
        {
            IEnumerable<FieldInfo> fields = allFields ? AllFields(src.GetType()) : Resources.SerializedFields(src.GetType());
            foreach (FieldInfo f in fields)
            {
                object v = CopyValue(f.GetValue(src), map, 0);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) yield return f;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case string _: return v;
                case Delegate _: return Skip;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = CopyValue(e, map, depth + 1); nl.Add(c == Skip ? null : c); }
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && depth < 8 && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object n = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in Resources.SerializedFields(t))
                {
                    object c = CopyValue(f.GetValue(v), map, depth + 1);
                    if (c != Skip) f.SetValue(n, c);
                }
                return n;
            }
            return Skip;
        }
    }
}
