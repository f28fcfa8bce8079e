using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;

/// <summary>
/// Per-player UI input; each joined controller gets its own event system bound to its own panel.
/// </summary>
public class UIPlayer : MonoBehaviour
{
    [SerializeField]
    private PlayerInput _playerInput;
    [SerializeField]
    private MultiplayerEventSystem _multiplayerEventSystem;
    [SerializeField]
    private InputSystemUIInputModule _uiInputModule;

    /// <summary>
    /// Done in Awake so the module is bound before Setup or any UI navigation uses it.
    /// </summary>
    void Awake()
    {
        // The UIInputModule that goes along with the MultiplayerEventSystem must use the actions owned by the player input.
        _uiInputModule.actionsAsset = _playerInput.actions;
        _playerInput.uiInputModule = _uiInputModule;
    }

    public void Setup(GameObject firstSelectedGameObject, GameObject playerRoot)
    {
        _multiplayerEventSystem.firstSelectedGameObject = firstSelectedGameObject;
        // playerRoot confines this player's navigation to its own panel.
        _multiplayerEventSystem.playerRoot = playerRoot;
    }

    // Callbacks
    void OnCancel()
    {
        // Destroying the player object makes the input manager report the player as left.
        Destroy(gameObject);
    }
}
