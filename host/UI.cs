using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Compact helpers for building scene and prefab content in code: objects, UI elements, pages,
/// placeholder assets, and filling a component's unset object fields by name.
/// </summary>
public static class UI
{
    /// <summary>
    /// A new object under parent (or at the root), with the components given.
    /// </summary>
    public static GameObject Object(string name, GameObject parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>
    /// A new object under parent with a component T, which is returned.
    /// </summary>
    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Object(name, parent).AddComponent<T>();
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Button Button(string name, GameObject parent)
    {
        return Add<Button>(name, parent);
    }

    public static Image Image(string name, GameObject parent)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = Sprite(name);
        return image;
    }

    /// <summary>
    /// A Page object, hidden until its PageManager shows it.
    /// </summary>
    public static Page Page(string name, GameObject parent)
    {
        Page page = Add<Page>(name, parent);
        page.gameObject.SetActive(false);
        return page;
    }

    /// <summary>
    /// An empty object under parent at a local position.
    /// </summary>
    public static Transform Point(string name, GameObject parent, Vector3 position)
    {
        Transform point = Object(name, parent).transform;
        point.localPosition = position;
        return point;
    }

    /// <summary>
    /// A solid box under parent, placed by its local centre.
    /// </summary>
    public static BoxCollider Box(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        BoxCollider box = Add<BoxCollider>(name, parent);
        box.transform.localPosition = position;
        box.size = size;
        return box;
    }

    /// <summary>
    /// Sets every unset public or [SerializeField] field of target whose type is GameObject or a
    /// Component to the object (or its component) under root named like the field ("_mainPage"
    /// finds "MainPage"). Returns target.
    /// </summary>
    public static T Fill<T>(T target, GameObject root) where T : Component
    {
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                bool objectField = field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType);
                if (!serialized || !objectField || field.GetValue(target) as UnityEngine.Object != null)
                {
                    continue;
                }
                GameObject found = Find(root.transform, field.Name.TrimStart('_'));
                if (found == null)
                {
                    continue;
                }
                object value = field.FieldType == typeof(GameObject) ? found : found.GetComponent(field.FieldType);
                if (value as UnityEngine.Object != null)
                {
                    field.SetValue(target, value);
                }
            }
        }
        return target;
    }

    /// <summary>
    /// The object under root (root included, inactive ones too) whose name matches, ignoring case.
    /// </summary>
    public static GameObject Find(Transform root, string name)
    {
        if (string.Equals(root.name, name, StringComparison.OrdinalIgnoreCase))
        {
            return root.gameObject;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            GameObject found = Find(root.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// A blank placeholder sprite.
    /// </summary>
    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// A silent placeholder clip of the given length.
    /// </summary>
    public static AudioClip Clip(string name, float seconds = 1f)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
