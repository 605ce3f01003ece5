using UnityEngine;

/// <summary>
/// The side menu of a content panel: one entry shown at a time.
/// </summary>
public class PanelMenuHandler : MonoBehaviour
{
    public GameObject[] menuEntries;

    public void SetPanelMenuButtonActive(int index)
    {
        for (int i = 0; i < menuEntries.Length; i++)
        {
            menuEntries[i].SetActive(i == index);
        }
    }
}
