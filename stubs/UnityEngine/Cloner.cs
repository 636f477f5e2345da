// Stand-in for Unity's Instantiate: a deep copy of an object hierarchy with its serialized fields,
// where references into the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Engine.Build(() =>
            {
                copy = CopyObjects(source, map);
                if (position.HasValue) copy.transform.position = position.Value;
                foreach (var pair in map)
                {
                    var from = pair.Key as Component;
                    if (from == null || from is Transform) continue;
                    CopyFields(from, pair.Value, map);
                    var behaviour = from as Behaviour;
                    if (behaviour != null) ((Behaviour)pair.Value).isEnabled = behaviour.isEnabled;
                }
            });
            return original is GameObject ? (Object)copy : map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            // Each copy keeps its source's name, while Unity's Instantiate gives the root copy the
            // source name followed by "(Clone)".
            var copy = new GameObject(source.name);
            map[source] = copy;
            copy.layer = source.layer;
            copy.tag = source.tag;
            if (source.transform is RectTransform)
            {
                var rect = Transform.MakeRect(copy.transform);
                rect.sizeDelta = ((RectTransform)source.transform).sizeDelta;
                rect.pivot = ((RectTransform)source.transform).pivot;
            }
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localScale = source.transform.localScale;
            t.localEulerAngles = source.transform.localEulerAngles;
            map[source.transform] = t;
            if (!source.activeSelf) copy.SetActive(false);
            foreach (Component c in source.components.Skip(1))
            {
                Component added = copy.GetComponent(c.GetType());
                if (added == null || map.ContainsValue(added)) added = copy.AddComponent(c.GetType());
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyObjects(child.gameObject, map);
                childCopy.transform.SetParent(t, false);
            }
            return copy;
        }

        /// <summary>
        /// The engine's own components keep all their state; the game's keep what Unity serializes:
        /// public fields and [SerializeField] ones.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Cloner).Assembly;
            for (Type type = from.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour)
                && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsInitOnly) continue;
                    if (!engineType && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null stays null here, including a field of a [Serializable] class type; Unity's
            // serializer gives such a field a new default instance instead.
            if (value == null) return null;
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            var array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            var unityEvent = value as UnityEventBase;
            if (unityEvent != null) return unityEvent.CopyPersistent(map);
            if (type.IsDefined(typeof(SerializableAttribute)))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
