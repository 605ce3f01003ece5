/*
 * Controls the side-panel buttons as a group. It activates or deactivates the buttons that match a
 * device type or a content panel type, and it makes one panel type's buttons the selected ones.
 * Start deactivates every button. Then, in debug builds or the editor, it activates the buttons
 * for testDevice, or all of them when testAllDevices is set.
 */
using QuavaVex.SimSportsDevices;
using TMPro;
using UnityEngine;

public class LeftPanelHandler : MonoBehaviour
{
    public LeftPanelButton[] leftPanelButtons;

    public SimDeviceType testDevice = SimDeviceType.None;

    public bool testAllDevices;

    private void Start()
    {
        // Deactivating first lets the test activation below override it in debug builds and the
        // editor.
        DeviceDeactivateAll();

        if (Debug.isDebugBuild || Application.isEditor)
            DeviceTest();
    }

    public void DeviceActivate(SimDeviceType type = SimDeviceType.None, ContentPanelType contentType = ContentPanelType.NONE)
    {
        UnityEngine.Debug.Log("Attempting to activate device with type " + type.ToString());

        foreach (LeftPanelButton button in leftPanelButtons)
        {
            // A button matches on either key. The defaults are None and NONE, so a call with only
            // a device type also affects every button whose panelType is NONE.
            if (button.deviceType == type || button.panelType == contentType)
            {
                button.ButtonActivate();
            }
        }
    }

    public void DeviceDeactivate(SimDeviceType type = SimDeviceType.None, ContentPanelType contentType = ContentPanelType.NONE)
    {
        foreach (LeftPanelButton button in leftPanelButtons)
        {
            if (button.deviceType == type || button.panelType == contentType)
            {
                button.ButtonDeactivate();
            }
        }
    }

    public void DeviceDeactivateAll()
    {
        foreach (LeftPanelButton button in leftPanelButtons)
        {
            button.ButtonDeactivate();
        }
    }

    public void ButtonStateAllOff()
    {
        foreach (LeftPanelButton button in leftPanelButtons)
        {
            button.ButtonSetToggleState(false);
        }
    }

    public void ButtonStateToggleSingleButtonWithPanelType(ContentPanelType contentType = ContentPanelType.NONE)
    {
        foreach (LeftPanelButton button in leftPanelButtons)
        {
            // Every button whose panelType equals contentType is selected and every other button
            // is cleared. Passing NONE selects the buttons that have NONE.
            if (button.panelType == contentType)
            {
                button.ButtonSetToggleState(true);
            }
            else
            {
                button.ButtonSetToggleState(false);
            }
        }
    }

    public void DeviceTest()
    {
        foreach (LeftPanelButton button in leftPanelButtons)
        {
            // testAllDevices activates every button. Otherwise only buttons whose deviceType
            // equals testDevice are activated, and the default None selects the buttons with None.
            if (button.deviceType == testDevice || testAllDevices)
            {
                button.ButtonActivate();
            }
        }
    }
}
