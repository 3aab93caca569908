/*
 * Parses or builds diagnostic frames. Building a request also sets the static reducedPacket flag,
 * which later configuration frames read. FrameType, from bytes 7 and 8, tells request from
 * response in ToString.
 */
using System;
using System.Text;

namespace ProfiMonitor
{
    public class DP_V0_Diagnostic : ProfiFrameBase
    {
        public DP_V0_Diagnostic(byte[] SrcData)
        {
            // Rejects frames shorter than 11 bytes, frames without 0x68 at both index 0 and index
            // 3, frames whose length copies at 1 and 2 differ, and frames with a length below 7.
            if (SrcData.Length < 11)
                throw new Exception("Illegal format");
            if ((SrcData[0] != 0x68) || (SrcData[3] != 0x68) || (SrcData[1] != SrcData[2]))
                throw new Exception("Illegal format");
            if (SrcData[2] < 7)
                throw new Exception("Illegal format");

            src = SrcData;
        }

        public DP_V0_Diagnostic(int da, int sa, bool ReducedPacket)
        {
            // The flag is static, so it affects every configuration frame built after this call,
            // not only frames tied to this instance.
            reducedPacket = ReducedPacket;

            // Eleven bytes: four leading, five address and function bytes, and two trailing, with
            // no payload.
            src = new byte[11];

            src[4] = (byte)(da | 0x80);
            src[5] = (byte)(sa | 0x80);
            src[6] = 0x6D;
            src[7] = 0x3C;
            src[8] = 0x3E;

            MakePacket(0x68);
        }

        public override ushort FrameType
        {
            // A request built here reports 0x3C3E.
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

        public bool StationNotReady
        {
            // This is bit 1 of the first payload byte and needs src to hold at least 10 bytes.
            get { return ((src[9] & 0x02) != 0); }
        }

        #region Overrides/Implementations
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if (FrameType == profitypes.DIAGNOSTIC_REQUEST)
                sb.Append("Diagnostic Request");
            if (FrameType == profitypes.DIAGNOSTIC_RESPONSE)
                sb.Append("Diagnostic Response");

            sb.Append("(da=");
            sb.Append((src[4] & 0x7F).ToString());

            sb.Append(",sa=");
            sb.Append((src[5] & 0x7F).ToString());

            // A request has no data, so byte 9 is its checksum.
            if (src.Length > 11 && (src[9] & 0x02) != 0)
                sb.Append(", Station is not ready");

            // The ident number is data bytes 5 and 6, printed only when the frame holds both.
            if (src.Length > 16)
            {
                sb.Append("Ident=");
                // The first byte gets no leading zero, so 0x08 followed by 0x0A prints as 80A.
                sb.Append(src[13].ToString("X"));
                sb.Append(src[14].ToString("X2"));
            }

            sb.Append(')');
            return sb.ToString();
        }
        #endregion
    }
}
