// Stands in for the Unity engine (UnityEngine), which can't run here: Instantiate's copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Copier
    {
        // copies the hierarchy: serialized fields are copied, references inside it point at the copies
        public static GameObject Copy(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = Build(original, null, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, from.GetType(), map);
            }
            root.name = original.name + "(Clone)";
            return root;
        }

        static GameObject Build(GameObject g, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(g.name, false);
            map[g] = copy;
            foreach (Component c in g.components)
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            CopyFields(g, copy, typeof(GameObject), map);
            World.objects.Add(copy);
            foreach (Component n in copy.components)
            {
                if (n is Camera cam)
                {
                    World.cameras.Add(cam);
                }
            }
            Transform t = (Transform)copy.components[0];
            t.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(t);
            }
            foreach (Transform child in ((Transform)g.components[0]).children)
            {
                Build(child.gameObject, t, map, pairs);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        f.SetValue(to, Map(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            // A public delegate field is carried over to the copy here, whereas Unity's serializer
            // leaves delegate fields out of what Instantiate copies.
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object)
            {
                return map.TryGetValue(v, out object copy) ? copy : v;
            }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(Map(a.GetValue(i), map), i);
                }
                return n;
            }
            object o = Activator.CreateInstance(v.GetType(), true);
            if (v is IList list)
            {
                foreach (object e in list)
                {
                    ((IList)o).Add(Map(e, map));
                }
                return o;
            }
            CopyFields(v, o, v.GetType(), map);
            return o;
        }
    }
}
