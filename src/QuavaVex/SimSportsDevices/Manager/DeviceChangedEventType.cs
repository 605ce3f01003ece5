namespace QuavaVex.SimSportsDevices.Manager
{
    /// <summary>
    /// Whether a device joined or left the connected devices.
    /// </summary>
    public enum DeviceChangedEventType
    {
        Added,
        Removed
    }
}
