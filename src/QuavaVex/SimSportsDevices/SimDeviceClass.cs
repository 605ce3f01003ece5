namespace QuavaVex.SimSportsDevices
{
    /// <summary>
    /// Device family; profiles are only partly applied across families.
    /// </summary>
    public enum SimDeviceClass
    {
        Invicta,
        Forte
    }
}
