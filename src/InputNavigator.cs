/*
 * Moves UI keyboard focus downward through the Selectables of the current EventSystem whenever one
 * of NavigationKeys is pressed. It falls back to the EventSystem's first selected object when
 * nothing lies below or nothing is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputNavigator : MonoBehaviour
{
    public KeyCode[] NavigationKeys = { KeyCode.Tab };
    EventSystem system;
    private bool _keyDown;

    void Start()
    {
        system = EventSystem.current;
    }

    void Update()
    {
        _keyDown = false;

        // The anyKeyDown check skips the per-key scan on frames with no new key press.
        if (Input.anyKeyDown)
        {
            foreach (var key in NavigationKeys)
            {
                if (Input.GetKeyDown(key))
                {
                    _keyDown = true;
                    break;
                }
            }
        }

        if (_keyDown)
        {
            // With nothing selected, next stays null and the selection starts at the first object.
            // A selected object is assumed to have a Selectable component.
            Selectable next = system.currentSelectedGameObject == null ? null : system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                // An InputField is also sent a synthetic pointer click, so it is activated for
                // typing rather than only highlighted.
                if (inputfield != null)
                {
                    inputfield.OnPointerClick(new PointerEventData(system));
                }

                system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
            }
            else
            {
                system.SetSelectedGameObject(system.firstSelectedGameObject, new BaseEventData(system));
            }
        }
    }
}
