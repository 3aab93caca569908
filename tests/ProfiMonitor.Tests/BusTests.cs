using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ProfiMonitor.Tests
{
	/// <summary>
	/// ProfiBusMonitor against the stand-in slave, as the main window uses it.
	/// </summary>
	public class BusTests
	{
		[Theory]
		[InlineData(4, false)]
		[InlineData(16, true)]
		public void ReachesDataExchangeAndShutsDown(int count, bool reduced)
		{
			using (StandIn slave = new StandIn())
			{
				ProfiBusMonitor monitor = new ProfiBusMonitor(slave.Path, 3000000, 3, (byte)count, reduced);
				int last = count - 1;
				// Waits up to five seconds for a few loops and for the last channel to report its
				// own index as qualifier, e.g. 3 when count is 4.
				Assert.True(StandIn.Until(() => monitor.LoopCounter > 2 && monitor[last].Qualifier == last, 5000));
				Assert.InRange(monitor[last].Net, 100 * count - 5, 100 * count + 5);
				// Reduced records carry no gross weight, so gross stays 0; full records give net
				// plus 20, compared to three decimal places.
				Assert.Equal(reduced ? 0 : monitor[last].Net + 20, monitor[last].Gross, 3);

				monitor.ShutDown();
				// A loop counter that stays the same over half a second shows the worker has
				// stopped.
				int loops = monitor.LoopCounter;
				Thread.Sleep(500);
				Assert.Equal(loops, monitor.LoopCounter);
			}
		}

		[Fact]
		public void ShutDownRightAfterStartStopsTheWorker()
		{
			using (StandIn slave = new StandIn())
			{
				ProfiBusMonitor monitor = new ProfiBusMonitor(slave.Path, 3000000, 3, 2, false);
				// ShutDown runs on a pool thread, so a hang fails the test after five seconds
				// instead of blocking it.
				Assert.True(Task.Run(() => monitor.ShutDown()).Wait(5000));
			}
		}

		[Fact]
		public void SetValueThenGetValueGivesTheValueBack()
		{
			using (StandIn slave = new StandIn())
			{
				ProfiBusMonitor monitor = new ProfiBusMonitor(slave.Path, 3000000, 3, 2, false);
				Assert.True(StandIn.Until(() => monitor.LoopCounter > 0, 5000));

				ProfiBusMonitor.ValueData set = monitor.SetValue(1, 70, -1234);
				ProfiBusMonitor.ValueData get = monitor.GetValue(1, 22);

				// Both calls must report 0x81, and the read at index 22 must return the value just
				// written at index 70.
				Assert.Equal(0x81, set.Result);
				Assert.Equal(0x81, get.Result);
				Assert.Equal(-1234, get.IValue);
				monitor.ShutDown();
			}
		}

		[Fact]
		public void DeviceThatNeverReturnsToIdleBlocksNoRequest()
		{
			using (StandIn slave = new StandIn())
			{
				ProfiBusMonitor monitor = new ProfiBusMonitor(slave.Path, 3000000, 3, 2, false);
				Assert.True(StandIn.Until(() => monitor.LoopCounter > 0, 5000));

				slave.Signal("USR1");
				// After USR1, the write and the read run on a pool thread, so a request that never
				// completes fails the test at five seconds.
				Task<ProfiBusMonitor.ValueData> get = Task.Run(() => { monitor.SetValue(1, 70, 7); return monitor.GetValue(1, 22); });
				Assert.True(get.Wait(5000));
				Assert.Equal(0x81, get.Result.Result);
				Assert.Equal(7, get.Result.IValue);
				monitor.ShutDown();
			}
		}

		[Fact]
		public void UnansweredCommandTimesOutAndTheLinkRecovers()
		{
			using (StandIn slave = new StandIn())
			{
				ProfiBusMonitor monitor = new ProfiBusMonitor(slave.Path, 3000000, 3, 2, false);
				Assert.True(StandIn.Until(() => monitor.LoopCounter > 0, 5000));

				slave.Signal("STOP");
				ProfiBusMonitor.ValueData get = monitor.GetValue(1, 22);
				slave.Signal("CONT");

				Assert.Equal(0x84, get.Result);
				Assert.Equal(0, get.IValue);
				int loops = monitor.LoopCounter;
				// The link must recover by itself, with more than two further loops and then a
				// normal read.
				Assert.True(StandIn.Until(() => monitor.LoopCounter > loops + 2, 5000));
				Assert.Equal(0x81, monitor.GetValue(1, 22).Result);
				monitor.ShutDown();
			}
		}
	}
}
