namespace QuavaVex.SimSportsDevices.Devices.Pedals
{
    /// <summary>
    /// Micro-controller family of a pedal; it decides how deadzones and curves are sent.
    /// </summary>
    public enum ProcessorType
    {
        PIC,
        STM
    }
}
