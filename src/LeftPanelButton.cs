/*
 * A side-panel button that tracks three flags: activated, toggled (selected) and hovered. It maps
 * them onto one of six ButtonStates, each painted by a ColorObject. Pointer events and
 * ButtonSetToggleState change the flags and the state, then UpdateGraphics applies the colours for
 * that state. Every colour helper re-checks activated, so a deactivated button ignores hover and
 * selection colours and an activated one ignores the deactivated colour. LeftPanelHandler finds
 * buttons by deviceType and panelType.
 */
using QuavaVex.SimSportsDevices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Color = UnityEngine.Color;

public class LeftPanelButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public SimDeviceType deviceType;
    public ContentPanelType panelType;
    public Button button;

    [Space(5)]
    public bool toggleButton;

    [Space(5)]
    public bool activated;
    private bool toggleState;

    private enum ButtonStates
    {
        ActiveNoHover,
        ActiveHover,
        SelectedNoHover,
        SelectedHover,
        Deactivated,
        None
    }

    /// <summary>
    /// Stays None until Start or an event sets it. In that state UpdateGraphics only logs a
    /// warning.
    /// </summary>
    private ButtonStates buttonState = ButtonStates.None;
    private bool mouseHover;

    [Space(5)]
    public ColorObject colorActiveObj;

    public ColorObject colorActiveSelectObj;
    public ColorObject colorActiveHoverObj;
    public ColorObject colorActiveHoverSelectObj;
    public ColorObject colorDeactivatedObj;

    // Start is called before the first frame update
    private void Start()
    {
        CheckState();
        UpdateGraphics();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseHover = true;

        // Hover states are set even on a deactivated button. The colour helpers then paint nothing
        // because activated is false, so the deactivated colours remain.
        if (toggleState)
        {
            buttonState = ButtonStates.SelectedHover;
            UpdateGraphics();
        }
        else
        {
            buttonState = ButtonStates.ActiveHover;
            UpdateGraphics();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseHover = false;

        // On leaving, the selected colours are kept only for toggle buttons. Entering checks only
        // toggleState, so a selected non-toggle button shows the selected-hover colour while the
        // pointer is over it.
        if (toggleState && toggleButton)
        {
            buttonState = ButtonStates.SelectedNoHover;
            UpdateGraphics();
        }
        else
        {
            buttonState = ButtonStates.ActiveNoHover;
            UpdateGraphics();
        }
    }

    public void ButtonActivate()
    {
        activated = true;
        button.interactable = true;

        // Paints the active default colours directly. buttonState keeps its old value until the
        // next pointer event or toggle change.
        ButtonActiveDefault();
    }

    public void ButtonDeactivate()
    {
        activated = false;
        button.interactable = false;
        // Deactivating also clears the selection, so a button that is activated again starts
        // unselected.
        toggleState = false;

        buttonState = ButtonStates.Deactivated;
        UpdateGraphics();
    }

    private void ButtonActiveDefault()
    {
        if (activated)
        {
            colorActiveObj.SetColors();
        }
    }

    private void ButtonActiveSelect()
    {
        if (activated)
        {
            colorActiveSelectObj.SetColors();
        }
    }

    private void ButtonActiveHover()
    {
        if (activated)
        {
            colorActiveHoverObj.SetColors();
        }
    }

    private void ButtonActiveHoverSelect()
    {
        if (activated)
        {
            colorActiveHoverSelectObj.SetColors();
        }
    }

    private void ButtonInactive()
    {
        if (activated == false)
        {
            colorDeactivatedObj.SetColors();
        }
    }

    public void UpdateGraphics()
    {
        switch (buttonState)
        {
            case ButtonStates.None:
                Debug.LogWarning("A button had no state when trying to update graphics state for button");
                break;

            case ButtonStates.Deactivated:
                ButtonInactive();
                break;

            case ButtonStates.ActiveNoHover:
                ButtonActiveDefault();
                break;

            case ButtonStates.ActiveHover:
                ButtonActiveHover();
                break;

            case ButtonStates.SelectedNoHover:
                ButtonActiveSelect();
                break;

            case ButtonStates.SelectedHover:
                ButtonActiveHoverSelect();
                break;
        }
    }

    private void CheckState()
    {
        // Priority is activated first, then hover, then toggle. Example: activated, hovered and
        // toggled gives SelectedHover. A button that is not activated gives Deactivated whatever
        // the other flags are.
        if (activated)
        {
            if (mouseHover)
            {
                if (toggleState)
                {
                    buttonState = ButtonStates.SelectedHover;
                }
                else
                {
                    buttonState = ButtonStates.ActiveHover;
                }
            }
            else
            {
                if (toggleState)
                {
                    buttonState = ButtonStates.SelectedNoHover;
                }
                else
                {
                    buttonState = ButtonStates.ActiveNoHover;
                }
            }
        }
        else
        {
            buttonState = ButtonStates.Deactivated;
        }
    }

    public void ButtonSetToggleState(bool state)
    {
        toggleState = state;
        // Clears hover, so a button changed while the pointer is still over it shows the non-hover
        // colours until the pointer enters again.
        mouseHover = false;

        CheckState();
        UpdateGraphics();
    }
}
