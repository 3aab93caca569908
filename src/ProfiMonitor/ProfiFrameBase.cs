using System;
using System.Text;

namespace ProfiMonitor
{
	/// <summary>
	/// Abstract Class of ProfiBus Object
	/// </summary>
	public abstract class ProfiFrameBase
	{
		protected byte[]  src;
		/// <summary>
		/// This field is static: the DP_V0_Diagnostic request constructor sets it for every frame,
		/// and the ReducedPacket setter does nothing.
		/// </summary>
		protected static bool	reducedPacket = false;

		public abstract ushort FrameType
		{
			get;
		}

		public virtual byte[] Data
		{
			get
			{
				return new byte[0];
			}
		}

		/// <summary>
		/// Fills in the frame framing: for 0x68 frames the length is the total size minus 6 (start,
		/// two length bytes, start, checksum, end), the checksum is the byte sum from position 4
		/// (position 1 in the other frames) up to the byte before the end byte, and the last byte
		/// is 0x16. Example: a 12-byte frame gets length 6, and its checksum over bytes 4..9 goes
		/// into byte 10.
		/// </summary>
		protected void  MakePacket(byte sd)
		{
			src[0] = sd;
			if( src.Length > 3 )
			{
				if ( sd == 0x68 )
				{
					src[1] = src[2] = (byte)(src.Length - 6);
					src[3] = sd;
				}
				if ( src.Length > 1 )
					src[src.Length - 1] = 0x16;
				byte	checksum = 0;
				int		pos = (sd == 0x68) ? 4 : 1;
				while (pos < src.Length - 2)
				{
					checksum += src[pos++];
				}
				src[pos] = checksum;
			}
		}

		public bool	ReducedPacket
		{
			get
			{
				return reducedPacket;
			}
			set
			{
			}
		}

		public byte[] ToByteArray ()
		{
			byte[]	result = new byte[src.Length];
			// This overwrites the framing bytes in src itself, then returns a copy.
			MakePacket(src[0]);
			Array.Copy (src, result, result.Length);
			return result;
		}

		public static ProfiFrameBase Create_DP_V0_Object(byte[] SrcData)
		{
			ProfiFrameBase	result = null;
			switch (SrcData[0])
			{
				case 0x10:
					if (SrcData.Length == 6)
					{
						result = new DP_V0_FDL_Request(SrcData);
					}
					break;
				case 0x68:
					if (SrcData.Length >= 11)
					{
						// If either address byte has its high bit clear, there is no service
						// address extension, so the frame is cyclic data; otherwise bytes 7..8
						// hold the service code.
						if ((SrcData[4] & 0x80) == 0 && (SrcData[5] & 0x80) == 0)
						{
							result = new DP_V0_DataExchange(SrcData);
						}
						else
						{
							ushort	type = (ushort)((SrcData[7]<<8)|SrcData[8]);
							switch (type)
							{
								case profitypes.DIAGNOSTIC_REQUEST:
									result = new DP_V0_Diagnostic(SrcData);
									break;
								case profitypes.DIAGNOSTIC_RESPONSE:
									result = new DP_V0_Diagnostic(SrcData);
									break;
								default:
									result = new DP_V0_Default(SrcData);
									break;
							}
						}
					}
					break;
				case 0xa2:
					result = new DP_V0_Fixed(SrcData);
					break;
				case 0xdc:
					result = new DP_V0_Token(SrcData);
					break;
				case 0xe5:
					result = new DP_V0_ShortAck();
					break;
			}
			// An unknown start byte or a too-short frame gives null, and the worker then treats
			// the queue as empty and stops draining.
			return result;
		}
	}

	/// <summary>
	/// Syntax of DP_V0 FrameType-2 Fixed Packet
	/// used to Diagnostic_Response, Parameterization, DataExchange.
	/// </summary>
	public class DP_V0_Fixed :  ProfiFrameBase
	{
		public DP_V0_Fixed(byte[] SrcData)
		{
			src = SrcData;
		}

		public override ushort FrameType
		{
			get
			{
				// Unlike the other types, the code here is bytes 4..5; 0x7f7f means data exchange.
				return (ushort)((src[4]<<8)|src[5]);
			}
		}


		public override byte[] Data
		{
			get
			{
				byte[] result;
				if (src.Length == 14)
				{
					result = new byte[8];
					Array.Copy (src, 4, result, 0, 8);
				}
				else
				{
					result = new byte[0];
				}
				return result;
			}
		}

		public override string ToString ()
		{
			StringBuilder	sb = new StringBuilder("DP_V0_Fixed");
			sb.Append("(da=");
			sb.Append((src[1] & 0x7f).ToString ());
			sb.Append(",sa=");
			sb.Append((src[2] & 0x7f).ToString ());
			sb.Append(')');
			return sb.ToString ();
		}
	}

	/// <summary>
	/// Token Type
	/// </summary>
	public class DP_V0_Token :  ProfiFrameBase
	{
		public DP_V0_Token(byte[] SrcData)
		{
			src = SrcData;
		}

		public override ushort FrameType
		{
			get
			{
				return 0;
			}
		}

		public override string ToString()
		{
			StringBuilder	sb = new StringBuilder("DP_V0_Token");
			sb.Append("(da=");
			sb.Append((src[1] & 0x7f).ToString ());
			sb.Append(",sa=");
			sb.Append((src[2] & 0x7f).ToString ());
			sb.Append(')');
			return sb.ToString ();
		}
	}

	/// <summary>
	/// Syntax of DP_V0 Default Packet
	/// </summary>
	public class DP_V0_Default : ProfiFrameBase
	{
		public DP_V0_Default(byte[] SrcData)
		{
			src = SrcData;
		}
		public override ushort FrameType
		{
			get
			{
				return (ushort)((src[7]<<8)|src[8]);
			}
		}
		public override byte[] Data
		{
			get
			{
				byte[]	result;
				if (src.Length >= 11)
				{
					// The length byte counts everything from byte 4; subtracting 5 leaves the
					// payload from byte 9 onward.
					result = new byte[src[2] - 5];
					Array.Copy (src, 9, result, 0, result.Length);
				}
				else
				{
					result = new byte[0];
				}
				return result;
			}
		}

		public override string ToString ()
		{
			StringBuilder	sb = new StringBuilder();
			switch (FrameType)
			{
				case profitypes.PROFIBUS_DEFAULT:
					sb.Append("PROFIBUS_DEFAULT");
					break;
				case profitypes.READ_OUTPUTS:
					sb.Append("READ_OUTPUTS");
					break;
				case profitypes.GLOBAL_CONTROL:
					sb.Append("GLOBAL_CONTROL");
					break;
				case profitypes.DIAGNOSTIC_REQUEST:
					sb.Append("DIAGNOSTIC_REQUEST");
					break;
				case profitypes.PARAMETERIZATION:
					sb.Append("PARAMETERIZATION");
					break;
				case profitypes.DIAGNOSTIC_RESPONSE:
					sb.Append("DIAGNOSTIC_RESPONSE");
					break;
				case profitypes.CONFIGURATION:
					sb.Append("CONFIGURATION");
					break;
				default:
					sb.Append(FrameType.ToString("X4"));
					break;
			}
			sb.Append("(da=");
			sb.Append((src[4] & 0x7f).ToString ());
			sb.Append(",sa=");
			sb.Append((src[5] & 0x7f).ToString ());
			sb.Append(')');
			return sb.ToString ();
		}
	}

	/// <summary>
	/// Syntax of DP_V0 ShortAck Response
	/// </summary>
	public class DP_V0_ShortAck : ProfiFrameBase
	{
		public DP_V0_ShortAck()
		{
			src = new byte[]{0xe5};
		}

		public override ushort FrameType
		{
			get
			{
				return profitypes.SHORT_ACKNOWLEDGE;
			}
		}

		public override string ToString()
		{
			return "DP_V0_ShortAck";
		}
	}

	/// <summary>
	/// Syntax of DP_V0 FDL_Request FrameType-1 Fixed Packet
	/// </summary>
	public class DP_V0_FDL_Request : ProfiFrameBase
	{
		public DP_V0_FDL_Request(byte[] SrcData)
		{
			// Only the exact 6-byte form is accepted. The parser builds this without a length
			// check, so a malformed frame throws on the receive callback.
			if (SrcData.Length != 6 || SrcData[0] != 0x10 || SrcData[5] != 0x16)
				throw new Exception("Illegal Format");
			src = SrcData;
		}

		public override ushort FrameType
		{
			get
			{
				return profitypes.FDL_REQUEST;
			}
		}

		public override string ToString ()
		{
			return "DP_V0_FDL_Request";
		}
	}
}
