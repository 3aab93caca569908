/*
 * Immutable event data holding one SerialReceived value, with ToString building a readable label
 * from the enum's general format.
 */
using System;

namespace APISerialPort
{
	public class SerialReceivedEventArgs : EventArgs
	{
		private SerialReceived _EventType;
		public SerialReceived EventType { get { return _EventType; } }
			
		public SerialReceivedEventArgs(SerialReceived eventType)
		{ _EventType = eventType; }
			
		public override string ToString()
		{return "Serial Received Event: " + Enum.Format( typeof(SerialReceived), EventType, "G");}
	}
}
