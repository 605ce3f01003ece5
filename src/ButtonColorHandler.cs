/*
 * Recolours a set of Text and Image entries to follow a Unity Button's state, with colours the
 * Button's own transition does not control. Pointer events reach it through an EventTrigger found
 * or added in OnEnable, and Start registers the four listeners. Each listener calls ApplyColor
 * with a state, and ApplyColor passes that state to every text and image entry. Interactable
 * changes made through SetButtonInteractable set a flag. The next LateUpdate consumes that flag
 * and repaints as normal or disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonColorHandler : MonoBehaviour
{
#region Public
    public Button button;
    public EventTrigger eventTrigger;

    public List<ButtonColorText> buttonColorTexts = new List<ButtonColorText>();
    public List<ButtonColorImage> buttonColorImages = new List<ButtonColorImage>();
#endregion

#region Private
    /// <summary>
    /// Set by SetButtonInteractable and cleared by HandleButtonInteractable, so each interactable
    /// change causes exactly one repaint.
    /// </summary>
    private bool _updateGraphics;
#endregion

#region Init
    /// <summary>
    /// If no button is assigned and none is on this GameObject, Start and LateUpdate find button
    /// still null. Start then skips painting and listener registration.
    /// </summary>
    private void Awake()
    {
        if(button == null)
        {
            button = GetComponent<Button>();

            if(button == null) 
            { 
                Debug.LogError("ButtonColorHandler had no button assigned. Returning.");
                return; 
            }
        }
    }

    private void OnEnable()
    {
        if (eventTrigger == null)
        {
            eventTrigger = gameObject.GetComponent<EventTrigger>();

            // Create EventTrigger if it's does not exist.
            if (eventTrigger == null)
                eventTrigger = gameObject.AddComponent<EventTrigger>();
        }
    }

    /// <summary>
    /// Runs after OnEnable, so eventTrigger is already set when AddEvent appends to it. Start runs
    /// once per component, so the listeners are not added twice.
    /// </summary>
    void Start()
    {
        if(button == null)
        {
            return;
        }

        ButtonStateNormal();

        AddEvent(EventTriggerType.PointerEnter, OnPointerEnter);
        AddEvent(EventTriggerType.PointerExit, OnPointerExit);
        AddEvent(EventTriggerType.PointerDown, OnPointerDown);
        AddEvent(EventTriggerType.PointerUp, OnPointerUp);
    }

    private void LateUpdate()
    {
        //we wait for another late update so the colors we set ourselves are not overwritten by the selected state in button class
        HandleButtonInteractable(); 
    }
#endregion

#region Normal update
    /// <summary>
    /// Without the flag or forceStateChange it does nothing, so most frames leave the colours
    /// alone. An interactable button returns to normal rather than to any hover or pressed colour.
    /// </summary>
    private void HandleButtonInteractable(bool forceStateChange = false)
    {
        if (!_updateGraphics && !forceStateChange)
        {
            return;
        }

        _updateGraphics = false;

        if (button.interactable)
        {
            ButtonStateNormal();
            return;
        }

        ButtonStateDisabled();
    }

    public void SetButtonInteractable(bool interactable)
    {
        button.interactable = interactable;

        _updateGraphics = true;
    }
#endregion

#region Custom events
    /// <summary>
    /// Each pointer handler returns early on a non-interactable button, so hovering or clicking
    /// never replaces the disabled colour.
    /// </summary>
    void OnPointerEnter()
    {
        if (!button.interactable)
        {
            return;
        }

        ButtonStateHighlighted();
    }

    void OnPointerDown()
    {
        if (!button.interactable)
        {
            return;
        }

        ButtonStatePressed();
    }

    void OnPointerExit()
    {
        if (!button.interactable)
        {
            return;
        }

        ButtonStateNormal();
    }

    /// <summary>
    /// Release goes back to the highlighted colour, not normal; leaving the button is what restores
    /// normal.
    /// </summary>
    void OnPointerUp()
    {
        if (!button.interactable)
        {
            return;
        }

        ButtonStateHighlighted();
    }

    void ButtonStateNormal()
    {
        ApplyColor(ButtonState.NORMAL);
    }

    void ButtonStateHighlighted()
    {
        ApplyColor(ButtonState.HIGHLIGHTED);
    }

    void ButtonStatePressed()
    {
        ApplyColor(ButtonState.PRESSED);
    }

    void ButtonStateSelected()
    {
        ApplyColor(ButtonState.SELECTED);
    }

    void ButtonStateDisabled()
    {
        ApplyColor(ButtonState.DISABLED);
    }

    /// <summary>
    /// Wraps the parameterless action in a listener that ignores the BaseEventData argument.
    /// </summary>
    private void AddEvent(EventTriggerType triggerType, System.Action function)
    {
        var entry = new EventTrigger.Entry();
        entry.eventID = triggerType;
        entry.callback.AddListener((data) => { function(); });

        eventTrigger.triggers.Add(entry);
    }

    /// <summary>
    /// Texts are recoloured before images. Each entry's bool result is ignored, so an entry that
    /// cannot apply is skipped silently.
    /// </summary>
    private void ApplyColor(ButtonState buttonState)
    {
        foreach(ButtonColorText buttonColorText in buttonColorTexts)
        {
            buttonColorText.ApplyColor(buttonState);
        }

        foreach (ButtonColorImage buttonColorImage in buttonColorImages)
        {
            buttonColorImage.ApplyColor(buttonState);
        }
    }
#endregion
}
