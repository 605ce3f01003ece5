using QuavaVex.Services.DAO;
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.Utils;
using System;
using System.Text;
using System.Threading;

namespace QuavaVex.Services.Analog
{
    /// <summary>
    /// Sends analog pin commands through a SafeFileHandleDAO and keeps the last known per-pin
    /// values in deviceAnalogSettings. Most methods only enqueue an Action on DAO.queue. Getters
    /// return cached values, and a forced get returns -1 or null, refreshing the cache only once
    /// the queued action runs.
    /// </summary>
    public class AnalogService : IAnalogService
    {
        public readonly SafeFileHandleDAO DAO;
        protected AnalogSettings deviceAnalogSettings;
        /// <summary>
        /// Changed only after the enable or disable message was sent successfully.
        /// </summary>
        private bool IsPadDataEnabled = true;

        /// <summary>
        /// Selects between the STM behaviour (deadzones scaled by the calibrated range, whole curve
        /// in one message) and the per-point path used otherwise.
        /// </summary>
        public ProcessorType processorType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="DAO">DAO to use for communication with device</param>
        public AnalogService(SafeFileHandleDAO DAO, AnalogSettings deviceAnalogSettings, ProcessorType processorType)
        {
            this.DAO = DAO;
            this.deviceAnalogSettings = deviceAnalogSettings;
            this.processorType = processorType;
        }

        public int GetAnalogMode(int pinNum)
        {
            // Unlike most methods here, this sends directly instead of through DAO.queue and waits
            // for the reply on the caller's thread.
            byte[] returnData = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetAnalogmodeDataPackage(pinNum), 5);
            // The mode is in byte 2 of a reply whose first byte is 0x02. Any other reply yields
            // -1, which is not a valid mode.
            if (returnData[0] == 02)
            {
                return returnData[2];
            }
            else return -1;
        }

        /// <summary>
        /// Returns the cached value unless forceCallToDevice is set. In that case it returns -1 and
        /// queues a device read that updates the cache.
        /// </summary>
        public int GetCalibrationMax(int pinNum, bool forceCallToDevice = false, int expectedValue = -1)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            if (!forceCallToDevice)
            {
                return pin.CalibrationMax;
            }
            Action returnCalibrationMax = () =>
            {
                byte[] returnData = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetCalibrationMaxDataPackage(pinNum), 0);
                // Two-byte value, high byte first, starting at index 2. Bytes 0x12, 0x34 give
                // 0x1234 = 4660. The status byte at index 0 is not checked here.
                int calibrationMax = returnData[2] << 8 | returnData[3];
                // -1 means no check. Otherwise a reply that differs from the value just written
                // leaves the cache untouched, so the cache only takes device-confirmed values.
                if (expectedValue != -1)
                {
                    if (expectedValue != calibrationMax)
                    {
                        return;
                    }
                }
                pin.CalibrationMax = calibrationMax;
            };
            DAO.queue.Enqueue(returnCalibrationMax);
            // The device is read later on the queue, so -1 here is not a calibration value. The
            // result appears in the pin's cache once the queued action has run.
            return -1;
        }

        public int GetCalibrationMin(int pinNum, bool forceCallToDevice = false, int expectedValue = -1)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            if (!forceCallToDevice)
            {
                return pin.CalibrationMin;
            }
            Action returnCalibrationMin = () =>
            {
                byte[] returnData = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetCalibrationMinDataPackage(pinNum), 0);
                int calibrationMin = returnData[2] << 8 | returnData[3];
                if (expectedValue != -1)
                {
                    if (expectedValue != calibrationMin)
                    {
                        return;
                    }
                }
                pin.CalibrationMin = calibrationMin;
            };
            DAO.queue.Enqueue(returnCalibrationMin);
            return -1;
        }

        /// <summary>
        /// The write and its verifying readback run on the queue; the cache changes only if the
        /// device returns Value.
        /// </summary>
        public void SetCalibrationMin(int pinNum, ushort Value)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            Action setCalibrationMin = () =>
            {
                DAO.SendDataNoRead(AnalogUtilPIC.CreateSetCalibrationMinDataPackage(pinNum, Value), 0);
                // With forceCallToDevice this adds a further action to DAO.queue rather than
                // reading now. The verification therefore runs after the current action, behind
                // whatever is already queued. It runs whether or not the write reported success.
                GetCalibrationMin(pinNum, true, Value);
            };
            DAO.queue.Enqueue(setCalibrationMin);
        }

        public void SetCalibrationMax(int pinNum, ushort Value)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            Action setCalibrationMax = () =>
            {
                if (DAO.SendDataNoRead(AnalogUtilPIC.CreateSetCalibrationMaxDataPackage(pinNum, Value), 0))
                {
                    // Unlike SetCalibrationMin, the readback is only queued when the write
                    // reported success.
                    GetCalibrationMax(pinNum, true, Value);
                }
            };
            DAO.queue.Enqueue(setCalibrationMax);
        }

        public int GetDeadzoneMax(int pinNum, bool forceCallToDevice = false, int expectedValue = -1)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            if (!forceCallToDevice)
            {
                return pin.DeadzoneMax;
            }
            Action returnDeadzoneMax = () =>
            {
                // Blocks the thread running the queue for 20 ms, which delays every later queued
                // action as well.
                Thread.Sleep(20);
                byte[] returnData = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetDeadzoneMaxDataPackage(pinNum), 0);
                int deadzoneMax = returnData[2] << 8 | returnData[3];
                if (expectedValue != -1)
                {
                    if (expectedValue != deadzoneMax)
                    {
                        return;
                    }
                }
                // On STM the device value is converted with the pin's cached CalibratedRange
                // before caching. The expectedValue check above runs first, so an expected value
                // must be given in the device's own units, not the converted ones.
                if (processorType == ProcessorType.STM)
                    deadzoneMax = ConverterUtil.MultiplyWithIntegerPercentage(pin.CalibratedRange, deadzoneMax);
                pin.DeadzoneMax = deadzoneMax;
            };
            DAO.queue.Enqueue(returnDeadzoneMax);
            return -1;
        }

        public int GetDeadzoneMin(int pinNum, bool forceCallToDevice = false, int expectedValue = -1)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            if (!forceCallToDevice)
            {
                return pin.DeadzoneMin;
            }
            Action returnDeadzoneMin = () =>
            {
                byte[] returnData = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetDeadzoneMinDataPackage(pinNum), 0);
                int deadzoneMin = returnData[2] << 8 | returnData[3];
                if (expectedValue != -1)
                {
                    if (expectedValue != deadzoneMin)
                    {
                        return;
                    }
                }
                if (processorType == ProcessorType.STM)
                    deadzoneMin = ConverterUtil.MultiplyWithIntegerPercentage(pin.CalibratedRange, deadzoneMin);
                pin.DeadzoneMin = deadzoneMin;
            };
            DAO.queue.Enqueue(returnDeadzoneMin);
            return -1;
        }

        public void SetDeadzoneMin(int pinNum, ushort Value)
        {
            AnalogPin pin = GetAnalogPin(pinNum);

            // Values above 45 raise a user notification and queue nothing.
            if (Value > 45)
            {
                MenuHandling.DialogBoxes.DialogBoxHandler.AddToNotificationQueue($"Deadzone min for {(PedalPin)pinNum} too high: {Value}");
                return;
            }
            // The limit of 45 is checked before this scaling, so it applies to the caller's percent,
            // not the sent value: 45 % of a 2000 range is sent as 900. The range used is the one
            // cached now, when the action is queued, not when it runs.
            ushort expectedValue = Value;
            if (processorType == ProcessorType.STM)
                Value = (ushort)ConverterUtil.MultiplyWithIntegerPercentage(pin.CalibratedRange, Value);
            Action setDeadzoneMin = () =>
            {
                DAO.SendDataNoRead(AnalogUtilPIC.CreateSetDeadzoneMinDataPackage(pinNum, Value), 0);
                // The readback expects the value in the device's own units, the unscaled percent on
                // STM.
                GetDeadzoneMin(pinNum, true, expectedValue);
            };
            DAO.queue.Enqueue(setDeadzoneMin);
        }

        public void SetDeadzoneMax(int pinNum, ushort Value)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            if (Value > 45)
            {
                MenuHandling.DialogBoxes.DialogBoxHandler.AddToNotificationQueue($"Deadzone max for {(PedalPin)pinNum} too high: {Value}");
                return;
            }
            if (processorType == ProcessorType.STM)
                Value = (ushort)ConverterUtil.MultiplyWithIntegerPercentage(pin.CalibratedRange, Value);
            Action setDeadzoneMax = () =>
            {
                DAO.SendDataNoRead(AnalogUtilPIC.CreateSetDeadzoneMaxDataPackage(pinNum, Value), 0);
                // No expected value is passed, so the cache takes whatever the device reports.
                GetDeadzoneMax(pinNum, true);
            };
            DAO.queue.Enqueue(setDeadzoneMax);
        }

        /// <summary>
        /// Sends all four values and the curve flag in one message, then queues a readback of the
        /// combined values.
        /// </summary>
        public void SetCalibrationsAndDeadzones(int pinNum, ushort calibrationMax, ushort calibrationMin, ushort deadzoneMax, ushort deadzoneMin, bool responseCurveActive)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            if (processorType == ProcessorType.STM)
            {
                // The range comes from the new arguments, not the cache, because calibration and
                // deadzones change together in this one message. With max 4000 and min 1000 the
                // range is 3000.
                int calibratedRange = calibrationMax - calibrationMin;
                deadzoneMax = (ushort)ConverterUtil.MultiplyWithIntegerPercentage(calibratedRange, deadzoneMax);
                deadzoneMin = (ushort)ConverterUtil.MultiplyWithIntegerPercentage(calibratedRange, deadzoneMin);
            }
            Action setCalibrationsAndDeadzones = () =>
            {
                DAO.SendDataNoRead(AnalogUtilPIC.CreateSetCalibrationsAndDeadzonesDataPackage(pinNum, calibrationMax, calibrationMin, deadzoneMax, deadzoneMin, responseCurveActive), 0);
                // The combined readback is queued whether or not the send reported success.
                GetCalibrationsAndDeadzones(pinNum, true);
            };
            DAO.queue.Enqueue(setCalibrationsAndDeadzones);
        }

        public Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.ReadOnlyAnalogPin GetCalibrationsAndDeadzones(int pinNum, bool forceCallToDevice = false)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            if (!forceCallToDevice)
            {
                return pin.GetCalibrationsAndDeadzone();
            }
            Action returnCalibrationsAndDeadzones = () =>
            {
                byte[] returnData = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetCalibrationsAndDeadzonesDataPackage(pinNum), 0);

                // Reply layout: bytes 2-3 calibration max, 4-5 calibration min, 6-7 deadzone max,
                // 8-9 deadzone min, each high byte first. Byte 10 is non-zero when the response
                // curve is active. No value is compared against what was written; the cache takes
                // the reply as given.
                int calibrationMax = returnData[2] << 8 | returnData[3];
                int calibrationMin = returnData[4] << 8 | returnData[5];
                int deadzoneMax = returnData[6] << 8 | returnData[7];
                int deadzoneMin = returnData[8] << 8 | returnData[9];
                bool responseCurveActive = Convert.ToBoolean(returnData[10]);
                if (processorType == ProcessorType.STM)
                {
                    // Deadzones are converted with the range from this same reply, so they match
                    // the calibration being cached alongside them.
                    int calibratedRange = calibrationMax - calibrationMin;
                    deadzoneMax = ConverterUtil.MultiplyWithIntegerPercentage(calibratedRange, deadzoneMax);
                    deadzoneMin = ConverterUtil.MultiplyWithIntegerPercentage(calibratedRange, deadzoneMin);
                }
                pin.SetCalibrationsAndDeadzones(calibrationMax, calibrationMin, deadzoneMax, deadzoneMin, responseCurveActive);
            };
            DAO.queue.Enqueue(returnCalibrationsAndDeadzones);
            // A forced call returns null; the result arrives in the pin's cache after the queued
            // read runs.
            return null;
        }

        /// <summary>
        /// Sets one curve point and, if the send succeeds, queues a reread of the whole curve.
        /// </summary>
        public void SetResponseCurveValue(int pinNum, int valueCurveIndex, int valueOutput, int valueInput)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            // No message is sent when the cached point already matches. ResponseCurve[0, i] holds
            // output and [1, i] holds input. valueCurveIndex is not range-checked, so a bad index
            // fails here on the caller's thread.
            if (pin.ResponseCurve[0, valueCurveIndex] == valueOutput && pin.ResponseCurve[1, valueCurveIndex] == valueInput)
            {
                return;
            }

            // Both values must lie in 0..100 inclusive. Output is checked first, so at most one
            // notification is raised and nothing is queued.
            if (valueOutput > 100 || valueOutput < 0)
            {
                MenuHandling.DialogBoxes.DialogBoxHandler.AddToNotificationQueue($"Incorrect response curve value for {(PedalPin)pinNum} output: {valueOutput}");
                return;
            }
            else if (valueInput > 100 || valueInput < 0)
            {
                MenuHandling.DialogBoxes.DialogBoxHandler.AddToNotificationQueue($"Incorrect response curve value for {(PedalPin)pinNum} input: {valueInput}");
                return;
            }

            Action setResponseCurveValue = () =>
            {
                if (DAO.SendDataNoRead(AnalogUtilPIC.CreateSetResponseCurveValueDataPackage(pinNum, valueCurveIndex, valueOutput, valueInput), 0))
                {
                    GetResponseCurve(pinNum, true);
                }
            };

            DAO.queue.Enqueue(setResponseCurveValue);
        }

        /// <summary>
        /// STM uploads the curve in one message. Otherwise each point is sent separately within one
        /// queued action.
        /// </summary>
        public void SetFullResponseCurve(int pinNum, byte[,] responseCurve)
        {
            // The result is discarded; the lookup runs on the caller's thread before anything is
            // queued.
            _ = GetAnalogPin(pinNum);
            if (processorType == ProcessorType.STM)
            {
                SetFullResponseCurveSTM(pinNum, responseCurve);
                return;
            }
            Action setFullResponseCurve = () =>
            {
                // PIC takes one point per message. The loop stops at the first failed send, but
                // the curve is read back either way, so the cache reflects what the device
                // actually holds.
                for (int i = 0; i < responseCurve.GetLength(1); i++)
                {
                    if (!DAO.SendDataNoRead(AnalogUtilPIC.CreateSetResponseCurveValueDataPackage(pinNum, i, responseCurve[0, i], responseCurve[1, i]), 0))
                    {
                        break;
                    }
                }
                GetResponseCurve(pinNum, true);
            };

            DAO.queue.Enqueue(setFullResponseCurve);
        }

        /// <summary>
        /// On STM the whole curve goes out in one 64-byte message: 0x02
        /// (Enums.DeviceCollection.General), 0x30 (Set_Analog_Options), 0x10
        /// (Set_Response_Curve_Full), the pin, then every output value followed by every input
        /// value. With 6 points the outputs fill data[4..9] and the inputs data[10..15]. Since 4 +
        /// 2n must stay within 64 bytes, at most 30 points fit.
        /// </summary>
        public void SetFullResponseCurveSTM(int pinNum, byte[,] responseCurve)
        {
            Action setFullResponseCurve = () =>
            {
                byte[] data = new byte[64];
                data[0] = (byte)Enums.DeviceCollection.General;
                data[1] = (byte)Enums.SubFunctions.Set_Analog_Options;
                data[2] = (byte)Enums.SetAnalogOptions.Set_Response_Curve_Full;
                data[3] = (byte)pinNum;
                for (int i = 0; i < responseCurve.GetLength(1); i++)
                {
                    data[i + 4] = responseCurve[0, i];
                    data[i + 4 + responseCurve.GetLength(1)] = responseCurve[1, i];
                }
                if (DAO.SendDataNoRead(data, 0))
                {
                    GetResponseCurve(pinNum, true);
                }
            };
            DAO.queue.Enqueue(setFullResponseCurve);
        }

        public byte[,] GetResponseCurve(int pinNum, bool forceCallToDevice = false)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            if (!forceCallToDevice)
            {
                return pin.ResponseCurve;
            }
            Action returnResponseCurve = () =>
            {
                byte[] returnData = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetResponseCurveValuesDataPackage(pinNum), 0);
                // Only a reply starting with 0x02 updates the cache; any other reply leaves the
                // previous curve in place.
                if (returnData[0] == 0x02)
                {
                    // Fixed at 6 points. Outputs come from reply bytes 2..7 and inputs from 8..13.
                    byte[,] responseCurve = new byte[2, 6];

                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            //First value is output, last value is input, i is the identifier for output or input 0 or 1
                            responseCurve[i, j] = returnData[j + (i * 6) + 2];
                        }
                    }
                    pin.ResponseCurve = responseCurve;
                }
            };
            DAO.queue.Enqueue(returnResponseCurve);
            return null;
        }

        /// <summary>
        /// Queues the state change and, on success, a readback that accepts only the requested
        /// state.
        /// </summary>
        public void SetResponseCurveActiveState(int pinNum, bool active)
        {
            _ = GetAnalogPin(pinNum);
            Action setResponseCurveActiveState = () =>
            {
                if (DAO.SendDataNoRead(AnalogUtilPIC.CreateSetResponseCurveActiveStateDataPackage(pinNum, active), 0))
                {
                    // The readback caches the state only if the device reports the state that was
                    // requested.
                    GetResponseCurveActiveState(pinNum, active, true);
                }
            };
            DAO.queue.Enqueue(setResponseCurveActiveState);
        }

        public bool GetResponseCurveActiveState(int pinNum, bool expected = false, bool forceCallToDevice = false)
        {
            AnalogPin pin = GetAnalogPin(pinNum);
            if (!forceCallToDevice)
            {
                return pin.ResponseCurveActive;
            }
            Action returnResponseCurveActiveState = () =>
            {
                byte[] returnData = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetResponseCurveActiveStateDataPackage(pinNum), 0);
                // Byte 2 is read before the status byte is checked, but it is only stored when
                // byte 0 is 0x02 and it equals expected.
                bool stateActive = Convert.ToBoolean(returnData[2]);
                if (returnData[0] == 0x02 && stateActive == expected)
                {
                    pin.ResponseCurveActive = stateActive;
                }
            };
            DAO.queue.Enqueue(returnResponseCurveActiveState);
            // Even a forced call returns the cached state as it is now, because the device read is
            // only queued.
            return pin.ResponseCurveActive;
        }

        public void SetAnalogMode(int pinNum, int mode)
        {
            _ = GetAnalogPin(pinNum);
            Action setAnalogMode = () =>
            {
                // No readback follows, so the cached mode is not refreshed by this call.
                DAO.SendDataNoRead(AnalogUtilPIC.CreateSetAnalogDataPackage(pinNum, mode), 0);
            };
            DAO.queue.Enqueue(setAnalogMode);
        }

        /// <summary>
        /// Queued counterpart of DisablePadData. The flag changes only if the send succeeds.
        /// </summary>
        public void DisablePadDataWithAction()
        {
            Action disablePadData = () => 
            {
                // Disable internal device data
                byte[] data = new byte[64];
                data[0] = 0x02; // Baseclass BASECLASS_GENERAL
                data[1] = 0x05; // subfunction SET_DEVICE_ANALOG_EN_DIS
                data[2] = 0x02; // 2 = DISABLE
                if (DAO.SendDataNoRead(data, 5))  // Devices don't return data from this commands
                {
                    IsPadDataEnabled = false;
                }
            };
            DAO.queue.Enqueue(disablePadData);
        }

        /// <summary>
        /// Queued counterpart of EnablePadData. The flag changes only if the send succeeds.
        /// </summary>
        public void EnablePadDataWithAction()
        {
            Action enablePadData = () => 
            {
                // Enable internal device data
                byte[] data = new byte[64];
                data[0] = 0x02; // Baseclass BASECLASS_GENERAL
                data[1] = 0x05; // subfunction SET_DEVICE_ANALOG_EN_DIS
                data[2] = 0x01; // 1 = ENABLE
                if (DAO.SendDataNoRead(data, 5))  // Devices don't return data from this commands
                {
                    IsPadDataEnabled = true;
                }
            };
            DAO.queue.Enqueue(enablePadData);
        }

        /// <summary>
        /// Applies to the whole device, not one pin. Nothing is read back or cached.
        /// </summary>
        public void SetAnalogSensitivity(byte sensitivity)
        {
            Action setSensitivityAction = () => 
            {
                DAO.SendDataNoRead(AnalogUtilPIC.CreateSetAnalogSensitivityDataPackage(sensitivity), 0);
            };

            DAO.queue.Enqueue(setSensitivityAction);
        }

        /// <summary>
        /// Sends request to get processed input data from device and will return the data. 
        /// </summary>
        /// <param name="mode">Defines what analog data the device will send (RawData, dataWithCalibration applied, data with deadzone applied)</param>
        /// <returns>Data as byte array from device</returns>
        public byte[] GetDeviceInput(int mode)
        {
            // Runs immediately on the caller's thread, outside DAO.queue, so it is not ordered
            // with queued commands.
            return DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetAnalogInputsDataPackage(mode), 0);
        }

        /// <summary>
        /// Synchronous variant; it sends on the caller's thread instead of through DAO.queue.
        /// </summary>
        public void DisablePadData()
        {
            // Disable internal device data
            byte[] data = new byte[64];
            data[0] = 0x02; // Baseclass BASECLASS_GENERAL
            data[1] = 0x05; // subfunction SET_DEVICE_ANALOG_EN_DIS
            data[2] = 0x02; // 2 = DISABLE
            if (DAO.SendDataNoRead(data, 5))  // Devices don't return data from this commands
            {
                IsPadDataEnabled = false;
            }
        }

        public void EnablePadData()
        {
            // Enable internal device data
            byte[] data = new byte[64];
            data[0] = 0x02; // Baseclass BASECLASS_GENERAL
            data[1] = 0x05; // subfunction SET_DEVICE_ANALOG_EN_DIS
            data[2] = 0x01; // 1 = ENABLE
            if (DAO.SendDataNoRead(data, 5))  // Devices don't return data from this commands
            {
                IsPadDataEnabled = true;
            }
        }

        /// <summary>
        /// Returns true only if the message was sent. It then blocks the caller for 1 second before
        /// returning; false means the send failed and no wait happened.
        /// </summary>
        public bool SetBootLoaderMode()
        {
            bool restart = false;

            byte[] data = new byte[64];
            data[0] = 0x02;
            data[1] = 0x04;

            if (DAO.SendDataNoRead(data, 5))
            {
                restart = true;
                Thread.Sleep(1000);
            }
            return restart;
        }

        public (string firmware, byte stm) GetFirmwareVersion()
        {
            string firmware = "Unknown";
            byte[] data = new byte[64];
            data[0] = 0x02;
            data[1] = 0x02;
            byte[] returnData = DAO.SendDataWithReturn(data, 5);
            if (returnData[0] == 0x02 && returnData[1] == 0x02)
            {
                // Bytes 2..20 are decoded with Encoding.Default, which differs between runtimes.
                // Padding bytes inside those 19 are kept in the string.
                firmware = Encoding.Default.GetString(returnData, 2, 19);
            }
            // Byte 61 is returned whether or not the header matched, so with an unrecognised reply
            // it comes paired with "Unknown".
            return (firmware, returnData[61]);
        }

        /// <summary>
        /// Gets the analog pin
        /// </summary>
        /// <param name="pinNum">Pin number for the analog pin</param>
        /// <returns>The AnalogPin at the given pin number</returns>
        private AnalogPin GetAnalogPin(int pinNum)
        {
            // pinNum is passed straight to AnalogPins, so callers must use the numbering the
            // settings object was built with.
            return deviceAnalogSettings.AnalogPins[pinNum];
        }
    }

    /// <summary>
    /// Wire values for the device protocol. AnalogUtilPIC and LEDUtilPIC write their bytes as
    /// literals, so changing a value here does not change what they send.
    /// </summary>
    public class Enums
    {
        /// <summary>
        /// Used to specify which base function class to be used in the data package between Race Hub and Race Hub Secondary
        /// Wire values
        /// </summary>
        public enum DeviceCollection
        {
            /// <summary>
            /// Specfies that data will be send to the device
            /// </summary>
            General = 0x02
        }

        /// <summary>
        /// Used to describe the subfunction of the given DeviceCollection
        /// Wire value
        /// </summary>
        public enum SubFunctions
        {
            /// <summary>
            /// Used to save all settings related to Analog inputs
            /// </summary>
            Save_All_Settings = 0x06,
            /// <summary>
            /// Used to set the selected LED brightness
            /// </summary>
            Set_LED_Brightness = 0x12,
            /// <summary>
            /// Used to get the selected LED options of both single and group of LEDs
            /// </summary>
            Get_LED_Options = 0x13,
            /// <summary>
            /// Used to set multiple options for one analog pin at the time. 
            /// </summary>
            Set_Analog_Options = 0x30,
            /// <summary>
            /// Used to get multiple options for one analog pin at the time.
            /// </summary>
            Get_Analog_Options = 0x31,
            /// <summary>
            /// Used to see if peripherals are attatched on the Dual Clutch
            /// </summary>
            Get_Peripheral_Attatchment_State = 0x42,
            /// <summary>
            /// Used to request save of each individual device setting type. 
            /// </summary>
            Save_Indidual_Setting_Type = 0x43,
            Set_Factoty_Defaults = 0x66

        }
        /// <summary>
        /// Used to specify what data device should return
        /// </summary>
        public enum GetAnalogInputs
        {
            /// <summary>
            /// Raw data from device
            /// Value range form 0 to 65535
            /// </summary>
            Raw = 0x00,
            /// <summary>
            /// Calibrated data from device
            /// Value range from 0 to 65535 mapped to pins calibration range
            /// </summary>
            Raw_Cal = 0x01,
            /// <summary>
            /// Deadzone applied data from device
            /// Value range from 0 to 65535, mapped to pins deadzone range
            /// </summary>
            Raw_Cal_Dead = 0x02,
            /// <summary>
            /// Response Curve applied data from device
            /// </summary>
            Raw_Cal_Dead_ResponseCurve = 0x03
        }

        /// <summary>
        /// Options to fetch data from the device
        /// Wire value
        /// </summary>
        public enum GetAnalogOptions
        {
            /// <summary>
            /// Used to get sensivity value from device. Increasing means more resistance 
            /// Value range form 0 to 50
            /// </summary>
            Get_Analog_Sensitivity = 0x01,
            /// <summary>
            /// Used to get if launch control is active or not. 
            /// Value range from 0 to 1
            /// </summary>
            Get_Launch_control = 0x02,
            /// <summary>
            /// Used to get calibration max value.
            /// Value range form 0 to 65535
            /// </summary>
            Get_Calibration_Max = 0x03,
            /// <summary>
            /// Used to get calibration min value.
            /// Value range form 0 to 65535
            /// </summary>
            Get_Calibration_Min = 0x04,
            /// <summary>
            /// Used to get biting point for launch control mode
            /// Value range from 1 to 40
            /// </summary>
            Get_Launch_Biting_Point = 0x05,
            /// <summary>
            /// Used to get which analog mode to use.
            /// Value range from 1 to 2
            /// </summary>
            Get_Analog_Mode = 0x06,
            /// <summary>
            /// Used to get the amount of digital positions the analog input should send as a rotary switch.
            /// Value range from 0 to 15
            /// </summary>
            Get_Analog_Rotary_Positions = 0x07,
            /// <summary>
            /// Used to get if rotary switch is active for the given analog input.
            /// Value range from 0 to 1
            /// </summary>
            Get_Rotary_Press_Mode = 0x08,
            /// <summary>
            /// Used to get where digital position should be active when rotaryswitch is active.
            /// Value range from 0 to 99
            /// </summary>
            Get_Analog_To_Digital_Point = 0x09,
            /// <summary>
            /// Used to get where launch control should takeover from analog regulation and go into full cutoff
            /// Value range from 50 to 90
            /// </summary>
            Get_Launch_Control_Biting_Point = 0x0A,
            /// <summary>
            /// Used to get the amount of deadzone should be used when reporting analog data for max
            /// Value range from 0 to 65535
            /// </summary>
            Get_Deadzone_MAX = 0x0B,
            /// <summary>
            /// Used to get the amount of deadzone should be used when reporting analog data for min
            /// Value range from 0 to 65535
            /// </summary>
            Get_Deadzone_MIN = 0x0C,
            /// <summary>
            /// Used to get the calibration and deadzone values,
            ///  Min and max Deadzone value is returned in percentage 
            /// </summary>
            Get_Calibration_And_Deadzone_Values = 0x0D,
            /// <summary>
            /// Used to se the response curve active state
            /// </summary>
            Get_Response_Curve_Active_State = 0x0E,
            /// <summary>
            /// Used to get the response curve value for the given pin
            /// </summary>
            Get_Response_Curve_Values = 0x0F,
            /// <summary>
            /// Used to get data from device.
            /// </summary>
            Get_Analog_Inputs = 0x10

        }
        /// <summary>
        /// Options to set data on the device
        /// Wire value
        /// </summary>
        public enum SetAnalogOptions
        {
            /// <summary>
            /// Used to set sensitivity value from device. Increasing means more resistance 
            /// Value range form 0 to 50
            /// </summary>
            Set_Analog_Sensitivity = 0x01,
            /// <summary>
            /// Used to set if launch control is active or not. 
            /// Value range from 0 to 1
            /// </summary>
            Set_Launch_Control_Enabled = 0x02,
            /// <summary>
            /// Used to set calibration min value.
            /// Value range form 0 to 65535
            /// </summary>
            Set_Calibration_MIN = 0x03,
            /// <summary>
            /// Used to set calibration max value.
            /// Value range form 0 to 65535
            /// </summary>
            Set_Calibration_MAX = 0x04,
            /// <summary>
            /// Used to set biting point for launch control mode
            /// Value range from 1 to 40
            /// </summary>
            Set_Launch_Biting_Point = 0x05,
            /// <summary>
            /// Used to set which analog mode to use.
            /// Value range from 1 to 2
            /// </summary>
            Set_Analog_Mode = 0x06,
            /// <summary>
            /// Used to set the amount of digital positions the analog input should send as a rotary switch.
            /// Value range from 0 to 15
            /// </summary>
            Set_Analog_Rotary_Positions = 0x07,
            /// <summary>
            /// Used to set if rotary switch is active for the given analog input.
            /// Value range from 0 to 1
            /// </summary>
            Set_Rotary_Press_Mode = 0x08,
            /// <summary>
            /// Used to set where digital position should be active when rotaryswitch is active.
            /// Value range from 0 to 99
            /// </summary>
            Set_Analog_To_Digital_Point = 0x09,
            /// <summary>
            /// Used to set where launch control should takeover from analog regulation and go into full cutoff
            /// Value range from 50 to 90
            /// </summary>
            Set_Launch_Control_Biting_Point = 0x0A,
            /// <summary>
            /// Used to set the amount of deadzone should be used when reporting analog data for max
            /// Value range from 0 to 65535
            /// </summary>
            Set_Deadzone_MAX = 0xB,
            /// <summary>
            /// Used to set the amount of deadzone should be used when reporting analog data for min
            /// Value range from 0 to 65535
            /// </summary>
            Set_Deadzone_MIN = 0xC,
            /// <summary>
            /// Used to se the combined calibration and deadzone message
            /// </summary>
            Set_Calibration_And_Deadzone_Values = 0x0D,
            /// <summary>
            /// Used to se the response curve active state
            /// </summary>
            Set_Response_Curve_Active_State = 0x0E,
            /// <summary>
            /// Used to set one of the response curve point
            /// </summary>
            Set_Response_Curve_Value = 0x0F,
            /// <summary>
            /// Used to set full response curve, with response curve points: 00,00 20,20 40,40 60,60 80,80 100,100
            /// </summary>
            Set_Response_Curve_Full = 0x10
        }

        /// <summary>
        /// Options that describes the analog pins of the Dual Clutch
        /// Wire value
        /// </summary>
        public enum AnalogPins
        {
            /// <summary>
            /// Pin one of the analog pins
            /// </summary>
            Pin1 = 0x01,
            /// <summary>
            /// Pin two of the analog pins
            /// </summary>
            Pin2 = 0x02,
            /// <summary>
            /// Pin three of the analog pins
            /// </summary>
            Pin3 = 0x03,
            /// <summary>
            /// Pin four of the analog pins
            /// </summary>
            Pin4 = 0x04,
            /// <summary>
            /// Pin five of the analog pins
            /// </summary>
            Pin5 = 0x05,
            /// <summary>
            /// Pin six of the analog pins
            /// </summary>
            Pin6 = 0x06,
            /// <summary>
            /// Pin seven of the analog pins
            /// </summary>
            Pin7 = 0x07,
            /// <summary>
            /// Pin eight of the analog pins
            /// </summary>
            Pin8 = 0x08,
            /// <summary>
            /// Pin nine of the analog pins
            /// </summary>
            Pin9 = 0x09,
            /// <summary>
            /// Pin ten of the analog pins
            /// </summary>
            Pin10 = 0x10,
            /// <summary>
            /// Pin eleven of the analog pins
            /// </summary>
            Pin11 = 0x11,
            /// <summary>
            /// Pin twelve of the analog pins
            /// </summary>
            Pin12 = 0x12
        }

        /// <summary>
        /// Options for LED brightness to fetch from the device
        /// Wire value
        /// </summary>
        public enum GetLEDBrightnessOptions
        {
            /// <summary>
            /// Brightness of the red LED
            /// </summary>
            Red_Brightness = 0x01,
            /// <summary>
            /// Brightness of the green LED
            /// </summary>
            Green_Brightness = 0x02,
            /// <summary>
            /// Brightness of the blue LED
            /// </summary>
            Blue_Brightness = 0x03,
            /// <summary>
            /// Brightness of the yellow LED
            /// </summary>
            Yellow_Brightness = 0x04,
            /// <summary>
            /// Brightness of the RGBY LED
            /// </summary>
            RGBY_Brightness = 0x05
        }

        /// <summary>
        /// Options for LEDs 
        /// Wire value
        /// </summary>
        public enum GetLEDOptions
        {
            /// <summary>
            /// Used to get if single LED is enabled or not. 
            /// </summary>
            Get_LED_Mode_En = 0x01,
            /// <summary>
            /// Used to get LED to be on solid or not on
            /// </summary>
            Get_LED_Mode_On = 0x02,
            /// <summary>
            /// Used to get timed flashing on or off
            /// </summary>
            Get_LED_Mode_Mode_Flashing = 0x03,
            /// <summary>
            /// Used to get wether to use a flashing timeout.
            /// </summary>
            Get_LED_Mode_Timed = 0x04,
            /// <summary>
            /// Used to get timeout time for flashing mode
            /// </summary>
            Get_LED_Flashing_Timer = 0x05,
            /// <summary>
            /// Used to get LED mode for all LEDs
            /// </summary>
            Get_LED_Brightness_Options = 0x06,
            /// <summary>
            /// Should be System option number 3 and used to enable or disable gear indication LED
            /// </summary>
            Get_LED_Options = 0x13
        }

        /// <summary>
        /// Options for the LEDs
        /// Wire value
        /// </summary>
        public enum GetRGBYBrightness
        {
            /// <summary>
            /// Used to get wether the single RGBY LEDs should be on or off
            /// </summary>
            Get_LED_Options1 = 0x01,
            /// <summary>
            /// Used to get wether the single RGBY LEDs should be flashing
            /// </summary>
            Get_LED_Options2 = 0x02,
            /// <summary>
            /// Used to get wether the single RGBY LEDs should be flashing with a set timeout
            /// </summary>
            Get_LED_Options3 = 0x03,
            /// <summary>
            /// Used to get wether the single RGBY LEDs should be flashing or not
            /// </summary>
            Get_LED_Options4 = 0x04,
            /// <summary>
            /// Used to get wether the single RGBY LEDs should be flashing with a set timeout for single RGBY LED
            /// </summary>
            Get_LED_Flashing_Timer = 0x05,
            /// <summary>
            /// Used to se the options for the RGBY pins
            /// Timer is in 10 millisecond increments.
            /// </summary>
            Get_LED_Options = 0x13
        }

        /// <summary>
        /// Options for indiidual setting type
        /// </summary>
        public enum SaveIndidualSettingType
        {
            /// <summary>
            /// Save analog settings on device
            /// </summary>
            SaveAnalogSettings = 0x01,
            /// <summary>
            /// Save LED settings on device.
            /// </summary>
            SaveLedSettings = 0x02,
            /// <summary>
            /// Save encoder settings on device.
            /// </summary>
            SaveEncoderSettings = 0x03,
            /// <summary>
            /// Save button settings on device.
            /// </summary>
            SaveButtonSettings = 0x04
        }

        /// <summary>
        /// Options for LED brightness
        /// Wire value
        /// </summary>
        public enum SetLEDBrightness
        {
            /// <summary>
            /// Used to set the brightness of the red LED
            /// </summary>
            Set_Red_Brightness = 0x01,
            /// <summary>
            /// Used to set the brightness of the green LED
            /// </summary>
            Set_Green_Brightness = 0x02,
            /// <summary>
            /// Used to set the brightness of the blue LED
            /// </summary>
            Set_Blue_Brightness = 0x03,
            /// <summary>
            /// Used to set the brightness of the yellow LED
            /// </summary>
            Set_Yellow_Brightness = 0x04,
            /// <summary>
            /// used to set the brightness of the RGBY LED
            /// 0 = OFF
            /// 1 = PINK
            /// 2 = CYAN/GREEN
            /// 3 = YELLOW
            /// </summary>
            Set_RGB_Brightness = 0x05
        }

        /// <summary>
        /// Options for encoders
        /// Wire value
        /// </summary>
        public enum GetEncoderOptions
        {
            /// <summary>
            /// Used to se if the encoder should be enabled or not
            /// </summary>
            Get_Encoder_option1 = 0x01,
            /// <summary>
            /// Used to get the encoder mode
            /// </summary>
            Get_Encoder_option2 = 0x02,
            /// <summary>
            /// Used to get the encoder detents for the accelerated mode
            /// </summary>
            Get_Encoder_option3 = 0x03,
            /// <summary>
            /// Used to get the low timeout for accelerated mode.
            /// </summary>
            Get_Encoder_option4 = 0x04,
            /// <summary>
            /// used to get the timeout for standard mode
            /// </summary>
            Get_Encoder_option5 = 0x05,
            /// <summary>
            /// used to get options for encoders
            /// </summary>
            Get_Encoder_option = 0x20
        }
        /// <summary>
        /// Options to set for LEDs
        /// Wire value
        /// </summary>
        public enum SetLEDOptions
        {
            /// <summary>
            /// Used to se if single LED is enabled or not. 
            /// </summary>
            Set_LED_Mode_En = 0x01,
            /// <summary>
            /// Used to se LED to be on solid or not on
            /// </summary>
            Set_LED_Mode_On = 0x02,
            /// <summary>
            /// Used to se timed flashing on or off
            /// </summary>
            Set_LED_Mode_Mode_Flashing = 0x03,
            /// <summary>
            /// Used to se wether to use a flashing timeout.
            /// </summary>
            Set_LED_Mode_Timed = 0x04,
            /// <summary>
            /// Used to se timeout time for flashing mode
            /// </summary>
            Set_LED_Flashing_Timer = 0x05,
            /// <summary>
            /// Used to se LED mode for all LEDs
            /// </summary>
            Set_LED_Brightness_Options = 0x06,

        }

        /// <summary>
        /// Options to set for encoders
        /// Wire values
        /// </summary>
        public enum SetEncoderOptions
        {
            /// <summary>
            /// Used to se if the encoder should be enabled or not
            /// </summary>
            Set_Encoder_option1 = 0x01,
            /// <summary>
            /// Used to se the encoder mode
            /// </summary>
            Set_Encoder_option2 = 0x02,
            /// <summary>
            /// Used to se the encoder detents for the accelerated mode
            /// </summary>
            Set_Encoder_option3 = 0x03,
            /// <summary>
            /// Used to se the low timeout for accelerated mode.
            /// </summary>
            Set_Encoder_option4 = 0x04,
            /// <summary>
            /// used to se the timeout for standard mode
            /// </summary>
            Set_Encoder_option5 = 0x05,
            /// <summary>
            /// used to se options for encoders
            /// </summary>
            Set_Encoder_option = 0x20
        }
    }
}
