using System.Collections.Generic;
using UnityEngine;

// Small helpers the scene builders share: objects, labels, buttons and blank placeholder art.
static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static UILabel Label(string name, Transform parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    public static T Button<T>(string name, Transform parent, EventDelegate.Callback onClick, bool active = true) where T : UIButton
    {
        T button = Add<T>(name, parent, active);
        if (onClick != null) EventDelegate.Add(button.onClick, onClick);
        return button;
    }

    public static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick, bool active = true)
    {
        return Button<UIButton>(name, parent, onClick, active);
    }

    public static Sprite Blank() { return new Sprite(); }

    public static AudioClip Silence() { return new AudioClip(); }

    public static List<Sprite> Blanks(int count)
    {
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 0; i < count; i++) sprites.Add(Blank());
        return sprites;
    }
}
