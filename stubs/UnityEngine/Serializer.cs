// Stand-in for Unity's serialization as Instantiate and AddComponent see it: which fields are kept, deep copies of
// lists and [Serializable] classes, and references into a copied hierarchy pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var objects = new List<(GameObject source, GameObject copy)>();
            GameObject root = CloneTree(source, null, map, objects);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            root.name = source.name + "(Clone)";
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            foreach (var (from, copy) in objects)
            {
                copy._activeSelf = from._activeSelf;
            }
            root.Refresh();
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(GameObject, GameObject)> objects)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
            map[source] = go;
            map[source.transform] = go.transform;
            objects.Add((source, go));
            go.transform.SetParent(parent, false);
            foreach (Component c in source._components)
            {
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.transform._children)
            {
                CloneTree(child.gameObject, go.transform, map, objects);
            }
            return go;
        }

        /// <summary>Gives null serialized strings, lists, arrays and [Serializable] objects an empty value, as Unity does.</summary>
        internal static void Init(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type type = f.FieldType;
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type) || depth >= MaxDepth)
                {
                    continue;
                }
                object value = type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type, true);
                if (!(value is IEnumerable))
                {
                    Init(value, depth + 1);
                }
                f.SetValue(target, value);
            }
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                f.SetValue(target, Copy(f.GetValue(source), map, depth));
            }
        }

        private static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null:
                case string _:
                case ValueType _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out object copy) ? copy : o;
                // Delegate fields are kept and rebound to the copy here, whereas Unity does not
                // serialize delegates, so its clones never take them from the original.
                case Delegate d:
                    if (d.Target == null)
                    {
                        return d;
                    }
                    if (!map.TryGetValue(d.Target, out object target))
                    {
                        // A lambda stands for a call with an argument: what it names in the hierarchy is pointed at the copy too.
                        target = d.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false) ? Copy(d.Target, map, depth) : d.Target;
                    }
                    return Delegate.CreateDelegate(d.GetType(), target, d.Method);
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(Copy(array.GetValue(i), map, depth), i);
                    }
                    return newArray;
            }
            if (depth >= MaxDepth)
            {
                return value;
            }
            object result = Activator.CreateInstance(value.GetType(), true);
            if (result is IList list)
            {
                foreach (object item in (IList)value)
                {
                    list.Add(Copy(item, map, depth));
                }
            }
            else
            {
                CopyFields(value, result, map, depth + 1);
            }
            return result;
        }

        /// <summary>The fields Unity would serialize: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        private static FieldInfo[] Fields(Type type)
        {
            if (!_fields.TryGetValue(type, out FieldInfo[] found))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Kept(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                _fields[type] = found = list.ToArray();
            }
            return found;
        }

        private static bool Kept(Type type)
        {
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
            {
                return true;
            }
            // A list or array whose elements are themselves lists or arrays passes this check and
            // is copied here, whereas Unity serializes neither nested form.
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && Kept(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Kept(type.GetGenericArguments()[0]);
            }
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly;
        }
    }
}
