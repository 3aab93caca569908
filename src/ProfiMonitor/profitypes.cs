/*
 * Frame type codes that the frame classes return from FrameType and the monitor thread compares
 * against. Most are two header bytes of a received frame, while SHORT_ACKNOWLEDGE and FDL_REQUEST
 * equal those frames' start bytes, 0xe5 and 0x10.
 */
namespace ProfiMonitor
{
	public class profitypes
	{
		public const ushort	PROFIBUS_DEFAULT	= 0x3333;
		public const ushort	READ_OUTPUTS		= 0x393e;
		public const ushort	GLOBAL_CONTROL		= 0x3a3e;
		public const ushort	DIAGNOSTIC_REQUEST	= 0x3c3e;
		public const ushort	PARAMETERIZATION	= 0x3d3e;
		public const ushort	DIAGNOSTIC_RESPONSE	= 0x3e3c;
		public const ushort	CONFIGURATION		= 0x3e3e;
		public const ushort	PROFIBUS_DP_DATA	= 0x7f7f;

		public const ushort	SHORT_ACKNOWLEDGE	= 0xe5;
		public const ushort	FDL_REQUEST			= 0x10;
	}
}
