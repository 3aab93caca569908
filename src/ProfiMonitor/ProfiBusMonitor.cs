/*
 * Drives a serial link to one device address through a start-up sequence and then cyclic data
 * exchange, and exposes the decoded input records and a request/response command channel. The
 * serial receive handler splits incoming bytes into frames, queues them under a lock on RxQueue
 * and signals RxEvent. A single worker thread drains that queue, advances its state machine,
 * writes the next request and copies each data frame into ldmDataArray. GetValue and SetValue run
 * on caller threads: they write a request into CyclicOut, which the worker sends with every data
 * request, and block on CmdEvent until the worker sees the device's answer.
 */
using System;
using System.Text;
using APISerialPort;
using System.Threading; 
using System.Collections.Generic;

namespace ProfiMonitor
{
	/// <summary>
	/// ProfiBus Monitoring Class
	/// </summary>
	public class ProfiBusMonitor
	{
		private SerialPort	sp;
		/// <summary>
		/// Receive-parser state: 0 waits for a start byte, and each frame kind uses its own range
		/// of steps starting at 0x10, 0x20, 0x30 or 0x40.
		/// </summary>
		private int			ProfiState;
		private bool		RunThread;
		/// <summary>
		/// Link state of the worker thread: 0 before link setup, 1 to 4 during start-up, and 16
		/// during cyclic data exchange.
		/// </summary>
		private int			threadState;
		private Thread		th;
		private AutoResetEvent	RxEvent;
		/// <summary>
		/// Signalled only by the worker, once when a command result arrives and again when the
		/// device's command byte returns to 0. It is also the lock that lets only one command run
		/// at a time.
		/// </summary>
		private AutoResetEvent	CmdEvent;
		private Queue<ProfiFrameBase>		RxQueue;
		private DP_V0_DataExchange	DataOut;
		private	DP_V0_DataExchange	DataIn;
		private byte[]		RxBuffer;
		private int			RxBufferPos;
		private byte		fcs;

		/// <summary>
		/// The command in progress, or null. GetValue and SetValue write it, and the worker reads
		/// it once per data frame.
		/// </summary>
		private ValueData	CurrentCmdValue;
		/// <summary>
		/// Outputs sent with every data request: byte 0 is the subaddress, 1 is zero, 2 the
		/// command, 3 the index, 4 to 7 a big-endian value, then one byte per record.
		/// </summary>
		private byte[]      CyclicOut;
		/// <summary>
		/// First 8 bytes of the last data frame, copied only while a command is active.
		/// </summary>
		private byte[]      CyclicIn;
		private byte		ldmCount;
		private LDM_Data[]	ldmDataArray;
		private int			profibusAddr;
		private bool		reducedPacket;

		public int		LoopCounter;
		public int		LocalAddr;
		public int		SubAddr;
		public int		DecimalPoint;

		public int ProfibusAddr
		{
			get
			{
				return profibusAddr;
			}
		}


		/// <summary>
		/// Indexed Monitoring Data
		/// </summary>
		public LDM_Data this[int Index]
		{
			get
			{
				return ldmDataArray[Index];
			}
		}
		/// <summary>
		/// Amount of DataArray
		/// </summary>
		public int LdmCount
		{
			get
			{
				return ldmCount;
			}
		}

		/// <summary>
		/// Returns the completed ValueData on success. On a 1000 ms timeout it returns Result 0x84
		/// with IValue 0 and clears the command and index bytes, so later data requests carry no
		/// command.
		/// </summary>
		public ValueData GetValue(int Cmd, int Index)
		{
			ValueData	vData = new ValueData(Cmd, Index, 0);
			lock (CmdEvent)
			{
				CyclicOut[0] = (byte)SubAddr;
				CyclicOut[1] = 0;
				CyclicOut[3] = (byte)Index;
				CyclicOut[2] = (byte)Cmd;
				CurrentCmdValue = vData;
				// First signal means the result arrived; the second wait, with the same timeout,
				// waits until the device reports command byte 0 again, so the next request starts
				// from an idle slot.
				if (CmdEvent.WaitOne(1000))
				{
					vData = CurrentCmdValue;
					if (!CmdEvent.WaitOne(1000))
						CmdEvent.Reset();
				}
				else
				{
					vData = CurrentCmdValue;
					vData.IValue = 0;
					vData.Result = 0x84;
					CyclicOut[2] = CyclicOut[3] = 0;
					CmdEvent.Reset();
				}
				CurrentCmdValue = null;
			}
			return vData;
		}

		/// <summary>
		/// Same handshake as GetValue but with 500 ms waits, and the value bytes are sent too. On
		/// success the device's returned value replaces IValue.
		/// </summary>
		public ValueData SetValue(int Cmd, int Index, int Value)
		{
			ValueData	vData = new ValueData(Cmd, Index, Value);
			lock (CmdEvent)
			{
				CyclicOut[0] = (byte)SubAddr;
				CyclicOut[1] = 0;
				// Value goes out big-endian: 0x12345678 gives bytes 4 to 7 of 0x12, 0x34, 0x56 and
				// 0x78.
				CyclicOut[7] = (byte)(Value & 0xff);
				CyclicOut[6] = (byte)((Value & 0x0000ff00) >> 8);
				CyclicOut[5] = (byte)((Value & 0x00ff0000) >> 16);
				CyclicOut[4] = (byte)((Value & unchecked((int)0xff000000)) >> 24);
				CyclicOut[3] = (byte)Index;
				CyclicOut[2] = (byte)Cmd;
				CurrentCmdValue = vData;
				if (CmdEvent.WaitOne(500))
				{
					vData = CurrentCmdValue;
					if (!CmdEvent.WaitOne(500))
						CmdEvent.Reset();
				}
				else
				{
					vData = CurrentCmdValue;
					vData.IValue = 0;
					vData.Result = 0x84;	//Failed
					CyclicOut[2] = CyclicOut[3] = 0;
					CmdEvent.Reset();
				}
				CurrentCmdValue = null;
			}
			return vData;
		}


		/// <summary>
		/// Setup Communication
		/// </summary>
		/// <param name="PortName"></param>
		/// <param name="BaudRate"></param>
		/// <param name="ProfibusAddr"></param>
		/// <param name="LdmCount"></param>
		/// <param name="ReducedPacket"></param>
		private void ProfiBusMonitorSetup(string PortName, int BaudRate, int ProfibusAddr, byte LdmCount, bool ReducedPacket)
		{
			LocalAddr = 0;
			reducedPacket = ReducedPacket;

			this.profibusAddr = ProfibusAddr;
			this.ldmCount = LdmCount;
			// One record per LdmCount; the indexer throws for any index at or above this count.
			ldmDataArray = new LDM_Data[LdmCount];
			for (int idx = 0; idx < ldmDataArray.Length; idx++)
			{
				ldmDataArray[idx] = new LDM_Data();
			}
			// The port is always created at 3000000 baud with even parity.
			sp = new SerialPort(PortName, 3000000, Parity.even);
			th = new Thread(new ThreadStart(DP_V0_Thread));
			RxEvent = new AutoResetEvent(false);
			CmdEvent = new AutoResetEvent(false);
			RxQueue = new Queue<ProfiFrameBase>();
			ProfiState = 0;
			RxBufferPos = 0;
			LoopCounter = 0;
			RxBuffer = new byte[1024];

			CyclicIn = new byte[8];
			// Eight command bytes plus one output byte per record.
			CyclicOut = new byte[8 + LdmCount];

			// The thread starts last because it uses the port, events, queue and buffers created
			// above. RunThread is set before it, so a ShutDown at any time stops it.
			RunThread = true;
			th.Start();
		}
		public ProfiBusMonitor(string PortName, int BaudRate, int ProfibusAddr, byte LdmCount, bool ReducedPacket)
		{
			ProfiBusMonitorSetup(PortName, BaudRate, ProfibusAddr, LdmCount, ReducedPacket);
		}
		~ProfiBusMonitor()
		{
			ShutDown();
		}
		/// <summary>
		/// Stop Communication
		/// </summary>
		public void ShutDown()
		{
			// The worker checks RunThread after each wait of up to 200 ms, so Join returns after
			// its current cycle. The worker closes the port and clears sp on exit, so the block
			// below matters only when it did not.
			RunThread = false;
			if (th != null)
			{
				th.Join();
				th = null;
			}
			if (sp != null)
			{
				try
				{
				    sp.Close();
				}
				catch
				{
				}
			    sp.Dispose();
			    sp = null;
			}
		}
		/// <summary>
		/// Opens the port, then loops until RunThread is false. A signalled RxEvent drains every
		/// queued frame through the state machine, and 200 ms of silence resends the request for
		/// the current state. Each expected reply sends the next request: a diagnostic response in
		/// state 1 sends parameterization, an acknowledge in 2 sends configuration, an acknowledge
		/// in 3 sends a diagnostic request, and a diagnostic response in 4 starts data exchange
		/// (16). A wrong reply in states 2 to 4 restarts from state 1 with a new diagnostic
		/// request.
		/// </summary>
		private void DP_V0_Thread()
		{
			ProfiFrameBase fb = null;
			threadState = 0;
			sp.RtsEnable = true;
			sp.DtrEnable = true;
			sp.ReceivedEvent += new SerialReceivedEventHandler(sp_ReceivedEvent);
			sp.Open();
			while (RunThread)
			{
				if (RxEvent.WaitOne(200))
				{
					// Draining until the queue is empty matters because RxEvent auto-resets:
					// several frames queued before the wait returns produce only one signal.
					do
					{
						lock(RxQueue)
						{
							if (RxQueue.Count > 0)
							{
								fb = RxQueue.Dequeue();
							}
							else
							{
								fb = null;
							}
						}
						if (fb != null)
						{
							switch (threadState)
							{
								case 1:
								{
									// Other frames in state 1 are ignored; the 200 ms timeout then
									// resends the diagnostic request.
									if (fb.FrameType == profitypes.DIAGNOSTIC_RESPONSE)
									{
										DP_V0_Parameterization	cmd_prm = new DP_V0_Parameterization(profibusAddr, LocalAddr, ldmCount);
										sp.Write(cmd_prm.ToByteArray());
										threadState++;
									}
								}
								break;
								case 2:
								{
									if (fb.FrameType == profitypes.SHORT_ACKNOWLEDGE)
									{
										DP_V0_Configuration	cmd_cfg = new DP_V0_Configuration(profibusAddr, LocalAddr, ldmCount);
										sp.Write(cmd_cfg.ToByteArray());
										threadState++;
									}
									else
									{
										DP_V0_Diagnostic	cmd_diag = new DP_V0_Diagnostic(profibusAddr, LocalAddr, reducedPacket);
										sp.Write(cmd_diag.ToByteArray());
										threadState = 1;
									}
								}
								break;
								case 3:
								{
									if (fb.FrameType == profitypes.SHORT_ACKNOWLEDGE)
									{
										//Configuration OK
										DP_V0_Diagnostic	cmd_diag = new DP_V0_Diagnostic(profibusAddr, LocalAddr, reducedPacket);
										sp.Write(cmd_diag.ToByteArray());
										threadState++;
									}
									else
									{
										//Configuration Error, retry from diagnostic
										DP_V0_Diagnostic	cmd_diag = new DP_V0_Diagnostic(profibusAddr, LocalAddr, reducedPacket);
										sp.Write(cmd_diag.ToByteArray());
										threadState = 1;
									}
								}
								break;
								case 4:
								{
									if (fb.FrameType == profitypes.DIAGNOSTIC_RESPONSE)
									{
										//Diagnostic OK, send DataExchange
										DP_V0_DataExchange	cmd_dxc = new DP_V0_DataExchange(profibusAddr, LocalAddr, CyclicOut);
										sp.Write(cmd_dxc.ToByteArray());
										threadState = 16;
									}
									else
									{
										//Diagnostic Error, retry parameterization command
										DP_V0_Diagnostic	cmd_diag = new DP_V0_Diagnostic(profibusAddr, LocalAddr, reducedPacket);
										sp.Write(cmd_diag.ToByteArray());
										threadState = 1;
									}
								}
								break;
								case 16:
								{
									if (fb.FrameType == profitypes.PROFIBUS_DP_DATA)
									{
										LoopCounter++;
										// DataIn keeps the last data frame. Its payload in src
										// holds 8 command bytes followed by the records.
										DataIn = (DP_V0_DataExchange)fb;
										byte[]	src = fb.Data;
										// Extended command handshake: Setup waits until the device
										// echoes a nonzero command byte, WaitResult waits until
										// that byte is no longer 0x80 (busy), and afterwards
										// CmdEvent is signalled again once the device returns to
										// 0.
										// Read once: a caller that times out clears CurrentCmdValue.
										ValueData	cmdValue = CurrentCmdValue;
										// A payload shorter than 8 bytes skips command handling
										// instead of making Array.Copy throw.
										if (cmdValue != null && src.Length >= CyclicIn.Length)
										{
											//Extended Commands
											Array.Copy(src, CyclicIn, 8);
											switch (cmdValue.State)
											{
												case ValueData.CmdState.Setup:
													if (CyclicIn[2] != 0)
														cmdValue.State = ValueData.CmdState.WaitResult;
													break;
												case ValueData.CmdState.WaitResult:
													if (CyclicIn[2] != 0x80)
													{
														cmdValue.State = ValueData.CmdState.GetResult;
														// The returned value is big-endian in bytes 4 to 7,
														// in the same order that SetValue sends it.
														cmdValue.IValue = (CyclicIn[4] << 24) | (CyclicIn[5] << 16) | (CyclicIn[6] << 8) | CyclicIn[7];
														cmdValue.Result = CyclicIn[2];
														CyclicOut[2] = CyclicOut[3] = 0;
														CmdEvent.Set();
													}
													break;
												default:
													if (CyclicIn[2] == 0)
														CmdEvent.Set();
													break;
											}
										}

										// Record offsets start after the 8 command bytes: record 2
										// is at 8 + 2*16 = 40, or at 8 + 2*6 = 20 in reduced mode.
										// A record that does not fit in the payload keeps its old
										// values.
										for (int idx = 0; idx < ldmDataArray.Length; idx++)
										{
											if (!reducedPacket)
											{
												ldmDataArray[idx].Update(src, (idx * 16) + 8, 16);
											}
											else
											{
												ldmDataArray[idx].Update(src, (idx * 6) + 8, 6);
											}
										}

										// Each data response is answered at once with the current
										// CyclicOut, so a command change goes out on the next
										// cycle.
										DP_V0_DataExchange	cmd_dxc = new DP_V0_DataExchange(profibusAddr, LocalAddr, CyclicOut);
										DataOut = cmd_dxc;
										sp.Write(cmd_dxc.ToByteArray());
									}
									else
									{
										if (fb.FrameType == profitypes.DIAGNOSTIC_RESPONSE)
										{
											DP_V0_Diagnostic	diag = (DP_V0_Diagnostic)fb;
											// A station that is not ready goes back to
											// parameterization (state 2); otherwise data exchange
											// continues.
											if (diag.StationNotReady)
											{
												//Retry
												DP_V0_Parameterization	cmd_prm = new DP_V0_Parameterization(profibusAddr, LocalAddr, ldmCount);
												sp.Write(cmd_prm.ToByteArray());
												threadState = 2;
											}
											else
			                                {
												//Normal Mode
												DP_V0_DataExchange	cmd_dxc = new DP_V0_DataExchange(profibusAddr, LocalAddr, CyclicOut);
												sp.Write(cmd_dxc.ToByteArray());
												threadState = 16;
											}
										}
										else
										{
											//Failed to watchdog, so try reparameterization
											DP_V0_Diagnostic	cmd_diag = new DP_V0_Diagnostic(profibusAddr, LocalAddr, reducedPacket);
											sp.Write(cmd_diag.ToByteArray());
											threadState = 1;
										}
									}
								}
								break;
								default:
									// Frames that arrive in state 0 keep it at 0, and the next
									// timeout does the link setup.
									threadState = 0;
									break;
							}
						}
					} while (fb != null);
				}
				else
				{
					// With no frame for 200 ms, state 0 sends the link setup bytes and moves to 1,
					// and a silent exchange falls back to state 1. Any start-up state resends the
					// diagnostic request without changing state.
					switch (threadState)
					{
						case 0:
							//Data Link SetUp
							sp.Write(new byte[]{0xfe, 0xff, 0x01});
							threadState++;
							break;
						case 16:
							//Wait for DataExchange response
							DP_V0_Diagnostic	cmd_diag = new DP_V0_Diagnostic(profibusAddr, LocalAddr, reducedPacket);
							sp.Write(cmd_diag.ToByteArray());
							threadState = 1;
							break;
						default:
							//Retry Diagnostic request
							cmd_diag = new DP_V0_Diagnostic(profibusAddr, LocalAddr, reducedPacket);
							sp.Write(cmd_diag.ToByteArray());
							break;
					}
				}
			}
			// ShutDown waits for this thread before it touches sp; errors on closing are ignored.
			try
			{
				sp.Close();
				sp.Dispose();
			}
			catch
			{
			}
			sp = null;
		}
		private void sp_ErrorEvent(object sender, SerialErrorEventArgs e)
		{
			
		}
		/// <summary>
		/// Runs on the serial port's receive callback and feeds bytes one at a time, so a frame may
		/// span several calls; ProfiState, RxBuffer and fcs carry the parser's progress between
		/// calls. A frame is queued only when its checksum equals the byte sum of its checked
		/// bytes, wrapping at 256, and its end byte is 0x16. Any mismatch drops the frame, and the
		/// next byte is then examined as a start byte.
		/// </summary>
		private void sp_ReceivedEvent(object sender, byte[] rxdata, SerialReceivedEventArgs e)
		{
			foreach (byte bt in rxdata)
			{
				switch (ProfiState)
				{
					case 0:
					{
						RxBufferPos = 1;
						RxBuffer[0] = bt;
						fcs = 0;
						switch (bt)
						{
							case 0x10:
								ProfiState = 0x10;
								break;
							case 0x68:
								ProfiState = 0x20;
								break;
							case 0xA2:
								ProfiState = 0x30;
								break;
							case 0xdc:
								ProfiState = 0x40;
								break;
							case 0xe5:
							// 0xe5 is a one-byte acknowledge, so it is queued at once.
							lock (RxQueue)
							{
									RxQueue.Enqueue(new DP_V0_ShortAck());
							}
							RxEvent.Set();
								break;
							default:
								// Bytes that are not a known start byte are skipped, which also
								// resynchronises the parser after a dropped frame.
								RxBufferPos = ProfiState = 0;
								break;
						}
					}
					break;
					case(0x10):
					{
						RxBuffer[RxBufferPos++] = bt;
						fcs += bt;
						// The three bytes after 0x10 are summed. The checksum at position 4 and
						// the end byte at 5 then make the 6-byte frame that DP_V0_FDL_Request
						// requires.
						if (RxBufferPos >= 4)
							ProfiState++;
					}
					break;
					case(0x11):
					{
						RxBuffer[RxBufferPos++] = bt;
						if (fcs == bt)
						{
							ProfiState++;
						}
						else
						{
							ProfiState = RxBufferPos = 0;
							fcs = 0;
						}
					}
					break;
					case(0x12):
					{
						RxBuffer[RxBufferPos++] = bt;
						if (bt == 0x16 )
						{
							byte[]	cmdBytes = new byte[RxBufferPos];
							Array.Copy(RxBuffer, cmdBytes, RxBufferPos);
							lock (RxQueue)
							{
							    RxQueue.Enqueue(new DP_V0_FDL_Request(cmdBytes));
							}
							RxEvent.Set();
						}
						ProfiState = RxBufferPos = 0;
						fcs = 0;
					}
					break;
					case(0x20):
					{
						RxBuffer[RxBufferPos++] = bt;
						if (RxBufferPos >= 4)
						{
							// The header must be 0x68, a length byte repeated twice, and then 0x68
							// again.
							if (RxBuffer[0] == 0x68 && RxBuffer[1] == RxBuffer[2] && RxBuffer[3] == 0x68)
							{
								ProfiState++;
							}
							else
							{
								ProfiState = RxBufferPos = 0;
								fcs = 0;
							}
						}
					}
					break;
					case(0x21):
					{
						RxBuffer[RxBufferPos++] = bt;
						fcs += bt;
						// The length counts the bytes from position 4 up to the checksum. With
						// length 6, bytes 4 to 9 are summed, the checksum is byte 10 and the end
						// byte is 11. The largest length, 255, gives 261 bytes, well inside
						// RxBuffer.
						if (RxBufferPos >= RxBuffer[2] + 4)
							ProfiState++;
					}
					break;
					case(0x22):
					{
						RxBuffer[RxBufferPos++] = bt;
						if (fcs == bt)
						{
							ProfiState++;
						}
						else
						{
							ProfiState = RxBufferPos = 0;
							fcs = 0;
						}
					}
					break;
					case(0x23):
					{
						RxBuffer[RxBufferPos++] = bt;
						if (bt == 0x16 )
						{
							byte[]	cmdBytes = new byte[RxBufferPos];
							Array.Copy(RxBuffer, cmdBytes, RxBufferPos);
							lock (RxQueue)
							{
							    RxQueue.Enqueue(ProfiFrameBase.Create_DP_V0_Object(cmdBytes));
							}
							RxEvent.Set();
						}
						ProfiState = RxBufferPos = 0;
						fcs = 0;
					}
					break;
					case(0x30):
					{
						RxBuffer[RxBufferPos++] = bt;
						fcs += bt;
						// Bytes 1 to 11 after 0xA2 are summed, so with the checksum and end byte
						// the frame is 14 bytes, the size DP_V0_Fixed.Data expects.
						if (RxBufferPos >= 12)
							ProfiState++;
					}
					break;
					case(0x31):
					{
						RxBuffer[RxBufferPos++] = bt;
						if (fcs == bt)
						{
							ProfiState++;
						}
						else
						{
							ProfiState = RxBufferPos = 0;
							fcs = 0;
						}
					}
					break;
					case(0x32):
					{
						RxBuffer[RxBufferPos++] = bt;
						if (bt == 0x16 )
						{
							byte[]	cmdBytes = new byte[RxBufferPos];
							Array.Copy(RxBuffer, cmdBytes, RxBufferPos);
							lock (RxQueue)
							{
							    RxQueue.Enqueue(new DP_V0_Fixed(cmdBytes));
							}
							RxEvent.Set();
						}
						ProfiState = RxBufferPos = 0;
						fcs = 0;
					}
					break;
					case(0x40):
					{
						RxBuffer[RxBufferPos++] = bt;
						// Token frames have no checksum: the start byte and the next two bytes are
						// queued as soon as the third byte arrives.
						if (RxBufferPos >= 2)
							ProfiState++;
					}
					break;
					case(0x41):
					{
						RxBuffer[RxBufferPos++] = bt;
						byte[]	cmdBytes = new byte[RxBufferPos];
						Array.Copy(RxBuffer, cmdBytes, RxBufferPos);
						lock (RxQueue)
						{
						    RxQueue.Enqueue(new DP_V0_Token(cmdBytes));
						}
						RxEvent.Set();

						ProfiState = RxBufferPos = 0;
						fcs = 0;
					}
					break;
				}
			}
		}

		public override string ToString()
		{
			StringBuilder	sb = new StringBuilder("PROFI:");
			// After ShutDown there is no port to name.
			if (sp == null)
				return sb.ToString();
			sb.Append(sp.PortName);
			sb.Append(',');
			sb.Append(sp.BaudRate.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Command byte of the cyclic command area.
		/// </summary>
		public enum IndexType
		{
			subparm = 1
		}

		/// <summary>
		/// Holds one command's request and reply, shared between a caller of GetValue or SetValue
		/// and the worker thread. The worker moves State from Setup to WaitResult to GetResult and
		/// fills in Result and IValue. Result stays -1 until a reply arrives; it then becomes the
		/// device's status byte, or 0x84 on timeout.
		/// </summary>
		public class ValueData
		{
			public enum CmdState
			{
				Idle,
				Setup,
				WaitResult,
				GetResult,
				CleanUp
			}

			/// <summary>
			/// Device result codes in the command status byte (0 idle, 0x80 busy).
			/// </summary>
			public enum ResultType
			{
				ok = 0x81,
				warning = 0x82
			}

			public CmdState	State;
			public int		Result;
			private UValue	_value;
			private int		cmd;
			private int		index;
			public double FValue
			{
				get
				{
					return _value._fval;
				}
			}
			public int IValue
			{
				get
				{
					return _value._ival;
				}
				set
				{
					_value._ival = value;
				}
			}
			public int Cmd
			{
				get
				{
					return cmd;
				}
			}
			public int Index
			{
				get
				{
					return index;
				}
			}
			public ValueData(int Cmd, int Index, int Value)
			{
				State = CmdState.Setup;
				Result = -1;
				cmd = Cmd;
				index = Index;
				_value._fval = 0.0F;
				_value._ival = Value;
			}
			public override string ToString ()
			{
				StringBuilder sb = new StringBuilder("VD=");
				sb.Append(Result.ToString());
				sb.Append(',');
				sb.Append(State.ToString());
				sb.Append(',');
				// Command and index are printed as two hex digits each with no separator, so
				// command 1 with index 10 prints 010A.
				sb.Append(cmd.ToString("X2"));
				sb.Append(index.ToString("X2"));
				return sb.ToString();
			}
		}
	}
}
