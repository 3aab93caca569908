/*
 * Builds an outgoing parameterization frame from sa to da. It is a fixed 11-byte block followed by
 * one byte per unit, finished by MakePacket(0x68).
 */
using System;
using System.Text;

namespace ProfiMonitor
{
    public class DP_V0_Parameterization : ProfiFrameBase
    {
        public DP_V0_Parameterization(int da, int sa, int UnitCount)
        {
            if (UnitCount < 1 || UnitCount > 32)
                throw new Exception("DP_V0_Parameterization: Bad UnitCount");

            // This block is copied unchanged right after the address and function bytes, starting
            // at index 9.
            byte[] ach = { 0x88, 0x10, 0x10, 0x37, 0x09, 0xC5, 0x00, 0x80, 0x00, 0x00, 0x41 };

            // Size is 4 leading + 5 + 11 + one per unit + 2 trailing, so 2 units give 24 bytes.
            src = new byte[22 + UnitCount];
            int i = 4;

            src[i++] = (byte)(da | 0x80);
            src[i++] = (byte)(sa | 0x80);
            src[i++] = 0x6D;
            src[i++] = 0x3D;
            src[i++] = 0x3E;

            Array.Copy(ach, 0, src, i, ach.Length);

            i += ach.Length;

            // Each unit adds a single 0x4C byte.
            for (int s = 0; s < UnitCount; s++)
                src[i++] = 0x4C;

            MakePacket(0x68);
        }

        public override ushort FrameType
        {
            // A frame built here reports 0x3D3E.
            get { return (ushort)((src[7] << 8) | src[8]); }
        }

        public override byte[] Data
        {
            get
            {
                if (src.Length >= 11)
                {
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

            if (FrameType == profitypes.PARAMETERIZATION)
                sb.Append("Parameterization");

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
