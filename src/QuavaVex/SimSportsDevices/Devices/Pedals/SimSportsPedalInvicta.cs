/*
 * Invicta model of the pedal base class: it supplies its name, identifier and the two USB id
 * strings it matches. Its only setting override raises the brake calibration padding from 65 to
 * 530, and every other value comes from the base class.
 */
using System;
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.Services;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;
using Race_Hub_Scripts.SimSportsDevices.DataObjects;
using Microsoft.Win32.SafeHandles;

namespace QuavaVex.SimSportsDevices.Devices.Pedals
{ 
  public class SimSportsPedalInvicta : SimSportsPedal
  {
    // Name information
    private static string Name => "Invicta Pedals";
    private static string UiName => Name;

    // Type information
    private static SimDeviceType SimDeviceType => DeviceIdentifier.deviceType;
    private static SimDeviceClass SimDeviceClass => DeviceIdentifier.deviceClass;

    /// <summary>
    /// Private, so subclasses such as the Tellaza variant declare their own identifier and override
    /// the accessor methods.
    /// </summary>
    private static readonly SimSportsDeviceIdentifier DeviceIdentifier = new SimSportsDeviceIdentifier(SimDeviceType.Pedal, SimDeviceClass.Invicta, SimDeviceManufacturer.Calvelin);

    // Supported device names
    public static string[] DeviceIds => new[]{"vid_2433&pid_f100&rev_0002&col02", @"vid_2433&pid_f100&rev_0200&col02"};

    // Calibration Padding
    protected override int BrakeCalibrationPadding => 530;
    
    /// <summary>
    /// All setup, including starting Initialize, happens in the base constructor.
    /// </summary>
    public SimSportsPedalInvicta(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle) : base(USBPath, writeHandle, readHandle){ }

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
