// Stand-in for Unity's localization package: a LocalizedString holds its text in the one language shown,
// and LocalizeStringEvent pushes it into the text on its object.
using System;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedString
    {
        [SerializeField] private string m_Text;

        public LocalizedString()
        {
        }

        public LocalizedString(string text)
        {
            m_Text = text;
        }

        public bool IsEmpty => string.IsNullOrEmpty(m_Text);

        public string GetLocalizedString()
        {
            return m_Text;
        }
    }
}

namespace UnityEngine.Localization.Components
{
    public class LocalizeStringEvent : MonoBehaviour
    {
        [SerializeField] private LocalizedString m_StringReference = new LocalizedString();

        public LocalizedString StringReference
        {
            get => m_StringReference;
            set => m_StringReference = value;
        }

        /// <summary>Writes the string into the Text or TextMeshProUGUI on this object.</summary>
        public void RefreshString()
        {
            string value = m_StringReference.GetLocalizedString();
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = value;
                return;
            }

            TextMeshProUGUI textMesh = GetComponent<TextMeshProUGUI>();
            if (textMesh != null)
            {
                textMesh.text = value;
            }
        }
    }
}
