/*
 * Every time the panel is enabled, hides all sub-menus and then shows the default one, so the
 * panel always reopens on its default view.
 */
using UnityEngine;

public class DevicePanelHandler : MonoBehaviour
{
    public GameObject defaultSubMenu;
    public GameObject[] subMenus;

    private void OnEnable()
    {
        // Order matters: if defaultSubMenu is also listed in subMenus, reversing these calls would
        // leave it hidden.
        DeactivateAllSubMenus();
        ActivateDefaultSubMenu();
    }

    public void ActivateDefaultSubMenu()
    {
        defaultSubMenu.SetActive(true);
    }

    public void DeactivateAllSubMenus()
    {
        foreach (GameObject menu in subMenus)
        {
            if (menu.activeSelf)
            {
                menu.SetActive(false);
            }
        }
    }
}
