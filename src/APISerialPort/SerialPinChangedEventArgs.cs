/*
 * Immutable event data holding one SerialPinChanges value, with ToString building a readable label
 * from the enum's general format.
 */
using System;

namespace APISerialPort   
{
	public class SerialPinChangedEventArgs : EventArgs
	{
		private SerialPinChanges _EventType;
		public SerialPinChanges EventType { get { return _EventType; } }
			
		public SerialPinChangedEventArgs(SerialPinChanges eventType)
		{ _EventType = eventType; }
			
		public override string ToString()
		{ return "Serial Pin Changed: " + Enum.Format( typeof(SerialPinChanges), EventType, "G");}
	}
}
