using System;

namespace QuavaVex.SimSportsDevices.Manager
{
    /// <summary>
    /// Payload of GlobalDeviceManager.DeviceChangedEvent: what happened and to which kind of device.
    /// </summary>
    public class DeviceChangedEventArgs : EventArgs
    {
        public DeviceChangedEventType eventType;
        public SimDeviceType deviceType;

        public DeviceChangedEventArgs(DeviceChangedEventType eventType, SimDeviceType deviceType)
        {
            this.eventType = eventType;
            this.deviceType = deviceType;
        }
    }
}
