/*
 * Wraps a received cyclic data frame or builds one from sa to da around a caller's payload, then
 * hands it to MakePacket(0x68).
 */
using System;
using System.Text;

namespace ProfiMonitor
{
    public class DP_V0_DataExchange : ProfiFrameBase
    {
        public DP_V0_DataExchange(byte[] SrcData)
        {
            // Keeps the caller's array itself, unchecked, so later changes to that array show up
            // in this frame.
            src = SrcData;
        }

        public DP_V0_DataExchange(int da, int sa, byte[] CyclicData)
        {
            src = new byte[9 + CyclicData.Length];
            int i = 4;

            // Here bit 7 is cleared on the addresses, where the other frame builders set it.
            src[i++] = (byte)(da & 0x7F);
            src[i++] = (byte)(sa & 0x7F);
            src[i++] = 0x6D;

            Array.Copy(CyclicData, 0, src, i, CyclicData.Length);

            MakePacket(0x68);
        }

        public override byte[] Data
        {
            get
            {
                if (src.Length >= 9)
                {
                    // The payload follows the three bytes at 4..6, so its length is byte 2 minus
                    // 3.
                    byte[] data = new byte[src[2] - 3];
                    Array.Copy(src, 7, data, 0, data.Length);
                    return data;
                }
                else
                    return new byte[0];
            }
        }

        public override ushort FrameType
        {
            get { return profitypes.PROFIBUS_DP_DATA; }
        }

        #region Overrides/Implementations
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("DP_V0_DataExchange");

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
