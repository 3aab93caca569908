/*
 * Event data for an error, built either from a set of CommErrorFlags or from an exception. Only
 * one of the two is filled in each instance: the flags constructor leaves InnerException null, and
 * the exception constructor leaves the flags at 0.
 */
using System;

namespace APISerialPort  
{
	public  class SerialErrorEventArgs : EventArgs
	{
		private CommErrorFlags _EventType;
		public CommErrorFlags EventType  { get {return _EventType;} }
		
		private Exception innerException;
		public Exception InnerException  { get { return innerException; } }

		public SerialErrorEventArgs(CommErrorFlags eventType)
		{
			_EventType = eventType;
			innerException = null;
		}

		/// <summary>
		/// Exception-based errors have no flags, so EventType is set to 0.
		/// </summary>
		public SerialErrorEventArgs(Exception InnerException)
		{
			_EventType = 0;
			innerException = InnerException;
		}

		public override string  ToString()
		{
			// Formats only the flags in the general enum format, so an exception-based instance
			// prints the zero flags value and not the exception text.
			return "UART Error: " + Enum.Format( typeof(CommErrorFlags), EventType, "G");			
		}
	}
}
