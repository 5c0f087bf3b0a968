// Prefabs in the stand-in for the Unity engine: a view file is plain XML. A <GameObject name=".."
// active=".."> element holds one element per component, named by its class, whose attributes set
// serialized fields (or the engine's own properties) by name; a reference takes the path of an
// object in the same file; child <GameObject> elements nest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine.Serialization;

namespace UnityEngine
{
    public static class ViewFile
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>Finds an asset of the given type by key: view files, text files and images under Assets/.</summary>
        public static Func<string, Type, Object> AssetResolver { get; set; }

        /// <summary>Builds the prefab asset that the XML describes; its objects stay outside the scene.</summary>
        public static GameObject Load(string xml, string assetName)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            bool wasLoading = PlayerLoop.LoadingAsset;
            PlayerLoop.LoadingAsset = true;
            try
            {
                List<KeyValuePair<XmlElement, Component>> pending = new List<KeyValuePair<XmlElement, Component>>();
                GameObject root = Build(doc.DocumentElement, null, pending);
                if (string.IsNullOrEmpty(root.name)) root.name = assetName;
                foreach (KeyValuePair<XmlElement, Component> p in pending) Apply(p.Key, p.Value, root);
                return root;
            }
            finally
            {
                PlayerLoop.LoadingAsset = wasLoading;
            }
        }

        private static GameObject Build(XmlElement element, Transform parent, List<KeyValuePair<XmlElement, Component>> pending)
        {
            GameObject go = new GameObject(element.GetAttribute("name"));
            string active = element.GetAttribute("active");
            go.m_ActiveSelf = active.Length == 0 || bool.Parse(active);
            if (element.HasAttribute("layer")) go.layer = int.Parse(element.GetAttribute("layer"), CultureInfo.InvariantCulture);
            go.AddComponent<RectTransform>();
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            foreach (XmlNode node in element.ChildNodes)
            {
                if (!(node is XmlElement child)) continue;
                if (child.Name == "GameObject")
                {
                    Build(child, go.transform, pending);
                    continue;
                }
                Type type = FindType(child.Name);
                Component c = go.GetComponent(type) ?? go.AddComponent(type);
                pending.Add(new KeyValuePair<XmlElement, Component>(child, c));
            }
            return go;
        }

        private static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) found = t;
                }
            }
            s_Types[name] = found ?? throw new ArgumentException("View file names an unknown component: " + name);
            return found;
        }

        private static void Apply(XmlElement element, Component c, GameObject root)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                FieldInfo field = FindField(c.GetType(), attribute.Name);
                if (field != null)
                {
                    field.SetValue(c, Parse(attribute.Value, field.FieldType, root));
                    continue;
                }
                PropertyInfo property = c.GetType().GetProperty(attribute.Name, BindingFlags.Instance | BindingFlags.Public);
                if (property == null || !property.CanWrite) throw new ArgumentException("No field " + attribute.Name + " on " + c.GetType().Name);
                property.SetValue(c, Parse(attribute.Value, property.PropertyType, root));
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(f)) continue;
                    if (f.Name == name) return f;
                    foreach (FormerlySerializedAsAttribute a in f.GetCustomAttributes<FormerlySerializedAsAttribute>()) if (a.oldName == name) return f;
                }
            }
            return null;
        }

        private static float F(string s) => float.Parse(s.Trim(), CultureInfo.InvariantCulture);

        private static object Parse(string text, Type type, GameObject root)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return bool.Parse(text);
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type.IsPrimitive) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            string[] parts = text.Split(',');
            if (type == typeof(Vector2)) return new Vector2(F(parts[0]), F(parts[1]));
            if (type == typeof(Vector3)) return new Vector3(F(parts[0]), F(parts[1]), parts.Length > 2 ? F(parts[2]) : 0f);
            if (type == typeof(Color))
            {
                if (ColorUtility.TryParseHtmlString(text, out Color color)) return color;
                return new Color(F(parts[0]), F(parts[1]), F(parts[2]), parts.Length > 3 ? F(parts[3]) : 1f);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string[] items = text.Length == 0 ? new string[0] : text.Split(';');
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (string item in items) list.Add(Parse(item.Trim(), element, root));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (typeof(GameObject).IsAssignableFrom(type)) return Resolve(text, root);
            if (typeof(Component).IsAssignableFrom(type)) return Resolve(text, root)?.GetComponent(type);
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (AssetResolver == null) throw new InvalidOperationException("No asset resolver for " + text);
                return AssetResolver(text, type);
            }
            throw new ArgumentException("A view file cannot set a field of type " + type.Name);
        }

        /// <summary>A path of names from the file's root ("." is the root), or the name of any object in the file.</summary>
        private static GameObject Resolve(string path, GameObject root)
        {
            if (path.Length == 0) return null;
            if (path == ".") return root;
            Transform t = root.transform.Find(path);
            if (t != null) return t.gameObject;
            List<GameObject> all = new List<GameObject>();
            root.transform.CollectSubtree(all);
            GameObject byName = all.Find(g => g.name == path);
            return byName ?? throw new ArgumentException("View file refers to a missing object: " + path);
        }
    }
}
