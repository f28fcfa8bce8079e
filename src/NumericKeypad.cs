using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen digit pad that appends to or trims TargetInputField.
/// </summary>
public class NumericKeypad : MonoBehaviour
{
    public InputField TargetInputField;
    public Button DeleteButton;
    /// <summary>
    /// Button index is the digit it inserts.
    /// </summary>
    public Button[] NumberButtons; // 10 digits

    void Awake()
    {
        // Assert that I have exactly 10 buttons (from 0 to 9) 
        if (NumberButtons.Length != 10)
        {
            Debug.LogError("NumberButtons must be 10");
            // With a wrong count, no button, delete included, gets any listener.
            return;
        }

        // Add delete behavior to delete button
        DeleteButton.onClick.AddListener(Delete);

        // Attach behavior to digit buttons
        for (int i = 0; i < NumberButtons.Length; i++)
        {
            // Copied into a local so each lambda keeps its own digit rather than the final loop
            // value.
            string digit = i.ToString();
            NumberButtons[i].onClick.AddListener(() => { Insert(digit); });
        }
    }

    private void Delete()
    {
        // Check if there is nothing to delete
        if (TargetInputField.text.Length == 0)
            return;

        // Cut last digit
        TargetInputField.text = TargetInputField.text.Substring(0, TargetInputField.text.Length - 1);
    }

    private void Insert(string digit)
    {
        TargetInputField.text += digit;
    }
}
