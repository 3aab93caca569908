using System;
using System.Threading;

namespace APISerialPort
{
	/// <summary>
	/// Serial port on the framework's System.IO.Ports.SerialPort: 8 data bits, one stop bit.
	/// Received bytes are raised by a reader thread of its own, because Mono never raises
	/// DataReceived; the thread ends once the port is closed.
	/// </summary>
	public class SerialPort
	{
		private System.IO.Ports.SerialPort port;

		public event SerialReceivedEventHandler ReceivedEvent;

		public SerialPort(string PortName, int BaudRate, Parity parity)
		{
			port = new System.IO.Ports.SerialPort(PortName, BaudRate, (System.IO.Ports.Parity)parity, 8, System.IO.Ports.StopBits.One);
			port.ReadTimeout = 50;
		}

		public string PortName
		{
			get { return port.PortName; }
		}

		public int BaudRate
		{
			get { return port.BaudRate; }
		}

		public bool RtsEnable
		{
			get { return port.RtsEnable; }
			set { port.RtsEnable = value; }
		}

		public bool DtrEnable
		{
			get { return port.DtrEnable; }
			set { port.DtrEnable = value; }
		}

		public void Open()
		{
			port.Open();
			Thread readThread = new Thread(new ThreadStart(ReadThread));
			readThread.IsBackground = true;
			readThread.Start();
		}

		public void Write(byte[] data)
		{
			port.Write(data, 0, data.Length);
		}

		public void Close()
		{
			port.Close();
		}

		public void Dispose()
		{
			port.Dispose();
		}

		private void ReadThread()
		{
			byte[] buffer = new byte[1024];
			while (port.IsOpen)
			{
				int count;
				try
				{
					count = port.Read(buffer, 0, buffer.Length);
				}
				catch (TimeoutException)
				{
					continue;
				}
				catch (Exception)
				{
					// The port was closed under the read.
					break;
				}
				byte[] rxdata = new byte[count];
				Array.Copy(buffer, rxdata, count);
				if (ReceivedEvent != null)
					ReceivedEvent(this, rxdata, new SerialReceivedEventArgs(SerialReceived.ReceivedChars));
			}
		}
	}
}
