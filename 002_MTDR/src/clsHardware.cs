using System;
using System.Windows.Forms ;
using System.Runtime.InteropServices;
using System.Net;

namespace MTDR
{
	/// <summary>
	/// Summary description for clsHardware.
	/// </summary>
	public class clsHardware
	{
		#region Simulation GPIO card

		/// <summary>
		/// Set the speicified port direction
		/// </summary>
		/// <param name="nPort"></param>
		/// <param name="dbDir"></param>
		[DllImport("SX_GPIO.dll", EntryPoint="SetPortDir")]
		public static extern void SetPortDir(int nPort, byte dbDir);

		/// <summary>
		/// get port direction for specified port
		/// </summary>
		/// <param name="nPort"></param>
		/// <returns></returns>
		[DllImport("SX_GPIO.dll", EntryPoint="GetPortDir")]
		public static extern byte GetPortDir (int nPort);

		/// <summary>
		/// read the matching port
		/// </summary>
		/// <param name="nPort"></param>
		/// <returns></returns>
		[DllImport("SX_GPIO.dll", EntryPoint="ReadPort")]
		public static extern byte ReadPort(int nPort);

		/// <summary>
		/// Write a value onto a port
		/// </summary>
		/// <param name="nPort"></param>
		/// <param name="dbValue"></param>
		[DllImport("SX_GPIO.dll", EntryPoint="WritePort")]
		public static extern void WritePort(int nPort, byte dbValue);

		#endregion


	
		#region constants

		// This NTI PC GPIO card has two ports, no matter how many bits ( up to 8 bits per port
		// we refer port 0 as a data port, and port 1 as a control port

		private const int c_iDataPort = 0;
		private const int c_iMiscPort = 1;
	
		// Bit Index inside the MiscPort are defined as follow;
        private const byte c_bytFIFOData8 = 0x01;  // bit 0
        private const byte c_bytFIFOEmpty = 0x02;  // bit 1
	    private const byte c_bytFIFOFull  = 0x04;  // bit 2
	    private const byte c_bytFIFOReadClock = 0x08; // bit 3


        // Shift registers, see port_def.h
        private const byte c_bytSRGainClock   = 0x10;
        private const byte c_bytSRGainData    = 0x20; 
        private const byte c_bytSRLatch       = 0x40;
        private const byte c_bytGainLatch     = 0x80;
        private const byte c_bytMiscPortDir   = 0xf8;

        // uiShiftRegBits bit indices as defined in port_def.h
        private const byte	c_bytPulseWidthBitIdx0 = 0;
        private const byte	c_bytPulseWidthBitIdx1 = 1;
        private const byte	c_bytPulseWidthBitIdx2 = 2;
        private const byte	c_bytPhaseSelBitIdx0 = 3;
        private const byte  c_bytPhaseSelBitIdx1 = 4;
        private const byte	c_bytRangebitIdx0 = 5;
        private const byte	c_bytRangebitIdx1 = 6;
        private const byte	c_bytRangebitIdx2 = 7;
        private const byte	c_bytRangeEnablebitIdx = 8;
        private const byte  c_bytFIFOWriteEnableBitIdx = 9; // set 1, In TDR mode this enable the
            //writing of the digitized acl. output to the FIFO at the end of the TDR delay. When reset
            // to 0 TDR data accumulates after the TDR delay.
        private const byte c_bytFIFOReadEnableBitIdx = 10;
        private const byte c_bytFIFOResetBitIdx = 11; // reset fifo
        private const byte c_bytResetBitIdx = 12; // Setting this to 1  resets ADC chip
        private const byte c_bytClockSelectBitIdx0 = 13; // In TDR mode select 2: 20MHz clock  others:10Mhz clock
        private const byte c_bytClockSelectBitIdx1 = 14;
        private const byte c_bytClockEnableBitIdx = 15;
        private const byte c_bytStartBitIdx = 16;
        private const byte c_bytStartTriggeredBitIdx = 17;
        private const byte c_bytOutputAmpEnableBitIdx = 18;
        private const byte c_bytInputSelectIdx0 = 19;
        private const byte c_bytInputSelectIdx1 = 20;

		public const ushort  c_uInvalidValue = ushort.MaxValue;

		// TDR Hardware Range and configuration

		public const ushort   c_uHwSPVDRange      = 7;

		//ARC hardware configuration

		//ARC signals are sampled with 10MHz, TDR signals are sampled
		//with 20 MHz, sampling has both positive and negative values

		public const uint    c_uNumDataPoints = 128*1024;
		public const uint    c_uNumTDRDataPointsDivisor = 2;
		public const ushort  c_uMaxDataValue = 511;
		private const ushort  c_uInitValuePhase = 0;
		private const ushort  c_uInitValuePulseWidth = 3;
		private const ushort  c_uInitValueGain = 0;
		private bool   m_bClockEnable;
		private ushort m_uPhase;
		private ushort m_uPulseWidth;
		private ushort m_uGain;
		private bool   m_bAmpEnable;
		public const ushort c_uNotPowerOff = 0x1;    // disable power down

		// App software checks the version and will not work correctly
		// if the firmware version is lower then the software

		#endregion

        #region Enumeration
        public enum eInput : int{INP_ARC=0, INP_SURGE_PULSE=1, INP_VOLTAGE_DECAY=2}
        #endregion
        
		#region properties
		/// <summary>
		/// Err holds the result of the most recent call; each setter resets it to ERR_NONE.
		/// </summary>
		public eErrors Err
		{
			get {return m_eErr;}
		}

		public ushort Gain
		{
			set{m_uGain = value;}
		}

		public ushort PulseWidth
		{
			set{m_uPulseWidth = value;}
		}
		#endregion
        
        
        private eErrors m_eErr;
        private eMode m_eMode;

        public eMode Mode
        {
            get { return m_eMode; }
            set { m_eMode = value; }
        }
        

        #region Vars
        // best to use a byte array seems it will still get bytes from shift regs
        // while shifting the bits out...
        private byte[] m_bytShiftRegBits = new byte[24];

        //in TDR mode,  We have 7 range ( 0to6), 
        // In a TDR  (1:1 ratio in transmission line ratio ), reflect signal has the same height as the 
        // transmitted signal
        // range(6) for 1:1   and in ARC mode "SPVD Range"
        private ushort[] m_uHwRange =   {0,1,2,3,4,5,6,6,6,6};
        
        // AX type gain has not been used anymore, can be removed
        // in ARC mode these values are used as gain value
        // gain =  0,    1 ,   2,   3,        6,        10,          14,          18,          24,          32, 
		//         space  ,    ",   (          &        *              +           *             z,       *  
		//      NO ,no , ok ,okay, bach(D)-,   com(F)-, freq(I)-, dupe(L)-, oscar(O)-,  victor(V)-

        // PWM gain(AD) for time domain reflect signal, PWM gain is set by using closed loop 
        // or using reflect signal strength
        //  0, 10,    21,    40,  75,   102,   134,   136,    76,   101,  147,  153,  162,  173,  188,  208,  235,  255,
        // space, 10-,  After Sb, F-, I-,  L-,   O-, V-,*K, *R,     *Y, *d, *h, *m, *r, *w, *z,   *  

        
        private ushort[] m_uHwGain = {1,    2,   3,       6,             10,           14,           18,           24,         32, // Manual  
                                      134,136,  76,      101,           147,          153,          162,          173,        188,208,235,255};  // automatic

		//Default phase, pulse width, permitted user setting limited by UI
		private ushort[] m_uHwClock = {3, 2, 1, 0};

		// Vars to make a decision when IsFIFOFull() return true 
		// First time if it is false just sleep 20 ms, the second time if
		// it is false it means it is simulation mode (app windows control or software control)
		// So it immediatle get out. Function IsFIFOFull() returns, false
		private bool m_bFirstTime = true;
		#endregion




        /// <summary>
        /// Builds a known hardware state: it configures the ports, clears the register, sets the
        /// defaults for clock, gain, pulse width, phase and TDR range 0, then runs one single-frame
        /// TDR capture.
        /// </summary>
        public clsHardware(eMode em)
		{
            m_eMode = em;
			
			eErrors err = eSetupPorts();

			//Reset everything to zero
			for(int i=0; i<m_bytShiftRegBits.Length; i++)
			{
				m_bytShiftRegBits[i] = 0;
			}

			eWriteShiftReg();

			// Setup to turn of FIFO Read/write
			// anly range and hw clock are used 
			// Also enable  power on

			m_bytShiftRegBits[0] = c_bytSRGainData;
			m_bytShiftRegBits[1] = c_bytSRGainData;
			m_bytShiftRegBits[2] = c_bytSRGainData;
			m_bytShiftRegBits[3] = c_bytSRGainData;
			m_bytShiftRegBits[4] = c_bytSRGainData;
			m_bytShiftRegBits[18] = c_bytSRGainData;
			m_bytShiftRegBits[19] = c_bytSRGainData;
			m_bytShiftRegBits[20] = c_bytSRGainData;

			err = eWriteShiftReg();

			// Prepare all bits to be Zero
			for(int i=0; i<m_bytShiftRegBits.Length; i++)
			{
				m_bytShiftRegBits[i] = 0;
			}

			//Keep the state
			err = eWriteShiftReg();
        
			err = eSetFIFOReadEnable(false,false);
			err = eSetFIFOWriteEnable(false,false);
			err = eSetFIFOReset(false,false);

			err = eSetClockEnable(true,false);

			err = eSetClock(0);

			m_bClockEnable = true;

			m_uPhase = c_uInitValuePhase;
			m_uPulseWidth = c_uInitValuePulseWidth;
			m_uGain = c_uInitValueGain;

			err = eSetGain(c_uInitValueGain);
			err = eSetPulsewidth(c_uInitValuePulseWidth);
			err = eSetPhase(c_uInitValuePhase);
 
			// Range 0 in TDR mode also sets clock select 0.
			err = eSetHwRange(0,eMode.M_TDR);

			// Captures one frame the size of the whole buffer and discards the data.
			err = eAcquire_TDR(new short[c_uNumDataPoints], 1,c_uNumDataPoints);
        
		}

		#region entry functions
		public eErrors eSetupPorts()
		{
			m_eErr = eErrors.ERR_NONE;

			//to read data from data port in all bits
			SetPortDir(c_iDataPort, 0xff);

			//just in case if it is not reset
			SetPortDir(c_iDataPort, 0x0);

			//to write misc data out on misc port
			SetPortDir(c_iMiscPort, 0xff);

			//just in case if it is not reset
			SetPortDir(c_iMiscPort, 0x0);

			//bits 0,1,2 should be set for input; don't reset
			//other pins used to output]
			// We need to keep the state, what we set 
			 // Dont reset the output pin

			SetPortDir(c_iMiscPort, c_bytMiscPortDir);
			// The misc port direction is set to c_bytMiscPortDir, so bits 0 to 2 (FIFO data bit 8,
			// empty and full) are inputs and bits 3 to 7 are outputs. All outputs are then pulsed
			// high and returned low.
			WritePort(c_iMiscPort, 0);
			SetPortDir(c_iMiscPort, c_bytMiscPortDir);
			WritePort(c_iMiscPort, c_bytMiscPortDir);
			WritePort(c_iMiscPort, 0);
        
			return m_eErr;
		}

		public eErrors eReset_shift_reg()
		{
			for(int i=0; i<24; i++)
			{
				m_bytShiftRegBits[i] = 0;
			}

			// Only range enable is left set; the FIFO calls below put the active-low FIFO bits
			// into their inactive state, and the clock is enabled.
			m_bytShiftRegBits[8] = c_bytSRGainData;

			eSetFIFOReadEnable(false,false);
			eSetFIFOWriteEnable(false,false);
			eSetFIFOReset(false,false);

			eSetClockEnable(true,false);
   
			return eWriteShiftReg();
		}
  
		private eErrors eWriteShiftReg()
		{
			m_eErr = eErrors.ERR_NONE;

			WritePort(c_iMiscPort, 0);
    
			// Shifts all 24 entries out, from index 23 down to 0, so entry 0 ends up nearest the
			// output. Each entry is either 0 or c_bytSRGainData and is clocked in by raising
			// c_bytSRGainClock. The loop breaks at 0 because decrementing a byte below 0 wraps to
			// 255 and the loop would never end.
			for(byte i=23; ; i--)
			{
				WritePort(c_iMiscPort, m_bytShiftRegBits[i]);
				WritePort(c_iMiscPort,(byte)(m_bytShiftRegBits[i] | c_bytSRGainClock));
				WritePort(c_iMiscPort, 0);
				if(i==0)
					break;
			}

			// The latch pulse moves the shifted bits to the outputs at once, so no output sees a
			// partial pattern while shifting.
			WritePort(c_iMiscPort, c_bytSRLatch);
			WritePort(c_iMiscPort, 0);
    
			return m_eErr;
		}

		private eErrors eWriteShiftRegByte(byte bytData)
		{
			m_eErr = eErrors.ERR_NONE;
        
			// Sends the 8 bits most significant first on the same data and clock lines as the main
			// register. It writes no latch; eSetGain follows it with c_bytGainLatch.
			for(byte i=7; ; i--)
			{ 
				byte byt = (byte)(bytData & (1<<i));

				if (byt != 0)
				{
					WritePort(c_iMiscPort, c_bytSRGainData);
					WritePort(c_iMiscPort, (byte)(c_bytSRGainData | c_bytSRGainClock));
				}
				else
				{
					WritePort(c_iMiscPort,0);
					WritePort(c_iMiscPort,c_bytSRGainClock);
				}
				WritePort(c_iMiscPort, 0);

				if (i == 0)
					break;
			}
        
			return m_eErr;
		}
 
		public eErrors eGetDataBuffer(short[] iarrData, uint uiNumFrames, uint uiFrameSize)
		{
            bool bOpposite = false;
            bool bTDR = false; 
			uint index, frameindex, numpulledpoints;
			short initval, data;

            if ((this.m_eMode == eMode.M_ARC) || (this.m_eMode == eMode.M_TDR))
            {
                bTDR = true;
            }
            else
            {
                bTDR = false;

                if (this.m_eMode == eMode.M_CURRENT_IMPULSE || this.m_eMode == eMode.M_LOOP_OFF_ON)
                {
                    // For surge modes the samples are negated unless the configuration asks for
                    // inversion; voltage decay follows its own setting.
                    if (!Program.s_clsCfg.InvertSurgePulse)
                        bOpposite = true;
                }
                else if (this.m_eMode == eMode.M_VOLTAGE_DECAY)
                {
                    if (!Program.s_clsCfg.InvertVoltageDecay)
                        bOpposite = true;
                }
            }

			m_eErr = eErrors.ERR_NONE;
			//turn on FIFO Read Enable bit
			eSetFIFOReadEnable(true,true);

			//Reset read clock and get data   
			WritePort(c_iMiscPort, c_bytFIFOReadClock);
			WritePort(c_iMiscPort, 0);
			ReadPort(c_iDataPort);
			ReadPort(c_iMiscPort);

			//Execute a clock pulse and discard this data,// This is clock
			//actual data retrieval code starts here
			WritePort(c_iMiscPort, c_bytFIFOReadClock);
			WritePort(c_iMiscPort, 0);
			ReadPort(c_iDataPort);
			ReadPort(c_iMiscPort);

			// Reading stops at uiNumFrames times uiFrameSize samples or at the end of the array,
			// whichever comes first. A short array is never overrun and leaves the rest of the
			// FIFO unread.
			for (numpulledpoints=0, frameindex=0; 
				frameindex < uiNumFrames && numpulledpoints < iarrData.Length; 
				frameindex++)
			{
				initval = 0x0;
				for (index=0; 
					index < uiFrameSize && numpulledpoints < iarrData.Length; 
					index++)
				{
					WritePort(c_iMiscPort,c_bytFIFOReadClock);
					WritePort(c_iMiscPort,0);
					// A sample has 9 bits: 8 from the data port plus misc port bit 0 as bit 8, so
					// the raw range is 0 to 511.
					data = ReadPort(c_iDataPort);
					if ((ReadPort(c_iMiscPort) & 0x1) != 0)
					{
						data += 0x100;
					}

					if(bTDR)
					{
						// In TDR modes each frame is made relative to its own first sample. For
						// example, raw values 300, 310 and 290 become 0, 10 and -10 before the
						// optional sign flip.
						if (index == 0)
						{
							initval = data;
						}
						data -= initval;//initial zero level is
						// TDR samples are likewise negated unless InvertTDR is set.
						if (!Program.s_clsCfg.InvertTDR)
						{
							data = (short)-data;//reverse
						}
					}
					else
					{
                        // added maximum for valid data at center
			            //Valid test data always lies in this range;
                        // if any data zero or overflow data it is invalid data
			            // Set maximums
						data -= 255;

						if (bOpposite)
						{
							data = (short)-data;//reverse
						}                                
					}                            
					iarrData[numpulledpoints++] = data;
				}
			}

			//Reset the read bit
			eSetFIFOReadEnable(false,true);

			return m_eErr;
		}
  
		public eErrors eSetPhase(ushort uValue)
		{
			m_eErr = eErrors.ERR_NONE;
			//PW is set by two bits on a shift register; 
			//Note, this is the phase "Select" bit
			m_uPhase = uValue;
            
			m_bytShiftRegBits[3] = 0;
			m_bytShiftRegBits[4] = 0;

			// Phase uses two bits as a thermometer code: 0 sets neither bit, 1 sets bit 3, and 2
			// or more sets both.
			if(uValue == 1)
			{
				m_bytShiftRegBits[3] = c_bytSRGainData;
			}
			else if(uValue >= 2)
			{
				m_bytShiftRegBits[3] = c_bytSRGainData;
				m_bytShiftRegBits[4] = c_bytSRGainData;
			}
        
			eWriteShiftReg();

			return m_eErr;
		}

		public ushort uGetPhase() 
		{ 
			ushort value;

			if (m_bytShiftRegBits[3] == 0 && m_bytShiftRegBits[4] == 0) 
				value = 0; 
			else if (m_bytShiftRegBits[3] == c_bytSRGainData && m_bytShiftRegBits[4] == 0) 
				value = 1; 
			else 
				value = 2; 

			return value; 
		}

		public eErrors eSetPulsewidth(ushort uValue)
		{
			m_eErr = eErrors.ERR_NONE;
			//PW is set by two bits on a shift register
			m_uPulseWidth = uValue;
            
			m_bytShiftRegBits[0] = 0;
			m_bytShiftRegBits[1] = 0;
			m_bytShiftRegBits[2] = 0;

			// The low three bits of uValue map to register entries 0 to 2; higher bits are
			// ignored.
			if((uValue & 0x01) != 0)
			{
				m_bytShiftRegBits[0] = c_bytSRGainData;
			}
			if((uValue & 0x02) != 0)
			{
				m_bytShiftRegBits[1] = c_bytSRGainData;
			}
			if((uValue & 0x04) != 0)
			{
				m_bytShiftRegBits[2] = c_bytSRGainData;
			}
        
			eWriteShiftReg();

			return m_eErr;
		}
  
		/// <summary>
		/// This function is used when old ARC mode is used
		/// or auto mode for surge pulse and voltage decay
		/// </summary>
		/// <param name="eInp"></param>
		/// <param name="bWrite"></param>
		/// <returns></returns>
		public eErrors eSetInput(eInput  eInp, bool bWrite)
		{
			m_eErr = eErrors.ERR_NONE;
			// The two input-select bits encode surge as 01, voltage decay as 11 and anything else
			// as 00.
			if (eInp == eInput.INP_SURGE_PULSE)
			{
				// set to 01
				m_bytShiftRegBits[19] = c_bytSRGainData;
				m_bytShiftRegBits[20] = 0;
			}
			else if (eInp == eInput.INP_VOLTAGE_DECAY)
			{
				// set to 11
				m_bytShiftRegBits[19] = c_bytSRGainData;
				m_bytShiftRegBits[20] = c_bytSRGainData;
			}
			else
			{
				// set to 00
				m_bytShiftRegBits[19] = 0;
				m_bytShiftRegBits[20] = 0;
			}                

			if(bWrite)
			{
				eWriteShiftReg();
			}

			return m_eErr;
		}
		public eErrors eEnableAmplifier(bool bEnable, bool bWrite)
		{
			m_eErr = eErrors.ERR_NONE;
			m_bAmpEnable = bEnable;

			if (bEnable)
			{
				m_bytShiftRegBits[18] = c_bytSRGainData;
			}
			else
			{
				m_bytShiftRegBits[18] = 0;
			}
        
			if(bWrite)
			{
				eWriteShiftReg();
			}

			return m_eErr;
		}
  
		public eErrors eSetHwRange(ushort uRange, eMode eMode)
		{
			m_eErr = eErrors.ERR_NONE;
			ushort value;
            

			if((eMode == MTDR.eMode.M_ARC) || (eMode == MTDR.eMode.M_TDR))
			{
				// uRange indexes a 10-entry table, so TDR modes accept only 0 to 9. Ranges 6 to 9
				// all select hardware range 6, and 7 to 9 differ only in the clock select set
				// below.
				value = m_uHwRange[uRange];
			}
			else
			{
				// In the other modes all three range bits are set, which matches c_uHwSPVDRange.
				value = 7;
				
			}
			m_bytShiftRegBits[5] = 0;
			m_bytShiftRegBits[6] = 0;
			m_bytShiftRegBits[7] = 0;
        
			if((value & 0x01) != 0)
			{
				m_bytShiftRegBits[5] = c_bytSRGainData;
			}
			if((value & 0x02) != 0)
			{
				m_bytShiftRegBits[6] = c_bytSRGainData;
			}
			if((value & 0x04) != 0)
			{
				m_bytShiftRegBits[7] = c_bytSRGainData;
			}
        
			m_bytShiftRegBits[8] = c_bytSRGainData;

			// Clock select for TDR: range 7 selects 1, range 8 selects 2 and range 9 selects 3. In
			// the other modes only range 11 selects 1; every other range selects 0.
			if (uRange > 6 ) // For Range 7,8, 9
			{
                if ((eMode == MTDR.eMode.M_ARC) || (eMode == MTDR.eMode.M_TDR))
                {
                    if (uRange == 7)
                    {
                        value = 1;
                    }
                    else if (uRange == 8)
                    {
                        value = 2;
                    }
                    else
                    {
                        value = 3;
                    }
                    this.eSetClock(value);
                }
                else
                {
                    if (uRange == 11)
                    {
                        this.eSetClock(1);
                    }
                    else
                    {
                        this.eSetClock(0);
                    }
                }
            }
			else
			{
				eSetClock(0);
			}

			return m_eErr;
		}

		public bool IsFIFOFull()
		{
			bool bRet = false;
			// Polls for about 100 ms: ticks are 100 ns units, so dividing the elapsed ticks by
			// 10000 gives milliseconds. It returns false if the full flag never appears in that
			// window.
			long l1, l2; //time check for 100 ms

			// First time do not - return true

			DateTime d1 = DateTime.Now;
			l1 = d1.Ticks;

			do 
			{
				if(((ReadPort(c_iMiscPort) & c_bytFIFOFull)==0))
				{
					if(m_bFirstTime)
					{
						// Sleep for 20 ms so that hardware has time to load
						// fifo with appropriate ADC values
						System.Threading.Thread.Sleep(20);
						m_bFirstTime = false;
					}

					bRet = true;

					break;
				}

				l2 = ((DateTime.Now.Ticks - l1)/10000);
			}while((l2  <= 100L));

			return bRet;
		}
  
		public eErrors eSetClockEnable(bool bEnable, bool bWrite)
		{
			m_eErr = eErrors.ERR_NONE;

			m_bClockEnable = bEnable;
			if (bEnable)
			{
				// Clock enable is active high, unlike the FIFO control bits.
				m_bytShiftRegBits[c_bytClockEnableBitIdx] = c_bytSRGainData;
			}
			else
			{
				m_bytShiftRegBits[c_bytClockEnableBitIdx] = 0;
			}

			if(bWrite)
			{
				eWriteShiftReg();
			}
        
			return m_eErr;
		}
  
		public eErrors eSetClock(ushort uValue)
		{
			m_eErr = eErrors.ERR_NONE;

			m_bytShiftRegBits[c_bytClockSelectBitIdx0] = 0;
			m_bytShiftRegBits[c_bytClockSelectBitIdx1] = 0;

			if((uValue & 0x01) != 0)
			{
				m_bytShiftRegBits[c_bytClockSelectBitIdx0] = c_bytSRGainData;
			}
			if((uValue & 0x02) != 0)
			{
				m_bytShiftRegBits[c_bytClockSelectBitIdx1] = c_bytSRGainData;
			}
        
			eWriteShiftReg();

			return m_eErr;
		}

		public eErrors eSetStart(bool bSet, bool bWrite)
		{
			m_eErr = eErrors.ERR_NONE;

			//and set and reset start signal for ADC if desired
			if (bSet)
			{
				m_bytShiftRegBits[c_bytStartBitIdx] = c_bytSRGainData;
			}
			else
			{
				m_bytShiftRegBits[c_bytStartBitIdx] = 0;
			}

			if(bWrite)
			{
				eWriteShiftReg();
			}

			return m_eErr;
		}

		public eErrors eSetTriggeredStart(bool bSet, bool bWrite)
		{
			m_eErr = eErrors.ERR_NONE;
			//and set and reset triggered start signal if desired
			if (bSet)
			{
				m_bytShiftRegBits[c_bytStartTriggeredBitIdx] = c_bytSRGainData;
			}
			else
			{
				m_bytShiftRegBits[c_bytStartTriggeredBitIdx] = 0;
			}

			if(bWrite)
			{
				eWriteShiftReg();
			}

			return m_eErr;
		}

		public eErrors eSetGain(ushort uValue)
		{
			// uValue is an index into m_uHwGain, so it must be below 21. m_uGain stores the table
			// entry, not the index, whereas the Gain property stores its value unchanged.
			m_uGain = m_uHwGain[uValue];

			m_eErr = eSetGain();

			return m_eErr;
		}
  
		private eErrors eSetGain()
		{
			m_eErr = eErrors.ERR_NONE;

			// The gain byte goes out through its own latch, so writing it leaves the 24-bit
			// register outputs as they are.
			WritePort(c_iMiscPort, 0);
			eWriteShiftRegByte((byte)m_uGain);
			WritePort(c_iMiscPort, c_bytGainLatch);
			WritePort(c_iMiscPort, 0);

			return m_eErr;
		}

		public eErrors eSetReset(bool bSet, bool bWrite)
		{
			m_eErr = eErrors.ERR_NONE;
			if (bSet)
			{
				m_bytShiftRegBits[c_bytResetBitIdx] = c_bytSRGainData;
			}
			else
			{
				m_bytShiftRegBits[c_bytResetBitIdx] = 0;
			}

			if(bWrite)
			{
				eWriteShiftReg();
			}
        
			return m_eErr;
		}
  
		public eErrors eSetFIFOReset(bool bSet, bool bWrite)
		{
			m_eErr = eErrors.ERR_NONE;
			if (bSet)
			{
				// The FIFO full flag is active low, so a cleared bit means full. The 20 ms sleep
				// happens only on the first full reading in the life of this object, to give the
				// hardware time to load the FIFO; later calls return at once.
				m_bytShiftRegBits[c_bytFIFOResetBitIdx] = 0;
			}
			else
			{
				m_bytShiftRegBits[c_bytFIFOResetBitIdx] = c_bytSRGainData;
			}

			if(bWrite)
			{
				eWriteShiftReg();
			}

			return m_eErr;
		}

		public eErrors eSetFIFOWriteEnable(bool bSet, bool bWrite)
		{
			m_eErr = eErrors.ERR_NONE;
			if (bSet)
			{
				// In TDR mode this enable the
				// writing of the digitized acl. output to the FIFO at the end of the TDR delay. When reset
				// to 0 TDR data accumulates after the TDR delay.
				m_bytShiftRegBits[9] = 0;
			}
			else
			{
				m_bytShiftRegBits[9] = c_bytSRGainData;
			}

			if(bWrite)
			{
				eWriteShiftReg();
			}

			return m_eErr;
		}
  
		public eErrors eSetFIFOReadEnable(bool bSet, bool bWrite)
		{
			m_eErr = eErrors.ERR_NONE;
			if (bSet)
			{
				// FIFO read enable, write enable and reset are active low. bSet true writes 0 to
				// the bit and false writes c_bytSRGainData; the FIFO reset and write enable
				// setters follow the same rule.
				m_bytShiftRegBits[c_bytFIFOReadEnableBitIdx] = 0;
			}
			else
			{
				m_bytShiftRegBits[c_bytFIFOReadEnableBitIdx] =  c_bytSRGainData;
			}

			if(bWrite)
			{
				eWriteShiftReg();
			}

			return m_eErr;
		}

		public eErrors eAcquire_TDR(short[] iarrData, uint uNumFrames, uint uFrameSize)
		{
			m_eErr = eErrors.ERR_NONE;
			bool bFull = false;

			eEnableAmplifier(true,true);
			// Short pause after enabling the amplifier, before the ADC reset.
			System.Threading.Thread.Sleep(1); // okay till 1 ms 
			//Reset ADC
			eSetReset(true,true);
			eSetReset(false,true);

			//Reset fifo
			eSetFIFOReset(true,true);
			eSetFIFOReset(false,true);

			//Enable write
			eSetFIFOWriteEnable(true,false);

			//Start ADC my setting the 'start' bit to 1
			eSetStart(true,true);

 			if(m_eErr == eErrors.ERR_NONE)
			{   
				bFull = IsFIFOFull();
			}

			// These changes are staged without writing. The final eEnableAmplifier call shifts
			// them all out together.
			eSetFIFOWriteEnable(false,false);			
			eSetStart(false, false);

			//ADC select
			eSetReset(true,false);

			//Reset amp enable
			eEnableAmplifier(false,true);

			// The FIFO is read only after the write side is stopped, and only if the full flag was
			// seen within the timeout; otherwise iarrData is left untouched.
			if (bFull)
			{
				eGetDataBuffer(iarrData, uNumFrames, uFrameSize);
			}

			return m_eErr;
		}


		public eErrors eAcquire_ARC(short[] iarrData, uint uNumFrames, uint uFrameSize)
		{
			m_eErr = eErrors.ERR_NONE;

			eEnableAmplifier(true,true);
			System.Threading.Thread.Sleep(1);

			//Reset ADC
			eSetReset(true,true);
			eSetReset(false,true);

			//Reset fifo
			eSetFIFOReset(true,true);
			eSetFIFOReset(false,true);

			//Enable write
			eSetFIFOWriteEnable(true,false);

			//Start ADC my setting the 'start triggered' bit to 1
			eSetTriggeredStart(true,true);

			// The gain is sent again after the triggered start, using the value already in
			// m_uGain.
			eSetGain();

			if(m_eErr == eErrors.ERR_NONE)
			{
				bool bFull = false;

				// check every 100 ms until full
				do
				{
					if((ReadPort(c_iMiscPort) & c_bytFIFOFull) == 0)
					{
						bFull = true;
						break;
					}

					System.Threading.Thread.Sleep(100);

					//check and see if user decided to cancel
					System.Windows.Forms.Application.DoEvents();
				} while(!frmMTDR.s_bCancel);


				eSetFIFOWriteEnable(false,false);
				eSetTriggeredStart(false, false);

				//ADC select
				eSetReset(true,false);

				//Reset amp enable
				eEnableAmplifier(false,true);

				// Data is read only when the FIFO filled and the capture was not cancelled.
				if (bFull && m_eErr == eErrors.ERR_NONE && !frmMTDR.s_bCancel)
				{
					eGetDataBuffer(iarrData, uNumFrames, uFrameSize);
				}
			}
			return m_eErr;
		}

		public string strNet_addr()
		{
			string s_ret;

			try
			{ 
				s_ret = ""; 
 
				IPHostEntry sMyInfo = Dns.GetHostEntry(Dns.GetHostName());
 
				// When the host has a single address it is returned whatever its family. Otherwise
				// the first IPv4 address is returned, or an empty string if there is none.
				if(sMyInfo.AddressList.Length  == 1) 
				{ 

					s_ret = sMyInfo.AddressList[0].ToString(); 
				} 
				else 
				{ 
					for (int i = 0; i < sMyInfo.AddressList.Length; i ++) 
					{ 
						if (sMyInfo.AddressList[i].AddressFamily.ToString() == "InterNetwork") 
						{
							s_ret = sMyInfo.AddressList[i].ToString(); 
							break; 
						} 
					} 
				} 
			} 
			catch 
			{ 
				// On any failure the result is empty and Err reports ERR_GET_NET_ADDR.
				s_ret = ""; 
				m_eErr = eErrors.ERR_GET_NET_ADDR;
			}

			return s_ret; 
		}

		#endregion
	}
}
