/*
 * Builds an outgoing configuration frame from sa to da with one two-byte entry per unit. The shape
 * depends on the static reducedPacket flag, so the diagnostic request should be constructed first.
 * Bytes are written from index 4, then the array goes to MakePacket(0x68).
 */
using System;
using System.Text;

namespace ProfiMonitor
{
    public class DP_V0_Configuration : ProfiFrameBase
    {
        public DP_V0_Configuration(int da, int sa, int UnitCount)
        {
            // reducedPacket is static and set by the diagnostic request constructor, so the
            // worker's setting comes with the diagnostic request that it sends first.
            if (!reducedPacket)
            {
                // Without reduction, 1 to 14 units are accepted; anything else throws.
                if (UnitCount < 1 || UnitCount > 14)
                    throw new Exception("DP_V0_Configuration: Bad UnitCount");

                // There are four leading bytes, eight fixed bytes, two bytes per unit and two more
                // at the end, so 3 units give 14 + 6 = 20 bytes.
                src = new byte[14 + UnitCount * 2];
                int i = 4;

                // Bit 7 is set on both addresses and ToString masks it off again, so da 5 is
                // stored as 0x85 and shown as 5.
                src[i++] = (byte)(da | 0x80);
                src[i++] = (byte)(sa | 0x80);
                src[i++] = 0x6D;
                src[i++] = 0x3E;
                src[i++] = 0x3E;
                src[i++] = 0xC0;
                src[i++] = 0x07;
                src[i++] = 0x07;

                for (int p = 0; p < UnitCount; p++)
                {
                    src[i++] = 0x20;
                    src[i++] = 0x1F;
                }
            }
            else
            {
                // The reduced branch differs only in allowing up to 32 units and in the second
                // byte of each unit entry.
                if (UnitCount < 1 || UnitCount > 32)
                    throw new Exception("DP_V0_Configuration: Bad UnitCount");

                src = new byte[14 + UnitCount * 2];
                int i = 4;

                src[i++] = (byte)(da | 0x80);
                src[i++] = (byte)(sa | 0x80);
                src[i++] = 0x6D;
                src[i++] = 0x3E;
                src[i++] = 0x3E;
                src[i++] = 0xC0;
                src[i++] = 0x07;
                src[i++] = 0x07;

                for (int p = 0; p < UnitCount; p++)
                {
                    src[i++] = 0x20;
                    src[i++] = 0x15;
                }
            }
            MakePacket(0x68);
        }

        public override ushort FrameType
        {
            // Bytes 7 and 8 are read big-endian, so a frame built here reports 0x3E3E.
            get { return (ushort)((src[7] << 8) | src[8]); }
        }

        public override byte[] Data
        {
            get
            {
                if (src.Length >= 11)
                {
                    // Byte 2 is read as the length counted from index 4, and the five bytes at
                    // 4..8 are subtracted to get the payload that starts at 9.
                    byte[] data = new byte[src[2] - 5];
                    Array.Copy(src, 9, data, 0, data.Length);
                    return data;
                }
                else
                    return new byte[0];
            }
        }

        #region Overrides/Implementations
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if (FrameType == profitypes.CONFIGURATION)
                sb.Append("Configuration");

            sb.Append("(da=");
            sb.Append((src[4] & 0x7F).ToString());

            sb.Append(",sa=");
            sb.Append((src[5] & 0x7F).ToString());

            sb.Append(')');
            return sb.ToString();
        }
        #endregion
    }
}
