using System.Drawing;

namespace QuavaVex.Utils
{
    public static class LEDUtilPIC
    {
        /// <summary>
        /// Copies the command bytes into the start of a zeroed 64-byte packet.
        /// </summary>
        private static byte[] CreateCommandPackage(params byte[] commands)
        {
            byte[] dataPackage = new byte[64];
            for (int i = 0; i < commands.Length; i++)
            {
                dataPackage[i] = commands[i];
            }

            return dataPackage;
        }

        /// <summary>
        /// Sets the RGB LED; the device replies 0x02 0x12 followed by the red, green and blue it
        /// took. Alpha is not sent.
        /// </summary>
        public static byte[] CreateSetRGBDataPackage(Color color)
        {
            return CreateCommandPackage(new byte[]
            {
                0x02, 0x12, 0x05, color.R, color.G, color.B // Set_LED_Brightness, Set_RGB_Brightness
            });
        }

        /// <summary>
        /// Asks for the RGB LED; the reply is 0x02 0x13 followed by red, green and blue.
        /// </summary>
        public static byte[] CreateGetRGBBrightnessDataPackage()
        {
            return CreateCommandPackage(new byte[]
            {
                0x02, 0x13, 0x05 // Get_LED_Options, RGBY_Brightness
            });
        }
    }
}
