using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using TMPro;

public class CalibrationWarningMessageHandler : MonoBehaviour
{
    public GameObject textBodyObject;
    public bool textBodyObjectNeeded;
    public VerticalLayoutGroup verticalLayoutGroup;
    public int BottomPaddingIfTextObjectNeeded;

    public LocalizedString titleLocalizedString;
    public LocalizedString messageLocalizedString;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI messageText;

    /// <summary>
    /// Runs on every enable, so the texts are fetched again each time the panel is shown.
    /// </summary>
    private void OnEnable()
    {
        TextBodyObjectNeededCheck();
    }

    /// <summary>
    /// Shows or hides the object with the text bodypart based on the needs,
    /// and applys the correct bottom padding the be properly positioned.
    /// </summary>
    private void TextBodyObjectNeededCheck()
    {
        if (textBodyObjectNeeded)
        {
            textBodyObject.SetActive(true);
        }
        else
        {
            textBodyObject.SetActive(false);
            // Bottom padding is changed only when the body is hidden. When the body is shown, the
            // layout group keeps its current padding.
            verticalLayoutGroup.padding.bottom = BottomPaddingIfTextObjectNeeded;
        }

        // An empty reference keeps whatever text is already in the component.
        if (!titleLocalizedString.IsEmpty)
        {
            titleText.text = titleLocalizedString.GetLocalizedString();
        }
        if (!messageLocalizedString.IsEmpty)
        {
            messageText.text = messageLocalizedString.GetLocalizedString();
        }

    }

}
