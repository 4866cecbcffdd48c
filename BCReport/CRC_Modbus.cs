namespace BCReport
{
    /// <summary>
    /// Modbus CRC-16 (polynomial 0xA001, reflected), kept as two bytes that start at 0xFF/0xFF
    /// and are fed one byte at a time; the result is xcrcHigh &lt;&lt; 8 | xcrcLow.
    /// </summary>
    public class CRC_Modbus
    {
        public void crc16byte(ref int xcrcLow, ref int xcrcHigh, int xbyte)
        {
            int crc = ((xcrcHigh << 8) | xcrcLow) ^ (xbyte & 0xFF);
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            xcrcLow = crc & 0xFF;
            xcrcHigh = crc >> 8;
        }

        /// <summary>
        /// Checks the CRC against the standard check value: "123456789" gives 0x4B37.
        /// </summary>
        public bool TestCRC16()
        {
            int crcLow = 0xFF;
            int crcHigh = 0xFF;
            foreach (char c in "123456789")
            {
                crc16byte(ref crcLow, ref crcHigh, c);
            }
            return ((crcHigh << 8) | crcLow) == 0x4B37;
        }
    }
}
