namespace QuavaVex.SimSportsDevices.Devices.Pedals
{
    /// <summary>
    /// Analog pin index of each pedal.
    /// </summary>
    public enum PedalPin
    {
        Throttle = 0,
        Brake = 1,
        Clutch = 2
    }
}
