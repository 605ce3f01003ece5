/*
 * A dialog component that fills optional text fields and localized button labels, hands its yes/no
 * buttons to callers, and destroys its own GameObject when closed. Only Notification dialogs close
 * on their own. Update counts dialogTime down each frame and closes the dialog once it is zero or
 * below. The setters log a warning instead of throwing when their target field is unassigned, so
 * one component can serve layouts that have only some of the fields.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class DialogBoxBehavior : MonoBehaviour
{
    [SerializeField] private float dialogTime;
    [SerializeField] private DialogType DialogType;
    [SerializeField] private Text dialogText;
    [SerializeField] private Text titleText;
    [SerializeField] private Text subtitleText;
    [SerializeField] private Text dialogTitle;
    [SerializeField] private LocalizeStringEvent ButtonOkText;
    [SerializeField] private LocalizeStringEvent ButtonCancelText;
    [SerializeField] private Button userAskButtonYes, userAskButtonNo;

    // Update is called once per frame
    private void Update()
    {
        // Other dialog types never time out. They close only through CloseDialog or
        // OnDestroyButtonClick.
        switch (DialogType)
        {
            case DialogType.Notification:
                NotificationUpdateStep();
                break;
        }
    }

    public void CloseDialog()
    {
        // Destroys the whole GameObject, not just this component. Unity carries out the
        // destruction at the end of the current frame.
        Destroy(this.gameObject);
    }

    private void NotificationUpdateStep()
    {
        // Example: with dialogTime 3 at 60 frames per second, each frame subtracts about 0.0167,
        // so the dialog closes after roughly 180 frames. A value of 0 or less closes it on the
        // first Update.
        if (dialogTime > 0.0f)
        {
            dialogTime -= Time.deltaTime;
        }
        else
        {
            CloseDialog();
        }
    }

    public void SetDialogText(string text)
    {
        if (dialogText != null)
        {
            dialogText.text = text;
        }
        else
        {
            Debug.LogWarning("Dialog text is null. Are you sure this dialog supports dialog Text?");
        }
    }

    public void SetTitleText(string text)
    {
        if (titleText != null)
        {
            titleText.text = text;
        }
        else
        {
            Debug.LogWarning("Title text is null. Are you sure this dialog supports a title Text?");
        }
    }

    public void SetSubTitleText(string text)
    {
        if (subtitleText != null)
        {
            subtitleText.text = text;
        }
        else
        {
            Debug.LogWarning("Title text is null. Are you sure this dialog supports a title Text?");
        }
    }

    public void SetDialogTitleText(string text)
    {
        if (dialogTitle != null)
        {
            dialogTitle.text = text;
        }
        else
        {
            Debug.LogWarning("Title text is null. Are you sure this dialog supports a title Text?");
        }
    }

    public void SetButtonOKText(LocalizedString text)
    {
        if (ButtonOkText != null)
        {
            // Assigning the reference and then calling RefreshString updates the shown label right
            // away instead of waiting for a locale change.
            ButtonOkText.StringReference = text;
            ButtonOkText.RefreshString();
        }
        else
        {
            Debug.LogWarning("Button text is null. Are you sure this dialog supports a button Text?");
        }
    }

    public void SetButtonCancelText(LocalizedString text)
    {
        if (ButtonCancelText != null)
        {
            ButtonCancelText.StringReference = text;
            ButtonCancelText.RefreshString();
        }
        else
        {
            Debug.LogWarning("Button text is null. Are you sure this dialog supports a button Text?");
        }
    }

    /// <summary>
    /// Only Notification dialogs read this value. Setting it while the countdown is running
    /// restarts the countdown from the new value.
    /// </summary>
    public void SetDialogTime(float seconds)
    {
        dialogTime = seconds;
    }

    /// <summary>
    /// The dialog adds no listeners to these buttons. Callers attach their own handlers to the
    /// returned buttons.
    /// </summary>
    public Button GetUserAskButtonYes()
    {
        return userAskButtonYes;
    }

    public Button GetUserAskButtonNo()
    {
        return userAskButtonNo;
    }

    public void OnDestroyButtonClick()
    {
        CloseDialog();
    }
}
