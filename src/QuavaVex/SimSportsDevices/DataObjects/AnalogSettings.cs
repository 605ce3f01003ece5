/*
 * Creates and owns one AnalogPin per analog input of a device, numbered from 0, so that index i of
 * AnalogPins holds pin number i.
 */
using QuavaVex.SimSportsDevices.Devices;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;

namespace QuavaVex.SimSportsDevices.DataObjects
{
  public class AnalogSettings
  {
    private AnalogPin[] analogPins;
    public AnalogPin[] AnalogPins => analogPins;

    public AnalogSettings(int numberOfPins, SimSportsDevice device)
    {
      analogPins = new AnalogPin[numberOfPins];
      for (int i = 0; i < AnalogPins.Length; i++)
      {
        AnalogPins[i] = new AnalogPin(i, device);
      }
    }
  }
}
