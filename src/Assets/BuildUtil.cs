// Helpers for the scene and prefab builders: the game's scenes and prefabs are built in code here,
// standing in for the Unity editor's scene and prefab files.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class BuildUtil {
    public static GameObject Go(string name, Transform parent, params Type[] components) {
        GameObject go = new GameObject(name, components);
        if (parent != null) {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static T Add<T>(Transform parent, string name) where T : Component {
        return Go(name, parent).AddComponent<T>();
    }

    public static Text Label(Transform parent, string name, string text = "") {
        Text label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>A button whose click calls target.method (with a static argument when given).</summary>
    public static Button Btn(Transform parent, string name, UnityEngine.Object target, string method, object argument = null) {
        GameObject go = Go(name, parent, typeof(Image));
        Button button = go.AddComponent<Button>();
        if (target != null) {
            button.onClick.AddPersistentListener(target, method, argument);
        }
        return button;
    }

    public static void Set(object target, string field, object value) {
        SerializedFields.Set(target, field, value);
    }

    public static Sprite Art(string name) {
        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
