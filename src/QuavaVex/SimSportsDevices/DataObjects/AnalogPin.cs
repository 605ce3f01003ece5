/*
 * Holds the calibration, deadzone, mode and response-curve settings for one analog input and
 * reports most changes to the owning device through OnPropertyChangedEvent. Setting CalibrationMax
 * or CalibrationMin recomputes the calibrated range, and setting a deadzone recomputes its
 * percentage of that range, so calibration has to be set before deadzones for the percentages to
 * match. SetCalibrationsAndDeadzones writes every value at once and raises a single combined event
 * carrying a ReadOnlyAnalogPin snapshot instead of one event per field.
 */
using System;
using QuavaVex.SimSportsDevices.Devices;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects; 

namespace QuavaVex.SimSportsDevices.DataObjects
{ 
  public class AnalogPin
  {
    // Device reference
    private SimSportsDevice device;
    
    // Pin Number
    public int pinNumber;

    // Calibration Information.
    private int calibrationMax = -1;
    public int CalibrationMax
    {
      get => calibrationMax;
      set
      {
        calibrationMax = value;
        // Recomputed on every write so the deadzone percentages divide by the current span; e.g.
        // max 3000 and min 500 give 2500.
        calibratedRange = calibrationMax - calibrationMin;
        device.OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.CalibrationMax, pinNumber, value));
      }
    }

    private int calibrationMin = -1;
    public int CalibrationMin
    {
      get => calibrationMin;
      set
      {
        calibrationMin = value;
        calibratedRange = calibrationMax - calibrationMin;
        device.OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.CalibrationMin, pinNumber, value));
      }
    }
    
    private int deadzoneMax = -1;
    public int DeadzoneMax
    {
      get => deadzoneMax;
      set
      {
        deadzoneMax = value;
        // A zero deadzone becomes 0% directly, without dividing by the range.
        if (value == 0)
        {
          DeadzoneMaxPercent = 0;
        }
        else
        {
          // 100f makes the division floating point so the result is rounded, halves away from
          // zero, instead of truncated; e.g. 125 over a range of 2500 gives 5%.
          DeadzoneMaxPercent = (int)Math.Round(100f * deadzoneMax / calibratedRange, 0, MidpointRounding.AwayFromZero);
        }
        device.OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.DeadzoneMax, pinNumber, value));
      }
    }

    private int deadzoneMin = -1;
    public int DeadzoneMin
    {
      get => deadzoneMin;
      set
      {
        deadzoneMin = value;
        if (value == 0)
        {
          DeadzoneMinPercent = 0;
        }
        else
        {
          DeadzoneMinPercent = (int)Math.Round(100f * deadzoneMin / calibratedRange, 0, MidpointRounding.AwayFromZero);
        }
        device.OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.DeadzoneMin, pinNumber, value));
      }
    }

    /// <summary>
    /// Derived values: these setters raise no event and are only written by the deadzone logic.
    /// </summary>
    private int deadzoneMaxPercent = -1;
    public int DeadzoneMaxPercent
    {
      get => deadzoneMaxPercent;
      set => deadzoneMaxPercent = value;
    }

    private int deadzoneMinPercent = -1;
    public int DeadzoneMinPercent
    {
      get => deadzoneMinPercent;
      set => deadzoneMinPercent = value;
    }
    
    /// <summary>
    /// Stays -1 until a calibration max or min has been set.
    /// </summary>
    private int calibratedRange = -1;
    private int mode = -1;
    public int Mode {
      get => mode;
      set => mode = value;
    }
    
    private bool responseCurveActive;
    public bool ResponseCurveActive
    {
      get => responseCurveActive;
      set
      {
        responseCurveActive = value; 
        device.OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.ResponseCurveActive, pinNumber, value));
      } 
    } 
    
    private byte[,] responseCurve;
    public byte[,] ResponseCurve
    {
      get => responseCurve;
      set
      {
        responseCurve = value;
        device.OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.ResponseCurve, pinNumber, value));
      } 
    } 

    public int CalibratedRange => calibratedRange;

    public AnalogPin(int pinNumber, SimSportsDevice device)
    {
      this.pinNumber = pinNumber;
      this.device = device;
      // Starts as a 2-by-6 byte table; the ResponseCurve setter can replace it with an array of
      // any size.
      responseCurve = new byte[2, 6];
    }
    
    public void SetCalibrationsAndDeadzones(  int calibrationMax, int calibrationMin,
                                              int deadzoneMax, int deadzoneMin,
                                              bool responseCurveActive)
    {
      // Fields are written directly rather than through the properties so no per-field events
      // fire.
      this.calibrationMax = calibrationMax;
      this.calibrationMin = calibrationMin;
      calibratedRange = calibrationMax - calibrationMin;
      this.deadzoneMin = deadzoneMin;
      this.deadzoneMax = deadzoneMax;
      // With a zero range the percentages keep whatever values they held before.
      if (calibratedRange != 0)
      {
        DeadzoneMaxPercent = (int) Math.Round(100f * deadzoneMax / calibratedRange, 0, MidpointRounding.AwayFromZero);
        DeadzoneMinPercent = (int) Math.Round(100f * deadzoneMin / calibratedRange, 0, MidpointRounding.AwayFromZero);
      }

      this.responseCurveActive = responseCurveActive;

      // One combined event carries a read-only snapshot of the pin instead of the individual
      // values.
      device.OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.CalibrationsAndDeadzones, pinNumber, new ReadOnlyAnalogPin(this)));
    }

    public ReadOnlyAnalogPin GetCalibrationsAndDeadzone()
    {
      return new ReadOnlyAnalogPin(this);
    }
  }
}
