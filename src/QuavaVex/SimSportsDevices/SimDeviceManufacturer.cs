namespace QuavaVex.SimSportsDevices
{
    /// <summary>
    /// Brand a device is sold under.
    /// </summary>
    public enum SimDeviceManufacturer
    {
        Calvelin,
        Tellaza
    }
}
