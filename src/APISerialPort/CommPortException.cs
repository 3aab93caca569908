/*
 * Exception type that carries only a caller-supplied message, which it passes to the base
 * Exception.
 */
using System;

namespace APISerialPort
{
	public class CommPortException : Exception
	{
		public CommPortException(string desc) : base(desc)	{}
	}
}
