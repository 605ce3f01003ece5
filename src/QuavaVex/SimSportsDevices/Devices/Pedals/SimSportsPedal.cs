/*
 * Base class for USB pedal sets with three analog axes: the constructor builds the pin settings
 * and the services that share the device's file-handle channel, then Initialize reads firmware,
 * connection state, calibrations, response curves and LED colour on a background task before
 * moving the device to the connected list. Events from the pins and services all pass through
 * OnPropertyChangedEvent, which hands them to the debug handler and then to this class's own
 * event. Subclasses tune sensor output limits, minimum calibration spans and padding per axis by
 * overriding the virtual properties. ApplyProfile pushes a saved profile to the hardware, and
 * UpdateFirmware runs an external update tool.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.Services;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.SimSportsDevices.Manager;
using QuavaVex.Utils;
using Assets.Race_Hub_Scripts.Services.Analog;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.FirmwareVersions;
using Race_Hub_Scripts.SimSportsDevices.XML.Pedals;
using Microsoft.Win32.SafeHandles;
using MenuHandling.DialogBoxes;
using Process = System.Diagnostics.Process;
using Task = System.Threading.Tasks.Task;

namespace QuavaVex.SimSportsDevices.Devices.Pedals
{
  public abstract class SimSportsPedal : SimSportsDevice
  {
    /// <summary>
    /// Fixed at three; it sizes AnalogSettings and latestInput and bounds the calibration loop in
    /// Initialize.
    /// </summary>
    public int NUMBER_OF_ANALOG_PINS => 3;
    protected string firmwareString;
    public DateBasedFirmwareVersion firmwareVersion; // This is to check if the Pedal is up to date
    protected PedalInputHolder[] latestInput;
    public List<byte> flashContents;

    public AnalogSettings analogSettings;

    public virtual float HallSensorMaxOutput => 0.78F;
    public virtual float HallSensorMinOutput => 0.50F;
    public virtual float BrakeSensorMaxOutput => 0.909F;
    public virtual float BrakeSensorMinOutput => 0.0909F;

    // Voltage Converting
    public virtual float BrakeSensorUnitMax => 100; // Arbitrary value to make calculation easier
    public PedalAnalogService analogService;
    public LEDService LedService;
    public GeneralFunctionsServicePIC generalFunctionsService;

    // Calibration Min/Range
    protected virtual int ThrottleCalibrationRangeMin => 200;
    /// <summary>
    /// The brake needs a much wider minimum span than throttle and clutch; models override these,
    /// e.g. Forte raises it to 3250.
    /// </summary>
    protected virtual int BrakeCalibrationRangeMin => 2500;
    protected virtual int ClutchCalibrationRangeMin => 200;
    
    // Calibration Padding
    protected virtual int ThrottleCalibrationPadding => 65;
    protected virtual int BrakeCalibrationPadding => 65;
    protected virtual int ClutchCalibrationPadding => 65;
    
    protected bool clutchConnected;
    public bool ClutchConnected
    {
      get => clutchConnected;
      set
      {
        if (clutchConnected != value)
        {
          clutchConnected = value;
          // Raised only on a real change, so setting the same value twice sends no event.
          OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.ClutchConnection, PedalPin.Clutch.EnumToInt(), clutchConnected));
        }
      }
    }

    protected ProcessorType _processorType;
    public ProcessorType ProcessorType => _processorType;
    
    // Note: This does not use a backing field so that these can not be changed via the UI
    public override Color DefaultSolidColor => Color.FromArgb (255, 57, 0);
  
    /// <summary>
    /// Hides the base event: OnPropertyChangedEvent below raises only this one, so handlers must
    /// subscribe through a SimSportsPedal-typed reference.
    /// </summary>
    public new event EventHandler<DevicePropertyEventArgs> propertyChangedEvent;

    public AnalogSettings AnalogSettings => analogSettings;

    protected SimSportsPedal(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle, uint bufferSize = 64) : base(USBPath, writeHandle, readHandle, bufferSize)
    {
      // Set before the services are built and before Initialize queries the device.
      _processorType = ProcessorType.STM;
      analogSettings = new AnalogSettings(NUMBER_OF_ANALOG_PINS, this);
      // All three services share safeFileHandleDAO, whose queue Initialize later waits to empty.
      analogService = new PedalAnalogService(safeFileHandleDAO, AnalogSettings, this);
      LedService = new LEDService(safeFileHandleDAO, this);
      generalFunctionsService = new GeneralFunctionsServicePIC(safeFileHandleDAO);
      latestInput = new PedalInputHolder[NUMBER_OF_ANALOG_PINS];
      flashContents = new List<byte>();
      // Called last so the settings, services and input array it uses already exist.
      Initialize();
    }

    /// <summary>
    /// Any value other than the three pins throws ArgumentOutOfRangeException;
    /// GetCalibrationPadding behaves the same way.
    /// </summary>
    public int GetCalibrationMinRange(PedalPin pin)
    {
      switch (pin)
      {
        case PedalPin.Throttle:
          return ThrottleCalibrationRangeMin;
        case PedalPin.Brake:
          return BrakeCalibrationRangeMin;
        case PedalPin.Clutch:
          return ClutchCalibrationRangeMin;
        default:
          throw new ArgumentOutOfRangeException(nameof(pin), pin, null);
      }
    }
    
    public int GetCalibrationPadding(PedalPin pin)
    {
      switch (pin)
      {
        case PedalPin.Throttle:
          return ThrottleCalibrationPadding;
        case PedalPin.Brake:
          return BrakeCalibrationPadding;
        case PedalPin.Clutch:
          return ClutchCalibrationPadding;
        default:
          throw new ArgumentOutOfRangeException(nameof(pin), pin, null);
      }
    }
    
    protected override void Initialize()
    {
      // Runs on the thread pool, so the constructor returns before the device has answered;
      // initialized only becomes true at the end of this task.
      Task.Run(() =>
      {
        initializingCurrently = true;
        // Get Firmware Version
        var version = analogService.GetFirmwareVersion();
        string currentVersion = version.firmware;
        byte stm = version.stm;

        // The firmware reply's stm byte selects the STM path; any other value leaves the processor
        // type as it was.
        if (stm == 1)
        {
          _processorType = ProcessorType.STM;
          analogService.processorType = ProcessorType;
        }

        firmwareString = currentVersion;


        if (_processorType == ProcessorType.STM)
        {
          // STM firmware strings are parsed as a date-based version; an outdated one also queues a
          // notification for the user.
          firmwareVersion = DateBasedFirmwareVersion.FromSTMDateTimeMacro(currentVersion);
          firmWareUpdateState = SoftwareUpdateService.CheckFirmwareVersionSTM(firmwareVersion);
          if (firmwareVersion.updateState == UpdateState.OutDated)
            DialogBoxHandler.AddToNotificationQueue("New pedal update available.", 5);
        }
        else
        {
          firmWareUpdateState = SoftwareUpdateService.CheckFirmwareUpdate(firmwareString);
        }

        // Connections
        analogService.GetPeripheralConnectionState();
        
        // Get Calibration
        for (int i = 0; i < NUMBER_OF_ANALOG_PINS; i++)
        {
          // Requests are issued for each pin 0 to 2 in turn.
          analogService.GetCalibrationsAndDeadzones(i, true);
          analogService.GetResponseCurve(i, true);
        }
        
        // Grab LED lights
        LedService.GetRGB(); 

        // Sanity check: no pending transactions
        while (!safeFileHandleDAO.IsQueueEmptyAndTasksDone())
        {
          System.Threading.Thread.Sleep(1);
        }

        initializingCurrently = false;
        initialized = true;
        try
        {
          // If moving the device to connected throws, the exception is reported and the device is
          // disposed instead of being left half registered.
          GlobalDeviceManager.MoveFromInitializingToConnected(this);
        }
        catch (Exception e)
        {
          ErrorInformer.AddException(e);
          Dispose();
        }
      });
    }

    public void RunInitialize()
    {
      // Logged as an error because the constructor normally runs Initialize; it still runs,
      // starting another background initialization.
      ErrorInformer.AddErrorMessage("Initialize called on " + GetDeviceName() + " from outside of constructor!");
      Initialize();
    }

    public void SetAnalogInputs(PedalInputHolder[] inputHolders)
    {
      latestInput = inputHolders;
      // Pin number -1 marks an event that covers all axes at once.
      OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.AnalogInput, -1, latestInput));
    }
    
    public override string GetFirmwareString()
    {
      return firmwareString;
    }

    public override SimDeviceType GetSupportedDeviceType()
    {
      return SimDeviceType;
    }
    
    public override void OnPropertyChangedEvent(DevicePropertyEventArgs e)
    {
      // Copied to a local so a subscriber removed after the read cannot turn the invoke into a
      // null call.
      EventHandler<DevicePropertyEventArgs> handler = propertyChangedEvent;
      
      // Every event, including those raised by the AnalogPin objects, reaches the debug handler
      // before any subscriber.
      PedalDebugHandler.DecipherEvent(e);

      handler?.Invoke(this, e);
    }

    public override void UpdateFirmware()
    {
      Task.Run(() =>
      {
        // The task stops early if the download fails, or below if either tool file is missing.
        if (!SoftwareUpdateService.DownloadLatestFirmwareSTM(GetDeviceIdentifier().deviceType))
          return;
        
        DialogBoxHandler.notificationQueue.Enqueue((String.Format ("Attempting update of {0}", GetDeviceName()), 0f));
        
        // The ?. skips this when no pedal is selected.
        PedalDeviceHolder.instance.selectedPedal?.analogService.SetBootLoaderMode();
        
        // Run FW update tool
        string installFolderPath = SoftwareUpdateService.GetInstallFolderPath();
        string firmwareFolder = installFolderPath + "Firmware Update Tools\\STM\\";
        if (!System.IO.File.Exists(firmwareFolder + "SilentCMD.exe") || !System.IO.File.Exists(firmwareFolder + "Invicta_DFU.bat"))
          return;
        
        using Process p = new Process();
        p.StartInfo.CreateNoWindow = true;
        p.StartInfo.WorkingDirectory = firmwareFolder;
        p.StartInfo.FileName = "SilentCMD.exe";
        // The batch file path and a Log.txt path in the tool folder are passed to SilentCMD, each
        // quoted so spaces in the install path survive.
        p.StartInfo.Arguments = "\"" + firmwareFolder + "Invicta_DFU.bat\" /LOG+:\"" + firmwareFolder + "Log.txt\"";

        p.Start();


        DialogBoxHandler.notificationQueue.Enqueue((String.Format ("Initializing update of {0}", GetDeviceName()), 7f));

        // Blocks this background task until the tool exits, so the completion notice follows the
        // real end of the update.
        p.WaitForExit();
        DialogBoxHandler.notificationQueue.Enqueue((String.Format ("Completed update of {0}", GetDeviceName()), 0f));
      });
    }

    public void ApplyProfile(SimSportsPedalProfileXML profileXML)
    {
      ApplyProfileToAxis(profileXML.throttle, PedalPin.Throttle);
      ApplyProfileToAxis(profileXML.brake, PedalPin.Brake);
      ApplyProfileToAxis(profileXML.clutch, PedalPin.Clutch);
      // The brake calibration max is only copied when the profile was saved for this pedal's
      // class; otherwise the device keeps its own.
      if (GetDeviceIdentifier().deviceClass == profileXML.pedalClass)
        analogService.SetCalibrationMax(PedalPin.Brake.EnumToInt(), profileXML.brakeCalibrationMax);

      // One flag covers all pins: if any axis in the profile has its curve active, every pin is
      // switched on.
      bool responseCurve = profileXML.throttle.responseCurveActive || profileXML.brake.responseCurveActive || profileXML.clutch.responseCurveActive;
      foreach (PedalPin pin in Enum.GetValues(typeof(PedalPin)))
        analogService.SetResponseCurveActiveState(pin.EnumToInt(), responseCurve);

      Color color = Color.FromArgb((int) profileXML.red, (int) profileXML.green, (int) profileXML.blue);
      
      LedService.SetRGB(color);
    }

    private void ApplyProfileToAxis(PedalAxisXML axisXML, PedalPin pin)
    {
      int pinNumber = pin.EnumToInt();
      analogService.SetDeadzoneMax(pinNumber, (ushort) axisXML.deadzoneMaximum);
      analogService.SetDeadzoneMin(pinNumber, (ushort) axisXML.deadzoneMinimum);
      
      // BlockCopy counts bytes, and a byte[2,n] is stored row by row, so offset 0 starts row 0 and
      // offset n (GetLength(1)) starts row 1: Y values go to row 0, X values to row 1. With 6
      // points, Y fills bytes 0–5 and X fills 6–11.
      var curveBytes = new byte[2, axisXML.responseCurveX.Length];
      Buffer.BlockCopy (axisXML.responseCurveY.IntToByte(), 0, curveBytes, 0, axisXML.responseCurveY.Length);
      Buffer.BlockCopy (axisXML.responseCurveX.IntToByte(), 0, curveBytes, curveBytes.GetLength(1), axisXML.responseCurveX.Length);
      // The first Y point is forced to 0 whatever the profile holds.
      curveBytes[0, 0] = 0;

      analogService.SetFullResponseCurve(pinNumber, curveBytes);
    }
  }
}
