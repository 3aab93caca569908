/*
 * Keeps the latest gross and net readings, a qualifier and a status word decoded from one record
 * of a received byte buffer, plus the running extremes of each reading. Update copies the record's
 * bytes into the UValue fields and feeds the decoded values into two MaxMin trackers. Clear resets
 * the readings and starts new trackers, and the constructor calls it, so a fresh object reports
 * qualifier 0xffff and zero extremes.
 */
using System;
using System.Text;

namespace ProfiMonitor
{
	/// <summary>
	/// Load measured Data
	/// </summary>
	public class LDM_Data
	{
		private UValue		gross;
		private UValue		net;
		private ushort		qualifier;
		private ushort		statusw;
		private MaxMin		grossMaxMin;
		private MaxMin		netMaxMin;
		public double Gross
		{
			get
			{
				return gross._fval;
			}
		}
		public double Net
		{
			get
			{
				return net._fval;
			}
		}
		public ushort Qualifier
		{
			get
			{
				return qualifier;
			}
		}
		public ushort Status
		{
			get
			{
				return statusw;
			}
		}
		public double GrossMax
		{
			get
			{
				return grossMaxMin.Max;
			}
		}
		public double GrossMin
		{
			get
			{
				return grossMaxMin.Min;
			}
		}
		public double NetMax
		{
			get
			{
				return netMaxMin.Max;
			}
		}
		public double NetMin
		{
			get
			{
				return netMaxMin.Min;
			}
		}
		/// <summary>
		/// Counts accepted updates of either size, since both layouts add to the net tracker.
		/// </summary>
		public int Count
		{
			get
			{
				return netMaxMin.Count;
			}
		}

		/// <summary>
		/// Size selects the layout: 16 reads gross, net, qualifier, one skipped byte and status
		/// from 13 bytes, while 6 reads only net and qualifier and zeroes status. Each 4-byte value
		/// fills _b3 first, and each 2-byte field is big-endian, so bytes 0x01 0x02 give 0x0102.
		/// Any other Size, or a record that runs past the buffer end, leaves everything unchanged.
		/// </summary>
		public void Update(byte[] src, int Index, int Size)
		{
			if (src == null || Index < 0)
				return;
			if (Size == 16)
			{
				if (Index + 13 > src.Length)
					return;
				gross._b3 = src[Index++];
				gross._b2 = src[Index++];
				gross._b1 = src[Index++];
				gross._b0 = src[Index++];
				grossMaxMin.Add(gross._fval);
				net._b3 = src[Index++];
				net._b2 = src[Index++];
				net._b1 = src[Index++];
				net._b0 = src[Index++];
				netMaxMin.Add(net._fval);
				qualifier = (ushort)((src[Index++] << 8) + src[Index++]);
				Index += 1;
				statusw = (ushort)((src[Index++] << 8) + src[Index++]);
			}
			else if (Size == 6)
			{
				if (Index + 6 > src.Length)
					return;
				net._b3 = src[Index++];
				net._b2 = src[Index++];
				net._b1 = src[Index++];
				net._b0 = src[Index++];
				netMaxMin.Add(net._fval);
				qualifier = (ushort)((src[Index++] << 8) + src[Index++]);
				statusw = 0;
			}
		}

		public void Clear()
		{
			gross._fval = 0;
			gross._ival = 0;
			net._fval = 0;
			net._ival = 0;
			qualifier = 0xffff;
			grossMaxMin = new MaxMin();
			netMaxMin   = new MaxMin();
		}
		public LDM_Data()
		{
			Clear();
		}
		public override string ToString()
		{
			StringBuilder	sb = new StringBuilder();
			// These are raw bit patterns rather than values: eight hex digits each for gross and
			// net, and four for the qualifier.
			sb.Append(gross._ival.ToString("X8"));
			sb.Append(',');
			sb.Append(net._ival.ToString("X8"));
			sb.Append(',');
			sb.Append(qualifier.ToString("X4"));
			return sb.ToString();
		}

		/// <summary>
		/// To process Max/Min Value
		/// </summary>
		public class MaxMin
		{
			private int		counter;
			private double	_max;
			private double	_min;
			public int Count
			{
				get
				{
					return counter;
				}
			}
			public double Max
			{
				get
				{
					return _max;
				}
			}
			public double Min
			{
				get
				{
					return _min;
				}
			}
			/// <summary>
			/// The first value sets both extremes, so no sentinel is needed: adding 5, 3 and 8
			/// gives Min 3, Max 8 and Count 3. Before any Add, Max and Min read 0.0.
			/// </summary>
			public void Add(double  Value)
			{
				if (counter == 0)
				{
					_max = _min = Value;
				}
				else
				{
					if (Value > _max) _max = Value;
					if (Value < _min) _min = Value;
				}
				counter++;
			}
			public MaxMin()
			{
				counter = 0;
				_max = _min = 0.0;
			}
			public override string ToString()
			{
				StringBuilder	sb = new StringBuilder();
				sb.Append(_min.ToString());
				sb.Append(',');
				sb.Append(_max.ToString());
				sb.Append(',');
				sb.Append(counter.ToString());
				return sb.ToString();
			}
		}
	}
}
