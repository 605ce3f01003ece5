/*
 * Reflects sim device connections in the menu. A startup scan and the static device-changed event
 * queue device types into two lists, leaving UI work to Update. Update drains the lists to enable
 * or disable left-panel entries, show a "connected" notification, and close the open content panel
 * when its device type is gone. OnEnable re-runs Start after the first time, which rescans the
 * devices.
 */
using System;
using System.Collections.Generic;
using MenuHandling.DialogBoxes;
using QuavaVex.SimSportsDevices;
using QuavaVex.SimSportsDevices.Manager;
using UnityEngine;

public class IsDeviceConnected : MonoBehaviour
{
    /// <summary>
    /// Stops OnEnable from calling Start before Unity's own first Start call; Start clears it.
    /// </summary>
    private bool firstTime = true;

    public List<string> deviceNames;

    public GameObject devicePopup;

    public LeftPanelHandler leftPanelHandler;

    public ContentPanelHandler contentPanelHandler;

    public List<SimDeviceType> deviceTypeActivated;
    public List<SimDeviceType> deviceTypeDeactivated;

    // Start is called before the first frame update
    void Start()
    {
        // Removing before adding keeps a single subscription when Start re-runs on every
        // re-enable.
        GlobalDeviceManager.DeviceChangedEvent -= OnDeviceAddedEvent;
        GlobalDeviceManager.DeviceChangedEvent += OnDeviceAddedEvent;

        // Every type with at least one device is queued, so each re-enable announces the present
        // types again.
        foreach (SimDeviceType type in Enum.GetValues(typeof(SimDeviceType)))
        {
            if (GlobalDeviceManager.GetAllDevicesOfType(type).Count != 0)
                deviceTypeActivated.Add(type);
        }

        firstTime = false;
    }

    private void OnEnable()
    {
        if (!firstTime)
            Start();
    }

    private void OnDestroy()
    {
        GlobalDeviceManager.DeviceChangedEvent -= OnDeviceAddedEvent;
    }

    private void OnDeviceAddedEvent(object sender, DeviceChangedEventArgs args)
    {
        switch (args.eventType)
        {
            case DeviceChangedEventType.Added:
                // Queued on every added device, even when others of that type already exist, so
                // each addition gets its own notification.
                deviceTypeActivated.Add(args.deviceType);
                break;
            case DeviceChangedEventType.Removed:
                // Deactivation is queued only once the last device of this type is gone.
                if (GlobalDeviceManager.GetAllDevicesOfType(args.deviceType).Count == 0)
                    deviceTypeDeactivated.Add(args.deviceType);
                break;
            default:
                // Any other event type throws here, so it is never logged.
                throw new ArgumentOutOfRangeException();
        }
        
        Debug.Log(String.Format("Received device changed event - type: {0} | device type: {1}", args.eventType, args.deviceType));
    }

    // Update is called once per frame
    void Update()
    {
        if (deviceTypeActivated.Count > 0)
        {
            foreach (SimDeviceType type in deviceTypeActivated)
            {
                leftPanelHandler.DeviceActivate(type, ContentPanelType.NONE);

                DialogBoxHandler.instance.SpawnNotificationDialog(type.ToString() + " connected", 0f);
            }

            // Clearing after the loop means each queued type is handled once.
            deviceTypeActivated.Clear();
        }

        // deactivated menu item only if type categpory was completely removed, not if only one of multiple
        if (deviceTypeDeactivated.Count > 0)
        {
            foreach (SimDeviceType type in deviceTypeDeactivated)
            {
                leftPanelHandler.DeviceDeactivate(type, ContentPanelType.NONE); 

                // Only Wheelbase and Pedal map to a real panel; every other type maps to -1.
                if (contentPanelHandler.CurrentPanel == SimDeviceTypeToContentPanelType(type))
                {
                    // remove current content panel
                    contentPanelHandler.PanelDeactivateAll();

                    // close tooltip if maximized
                    ToolTipHolder.HideTooltip();
                }
            }

            deviceTypeDeactivated.Clear();
        }
    }

    public void BackgroundClick()
    {
    }

    /// <summary>
    /// Turns a device type into its content panel's integer, or -1; Pedal gives DEVICEPEDAL's
    /// value, and MotionRig or unlisted types give -1.
    /// </summary>
    private static int SimDeviceTypeToContentPanelType(SimDeviceType type)
    {
        switch (type)
        {
            case SimDeviceType.None:
                return -1;

            case SimDeviceType.GearShifter:
            case SimDeviceType.Handbrake:
            case SimDeviceType.ButtonBox:
            case SimDeviceType.Display:
            case SimDeviceType.SteeringWheel:
            case SimDeviceType.MotionRig:
                return -1;

            case SimDeviceType.Wheelbase:
                return EnumUtil.EnumToInt(ContentPanelType.DEVICEWHEELBASE);

            case SimDeviceType.Pedal:
                return EnumUtil.EnumToInt(ContentPanelType.DEVICEPEDAL);
        }

        return -1;
    }
}
