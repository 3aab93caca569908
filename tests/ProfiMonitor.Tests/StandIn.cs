using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ProfiMonitor.Tests
{
	/// <summary>
	/// Runs stubs/dp_slave.py on a pseudo-terminal of its own and collects the commands it prints.
	/// </summary>
	public class StandIn : IDisposable
	{
		public readonly string Path;
		public readonly List<string> Commands = new List<string>();
		private Process process;

		public StandIn()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			// Climbs up from the test binaries' folder until it finds one that holds stubs.
			while (!Directory.Exists(System.IO.Path.Combine(root, "stubs")))
				root = System.IO.Path.GetDirectoryName(root.TrimEnd('/'));
			Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ttyDP" + Guid.NewGuid().ToString("N"));
			ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + System.IO.Path.Combine(root, "stubs/dp_slave.py") + "\" " + Path);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			process = Process.Start(psi);
			// Output lines arrive on another thread, hence the lock shared with CommandCount.
			process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Commands) Commands.Add(e.Data); };
			process.BeginOutputReadLine();
			// Standard error is read as well, so a full error pipe cannot stall the process.
			process.BeginErrorReadLine();
			Until(() => File.Exists(Path), 5000);
		}

		public int CommandCount
		{
			get { lock (Commands) return Commands.Count; }
		}

		public void Signal(string name)
		{
			Process.Start("kill", "-" + name + " " + process.Id).WaitForExit();
		}

		/// <summary>
		/// Waits for a condition, keeping the windows of this thread running.
		/// </summary>
		public static bool Until(Func<bool> condition, int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.ElapsedMilliseconds > milliseconds)
					return false;
				// DoEvents lets form timers, clicks and dialogs run on this thread while it waits.
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return true;
		}

		public void Dispose()
		{
			Signal("CONT");
			process.Kill();
			process.WaitForExit();
		}
	}
}
