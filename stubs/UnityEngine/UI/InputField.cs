// Stand-in for Unity's UnityEngine.UI.InputField (plain engine replacement for this project).
namespace UnityEngine.UI
{
    /// <summary>
    /// A selectable holding editable text, shown in its textComponent when it has one.
    /// </summary>
    public class InputField : Selectable
    {
        [SerializeField]
        private string m_Text = "";

        public Text textComponent;

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (textComponent != null)
                {
                    textComponent.text = m_Text;
                }
            }
        }
    }
}
