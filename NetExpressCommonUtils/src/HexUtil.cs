using System;

namespace NetExpressCommonUtils
{
    public static class HexUtil
    {
        /// <summary>
        /// "0a1B" gives { 0x0a, 0x1b }; an odd last digit is left out.
        /// </summary>
        public static byte[] HexStringToBytes(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return bytes;
        }
    }
}
