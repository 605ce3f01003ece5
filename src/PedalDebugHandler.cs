/*
 * Turns a pedal property event into one Debug.Log line showing the pin, the property and a
 * readable value. AnalogInput events are skipped.
 */
using System;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using UnityEngine;

/// <summary>
/// Writes one readable log line per pedal property event. Analog inputs arrive many times a second
/// and are not logged.
/// </summary>
public static class PedalDebugHandler
{
    public static void DecipherEvent(DevicePropertyEventArgs e)
    {
        if (e.property == DevicePropertyEventType.AnalogInput)
            return;

        Debug.Log(String.Format("Pedal {0}: {1} = {2}", DescribePin(e.pin), e.property, DescribeValue(e.value)));
    }

    private static string DescribePin(int pin)
    {
        // Only numbers defined in PedalPin get a name, as in "Brake (pin n)". Any other number
        // prints as "pin n".
        if (Enum.IsDefined(typeof(PedalPin), pin))
            return String.Format("{0} (pin {1})", (PedalPin)pin, pin);
        return "pin " + pin;
    }

    private static string DescribeValue(object value)
    {
        switch (value)
        {
            // Prints both rows column by column: row 0 {0, 100} and row 1 {0, 255} give "outputs 0
            // 100 / inputs 0 255". Because row 1 is read, a one-row array throws
            // IndexOutOfRangeException.
            case byte[,] curve:
                // Row 0 holds the outputs and row 1 the inputs.
                string outputs = "", inputs = "";
                for (int i = 0; i < curve.GetLength(1); i++)
                {
                    outputs += (i == 0 ? "" : " ") + curve[0, i];
                    inputs += (i == 0 ? "" : " ") + curve[1, i];
                }
                return String.Format("outputs {0} / inputs {1}", outputs, inputs);
            case ReadOnlyAnalogPin pin:
                return String.Format("calibration {0}..{1}, deadzone max {2} ({3} %), deadzone min {4} ({5} %), curve active {6}",
                    pin.CalibrationMin, pin.CalibrationMax, pin.DeadzoneMax, pin.DeadzoneMaxPercent,
                    pin.DeadzoneMin, pin.DeadzoneMinPercent, pin.ResponseCurveActive);
            case null:
                return "null";
            default:
                return value.ToString();
        }
    }
}
