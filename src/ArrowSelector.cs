/*
 * Provides a selectable control that cycles through a string array with its previous/next buttons
 * or with left/right navigation, wrapping at both ends. Changing the index through the Value
 * setter, the buttons or navigation raises onValueChanged and then redraws ValueText.
 * SetValueWithoutNotify only redraws. Text is null for an index outside the array, so such an
 * index shows an empty label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ArrowSelector : Selectable
{
    [Header("UI")]
    public Button ButtonPrev;
    public Button ButtonNext;
    public Text ValueText;

    [Header("Data")]
    public string[] Options;
    private int _value;

    public UnityEvent<int> onValueChanged;

    public string Text => _value >= 0 && _value < Options.Length ? Options[_value] : null;

    public int Value
    {
        get
        {
            return _value;
        }

        set
        {
            SetValue(value);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        ButtonPrev.onClick.AddListener(PrevOption);
        ButtonNext.onClick.AddListener(NextOption);
    }

    protected override void Start()
    {
        base.Start();

        RefreshText();
    }

    public override void OnMove(AxisEventData eventData)
    {
        base.OnMove(eventData);

        if (eventData.moveDir == MoveDirection.Left)
        {
            PrevOption();
        }
        else if (eventData.moveDir == MoveDirection.Right)
        {
            NextOption();
        }
    }

    private void PrevOption()
    {
        // Check if there are options, if not cancel
        if (Options.Length == 0)
            return;

        // Adding Length before subtracting keeps the sum non-negative: with 3 options, index 0
        // goes to (0+3-1)%3 = 2 rather than -1.
        int value = (_value + Options.Length - 1) % Options.Length;
        SetValue(value);
    }
    private void NextOption()
    {
        // Check if there are options, if not cancel
        if (Options.Length == 0)
            return;

        // With 3 options, index 2 wraps to (2+1)%3 = 0.
        int value = (_value + 1) % Options.Length;
        SetValue(value);
    }

    private void RefreshText()
    {
        if(Text == null)
        {
            ValueText.text = "";
            return;
        }

        ValueText.text = Text;
    }

    /// <summary>
    /// No range check is made here; an out-of-range value is stored as given, and the label goes
    /// blank through Text.
    /// </summary>
    private void SetValue(int value)
    {
        _value = value;
        onValueChanged.Invoke(_value);

        RefreshText();
    }

    public void SetValueWithoutNotify(int value)
    {
        _value = value;
        RefreshText();
    }
}
