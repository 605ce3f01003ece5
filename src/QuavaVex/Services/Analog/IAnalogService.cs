/*
 * Declares a device's analog-pin operations: firmware version and bootloader mode, per-pin
 * calibration maximum and deadzone limits, response curves with their active state, and raw input
 * by mode. Pins are addressed by int number, and some reads can be forced to query the device.
 */
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;

namespace QuavaVex.Services.Analog
{
    /// <summary>
    /// Analog pin commands that devices and UI use on a device's analog service.
    /// </summary>
    public interface IAnalogService
    {
        (string firmware, byte stm) GetFirmwareVersion();
        bool SetBootLoaderMode();

        void SetCalibrationMax(int pinNum, ushort Value);
        void SetDeadzoneMax(int pinNum, ushort Value);
        void SetDeadzoneMin(int pinNum, ushort Value);
        ReadOnlyAnalogPin GetCalibrationsAndDeadzones(int pinNum, bool forceCallToDevice = false);

        void SetFullResponseCurve(int pinNum, byte[,] responseCurve);
        byte[,] GetResponseCurve(int pinNum, bool forceCallToDevice = false);
        void SetResponseCurveActiveState(int pinNum, bool active);
        bool GetResponseCurveActiveState(int pinNum, bool expected = false, bool forceCallToDevice = false);

        byte[] GetDeviceInput(int mode);
    }
}
