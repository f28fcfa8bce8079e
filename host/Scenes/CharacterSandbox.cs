using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// A stage for the earlier character controllers (started with --scene CharacterSandbox): a
    /// floor, the main camera, the Character at the origin with a Dummy on its left that its punches can push, and
    /// a Keypad wired with nine digit buttons only, which NumericKeypad refuses.
    /// </summary>
    public static void CharacterSandbox()
    {
        GameObject camera = UI.Object("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 2f, -6f);

        BoxCollider floor = UI.Add<BoxCollider>("Floor");
        floor.center = new Vector3(0f, -0.5f, 0f);
        floor.size = new Vector3(100f, 1f, 4f);

        Object.Instantiate(Prefabs.Character).name = "Character";

        CharacterController dummy = UI.Add<CharacterController>("Dummy");
        dummy.center = new Vector3(0f, 1f, 0f);
        dummy.gameObject.layer = Prefabs.EnemyLayer;
        dummy.transform.position = new Vector3(-1.8f, 0f, 0f);

        NumericKeypad keypad = UI.Add<NumericKeypad>("Keypad");
        keypad.TargetInputField = UI.InputField("KeypadInput", keypad.gameObject);
        keypad.TargetInputField.textComponent = UI.Text("KeypadText", keypad.TargetInputField.gameObject);
        keypad.DeleteButton = UI.Button("DeleteButton", keypad.gameObject);
        keypad.NumberButtons = new Button[9];
        for (int i = 0; i < keypad.NumberButtons.Length; i++)
        {
            keypad.NumberButtons[i] = UI.Button("Digit" + i, keypad.gameObject);
        }
    }
}
