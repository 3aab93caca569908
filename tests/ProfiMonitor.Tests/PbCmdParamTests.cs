/*
 * Parses PbCmdParam from small Item elements built in the test, then checks its access, read and
 * write commands and indexes, data pattern, ID, Select and tool tip.
 */
using System.Xml;
using Xunit;

namespace ProfiMonitor.Tests
{
	public class PbCmdParamTests
	{
		private static PbCmdParam Parse(string inner)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Item><Name>Filter</Name>" + inner + "</Item>");
			return new PbCmdParam(doc.DocumentElement);
		}

		[Theory]
		[InlineData("read 1,20 write 2,$44", "RW", 1, 20, 2, 0x44, 0)]
		[InlineData("read 3,$1F", "RO", 3, 0x1F, 255, 0, 0)]
		[InlineData("write 4,70,-5", "WO", 255, 0, 4, 70, -5)]
		public void ProfiBusTextGivesAccessCommandsIndexesAndPattern(string text, string access, int readCmd, int readIndex, int writeCmd, int writeIndex, int pattern)
		{
			// A $ prefix marks hex, so $44 is 0x44; a missing read or write gives command 255 and
			// index 0, and a third write number is the pattern, -5 here.
			PbCmdParam prm = Parse("<ProfiBus>" + text + "</ProfiBus>");

			Assert.Equal(access, prm.Access);
			Assert.Equal(readCmd, prm.ReadCmd);
			Assert.Equal(readIndex, prm.ReadIndex);
			Assert.Equal(writeCmd, prm.WriteCmd);
			Assert.Equal(writeIndex, prm.WriteIndex);
			Assert.Equal(pattern, prm.DataPattern);
		}

		[Fact]
		public void OptionalFieldsTakeTheirDefaultsAndToolTipBreaksAtBackslashes()
		{
			PbCmdParam prm = Parse("<ToolTip>Zero\\Tare</ToolTip>");

			Assert.Equal(-1, prm.Id);
			Assert.Equal("", prm.Access);
			Assert.Equal(0xFFFF, prm.Select);
			Assert.Equal("Zero\nTare", prm.ToolTip);
			Assert.Equal(8, Parse("<ID>8</ID><Select>8001,x</Select>").Id);
			// Select is read as hex from the text before the comma, so 8001 becomes 0x8001.
			Assert.Equal(0x8001, Parse("<Select>8001,x</Select>").Select);
		}
	}
}
