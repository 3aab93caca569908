/*
 * Feeds LDM_Data byte records at an offset and length, then checks the decoded weights, qualifier
 * and status, the running max and min, and the count of accepted updates.
 */
using Xunit;

namespace ProfiMonitor.Tests
{
	public class LdmDataTests
	{
		// gross 120.5, net 100.25, qualifier 1234, spare, status 5678, padding
		private static readonly byte[] Full = { 0, 0, 0, 0, 0, 0, 0, 0, 0x42, 0xF1, 0, 0, 0x42, 0xC8, 0x80, 0, 0x12, 0x34, 0xFF, 0x56, 0x78, 0, 0, 0 };

		[Fact]
		public void FullRecordKeepsMaxAndMin()
		{
			LDM_Data data = new LDM_Data();
			// From offset 8 the full record fits in the 24 bytes, and the second, 13-byte record
			// is accepted even though it is shorter than 16.
			data.Update(Full, 8, 16);
			data.Update(new byte[] { 0x41, 0x20, 0, 0, 0x41, 0, 0, 0, 0, 1, 0, 0, 2 }, 0, 16);

			Assert.Equal(10.0, data.Gross);
			Assert.Equal(8.0, data.Net);
			Assert.Equal(1, data.Qualifier);
			Assert.Equal(2, data.Status);
			Assert.Equal(120.5, data.GrossMax);
			Assert.Equal(10.0, data.GrossMin);
			Assert.Equal(100.25, data.NetMax);
			Assert.Equal(8.0, data.NetMin);
			Assert.Equal(2, data.Count);
		}

		[Fact]
		public void ReducedRecordHoldsNetAndQualifier()
		{
			LDM_Data data = new LDM_Data();
			// Length 6 takes the reduced record, net and qualifier at offsets 12 to 17, and leaves
			// status and gross at 0.
			data.Update(Full, 12, 6);

			Assert.Equal(100.25, data.Net);
			Assert.Equal(0x1234, data.Qualifier);
			Assert.Equal(0, data.Status);
			Assert.Equal(0, data.Gross);
		}

		[Fact]
		public void RecordTooShortIsIgnored()
		{
			LDM_Data data = new LDM_Data();
			// Only 12 bytes remain from offset 12 and only 5 from offset 19, so neither record
			// fits and qualifier keeps its starting 0xffff.
			data.Update(Full, 12, 16);
			data.Update(Full, 19, 6);

			Assert.Equal(0, data.Count);
			Assert.Equal(0xffff, data.Qualifier);
		}
	}
}
