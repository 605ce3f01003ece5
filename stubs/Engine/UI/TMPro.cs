// Stand-in for Unity's UI text component TMPro.TextMeshProUGUI: its text and colour.
using StandIn;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [UnityEngine.SerializeField] private string m_text = "";

        public string text
        {
            get => m_text;
            set => m_text = value;
        }

        protected internal override string Describe()
        {
            return "TMP " + UiCommands.Quote(m_text) + " color=" + color;
        }
    }
}
