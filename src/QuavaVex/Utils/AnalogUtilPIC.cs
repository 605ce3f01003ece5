/*
 * Builds outgoing command packets for a device's analog pins. Each public builder hands a short
 * byte sequence to CreateCommandPackage, which copies it to the front of a zeroed 64-byte buffer
 * and returns that buffer. It returns null instead when the pin number is below the chosen
 * indexing base or the sequence is empty. Each sequence starts with 0x02, then 0x30 in every Set
 * builder and 0x31 in most Get builders, then a byte selecting the setting, and usually the pin
 * number; 16-bit values follow high byte first. No builder writes shared state, so they can be
 * called in any order.
 */
using System;

namespace QuavaVex.Utils
{
    public static class AnalogUtilPIC
    {
        /// <summary>
        /// These are the lower bounds for pinNum: builders passing ONE_INDEXED reject pin 0, while
        /// builders passing ZERO_INDEXED accept it.
        /// </summary>
        private static int ONE_INDEXED = 1;
        private static int ZERO_INDEXED = 0;

        private static byte[] CreateCommandPackage(int indexing, int pinNum, params byte[] commands)
        {
            // Null is returned rather than an exception thrown, so callers must check for it. A
            // pin above 255 passes this check and is then cut down by the callers' byte casts, so
            // 257 is sent as 1.
            if (pinNum < indexing || commands == null || commands.Length == 0) return null;

            // The packet is always 64 bytes and unused trailing bytes stay 0. A sequence longer
            // than 64 bytes would make the copy loop throw IndexOutOfRangeException.
            byte[] dataPackage = new byte[64];
            for (int i = 0; i < commands.Length; i++)
            {
                dataPackage[i] = commands[i];
            }

            return dataPackage;
        }

        private static byte[] Convert16BitToBytes(ushort value)
        {
            // The value is split into its high byte and then its low byte, so 1000 (0x03E8) gives
            // { 0x03, 0xE8 }.
            return new byte[] // 16 bit wide
            {
                (byte)(value >> 8),
                (byte)(value & 0x00FF)
            };
        }

        // // Single Analog Pin Data Commands // //
        public static byte[] CreateGetAnalogmodeDataPackage(int pinNum)
        {
            // This builder and CreateSetAnalogDataPackage use ONE_INDEXED, so pin 0 yields null,
            // unlike the other per-pin builders.
            return CreateCommandPackage(ONE_INDEXED, pinNum, new byte[]
            {
                0x02, 0x31, 0x06, (byte) pinNum
            });
        }

        public static byte[] CreateSetAnalogDataPackage(int pinNum, int mode)
        {
            // mode is cast to a byte, so only its low 8 bits are sent.
            return CreateCommandPackage(ONE_INDEXED, pinNum, new byte[]
            {
                0x02, 0x30, 0x06, (byte) pinNum, (byte) mode
            });
        }

        // Gets the current raw analog inputs
        public static byte[] CreateGetAnalogInputsDataPackage(int mode)
        {
            // Not tied to one pin; the fourth byte is the input mode rather than a pin number.
            return CreateCommandPackage(ZERO_INDEXED, 0, new byte[]
            {
                0x02, 0x31, 0x10, (byte) mode
            });
        }

        public static byte[] CreateGetCalibrationMaxDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x31, 0x03, (byte) pinNum
            });
        }

        public static byte[] CreateGetCalibrationMinDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x31, 0x04, (byte) pinNum
            });
        }

        public static byte[] CreateGetDeadzoneMaxDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
           {
                0x02, 0x31, 0x0B, (byte) pinNum
           });
        }

        public static byte[] CreateGetDeadzoneMinDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x31, 0x0C, (byte) pinNum
            });
        }

        public static byte[] CreateGetCalibrationsAndDeadzonesDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x31, 0x0D, (byte) pinNum
            });
        }

        public static byte[] CreateSetCalibrationMaxDataPackage(int pinNum, ushort value)
        {
            // The value fills the fifth and sixth bytes, high byte first. The three single-value
            // setters below use the same layout.
            byte[] bytes = Convert16BitToBytes(value);

            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x30, 0x04, (byte) pinNum, bytes[0], bytes[1]
            });
        }

        public static byte[] CreateSetCalibrationMinDataPackage(int pinNum, ushort value)
        {
            byte[] bytes = Convert16BitToBytes(value);

            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x30, 0x03, (byte) pinNum, bytes[0], bytes[1]
            });
        }

        public static byte[] CreateSetDeadzoneMaxDataPackage(int pinNum, ushort value)
        {
            byte[] bytes = Convert16BitToBytes(value);

            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x30, 0x0B, (byte) pinNum, bytes[0], bytes[1]
            }); ;
        }

        public static byte[] CreateSetDeadzoneMinDataPackage(int pinNum, ushort value)
        {
            byte[] bytes = Convert16BitToBytes(value);

            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x30, 0x0C, (byte) pinNum, bytes[0], bytes[1]
            });
        }

        public static byte[] CreateSetCalibrationsAndDeadzonesDataPackage(int pinNum, ushort calibrationMax, ushort calibrationMin, ushort deadzoneMax, ushort deadzoneMin, bool responseCurveActive)
        {
            byte[] bytesCalibrationMax = Convert16BitToBytes(calibrationMax);
            byte[] bytesCalibrationMin = Convert16BitToBytes(calibrationMin);
            byte[] bytesDeadzoneMax = Convert16BitToBytes(deadzoneMax);
            byte[] bytesDeadzoneMin = Convert16BitToBytes(deadzoneMin);

            // The sequence is 13 bytes: the four-byte header, then calibration max, calibration
            // min, deadzone max and deadzone min as high/low pairs, then the curve flag as 1 or 0
            // from Convert.ToByte.
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x30, 0x0D, (byte) pinNum,
                bytesCalibrationMax[0], bytesCalibrationMax[1],
                bytesCalibrationMin[0], bytesCalibrationMin[1],
                bytesDeadzoneMax[0], bytesDeadzoneMax[1],
                bytesDeadzoneMin[0], bytesDeadzoneMin[1],
                Convert.ToByte(responseCurveActive)
            });
        }

        // // Response Curve // //

        public static byte[] CreateSetResponseCurveValueDataPackage(int pinNum, int valueCurveIndex, int valueOutput, int valueInput)
        {
            // Output and input are clamped to 0..100, but the curve index is passed through
            // unchecked.
            if (valueOutput < 0) valueOutput = 0;
            else if (valueOutput > 100) valueOutput = 100;

            // Indexes 0 and 5 pin the curve's end points by forcing the input to 0 and 100,
            // whatever was passed. For example, index 5 with input 73 and output 120 sends input
            // 100 and output 100.
            if (valueCurveIndex == 0) valueInput = 0;
            else if (valueCurveIndex == 5) valueInput = 100;

            if (valueInput < 0) valueInput = 0;
            else if (valueInput > 100) valueInput = 100;

            // After the header, the bytes are ordered index, output, input.
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x30,  0x0F, (byte) pinNum, // 15
                (byte) valueCurveIndex,
                (byte) valueOutput,
                (byte) valueInput
            });
        }

        // Gets only the response curve 'outputs' / 'y'-axis
        public static byte[] CreateGetResponseCurveValuesDataPackage(int pinNum)
        {
            // Only the pin is sent; this request carries no curve index.
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x31, 0x0F, (byte) pinNum
            });
        }

        // // Sets the state of the response curve active boolean
        public static byte[] CreateSetResponseCurveActiveStateDataPackage(int pinNum, bool active)
        {
            // The flag is sent as 1 for true and 0 for false.
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x30, 0x0E, (byte) pinNum, Convert.ToByte(active)
            });
        }

        // // Gets the state of the response curve active boolean
        public static byte[] CreateGetResponseCurveActiveStateDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[]
            {
                0x02, 0x31, 0x0E, (byte) pinNum
            });
        }

        // // Analog Pins Data Commands // //
        public static byte[] CreateSetAnalogSensitivityDataPackage(byte sensitivity)
        {
            // No pin is sent. The 0 only satisfies the indexing check, and the fourth byte carries
            // the sensitivity.
            return CreateCommandPackage(ZERO_INDEXED, 0, new byte[]
            {
                0x02, 0x30, 0x01, sensitivity
            });
        }

        // Only gets the connection state of peripherals (ABS, SS etc.)
        public static byte[] CreateGetPeripheralConnectionStateDataPackage()
        {
            // Only two bytes are set, so the other 62 stay 0.
            return CreateCommandPackage(ZERO_INDEXED, 0, new byte[]
            {
                0x02, 0x42
            });
        }
    }
}
