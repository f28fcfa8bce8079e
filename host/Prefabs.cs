using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Builds the game's prefabs in code, each once, when first asked for; these helpers are the parts
/// several prefabs share.
/// </summary>
public static partial class Prefabs
{
    /// <summary>
    /// Registers prefab in Resources under its name, as PhotonNetwork.Instantiate and the spawners
    /// load it; returns it.
    /// </summary>
    private static GameObject Resource(GameObject prefab)
    {
        EngineHost.RegisterResource(prefab.name, prefab);
        return prefab;
    }

    /// <summary>
    /// A PlayerInput on root with one action map: Value actions (the code reads their release, and
    /// only theirs reach the messages) and Button actions (acting on a press).
    /// </summary>
    private static void Actions(GameObject root, string map, string[] values, params string[] buttons)
    {
        InputActionAsset actions = ScriptableObject.CreateInstance<InputActionAsset>();
        InputActionMap actionMap = actions.AddActionMap(map);
        foreach (string value in values)
        {
            actionMap.AddAction(value);
        }
        foreach (string button in buttons)
        {
            actionMap.AddAction(button, InputActionType.Button);
        }
        root.AddComponent<PlayerInput>().actions = actions;
    }

    /// <summary>
    /// The tag's sprite, following its object at the given height.
    /// </summary>
    private static void TeamTag(TeamTagManager tag, float height)
    {
        tag.TeamTag = UI.Add<SpriteRenderer>("TeamTag", tag.gameObject);
        tag.ObjectToFollow = tag.transform;
        tag.TagHeight = height;
    }

    /// <summary>
    /// Hidden objects under root, one a name: the effects shown while they play.
    /// </summary>
    private static void Hidden(GameObject root, params string[] names)
    {
        foreach (string name in names)
        {
            UI.Object(name, root).SetActive(false);
        }
    }
}
