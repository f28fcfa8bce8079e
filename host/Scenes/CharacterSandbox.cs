using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A stage for the earlier character controllers (started with --scene CharacterSandbox): a
    /// floor, the main camera, the Character at the origin with a Dummy on its left that its punches can push, and
    /// a keypad (KeypadInput) wired with nine digit buttons only, which NumericKeypad refuses.
    /// </summary>
    public static void CharacterSandbox()
    {
        MainCamera(new Vector3(0f, 2f, -6f));
        UI.Box("Floor", null, new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 4f));

        Object.Instantiate(Prefabs.Character).name = "Character";

        CharacterController dummy = UI.Add<CharacterController>("Dummy");
        dummy.center = new Vector3(0f, 1f, 0f);
        dummy.gameObject.layer = Prefabs.EnemyLayer;
        dummy.transform.position = new Vector3(-1.8f, 0f, 0f);
        Keypad("Keypad", null, "Digit", 9);
    }
}
