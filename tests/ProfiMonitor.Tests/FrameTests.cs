/*
 * Compares the request frames built by the DP_V0 classes with fixed byte strings, and checks that
 * Create_DP_V0_Object turns received bytes into the matching frame class or null. One test also
 * shows that building a diagnostic request in reduced mode changes how later configuration frames
 * are built.
 */
using System;
using System.Linq;
using Xunit;

namespace ProfiMonitor.Tests
{
	public class FrameTests
	{
		private static byte[] Hex(string text)
		{
			// Expects two-digit hex values separated by single spaces.
			return text.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray();
		}

		[Fact]
		public void RequestsAreFramedWithLengthChecksumAndEndByte()
		{
			Assert.Equal(Hex("68 05 05 68 83 80 6D 3C 3E EA 16"), new DP_V0_Diagnostic(3, 0, false).ToByteArray());
			Assert.DoesNotContain("not ready", new DP_V0_Diagnostic(3, 0, false).ToString());
			Assert.Equal(Hex("68 12 12 68 83 80 6D 3D 3E 88 10 10 37 09 C5 00 80 00 00 41 4C 4C F1 16"),
				new DP_V0_Parameterization(3, 0, 2).ToByteArray());
			Assert.Equal(Hex("68 0C 0C 68 83 80 6D 3E 3E C0 07 07 20 1F 20 1F 38 16"), new DP_V0_Configuration(3, 0, 2).ToByteArray());
			Assert.Equal(Hex("68 0B 0B 68 03 00 6D 01 02 03 04 05 06 07 08 94 16"),
				new DP_V0_DataExchange(3, 0, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }).ToByteArray());
			// Assert.Throws needs exactly the plain Exception type; in full mode 15 channels are
			// already refused.
			Assert.Throws<Exception>(() => new DP_V0_Configuration(3, 0, 15));
		}

		[Fact]
		public void DiagnosticRequestChoosesTheReducedConfiguration()
		{
			try
			{
				// Building a reduced diagnostic request changes the configuration frames built
				// afterwards, so the finally builds a full one to restore that for other tests.
				new DP_V0_Diagnostic(3, 0, true);
				Assert.Equal(Hex("68 0C 0C 68 83 80 6D 3E 3E C0 07 07 20 15 20 15 24 16"), new DP_V0_Configuration(3, 0, 2).ToByteArray());
				// In reduced mode 25 channels still fit, giving a 64-byte frame, while 33 are
				// refused.
				Assert.Equal(64, new DP_V0_Configuration(3, 0, 25).ToByteArray().Length);
				Assert.Throws<Exception>(() => new DP_V0_Configuration(3, 0, 33));
			}
			finally
			{
				new DP_V0_Diagnostic(3, 0, false);
			}
		}

		[Fact]
		public void ReceivedFramesBecomeTheirClasses()
		{
			ProfiFrameBase diag = ProfiFrameBase.Create_DP_V0_Object(Hex("68 0B 0B 68 80 83 08 3E 3C 02 05 00 FF 12 34 D1 16"));
			Assert.IsType<DP_V0_Diagnostic>(diag);
			Assert.Equal(0x3e3c, diag.FrameType);
			Assert.True(((DP_V0_Diagnostic)diag).StationNotReady);
			Assert.Contains("Station is not ready", diag.ToString());
			Assert.Contains("Ident=1234)", diag.ToString());

			ProfiFrameBase data = ProfiFrameBase.Create_DP_V0_Object(Hex("68 0B 0B 68 00 03 08 01 02 03 04 05 06 07 08 24 16"));
			Assert.IsType<DP_V0_DataExchange>(data);
			Assert.Equal(0x7f7f, data.FrameType);
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, data.Data);

			ProfiFrameBase other = ProfiFrameBase.Create_DP_V0_Object(Hex("68 06 06 68 80 83 08 3D 3E 07 8D 16"));
			Assert.IsType<DP_V0_Default>(other);
			Assert.Equal(new byte[] { 7 }, other.Data);

			// A single received byte maps to a class of its own, and the two frames below must
			// give back exactly the bytes they were made from.
			Assert.IsType<DP_V0_ShortAck>(ProfiFrameBase.Create_DP_V0_Object(new byte[] { 0xe5 }));
			Assert.IsType<DP_V0_FDL_Request>(ProfiFrameBase.Create_DP_V0_Object(Hex("10 83 80 49 4C 16")));
			Assert.Equal(Hex("10 83 80 49 4C 16"), ProfiFrameBase.Create_DP_V0_Object(Hex("10 83 80 49 4C 16")).ToByteArray());
			const string fixedFrame = "A2 83 80 08 01 02 03 04 05 06 07 08 2F 16";
			Assert.Equal(Hex(fixedFrame), ProfiFrameBase.Create_DP_V0_Object(Hex(fixedFrame)).ToByteArray());
			// Bytes that do not form a frame give null rather than an exception.
			Assert.Null(ProfiFrameBase.Create_DP_V0_Object(Hex("68 03 03 68 80 83 08 0B 16")));
		}
	}
}
