namespace QuavaVex.SimSportsDevices
{
    /// <summary>
    /// Kind of sim-racing device. Every value is used as a menu and notification category.
    /// </summary>
    public enum SimDeviceType
    {
        None,
        GearShifter,
        Handbrake,
        ButtonBox,
        Display,
        SteeringWheel,
        MotionRig,
        Wheelbase,
        Pedal
    }
}
