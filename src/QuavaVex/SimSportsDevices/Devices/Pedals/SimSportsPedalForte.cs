/*
 * Forte model of the pedal base class: it fixes its name, identifier and the single USB id string
 * it matches. It overrides only brake settings: a zero minimum brake sensor output, a minimum
 * calibration span of 3250 and a padding of 70. Throttle and clutch keep the base values of 200
 * and 65.
 */
using System;
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.Services;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;
using Race_Hub_Scripts.SimSportsDevices.DataObjects;
using Microsoft.Win32.SafeHandles;

namespace QuavaVex.SimSportsDevices.Devices.Pedals
{ 
  public class SimSportsPedalForte : SimSportsPedal
  {
    // Name information
    private static string Name => "Forte Pedals";
    private static string UiName => Name;

    // Type information
    private static SimDeviceType SimDeviceType => DeviceIdentifier.deviceType;
    private static SimDeviceClass SimDeviceClass => DeviceIdentifier.deviceClass;
    
    /// <summary>
    /// Exposed as a public property, and the type and class accessors above read from it, so all
    /// three share one identifier instance.
    /// </summary>
    public static SimSportsDeviceIdentifier DeviceIdentifier { get; } = new SimSportsDeviceIdentifier(SimDeviceType.Pedal, SimDeviceClass.Forte, SimDeviceManufacturer.Calvelin);

    // Supported device names
    public static string[] DeviceIds => new[]{@"vid_2433&pid_f101&rev_0200&col02"};

    // Use optical 100 - 500 mm volume sensor
    public override float BrakeSensorMaxOutput => 0.909F;
    /// <summary>
    /// Lowered from the base 0.0909, so the brake's expected output starts at zero.
    /// </summary>
    public override float BrakeSensorMinOutput => 0.000F;
    public override float BrakeSensorUnitMax => 100; // Arbitrary value to make calculation easier

    // Calibration Range
    protected override int BrakeCalibrationRangeMin => 3250;

    
    // Calibration Padding
    protected override int BrakeCalibrationPadding => 70;
    
    /// <summary>
    /// The base constructor does all the setup, including starting Initialize, with the default
    /// buffer size of 64.
    /// </summary>
    public SimSportsPedalForte(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle) : base(USBPath, writeHandle, readHandle){ }

    public override SimDeviceType GetSupportedDeviceType()
    {
      return SimDeviceType;
    }

    public override string GetDeviceName()
    {
      return Name;
    }
    public override string GetDeviceUiName()
    {
      return UiName;
    }

    public override SimSportsDeviceIdentifier GetDeviceIdentifier()
    {
      return DeviceIdentifier;
    }
  }
}
