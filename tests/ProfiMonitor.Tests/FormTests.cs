using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ProfiMonitor.Tests
{
	/// <summary>
	/// The main window as Program builds it, against the stand-in slave, under an X display.
	/// </summary>
	public class FormTests
	{
		private static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches nested controls too and takes the first match; a missing name throws an
			// index error.
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static string Status(Form form, string name)
		{
			return Find<StatusStrip>(form, "statusStrip1").Items[name].Text;
		}

		private static void WithForm(Action<ProfiMonitorForm, StandIn> test)
		{
			using (StandIn slave = new StandIn())
			{
				// The port path goes through the configuration because the form's constructor
				// reads it from there.
				Configuration.CheckConf("PortName").InnerText = slave.Path;
				ProfiMonitorForm form = new ProfiMonitorForm();
				try
				{
					form.Show();
					// lbLoop shows the loop counter, so more than one character means it has
					// reached at least 10.
					Assert.True(StandIn.Until(() => Status(form, "lbLoop").Length > 1, 5000));
					test(form, slave);
				}
				finally
				{
					form.Close();
				}
			}
		}

		private static void RunDialog(Form form, Action<EditFormSetpoint> act)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			// ShowDialog blocks inside PerformClick, so this timer, started beforehand, fires in
			// the dialog's message loop, finds the visible dialog and passes it to act once; act
			// must close the dialog, or PerformClick never returns.
			timer.Tick += (s, e) =>
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open is EditFormSetpoint && open.Visible)
					{
						timer.Stop();
						act((EditFormSetpoint)open);
						return;
					}
				}
			};
			timer.Start();
			Find<Button>(form, "btSetpoint").PerformClick();
			timer.Dispose();
		}

		[Fact]
		public void StartsWithIconTitleAndConfiguredPages()
		{
			WithForm((form, slave) =>
			{
				Assert.Equal(16, form.Icon.Width);
				Assert.Equal("PROFI:" + slave.Path + ",3000000", form.Text);
				Assert.Equal(new[] { "Filter-", "Range-", "Zero Count-" }, Find<ParameterPage>(form, "parameterPage1").Select(item => item.ToString()));
			});
		}

		[Fact]
		public void ScanItemsShowEachChannelsWeight()
		{
			WithForm((form, slave) =>
			{
				LdmScanPanelItem item = Find<LdmScanPanel>(form, "ldmScanPanel1")[3];
				// Channel 3 is ready once a tick has shown its qualifier 3 as four hex digits.
				Assert.True(StandIn.Until(() => item.Qualifier == "0003", 5000));
				Assert.InRange(double.Parse(item.NetWeight), 395, 405);
			});
		}

		[Fact]
		public void SetWritesAnEditedValueAndRefreshReadsItBack()
		{
			WithForm((form, slave) =>
			{
				ParameterItem filter = Find<ParameterItem>(form, "Item1");
				ParameterItem range = Find<ParameterItem>(form, "Item2");
				ParameterItem zero = Find<ParameterItem>(form, "Item3");
				filter.Value = "55";
				filter.btSet_Click(null, EventArgs.Empty);
				range.Value = "abc";
				// abc does not parse, so no command is sent for it; the four commands are the
				// write of 55 plus those of the refresh.
				range.btSet_Click(null, EventArgs.Empty);

				Find<TabControl>(form, "tabControl1").SelectedIndex = 1;
				Find<Button>(form, "btRead").PerformClick();

				Assert.Equal("cmd 1 index 68 value 55", slave.Commands[0]);
				Assert.Equal(4, slave.CommandCount);
				Assert.Equal("55", filter.Value);
				Assert.Equal("0", range.Value);
				Assert.True(filter.ValueEnabled);
				Assert.False(zero.ValueEnabled);
			});
		}

		[Fact]
		public void FunctionButtonWritesItsPattern()
		{
			WithForm((form, slave) =>
			{
				Button zero = Find<Button>(form, "FButton0");
				Assert.Equal("Zero", zero.Text);
				Assert.False(Find<Button>(form, "FButton2").Enabled);

				zero.PerformClick();

				Assert.Equal(new[] { "cmd 1 index 70 value 1" }, slave.Commands.ToArray());
				// 129 is 0x81, the write's result code, shown in the status line.
				Assert.StartsWith("VD=129,", Status(form, "lbResult"));
			});
		}

		[Fact]
		public void SetpointDialogWritesOnlyChangedFieldsOnOk()
		{
			WithForm((form, slave) =>
			{
				RunDialog(form, dialog =>
				{
					Find<EditFormSetpointItem>(dialog, "editFormSetpointItem1").tbSet.Text = "250";
					Find<Button>(dialog, "btOK").PerformClick();
				});
				// Twelve commands come before the one write of the changed field; a second opening
				// cancelled after an edit adds another twelve and no write.
				Assert.Equal(13, slave.CommandCount);
				Assert.Equal("cmd 1 index 97 value 250", slave.Commands[12]);

				string shown = null;
				RunDialog(form, dialog =>
				{
					EditFormSetpointItem item = Find<EditFormSetpointItem>(dialog, "editFormSetpointItem1");
					shown = item.tbSet.Text;
					item.tbHyst.Text = "7";
					Find<Button>(dialog, "btCancel").PerformClick();
				});
				Assert.Equal("250", shown);
				Assert.Equal(25, slave.CommandCount);
			});
		}

		[Fact]
		public void UnansweredReadsShowDash()
		{
			WithForm((form, slave) =>
			{
				Find<TabControl>(form, "tabControl1").SelectedIndex = 1;
				slave.Signal("STOP");
				Find<Button>(form, "btRead").PerformClick();
				slave.Signal("CONT");

				Assert.Equal("-", Find<ParameterItem>(form, "Item1").Value);
				Assert.Equal("-", Find<ParameterItem>(form, "Item3").Value);
			});
		}

		[Fact]
		public void ClosingStopsTheBusWorker()
		{
			using (StandIn slave = new StandIn())
			{
				Configuration.CheckConf("PortName").InnerText = slave.Path;
				ProfiMonitorForm form = new ProfiMonitorForm();
				// profibus is private, so it is read by reflection to watch its loop counter after
				// the form closes.
				ProfiBusMonitor monitor = (ProfiBusMonitor)typeof(ProfiMonitorForm).GetField("profibus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				form.Show();
				Assert.True(StandIn.Until(() => monitor.LoopCounter > 0, 5000));

				form.Close();

				int loops = monitor.LoopCounter;
				Thread.Sleep(500);
				Assert.Equal(loops, monitor.LoopCounter);
			}
		}
	}
}
