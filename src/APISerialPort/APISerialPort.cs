#region "USING directives..."

using System;
using System.ComponentModel;
using System.Text;

#endregion

namespace APISerialPort
{    
	#region "ENUM Declarations..."

	/// <summary>
	/// API constants definition used by all components.  
	/// More information at http://msdn.microsoft.com
	/// </summary>
	internal enum APIConstants : uint
	{
		/// <summary>
		/// Values follow the Win32 wait function return codes and timeout, so they must not be
		/// renumbered.
		/// </summary>
		WAIT_OBJECT_0 = 0,
		/// <summary>
		/// WAIT_ABANDONED and WAIT_ABANDONED_0 share one value; an abandoned mutex at index n is
		/// reported as this value plus n.
		/// </summary>
		WAIT_ABANDONED = 128,			//(ABANDONED_WAIT_0)
		WAIT_ABANDONED_0 = 128,			//(ABANDONED_WAIT_0)  
		/// <summary>
		/// WAIT_FAILED and INFINITE share the all-ones value, so a wait result must be compared
		/// before it is treated as a timeout.
		/// </summary>
		WAIT_FAILED = 0xFFFFFFFF,
		INFINITE = 0xFFFFFFFF
	}

	/// <summary>
	/// Event definition used by all components.  You should know 
	/// much about this before using.  Look at API documentation in 
	/// MSDN at http://msdn.microsoft.com
	/// </summary>
	internal enum EventFlags 
	{
		/// <summary>
		/// These are the three ways of signalling an event handle: pulse, reset or set.
		/// </summary>
		EVENT_PULSE = 1,
		EVENT_RESET = 2,
		EVENT_SET = 3 
	}

	/// <summary>
	/// The RTSControlFlows defines in more detail how the RTS should behave when using hardware flow control.
	/// </summary>
	public enum RTSControlFlows
	{
		/// <summary>
		/// Switches the line to low on open and leaves it low.
		/// </summary>
		disable=0x00,
		/// <summary>
		/// Switches the line to high on open and leaves it high.
		/// </summary>
		enable=0x01,
		/// <summary>
		/// Switch on to indicate that you are ready to receive data
		/// </summary>
		handshake=0x02,
		/// <summary>
		/// You can toggle the line low and then high to indicate you are ready after a fashion
		/// </summary>
		toggle=0x03
	}

	/// <summary>
	/// DTR flow control configuration
	/// </summary>
	public enum DTRControlFlows
	{
		/// <summary>
		/// Switches the line to low on open and leaves it low.
		/// </summary>
		disable=0x00,
		/// <summary>
		/// Switch on to indicate that you are ready to receive data
		/// </summary>
		enable=0x01,
		/// <summary>
		/// Wait for sending party to assert DSR 
		/// </summary>
		handshake=0x02
	}

	/// <summary>
	/// Parity
	/// </summary>
	public enum Parity
	{
		/// <summary>
		/// No parity 
		/// </summary>
		none=0,
		/// <summary>
		/// Uneven number of 1 bits will set the parity bit , 
		/// even number will clean it
		/// </summary>
		odd=1,
		/// <summary>
		/// if number of 1 bits is even (including 0 ones), the 
		/// parity bit will be set.
		/// </summary>
		even=2,
		/// <summary>
		/// The parity bit is always set.  Same as odd parity with a 1 
		/// in the data position of the MSB 
		/// </summary>
		mark=3,
		/// <summary>
		/// The parity bit is always cleared.  Same as odd parity with a 0 
		/// in the data position of the MSB
		/// </summary>
		space=4
	}

	/// <summary>
	/// The number of stop bits used at the end of transmission
	/// </summary>
	public enum StopBits 
	{
		/// <summary>
		/// One stop bit.  
		/// </summary>
		one=0,
		/// <summary>
		/// 1.5 stop bits.  
		/// </summary>
		onePointFive=1,
		/// <summary>
		/// Two stop bits.
		/// </summary>
		two=2
	}

	/// <summary>
	/// Indicates the type of flow control that this port will use
	/// </summary>
	public enum Handshake 
	{
		/// <summary>
		/// This port has no flow control
		/// </summary>
		[Description("None")]
		None=0,
		/// <summary>
		/// The port uses Xon/Xoff flow control only for transmitting data
		/// </summary>
		[Description("Xon/Xoff")]
		XOnXOff=1,
		/// <summary>
		/// This port uses the RequerstToSend Hardware flow control.
		/// </summary>
		[Description("RTS")]
		RequestToSend=2,
		/// <summary>
		/// the port uses Xon/Xoff flow control as well as the
		/// the RequestToSend Hardware control combined.
		/// </summary>
		[Description("Xon/RTS")]
		RequestToSendXOnXOff=3
	}

	/// <summary>
	/// The single member is a marker value for an initialized properties block, not a combinable
	/// bit.
	/// </summary>
	[Flags]
	internal enum CPS : uint
	{
		COMMPROP_INITIALIZED = 0xE73CF52E
	}


	/// <summary>
	/// Escape codes for setting Dtr, Rts, Xon/Xoff, break and IR behaviors.
	/// </summary>
	internal enum CommEscapes : uint
	{
		/// <summary>
		/// These values are passed as the escape function code, so each must match the Win32
		/// constant exactly.
		/// </summary>
		SETXOFF=	0x1,
		SETXON=		0x2,
		SETRTS=		0x3,
		CLRRTS=		0x4,
		SETDTR=		0x5,
		CLRDTR=		0x6,
		SETBREAK=	0x8,
		CLRBREAK=	0x9,
		SETIR=		0xa,
		CLRIR=		0xb
	}

	/// <summary>
	/// Bits may arrive combined in one report, so test each with a mask rather than by equality.
	/// </summary>
	[Flags]
	public enum CommErrorFlags 
	{
		RXOVER=		0x0001,	// Receive Queue overflow.  There was not enough room in the receive buffer when an incoming character was received.
		OVERRUN=	0x0002,	// Receive Overrun.  A character was not read from the hardware before the next character arrived and was lost.
		RXPARITY=	0x0004,	// Receive Parity Error.  There was a parity setting mismatch during data reception.
		FRAME=		0x0008,	// Receive Framing Error.  The hardware detected a framing error during communications.  Probably due to baud rate or stop bit mismatch.
		BREAK=		0x0010,	// Break Detected.  Indicates a break was detected. Break events can happen normally when some peripheral is off-line.  They can also be the indication of a problem.
		TXFULL=		0x0100,	// TX Queue is full.  Usually the result of hardware problem or hardware flow control.
		IOE=		0x0400,	// I/O warning.  A problem exists with communications port, possibly during Read/Write operations.
		MODE=		0x8000	// Unsupported mode.  An attempt to put the port into an unsupported mode.
	}

	/// <summary>
	/// Bit values match the Win32 comm event mask, so a mask built from these can be passed
	/// straight through.
	/// </summary>
	[Flags]
	public enum CommEventFlags 
	{
		NONE=     	0x0000,	// Useful for clearing and getting the mask.
		RXCHAR=   	0x0001,	// Any Character received, without regard to event buffer.
		RXFLAG=   	0x0002,	// ReceivedChars character specified in the DCB was received and placed in the input buffer.
		TXEMPTY=  	0x0004,	// Last character in the output queue was sent. 
		CTS=      	0x0008,	// CTS (Clear To Send) signal changed state. 
		DSR=      	0x0010,	// DSR (Data Set Ready) signal changed state.  
		RLSD=     	0x0020,	// RLSD (Receive Line Signal Detect) signal changed state.
		BREAK=    	0x0040,	// A break is received.
		ERR=      	0x0080,	// A line-status error occurred.
		RING=     	0x0100,	// A ring indicator was detected.
		PERR=     	0x0200,
		RX80FULL= 	0x0400,	// The 80% point of the input buffer is reached.
		EVENT1=   	0x0800,
		EVENT2=   	0x1000,
		POWER=    	0x2000,
		/// <summary>
		/// ALLCE covers every bit from RXCHAR to POWER; ALLPC covers RXCHAR to RING.
		/// </summary>
		ALLCE=    	0x3FFF,
		ALLPC=    	0x01FF
	}

	[Flags]
	public enum CommModemStatusFlags 
	{
		/// <summary>
		/// These bits come from the modem status word, so several can be on at once.
		/// </summary>
		MS_CTS_ON=	0x0010,	// The CTS (clear-to-send) signal is on
		MS_DSR_ON=	0x0020,	// The DSR (data-set-ready) signal is on
		MS_RING_ON=	0x0040,	// The ring indicator signal is on
		MS_RLSD_ON=	0x0080	// The carrier detect (CD) signal is on
	}

	/// <summary>
	/// Flags naming which settings a port allows to be changed.
	/// </summary>
	[Flags]
	internal enum SP : int
	{
		SP_PARITY=			0x0001,
		SP_BAUD=			0x0002,
		SP_DATABITS=		0x0004,
		SP_STOPBITS=		0x0008,
		SP_HANDSHAKING=		0x0010,
		SP_PARITY_CHECK=	0x0020,
		SP_RLSD=			0x0040
	}

	[Flags]
	public enum SEP : int
	{
		SEP_SERIALCOMM= 0x0001
	}

	/// <summary>
	/// Provider subtype codes are plain values, not flags, so compare them with equality.
	/// </summary>
	public enum PST:	int
	{
		PST_UNSPECIFIED=	0x0000,
		PST_RS232=			0x0001,
		PST_PARALLELPORT=	0x0002,
		PST_RS422=			0x0003,
		PST_RS423=			0x0004,
		PST_RS449=			0x0005,
		PST_MODEM=			0x0006,
		PST_FAX=			0x0021,
		PST_SCANNER=		0x0022,
		PST_NETWORK_BRIDGE= 0x0100,
		PST_LAT=			0x0101,
		PST_TCPIP_TELNET=	0x0102,
		PST_X25=			0x0103
	}

	/// <summary>
	/// Capability bits reported by the port for the flow control and timeout features it supports.
	/// </summary>
	[Flags]
	internal enum PCF : int
	{
		PCF_DTRDSR= 0x0001,
		PCF_RTSCTS= 0x0002,
		PCF_RLSD=   0x0004,
		PCF_PARITY_CHECK=0x0008,
		PCF_XONXOFF=0x0010,
		PCF_SETXCHAR=0x0020,
		PCF_TOTALTIMEOUTS=0x0040,
		PCF_INTTIMEOUTS=0x0080,
		PCF_SPECIALCHARS=0x0100,
		PCF_16BITMODE=0x0200
	}


	/// <summary>
	/// Stop bit and parity capabilities share one word: stop bits use the third byte and parity the
	/// top byte.
	/// </summary>
	[Flags]
	internal enum SB : int
	{
		STOPBITS_10=   0x00010000,
		STOPBITS_15=   0x00020000,
		STOPBITS_20=   0x00040000,
		PARITY_NONE=   0x01000000,
		PARITY_ODD=    0x02000000,
		PARITY_EVEN=   0x04000000,
		PARITY_MARK=   0x08000000,
		PARITY_SPACE=  0x10000000
	}

	/// <summary>
	/// Each bit marks one supported data width; a port reports the OR of all it accepts.
	/// </summary>
	[Flags]
	internal enum DB : int
	{
		DATABITS_5=    0x0001,
		DATABITS_6=    0x0002,
		DATABITS_7=    0x0004,
		DATABITS_8=    0x0008,
		DATABITS_16=   0x0010,
		DATABITS_16X=  0x0020
	}

	/// <summary>
	/// Bits are not in speed order (115200 lies below 57600), so never compare these by size.
	/// </summary>
	[Flags]
	public enum BAUD:int
	{
		BAUD_075=	0x00000001,
		BAUD_110=	0x00000002,
		BAUD_134_5=	0x00000004,
		BAUD_150=	0x00000008,
		BAUD_300=	0x00000010,
		BAUD_600=	0x00000020,
		BAUD_1200=	0x00000040,
		BAUD_1800=	0x00000080,
		BAUD_2400=	0x00000100,
		BAUD_4800=	0x00000200,
		BAUD_7200=	0x00000400,
		BAUD_9600=	0x00000800,
		BAUD_14400=	0x00001000,
		BAUD_19200=	0x00002000,
		BAUD_38400=	0x00004000,
		BAUD_56K=	0x00008000,
		BAUD_128K=	0x00010000,
		BAUD_115200=0x00020000,
		BAUD_57600=	0x00040000,
		BAUD_USER=	0x10000000
	}

	/// <summary>
	/// Receive notifications can be combined, so test bits rather than comparing values.
	/// </summary>
	[Flags]
	public enum SerialReceived
	{
		[Description("Received Chars")]
		ReceivedChars=0x01,
		[Description("End of Receive")]
		EofReceived=0x02
	}

	/// <summary>
	/// Pin change bits share their values with the matching CommEventFlags members so one mask can
	/// be translated to the other.
	/// </summary>
	[Flags]
	public enum SerialPinChanges
	{
		[Description("CTS Changed")]
		CtsChanged=  0x0008,
		[Description("DSR Changed")]
		DsrChanged=  0x0010,
		[Description("CD Changed")]
		CDChanged=   0x0020,
		[Description("Break")]
		Break=       0x0040,
		[Description("Ring")]
		Ring=        0x0100
	}

	/// <summary>
	/// Win32 error codes; ERROR_IO_PENDING means an overlapped operation was started, not that it
	/// failed.
	/// </summary>
	internal enum APIErrors
	{
		ERROR_FILE_NOT_FOUND=	2,
		ERROR_INVALID_NAME=		123,
		ERROR_ACCESS_DENIED=	5,
		ERROR_INVALID_HANDLE=	6,
		ERROR_IO_PENDING=		997
	}

	#endregion
	
	#region "Structure Declarations"

	/// <summary>
	/// Field order and types must match the native OVERLAPPED layout, as it is passed to unmanaged
	/// code.
	/// </summary>
	internal struct OVERLAPPED 
	{
		internal UIntPtr Internal;
		internal UIntPtr InternalHigh;
		internal uint Offset;
		internal uint OffsetHigh;
		internal IntPtr hEvent;
	}

	#endregion

	#region "Event Argument classes"

	/// <summary>
	/// event handler for receive errors.  You can check the CommErrorFlags value in the e.EventType for the type of error that came through
	/// </summary>
	public delegate void SerialErrorEventHandler(object sender, SerialErrorEventArgs e);
	/// <summary>
	/// event handler for pin changes.
	/// </summary>
	public delegate void SerialPinChangedEventHandler(object sender, SerialPinChangedEventArgs e);
	/// <summary>
	/// event handler for receive data events.  You can use the standard System.Text.Encoding.ASCII.GetString call 
	/// to convert the rxdata to a string value if needed
	/// </summary>
	public delegate void SerialReceivedEventHandler(object sender, byte[] rxdata, SerialReceivedEventArgs e);

	#endregion
}
