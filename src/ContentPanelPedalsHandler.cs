/*
 * Each time it is enabled, hides one list of objects and shows another. When isPedals is set, it
 * also returns the pedal model to its base transform. SelectPanel shows exactly one of the
 * sub-panels, and _currentPanelIndex remembers which one for ReenableCurrentPanel.
 */
using UnityEngine;

public class ContentPanelPedalsHandler : MonoBehaviour
{
    public ModelHandlerPedals modelHandlerPedals;

    public GameObject[] objectsToDisableOnEnable;
    public GameObject[] objectsToEnableOnEnable;

    public GameObject[] panels;

    /// <summary>
    /// Defaults to 0, so ReenableCurrentPanel targets the first panel until SelectPanel is called.
    /// </summary>
    private int _currentPanelIndex;

    public bool isPedals;

    private void OnEnable()
    {
        foreach(GameObject obj in objectsToDisableOnEnable)
        {
            obj.SetActive(false);
        }
        foreach(GameObject obj in objectsToEnableOnEnable)
        {
            obj.SetActive(true);
        }

        if(isPedals)
        {
            modelHandlerPedals.MoveToBaseTransform();
        }
    }

    public void SelectPanel(int index)
    {
        foreach(GameObject panel in panels)
        {
            panel.SetActive(false);
        }

        // index must lie within panels. Every panel is hidden before this one is shown.
        panels[index].SetActive(true);
        _currentPanelIndex = index;
    }

    public void ReenableCurrentPanel()
    {
        // Toggling the panel off and on runs its disable and enable callbacks again. This is done
        // only while the panel is visible in the hierarchy.
        if(panels[_currentPanelIndex].activeInHierarchy)
        {
            panels[_currentPanelIndex].SetActive(false);
            panels[_currentPanelIndex].SetActive(true);
        }
    }
}
