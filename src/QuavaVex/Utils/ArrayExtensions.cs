namespace QuavaVex.Utils
{
    /// <summary>
    /// Conversions between the int arrays of profiles and the byte arrays sent to devices.
    /// </summary>
    public static class ArrayExtensions
    {
        /// <summary>
        /// Narrows each value to a byte, keeping its low 8 bits: 300 becomes 44.
        /// </summary>
        public static byte[] IntToByte(this int[] values)
        {
            byte[] bytes = new byte[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                bytes[i] = (byte)values[i];
            }
            return bytes;
        }

        /// <summary>
        /// Copy of one row of a two-dimensional array.
        /// </summary>
        public static byte[] GetRow(this byte[,] array, int row)
        {
            byte[] values = new byte[array.GetLength(1)];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = array[row, i];
            }
            return values;
        }
    }
}
