/*
 * Opens the bus link from configuration values, fills the parameter page and function buttons from
 * configuration nodes, then polls the link on a 200 ms timer to show each channel's weight, its
 * qualifier and the loop counter. Parameter reads and writes, function buttons and the setpoint
 * dialog all use the one ProfiBusMonitor held in profibus, and each waits on the UI thread for its
 * call's result. Closing the window stops the timer before shutting the link down.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace ProfiMonitor
{
	/// <summary>
	/// Main window: scan and parameter tabs, function buttons, setpoint dialog and status line,
	/// joined to the ProfiBusMonitor that the configuration file describes.
	/// </summary>
	public class ProfiMonitorForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		private LdmScanPanel ldmScanPanel1;
		private ParameterPage parameterPage1;
		private FunctionButtonPanel functionButtonPanel1;
		private System.Windows.Forms.Button btSetpoint;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel lbLoop;
		private System.Windows.Forms.ToolStripStatusLabel lbResult;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// Built once in the constructor and shared by every handler and by the setpoint dialog;
		/// ShutDown is called on it when the window closes.
		/// </summary>
		private ProfiBusMonitor profibus;

		public ProfiMonitorForm()
		{
			InitializeComponent();
			this.Icon = Properties.Resources.H_B;

			// Each CheckConf gives the stored node or creates one with the default shown, so a
			// fresh configuration gives COM1, 3000000 baud, address 3, four channels and full
			// records; text that does not parse throws out of the constructor.
			profibus = new ProfiBusMonitor(
				Configuration.CheckConf("PortName", "COM1").InnerText,
				int.Parse(Configuration.CheckConf("BaudRate", "3000000").InnerText),
				int.Parse(Configuration.CheckConf("ProfibusAddr", "3").InnerText),
				byte.Parse(Configuration.CheckConf("LdmCount", "4").InnerText),
				bool.Parse(Configuration.CheckConf("ReducedPacket", "false").InnerText));
			this.parameterPage1.ConfigureParameterPage(Configuration.CheckConf("Parameters"));
			this.functionButtonPanel1.Add(this.toolTip1, Configuration.CheckConf("FunctionButtons"));
			this.Text = profibus.ToString();
			// The timer starts only after profibus is assigned, since every tick reads from it.
			this.timer1.Start();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ldmScanPanel1 = new LdmScanPanel();
			this.parameterPage1 = new ParameterPage();
			this.functionButtonPanel1 = new FunctionButtonPanel();
			this.btSetpoint = new System.Windows.Forms.Button();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.lbLoop = new System.Windows.Forms.ToolStripStatusLabel();
			this.lbResult = new System.Windows.Forms.ToolStripStatusLabel();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.ldmScanPanel1);
			this.tabControl1.Controls.Add(this.parameterPage1);
			this.tabControl1.Location = new System.Drawing.Point(3, 3);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Size = new System.Drawing.Size(614, 240);
			this.tabControl1.TabIndex = 0;
			// 
			// ldmScanPanel1
			// 
			this.ldmScanPanel1.Name = "ldmScanPanel1";
			this.ldmScanPanel1.Text = "Scan";
			// 
			// parameterPage1
			// 
			this.parameterPage1.AutoScroll = true;
			this.parameterPage1.Name = "parameterPage1";
			this.parameterPage1.Text = "Parameter";
			this.parameterPage1.RefreshClick += new System.EventHandler(this.parameterPage1_RefreshClick);
			this.parameterPage1.Click += new ParameterItem.ParameterEventHandler(this.parameterPage1_Click);
			// 
			// functionButtonPanel1
			// 
			this.functionButtonPanel1.Location = new System.Drawing.Point(3, 249);
			this.functionButtonPanel1.Name = "functionButtonPanel1";
			this.functionButtonPanel1.Size = new System.Drawing.Size(614, 230);
			this.functionButtonPanel1.TabIndex = 1;
			this.functionButtonPanel1.FunctionClicked += new System.EventHandler(this.functionButtonPanel1_FunctionClicked);
			// 
			// btSetpoint
			// 
			this.btSetpoint.Location = new System.Drawing.Point(3, 485);
			this.btSetpoint.Name = "btSetpoint";
			this.btSetpoint.Size = new System.Drawing.Size(75, 23);
			this.btSetpoint.TabIndex = 2;
			this.btSetpoint.Text = "Setpoints";
			this.btSetpoint.UseVisualStyleBackColor = true;
			this.btSetpoint.Click += new System.EventHandler(this.btSetpoint_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lbLoop, this.lbResult });
			this.statusStrip1.Name = "statusStrip1";
			// 
			// lbLoop
			// 
			this.lbLoop.Name = "lbLoop";
			// 
			// lbResult
			// 
			this.lbResult.Name = "lbResult";
			// 
			// timer1
			// 
			this.timer1.Interval = 200;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ProfiMonitorForm
			// 
			this.ClientSize = new System.Drawing.Size(620, 535);
			this.Controls.Add(this.btSetpoint);
			this.Controls.Add(this.functionButtonPanel1);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.statusStrip1);
			this.Name = "ProfiMonitorForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProfiMonitorForm_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// At most 16 channels are shown, whatever LdmCount says; net gets up to seven
			// significant digits and the qualifier four hex digits, so a qualifier of 3 shows as
			// 0003.
			for (int i = 0; i < profibus.LdmCount && i < 16; i++)
			{
				ldmScanPanel1[i].NetWeight = profibus[i].Net.ToString("G7");
				ldmScanPanel1[i].Qualifier = profibus[i].Qualifier.ToString("X4");
			}
			lbLoop.Text = profibus.LoopCounter.ToString();
		}

		private void parameterPage1_RefreshClick(object sender, EventArgs e)
		{
			foreach (ParameterItem item in parameterPage1)
			{
				PbCmdParam prm = new PbCmdParam(item.Config);
				// 255 marks a parameter without a read command.
				if (prm.ReadCmd != 255)
				{
					ProfiBusMonitor.ValueData d = profibus.GetValue(prm.ReadCmd, prm.ReadIndex);
					// Only ok and warning results are shown as numbers; any other result, such as
					// the one an unanswered read returns, shows a dash.
					if (d.Result == (int)ProfiBusMonitor.ValueData.ResultType.ok ||
						d.Result == (int)ProfiBusMonitor.ValueData.ResultType.warning)
						item.Value = d.IValue.ToString();
					else
						item.Value = "-";
				}
				// The value box is editable only when the access holds W, that is for RW and WO
				// items, and this is set even for items that are never read.
				item.ValueEnabled = prm.Access.Contains("W");
			}
		}

		private void parameterPage1_Click(ParameterItem sender, ParameterItem.ParameterEventArgs e)
		{
			PbCmdParam prm = new PbCmdParam(e.Config);
			if (prm.WriteCmd == 255)
				return;
			// A value that is not a number is dropped, as in EditFormSetpoint.
			try
			{
				profibus.SetValue(prm.WriteCmd, prm.WriteIndex, int.Parse(sender.Value));
			}
			catch {}
		}

		private void functionButtonPanel1_FunctionClicked(object sender, EventArgs e)
		{
			// The clicked button's Tag must hold its configuration node, or the cast throws; the
			// returned ValueData text, for example starting with VD=129, goes to the status line.
			PbCmdParam prm = new PbCmdParam((XmlNode)((Control)sender).Tag);
			lbResult.Text = profibus.SetValue(prm.WriteCmd, prm.WriteIndex, prm.DataPattern).ToString();
		}

		private void btSetpoint_Click(object sender, EventArgs e)
		{
			new EditFormSetpoint(profibus).ShowDialog();
		}

		private void ProfiMonitorForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Stopping the timer first keeps ticks from reading the link while it shuts down.
			timer1.Stop();
			profibus.ShutDown();
		}
	}
}
