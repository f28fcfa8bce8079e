using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem.UI;

/// <summary>
/// The lobby's UI player: one per joined device, with its own event system for its own panel.
/// </summary>
public static partial class Prefabs
{
    private static GameObject _uiPlayer;

    /// <summary>
    /// PlayerInput (a "UI" map whose Cancel makes the player leave), UIPlayer, MultiplayerEventSystem
    /// and InputSystemUIInputModule on one object.
    /// </summary>
    public static GameObject LobbyUIPlayer => _uiPlayer ??= EngineHost.BuildPrefab("UIPlayer", root =>
    {
        Actions(root, "UI", new string[0], "Cancel");
        root.AddComponent<MultiplayerEventSystem>();
        root.AddComponent<InputSystemUIInputModule>();
        UIPlayer uiPlayer = root.AddComponent<UIPlayer>();
        // Its private fields each take the component of their type on this object.
        foreach (FieldInfo member in typeof(UIPlayer).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
        {
            member.SetValue(uiPlayer, root.GetComponent(member.FieldType));
        }
    });
}
