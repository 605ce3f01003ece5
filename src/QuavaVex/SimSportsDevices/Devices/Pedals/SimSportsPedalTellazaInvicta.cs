/*
 * Invicta pedal variant with manufacturer Tellaza: it inherits the Invicta class and its brake
 * padding of 530, but has its own names, default colour and USB id.
 */
using System;
using System.Drawing;
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.Services;
using Microsoft.Win32.SafeHandles;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;
using Race_Hub_Scripts.SimSportsDevices.DataObjects;

namespace QuavaVex.SimSportsDevices.Devices.Pedals
{ 
  public class SimSportsPedalTellazaInvicta : SimSportsPedalInvicta
  {
    // Name information
    private static string Name => "Huayra R Sim Racing Pedals"; // base name
    private static string UiName => "Sim Racing Pedals"; // name in the UI

    /// <summary>
    /// Overrides the base orange (255, 57, 0) with a lighter shade.
    /// </summary>
    public override Color DefaultSolidColor => Color.FromArgb (255, 117, 0);
        
    // Type information
    private static SimDeviceType SimDeviceType => DeviceIdentifier.deviceType;
    private static SimDeviceClass SimDeviceClass => DeviceIdentifier.deviceClass;

    private static readonly SimSportsDeviceIdentifier DeviceIdentifier = new SimSportsDeviceIdentifier(SimDeviceType.Pedal, SimDeviceClass.Invicta, SimDeviceManufacturer.Tellaza);

    // Supported device names
    public static string[] DeviceIds => new[]{@"vid_2433&pid_f102&rev_0200&col02"};
    
    public SimSportsPedalTellazaInvicta(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle) : base(USBPath, writeHandle, readHandle){ }

    /// <summary>
    /// The overrides are needed because the inherited ones read Invicta's private statics and would
    /// report Invicta's type, name and identifier.
    /// </summary>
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
