// Helpers for the scene and prefab builders: the game's scenes and prefabs are built in code here,
// standing in for the Unity editor's scene and prefab files.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class BuildUtil {
    public static GameObject NewObject(string name, Transform parent, params Type[] components) {
        GameObject go = new GameObject(name, components);
        if (parent != null) {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static T AddChild<T>(Transform parent, string name) where T : Component {
        return NewObject(name, parent).AddComponent<T>();
    }

    public static Text AddLabel(Transform parent, string name, string text = "") {
        Text label = AddChild<Text>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>A button whose click calls target.method.</summary>
    public static Button AddButton(Transform parent, string name, UnityEngine.Object target, string method) {
        GameObject go = NewObject(name, parent, typeof(Image));
        Button button = go.AddComponent<Button>();
        if (target != null) {
            button.onClick.AddPersistentListener(target, method);
        }
        return button;
    }

    public static void SetField(object target, string field, object value) {
        SerializedFields.Set(target, field, value);
    }

    public static Sprite BlankSprite(string name) {
        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
