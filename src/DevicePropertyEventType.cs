/// <summary>
/// Which device property a DevicePropertyEventArgs reports.
/// </summary>
public enum DevicePropertyEventType
{
    AnalogInput,
    CalibrationMax,
    CalibrationMin,
    DeadzoneMax,
    DeadzoneMin,
    ResponseCurveActive,
    ResponseCurve,
    CalibrationsAndDeadzones,
    ClutchConnection
}
