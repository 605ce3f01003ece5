using UnityEngine;

/// <summary>
/// Shows the on or the off look of a toggle button.
/// </summary>
public class ToggleButtonHandler : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;

    public void SetButtonState(bool state)
    {
        onObject.SetActive(state);
        offObject.SetActive(!state);
    }
}
