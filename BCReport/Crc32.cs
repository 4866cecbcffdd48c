using System.Text;

namespace BCReport
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) used as the check code of the .tdf
    /// files.
    /// </summary>
    public class Crc32
    {
        /// <summary>
        /// Puts the CRC-32 of xs, as 8 hex digits, and a comma in front of xs.
        /// </summary>
        public void ChecksumOnString(ref string xs)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(xs))
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            xs = (~crc).ToString("X8") + "," + xs;
        }
    }
}
