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

    public static UILabel Label(string name, Transform parent)
    {
        return Add<UILabel>(name, parent);
    }

    // a fixed text: the label shows the key's text in the current language (NGUI's UILocalize)
    public static UILabel Text(string name, Transform parent, string key)
    {
        UILabel label = Label(name, parent);
        label.gameObject.AddComponent<UILocalize>().key = key;
        return label;
    }

    // a label that shows one of Game_Resources' values
    public static CitySceneFillLabel Fill(string name, Transform parent, Game_Resources.GetValueEnum value)
    {
        CitySceneFillLabel fill = Label(name, parent).gameObject.AddComponent<CitySceneFillLabel>();
        fill.value = value;
        return fill;
    }

    // a UISprite whose name follows the race: one name per race (ArmySettings.Race order), or set by hand
    public static CustomRaceSprite RaceSprite(string name, Transform parent, string[] perRace = null, bool manual = false)
    {
        CustomRaceSprite sprite = Add<UISprite>(name, parent).gameObject.AddComponent<CustomRaceSprite>();
        sprite.spriteNameRace = perRace;
        sprite.manualSet = manual;
        return sprite;
    }

    static GameObject gamePrefab; // kept across loads, made again after EngineHost.Reset

    // the Game_Resources prefab the main menu and the map make the game's state from
    public static GameObject GamePrefab()
    {
        if (!gamePrefab) gamePrefab = EngineHost.Prefab("Game_Resources", root => root.AddComponent<Game_Resources>());
        return gamePrefab;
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
