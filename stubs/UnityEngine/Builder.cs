// Stands in for what Unity's editor and serializer provide: scenes and prefabs built from component classes (serialized fields filled
// as the editor would have), and Instantiate's copy of a hierarchy with references inside it remapped to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Builder
    {
        // A null serialized array or list gets this many slots.
        internal const int kDefaultCollectionLength = 5;

        // Objects are filled this many levels down; deeper fields stay null (self-referencing types would recurse forever).
        internal const int kMaxFillDepth = 8;

        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<(Type, Type), Type[]> _heldTypes = new Dictionary<(Type, Type), Type[]>();
        private static readonly Dictionary<Assembly, HashSet<Type>> _fieldTypes = new Dictionary<Assembly, HashSet<Type>>();

        // Builds a root object named after the type with that component, its fields filled; an asset (no lifecycle) until the caller puts it in a scene.
        internal static GameObject Build(Type componentType)
        {
            var previous = World.NewObjectKind;
            World.NewObjectKind = GameObject.Kind.Asset;
            GameObject go;
            try
            {
                go = new GameObject(componentType.Name);
                var component = go.AddComponent(componentType);
                if (component != null)
                {
                    FillAsEdited(component, go, 0, new List<Component> { component });
                }
            }
            finally
            {
                World.NewObjectKind = previous;
            }
            return go;
        }

        #region Serialized fields

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] found;
            if (_fields.TryGetValue(type, out found))
            {
                return found;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            found = list.ToArray();
            _fields[type] = found;
            return found;
        }

        private static bool IsSerializable(Type type)
        {
            var element = ElementType(type);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializable(element);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericTypeDefinition && !(type.Namespace ?? "").StartsWith("System") && !type.IsInterface);
        }

        // The element type of an array or List<T>, else null.
        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        // The name of the child object made for a field: "_playNowButton" -> "PlayNowButton".
        internal static string ChildName(string fieldName)
        {
            var n = fieldName.TrimStart('_');
            if (n.StartsWith("m_"))
            {
                n = n.Substring(2);
            }
            return n.Length == 0 ? fieldName : char.ToUpperInvariant(n[0]) + n.Substring(1);
        }

        // Fills the serialized fields of target (a component on host, or a plain serializable object) that code left null;
        // chain holds the components being filled from the root down to target's owner.
        private static void Fill(object target, GameObject host, int depth, List<Component> chain)
        {
            if (depth >= kMaxFillDepth)
            {
                return;
            }
            foreach (var field in SerializedFields(target.GetType()))
            {
                if (field.Name.StartsWith("<"))
                {
                    continue;
                }
                var value = field.GetValue(target);
                var type = field.FieldType;
                var name = ChildName(field.Name);
                var element = ElementType(type);
                if (element != null)
                {
                    var list = value as IList;
                    var held = HeldTypes(element, target.GetType());
                    if (list == null)
                    {
                        int length = element.IsAbstract || element.IsInterface ? held.Length : kDefaultCollectionLength;
                        list = type.IsArray ? Array.CreateInstance(element, length) : (IList)Activator.CreateInstance(type);
                        if (!type.IsArray)
                        {
                            for (int i = 0; i < length; i++)
                            {
                                list.Add(element.IsValueType ? Activator.CreateInstance(element) : null);
                            }
                        }
                        field.SetValue(target, list);
                    }
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (IsMissing(list[i]) && held.Length > 0)
                        {
                            var made = Make(element, held[i % held.Length], name + i, host, depth, chain);
                            if (made != null)
                            {
                                list[i] = made;
                            }
                        }
                    }
                }
                else if (IsMissing(value))
                {
                    var held = HeldTypes(type, target.GetType());
                    var made = Make(type, held.Length == 1 ? held[0] : type, name, host, depth, chain);
                    if (made != null)
                    {
                        field.SetValue(target, made);
                    }
                }
            }
        }

        // Fills a component built here with what the host registered as set in Unity's editor for its type (Player.RegisterPrefab*):
        // the values of its own fields first (an array given its length gets its slots filled), then, once its children are built, values
        // at paths into them (what they hold filled in turn), the fields that name an object built elsewhere in it, parents and inactive objects.
        private static void FillAsEdited(Component component, GameObject host, int depth, List<Component> chain)
        {
            var edits = Player.PrefabEdits(component.GetType());
            var values = edits.Where(e => e.EditKind == PrefabEdit.Kind.Value).ToArray();
            var nested = values.Where(e => e.Path.IndexOfAny(new[] { '.', '[' }) >= 0).ToArray();
            foreach (var edit in values.Except(nested))
            {
                SetPath(component, edit.Path, edit.Value);
            }
            Fill(component, host, depth, chain);
            foreach (var edit in nested)
            {
                SetPath(component, edit.Path, edit.Value);
                var last = edit.Path.LastIndexOf('.');
                var owner = last >= 0 ? GetPath(component, edit.Path.Substring(0, last)) : component;
                if (owner != null)
                {
                    Fill(owner, owner is Component ? ((Component)owner).gameObject : host, depth + 1, chain);
                }
            }
            foreach (var edit in edits)
            {
                var path = edit.Value as string;
                switch (edit.EditKind)
                {
                    case PrefabEdit.Kind.Reference:
                        // the object built for the field goes: the prefab had only the other
                        var own = GetPath(component, edit.Path) as Component;
                        var shared = GetPath(component, path);
                        SetPath(component, edit.Path, shared);
                        if (own != null && own != shared && own.gameObject != host)
                        {
                            World.DestroyNow(own.gameObject);
                        }
                        break;
                    case PrefabEdit.Kind.Parent:
                        var child = GameObjectAt(component, edit.Path);
                        var parent = GameObjectAt(component, path);
                        if (child != null && parent != null)
                        {
                            child.transform.SetParent(parent.transform, false);
                        }
                        break;
                    case PrefabEdit.Kind.Inactive:
                        GameObjectAt(component, edit.Path)?.SetActive(false);
                        break;
                }
            }
        }

        // The object at a path of serialized fields naming a GameObject or a component.
        private static GameObject GameObjectAt(object target, string path)
        {
            var value = GetPath(target, path);
            return value as GameObject ?? (value as Component)?.gameObject;
        }

        // The value at a path of serialized fields from target: "field", "field.field" or "field[i].field"; null where one is missing.
        private static object GetPath(object target, string path)
        {
            foreach (var part in path.Split('.'))
            {
                if (target == null)
                {
                    return null;
                }
                int index;
                var field = PathField(target, part, out index);
                if (field == null)
                {
                    return null;
                }
                target = field.GetValue(target);
                if (index >= 0)
                {
                    target = ((IList)target)[index];
                }
            }
            return target;
        }

        // Sets the value at a path of serialized fields (see GetPath); an array or list is copied.
        private static void SetPath(object target, string path, object value)
        {
            var array = value as Array;
            var list = value as IList;
            if (array != null)
            {
                value = array.Clone();
            }
            else if (list != null)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(item);
                }
                value = copy;
            }
            var last = path.LastIndexOf('.');
            if (last >= 0)
            {
                target = GetPath(target, path.Substring(0, last));
            }
            int index = -1;
            var field = target == null ? null : PathField(target, path.Substring(last + 1), out index);
            if (field == null)
            {
                return;
            }
            if (index >= 0)
            {
                ((IList)field.GetValue(target))[index] = value;
            }
            else
            {
                field.SetValue(target, value);
            }
        }

        // The serialized field a part of a path names ("field" or "field[i]", index -1 without one); logs a part naming none.
        private static FieldInfo PathField(object target, string part, out int index)
        {
            index = -1;
            var bracket = part.IndexOf('[');
            if (bracket >= 0)
            {
                index = int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2));
                part = part.Substring(0, bracket);
            }
            var field = SerializedFields(target.GetType()).FirstOrDefault(f => f.Name == part);
            if (field == null)
            {
                Debug.LogError("Player.RegisterPrefab*: " + target.GetType().Name + " has no serialized field " + part);
            }
            return field;
        }

        private static bool IsMissing(object value)
        {
            return value == null || (value is Object && !Object.IsAlive((Object)value));
        }

        // Makes what a serialized field declared as this type would have held (type: the one built, see HeldTypes): a child object
        // with the component, a plain child, a new instance. A field whose type is that of a component above it (a cell's table,
        // a view's controller) gets that component.
        private static object Make(Type declared, Type type, string name, GameObject host, int depth, List<Component> chain)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type == typeof(GameObject))
            {
                return NewChild(name, host);
            }
            if (typeof(Component).IsAssignableFrom(declared))
            {
                for (int i = chain.Count - 2; i >= 0; i--)
                {
                    if (declared.IsInstanceOfType(chain[i]))
                    {
                        return chain[i];
                    }
                }
                if (type.IsAbstract || type.IsInterface)
                {
                    return null;
                }
                var child = NewChild(name, host);
                var component = child.AddComponent(type);
                if (component != null && !(component is Transform))
                {
                    chain.Add(component);
                    FillAsEdited(component, child, depth + 1, chain);
                    chain.RemoveAt(chain.Count - 1);
                }
                return component;
            }
            if (type.IsAbstract || type.IsInterface)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type) || type.IsValueType || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            var instance = Activator.CreateInstance(type);
            Fill(instance, host, depth + 1, chain);
            return instance;
        }

        // The component types a field declared as `declared` held on an owner of that type: the prefab held the one the owner's code was
        // written for. Of the declared type (if concrete) and its concrete subclasses in the owner's assembly, those nearest the owner:
        // the longest namespace in common, then the longest start of the class name in common. The declared type when it is among them
        // or when they are subclasses some field declares (they have their own places); else the nearest ones (an array of an abstract
        // type holds one of each: a hand-rank's card presets).
        private static Type[] HeldTypes(Type declared, Type owner)
        {
            Type[] held;
            if (_heldTypes.TryGetValue((declared, owner), out held))
            {
                return held;
            }
            held = new[] { declared };
            if (typeof(Component).IsAssignableFrom(declared) && !declared.IsSealed && declared.Assembly == owner.Assembly)
            {
                var candidates = Resources.LoadableTypes(owner.Assembly)
                    .Where(t => declared.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                    .OrderBy(t => t.Name)
                    .ToArray();
                var nearest = candidates
                    .GroupBy(t => (CommonLength(t.Namespace, owner.Namespace, '.'), CommonLength(t.Name, owner.Name, null)))
                    .OrderByDescending(g => g.Key.Item1).ThenByDescending(g => g.Key.Item2)
                    .Select(g => g.ToArray())
                    .FirstOrDefault();
                if (nearest != null && !nearest.Contains(declared) && (declared.IsAbstract || !nearest.Any(FieldTypes(owner.Assembly).Contains)))
                {
                    held = nearest;
                }
                else if (declared.IsAbstract)
                {
                    held = new Type[0];
                }
            }
            else if (declared.IsAbstract || declared.IsInterface)
            {
                held = new Type[0];
            }
            _heldTypes[(declared, owner)] = held;
            return held;
        }

        // The types the serialized fields of the assembly's components declare (an array's or list's element type).
        private static HashSet<Type> FieldTypes(Assembly assembly)
        {
            HashSet<Type> types;
            if (!_fieldTypes.TryGetValue(assembly, out types))
            {
                types = new HashSet<Type>(Resources.LoadableTypes(assembly)
                    .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsGenericTypeDefinition)
                    .SelectMany(SerializedFields)
                    .Select(f => ElementType(f.FieldType) ?? f.FieldType));
                _fieldTypes[assembly] = types;
            }
            return types;
        }

        // How many parts (split at separator) or, without one, characters two names begin with in common.
        private static int CommonLength(string a, string b, char? separator)
        {
            a = a ?? "";
            b = b ?? "";
            if (separator == null)
            {
                int n = 0;
                while (n < a.Length && n < b.Length && a[n] == b[n])
                {
                    n++;
                }
                return n;
            }
            var pa = a.Split(separator.Value);
            var pb = b.Split(separator.Value);
            int parts = 0;
            while (parts < pa.Length && parts < pb.Length && pa[parts] == pb[parts])
            {
                parts++;
            }
            return parts;
        }

        private static GameObject NewChild(string name, GameObject host)
        {
            var previous = World.NewObjectKind;
            World.NewObjectKind = GameObject.Kind.Asset;
            try
            {
                var child = new GameObject(name);
                child.transform.SetParent(host.transform, false);
                return child;
            }
            finally
            {
                World.NewObjectKind = previous;
            }
        }

        #endregion
    }

    // What the host registered as set in Unity's editor for a component type (see Player.RegisterPrefab*).
    internal sealed class PrefabEdit
    {
        internal enum Kind
        {
            Value,
            Reference,
            Parent,
            Inactive
        }

        internal readonly Kind EditKind;
        internal readonly string Path;
        internal readonly object Value;

        internal PrefabEdit(Kind kind, string path, object value)
        {
            EditKind = kind;
            Path = path;
            Value = value;
        }
    }

    // Instantiate: copies a hierarchy (same names, components, serialized fields), remapping references inside it to the copies.
    // The copy keeps the original's name (Unity adds "(Clone)"; nothing in the game reads it, and the text screen reads better).
    internal static class Cloner
    {
        private const int kMaxCopyDepth = 8;

        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var previous = World.NewObjectKind;
            World.NewObjectKind = GameObject.Kind.Asset;
            GameObject root;
            try
            {
                root = CopyTree(source, null, map);
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                    }
                }
            }
            finally
            {
                World.NewObjectKind = previous;
            }
            root._kind = GameObject.Kind.Scene;
            World.Refresh(root);
            return root;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            var st = source.transform;
            var ct = copy.transform;
            if (parent != null)
            {
                ct.SetParent(parent, false);
            }
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            var sr = (RectTransform)st;
            var cr = (RectTransform)ct;
            cr.anchorMin = sr.anchorMin;
            cr.anchorMax = sr.anchorMax;
            cr.sizeDelta = sr.sizeDelta;
            foreach (var c in source._components)
            {
                if (c is Transform || !Object.IsAlive(c))
                {
                    continue;
                }
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = copy;
                copy._components.Add(cc);
                var b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)cc).SetEnabledSilently(b.enabled);
                }
                map[c] = cc;
            }
            foreach (var child in st._children.ToArray())
            {
                CopyTree(child.gameObject, ct, map);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (var field in Builder.SerializedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (depth >= kMaxCopyDepth)
            {
                return value;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            var type = value.GetType();
            if (type.IsValueType)
            {
                return value;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return value;
            }
            var instance = Activator.CreateInstance(type, true);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
