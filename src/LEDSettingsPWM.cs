/*
 * Plain settings object that holds a single System.Drawing colour.
 */
using QuavaVex.SimSportsDevices.Devices;
using System.Drawing;

public class LEDSettingsPWM {
    public Color rgb;
}
