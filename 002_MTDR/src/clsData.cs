/*
 * Holds the acquired trace buffers and per-mode display settings for the ARC, TDR,
 * current-impulse, voltage-decay and loop-off-on modes, and moves them between memory, the graph
 * form and data files. Each mode keeps its own ModeParams record, and m_mpNow is the working copy
 * that the properties read and write. vSet_mode_params must load a record into m_mpNow before a
 * mode is shown, and vSave_mode_params must copy it back before a switch or a save. eSaveData
 * writes one binary file holding all modes in a fixed field order that eRead_data_binary reads
 * back in the same order, and eReadData falls back to the older comma-separated text layout when
 * opening or reading the binary file throws. After loading, vAvg_tdr rebuilds the averaged TDR
 * curves and vCreate_working_data_buffer rebuilds the working buffers used for display; both
 * depend on the global Program.s_eMode, so the order in which a method switches the mode and calls
 * them decides which buffers are touched.
 */
using System;
using System.IO;
using System.Collections;

namespace MTDR
{
	/// <summary>
	/// One instance per form; it reaches back into that form for graph controls, cursor positions
	/// and trace display switches while reading and writing files.
	/// </summary>
	public class clsData
	{
		// CLASS CONSTANTS
		private const string c_strDataFileVersion = "3.5";
		/// <summary>
		/// Major and minor are compared separately: eRead_data_binary refuses a file whose major
		/// exceeds 3, or whose major is at least 3 and minor exceeds 5, so "3.5" loads but "3.6"
		/// and "4.0" return ERR_FILE_READ. Keep them equal to the parts of c_strDataFileVersion,
		/// which is the text eSaveData writes.
		/// </summary>
		private const int c_iMajorVersion = 3;
		private const int c_iMinorVersion = 5;
		public const string c_strTextDataFileExtension = ".CSV";
		public const string c_strDataFileExtension = ".MTDR";
		/// <summary>
		/// Display labels for pulse width index 0 to 7; strPulseWidth returns these, and
		/// s_fPulseWidth must keep the same order and count.
		/// </summary>
		private static string[] s_strPulseWidth = {"50nS", "100nS", "200nS", "500nS", "1uS", "2uS", "5uS", "10uS"};
		/// <summary>
		/// Numbers for the same eight steps; the first four are in nanoseconds and the last four in
		/// microseconds, which is why fPulsewidth multiplies entries above index 3 by 1000.
		/// </summary>
		private static float[] s_fPulseWidth = {50, 100, 200, 500, 1, 2, 5, 10}; 
		/// <summary>
		/// Gain in 21 steps from -25 to 35, 5 apart up to -5 and 2.5 apart after that; a gain index
		/// in ModeParams or in a file selects an entry here, so index 5 (c_uDefGainIndex) is -2.5
		/// and index 6 is 0.
		/// </summary>
		public static float[] s_fGain = {-25, -20, -15, -10, -5, -2.5F, 0, 2.5F, 5, 7.5F, 10, 12.5F, 15, 17.5F,
											20, 22.5F, 25, 27.5F, 30, 32.5F, 35};
		private const string c_strDistUnitsFeetPeruSec = "Feet/uSec";
		private const string c_strDistUnitsMetersPeruSec = "Meters/uSec";
		private const string c_strDistUnitsPercent = "Percent";
		private const string c_strOpModeARC = "ARC";
		private const string c_strOpModeTDR = "TDR";
		private const string c_strOpModeCurrentImpulse = "CURRENT IMPULSE";
		private const string c_strOpModeVoltageDecay = "VOLTAGE DECAY";
		/// <summary>
		/// vSet_num_frames_TDR divides the trace count of a range by this when a partial average is
		/// asked for, so 1024 traces at range 0 become 128 and 16 traces become 2.
		/// </summary>
		private const uint c_uPartialNumFrames = 8; // divide total # frames by this value
		public const long c_lMaxFileSize = 2000000;
		/// <summary>
		/// Progress maximum used by eRead_data_text until the file gives its own step count.
		/// </summary>
		public const int c_iMaxDataFileLines = 2068;
		/// <summary>
		/// Points per text line when the trace count does not set the line length; a 131072-point
		/// block then spans 256 lines.
		/// </summary>
		public const int c_iCVMaxPntsPerLine = 512;
		/// <summary>
		/// Size of each working buffer, twice the 131072 shorts of a raw buffer, so that range
		/// index 11 can hold every raw sample twice (see vCopy_expand_data_buffer).
		/// </summary>
		public const uint c_uMaxWorkingDataPoints = 262144;
		public const ushort c_uDefRangeIndex = 0;
		/// <summary>
		/// Raw buffers are 128 * c_uMaxTraces = 131072 shorts; each pair of entries in
		/// m_uRangeTraces and m_uRangeSamples multiplies to exactly this size.
		/// </summary>
		public const ushort c_uMaxTraces = 1024;
		/// <summary>
		/// Highest range index for ARC and TDR; vSet_mode_params caps m_mpNow.uRangeIndex at this
		/// value or at c_uMaxSPVDRangeIndex depending on the mode.
		/// </summary>
		public const ushort c_uMaxRangeIndex = 9;
		public const ushort c_uMaxRangeIndex100MHzClock = 6;
		public const ushort c_uRangeIndexNoCableEnd = 2;
		/// <summary>
		/// Highest index into m_uSPVDRangeSamples, which has 12 entries; at this index the working
		/// buffers are filled by duplicating samples and vSet_clock doubles the clock multiplier.
		/// </summary>
		public const ushort c_uMaxSPVDRangeIndex = 11;
		public const ushort c_uInvalidIndex = ushort.MaxValue;
		public const int c_iAutoRangeIndex = 100;
		/// <summary>
		/// Defaults given to every curve of a new ModeParams: pulse width index 2 selects "200nS"
		/// and gain index 5 selects -2.5.
		/// </summary>
		public const ushort c_uDefPulseWidthIndex = 2;
		public const ushort c_uDefGainIndex = 5;
		private const ushort c_uDefClockIndex = 3;

		/// <summary>
		/// Signature of OnFileProgressData subscribers; vRaise_progress_event passes this object
		/// first, then the current step together with m_iMaxFileReadSteps as the maximum.
		/// </summary>
		public delegate void FileProgressHandler(object Hardware, frmFile.FileProgressEventArgs FileProgressData);

		// OPERATING MODES
		public class ModeParams
		{
			// for TDR
			public eMode eMde;
			/// <summary>
			/// uRangeIndex selects entries of the range tables in clsData; clsData keeps one of
			/// these records per mode plus m_mpNow, and vCopy_mode_params moves values between them
			/// field by field.
			/// </summary>
			public ushort uRangeIndex;
			public float fRange;
			public float fCalcRange;
			public float fCalcRangePct;
			public float fActualRangePct;
			/// <summary>
			/// Time per sample as set by vSet_clock, already multiplied by fClockMult; 0.01
			/// microseconds at multiplier 1.
			/// </summary>
			public float fClock;
			public float fClockMult;
			/// <summary>
			/// Three entries, one per curve, indexed by uCurrentCurve; the PulseWidthIndex,
			/// GainIndex and AutoPulseWidth properties write one entry or all three depending on
			/// the configuration.
			/// </summary>
			public ushort[] uPulseWidthIndex;
			public bool[] bAutoPulseWidth;
			public ushort[] uGainIndex;
			// frame sizes 128 -> 8192
			// for SPVD frame sizes 128 -> 262144
			public uint uNumTDRFrames;
			/// <summary>
			/// uNumFrames traces of uFrameSize samples fill a raw buffer, and uNumTDRFrames is how
			/// many of them vAvg_tdr averages. A uNumFrames of 0 in the TDR record is treated by
			/// the readers and eSaveData as unset and refilled from the range tables.
			/// </summary>
			public uint uNumFrames;
			public uint uFrameSize;
			public int iLeftCursor;
			public int iRightCursor;
			public bool bLiveData;
			public ushort uCurrentCurve;
			/// <summary>
			/// Four vertical offsets, one per graph curve slot; binary files before version 3.5
			/// store only the first three.
			/// </summary>
			public int[] iY_Offset;
			/// <summary>
			/// Horizontal shift, kept within plus or minus uFrameSize by vSet_XOffset.
			/// </summary>
			public int iX_Offset;
			// annotations
			public bool[] bAnnotations = new bool[6];
			public ArrayList[] aalAnnotations = new ArrayList[6];
			// ARC trace number
			public uint uARCTraceNum;

			/// <summary>
			/// Starts each mode with zero range and clock, default pulse width and gain on all
			/// three curves, live data and no annotation lists; the two cursors start one sample
			/// apart at the configured left-cursor offset.
			/// </summary>
			public ModeParams(eMode em)
			{
				this.eMde = em;
				this.uRangeIndex = 0;
				this.fRange = 0;
				this.fCalcRange = 0;
				this.fCalcRangePct = 0;
				this.fActualRangePct = 0;
				this.fClock = 0;
				this.fClockMult = 0;
				this.uPulseWidthIndex = new ushort[3];
				this.uPulseWidthIndex[0] = clsData.c_uDefPulseWidthIndex;
				this.uPulseWidthIndex[1] = clsData.c_uDefPulseWidthIndex;
				this.uPulseWidthIndex[2] = clsData.c_uDefPulseWidthIndex;
				this.bAutoPulseWidth = new bool[3];
				this.bAutoPulseWidth[0] = false;
				this.bAutoPulseWidth[1] = false;
				this.bAutoPulseWidth[2] = false;
				this.uGainIndex = new ushort[3];
				this.uGainIndex[0] = clsData.c_uDefGainIndex;
				this.uGainIndex[1] = clsData.c_uDefGainIndex;
				this.uGainIndex[2] = clsData.c_uDefGainIndex;
				this.uCurrentCurve = 0;
				this.uNumTDRFrames = 0;
				this.uNumFrames = 0;
				this.uFrameSize = 0;
				// Four entries, although vSet_init_y_offsets sets only the first three when no
				// graph exists yet, so the fourth stays 0 then.
				this.iY_Offset = new int[4];
				this.iX_Offset = 0;
				this.iLeftCursor = Program.s_clsCfg.LeftCursorOffset;
				this.iRightCursor = Program.s_clsCfg.LeftCursorOffset+1;
				this.bLiveData = true;
				for (int ii=0; ii<6; ii++)
				{
					this.bAnnotations[ii] = false;
				}
				this.uARCTraceNum = 0;
			}
		}

		// LIVE DATA
		private FileProgressHandler m_fphFileProgress;
		/// <summary>
		/// Custom accessors combine handlers into m_fphFileProgress, the delegate that
		/// vRaise_progress_event invokes.
		/// </summary>
		public event FileProgressHandler OnFileProgressData
		{
			// Synchronized makes add and remove take the lock of this instance, so two threads
			// subscribing at the same time do not lose a handler.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m_fphFileProgress = (FileProgressHandler)System.Delegate.Combine(m_fphFileProgress, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				m_fphFileProgress = (FileProgressHandler)System.Delegate.Remove(m_fphFileProgress, value);
			}
		}

		/// <summary>
		/// Range index limit for the active mode, switched between c_uMaxRangeIndex and
		/// c_uMaxSPVDRangeIndex by vSet_mode_params.
		/// </summary>
		public ushort m_uMaxRangeIndex = c_uMaxRangeIndex;
		public int m_iInitialYOffset;
		/// <summary>
		/// Traces per raw buffer for ARC/TDR range index 0 to 9; index 4 gives 64 traces of
		/// m_uRangeSamples[4] = 2048 samples, and 64 * 2048 = 131072.
		/// </summary>
		private ushort[] m_uRangeTraces = {c_uMaxTraces, 512, 256, 128, 64, 32, 16, 16, 16, 16};
		/// <summary>
		/// Samples per trace for the same range indexes; indexes 6 to 9 all use 8192, so only the
		/// clock multiplier set by vSet_clock differs between them.
		/// </summary>
		private ushort[] m_uRangeSamples = {128, 256, 512, 1024, 2048, 4096, 8192, 8192, 8192, 8192};
		/// <summary>
		/// Samples per frame for current impulse, voltage decay and loop off/on, range index 0 to
		/// 11; vSet_range sets NumFrames to 1 and FrameSize to the entry chosen here.
		/// </summary>
		public uint[] m_uSPVDRangeSamples = {128, 256, 512, 1024, 2048, 4096, 8192, 16384, 32768, 65536, 131072, 262144};
		/// <summary>
		/// Fixed ranges that vSet_range puts into Range instead of the computed value when
		/// UseFixedRanges is on, chosen by the distance unit; both tables have 11 entries indexed
		/// by the range index.
		/// </summary>
		public uint[] m_uFixedRangesFeet = {400, 800, 1400, 2800, 5500, 11000, 22000, 44000, 88000, 180000, 360000};
		public uint[] m_uFixedRangesMeters = {100, 200, 400, 1000, 2000, 3500, 7000, 14000, 30000, 55000, 110000};
		// clock freq in hertz
		private uint[] m_uiClockFreq = {12500000, 25000000, 50000000, 100000000};
		/// <summary>
		/// Raw TDR traces for curves 0 to 2, each 131072 shorts holding uNumFrames frames back to
		/// back; eReadDataFrame takes frame n from offset n * FrameSize.
		/// </summary>
		private short[] m_iTDRData1 = new short[128*c_uMaxTraces];
		private short[] m_iTDRData2 = new short[128*c_uMaxTraces];
		private short[] m_iTDRData3 = new short[128*c_uMaxTraces];
		/// <summary>
		/// One-level backup of each TDR trace for vSave_tdr_data and vRestore_tdr_data; the
		/// m_bHaveTDRSave flags mark which backup holds data.
		/// </summary>
		private short[] m_iTDRDataSave1 = new short[128*c_uMaxTraces];
		private short[] m_iTDRDataSave2 = new short[128*c_uMaxTraces];
		private short[] m_iTDRDataSave3 = new short[128*c_uMaxTraces];
		/// <summary>
		/// Averaged curves of FrameSize floats, rebuilt by vAvg_tdr and handed out by fTDRAvg.
		/// </summary>
		public float[] m_farrTDRAvg1;
		public float[] m_farrTDRAvg2;
		public float[] m_farrTDRAvg3;
		public bool m_bHaveTDR1;
		public bool m_bHaveTDR2;
		public bool m_bHaveTDR3;
		private bool m_bHaveTDRSave1;
		private bool m_bHaveTDRSave2;
		private bool m_bHaveTDRSave3;
		/// <summary>
		/// Raw ARC trace and the TDR trace recorded alongside it in ARC mode; iTDRData returns the
		/// latter whenever the mode is ARC.
		/// </summary>
		private short[] m_iARCData = new short[128*c_uMaxTraces];
		private short[] m_iARCTDRData = new short[128*c_uMaxTraces];
		public float[] m_farrARCTDRAvg;
		public bool m_bHaveARC;
		public bool m_bHaveARCTDR;
		private short[] m_iCIMData = new short[128*c_uMaxTraces];
		/// <summary>
		/// Single-frame modes keep the raw 131072-sample capture and a 262144-sample working copy;
		/// eReadDataFrame reads only the working copy, so vCreate_working_data_buffer must run
		/// after raw data changes.
		/// </summary>
		private short[] m_iCIMWorkingData = new short[(int)c_uMaxWorkingDataPoints];
		public bool m_bHaveCIM;
		private short[] m_iLpOffOnData = new short[128*c_uMaxTraces];
		private short[] m_iLpOffOnWorkingData = new short[(int)c_uMaxWorkingDataPoints];
		public bool m_bHaveLpOffOn;
		private short[] m_iLpOffOnData2 = new short[128*c_uMaxTraces];
		private short[] m_iLpOffOnWorkingData2 = new short[(int)c_uMaxWorkingDataPoints];
		public bool m_bHaveLpOffOn2;
		/// <summary>
		/// Backups of the two loop off/on traces for vSave_LpOffOn_data and vRestore_LpOffOn_data.
		/// </summary>
		private short[] m_iLpOffOnDataSave = new short[128*c_uMaxTraces];
		private short[] m_iLpOffOnDataSave2 = new short[128*c_uMaxTraces];
		private bool m_bHaveLpOffOnSave;
		private bool m_bHaveLpOffOnSave2;
		private short[] m_iVDEData = new short[128*c_uMaxTraces];
		private short[] m_iVDEWorkingData = new short[(int)c_uMaxWorkingDataPoints];
		public bool m_bHaveVDE;

		// DATA ARRAYS
		public float[] m_fTDRDataFrame;
		/// <summary>
		/// Scratch frames reallocated by each eReadDataFrame call; vAvg_tdr sums m_fTDRDataFrame
		/// after every frame read.
		/// </summary>
		public float[] m_fARCDataFrame;
		public float[] m_fTDRData1Frame;
		public float[] m_fTDRData2Frame;
		public float[] m_fTDRData3Frame;
		public float[] m_fLpOffOnDataFrame1;
		public float[] m_fLpOffOnDataFrame2;
		/// <summary>
		/// Float buffer of 131072 entries, recreated by vInit_arc_data and vClear_all_data and
		/// exposed through DARTData.
		/// </summary>
		public float[] m_farrDART;

		/// <summary>
		/// Stored settings per mode; m_mpNow is the live copy behind the properties, filled from
		/// one of these by vSet_mode_params and copied back by vSave_mode_params.
		/// </summary>
		public ModeParams m_mpARC;
		public ModeParams m_mpTDR;
		public ModeParams m_mpCIM;
		public ModeParams m_mpVDE;
		public ModeParams m_mpLpOffOn;
		public ModeParams m_mpNow;
		private string m_strFileName = "";
		private string m_strFileDate = "";
		private string m_strFileTime = "";
		private string m_strCableType;
		/// <summary>
		/// Progress maximum sent with each progress event; eSaveData sets 15 and writes it into the
		/// file, and the readers take it from the file or from the text layout.
		/// </summary>
		private int m_iMaxFileReadSteps = c_iMaxDataFileLines;
		// error message
		private string m_strErr;
		public bool m_bUseSpecifiedPath;
		// default nominal velocity of progagation
		private float m_fVelocity = 55;
		/// <summary>
		/// Titles start as localized defaults; each of the four fields is saved and read back as a
		/// "Title,Info" pair through vParse_job_info.
		/// </summary>
		private string m_strJobInfo1Title = Program.s_clsLang.strGet_text(eLanguageID.TransformerID);
		private string m_strJobInfo2Title = Program.s_clsLang.strGet_text(eLanguageID.Location);
		private string m_strJobInfo3Title = Program.s_clsLang.strGet_text(eLanguageID.JobNumber);
		private string m_strJobInfo4Title = Program.s_clsLang.strGet_text(eLanguageID.CableID);
		private string m_strJobInfo1 = "";
		private string m_strJobInfo2 = "";
		private string m_strJobInfo3 = "";
		private string m_strJobInfo4 = "";
		/// <summary>
		/// Version text of the last file read, exactly as it appeared in its first field or line.
		/// </summary>
		public string m_strFileVersion = "";
		// form pointer
		private frmMTDR m_frmMTDR;
		/// <summary>
		/// Major and minor numbers of the file being read; the record readers consult them, so they
		/// must be set before any vRead_mode_params_struct call.
		/// </summary>
		private int m_iMajorVer;
		private int m_iMinorVer;
		private bool m_bHaveDARTData;
		private bool m_bAutoRange;
		/// <summary>
		/// Set false when a file supplies the ARC frame to display, and true for text files that do
		/// not.
		/// </summary>
		private bool m_bSelArcTrace;
		/// <summary>
		/// Unclamped result of the last vSet_XOffset call.
		/// </summary>
		public int m_iXOffSetSave;

		// CONSTRUCTOR
		public clsData(frmMTDR frmParent)
		{
			// The form is stored first because vSet_init_y_offsets reads its graph object.
			m_frmMTDR = frmParent;
			m_mpARC = new ModeParams(eMode.M_ARC);
			m_mpARC.uCurrentCurve = 0;
			m_mpTDR = new ModeParams(eMode.M_TDR);
			// The ARC record keeps the zero offsets from its constructor; the other four get the
			// graph's initial offsets, or built-in values while the form has no graph object.
			vSet_init_y_offsets(eMode.M_TDR);
			m_mpCIM = new ModeParams(eMode.M_CURRENT_IMPULSE);
			vSet_init_y_offsets(eMode.M_CURRENT_IMPULSE);
			m_mpVDE = new ModeParams(eMode.M_VOLTAGE_DECAY);
			vSet_init_y_offsets(eMode.M_VOLTAGE_DECAY);
			m_mpLpOffOn = new ModeParams(eMode.M_LOOP_OFF_ON);
			vSet_init_y_offsets(eMode.M_LOOP_OFF_ON);
			// m_mpNow is a separate record, not a reference to m_mpARC, so later edits reach
			// m_mpARC only through vSave_mode_params.
			m_mpNow = new ModeParams(eMode.M_ARC);
		}

		// PROPERTIES

		// error message
		public string ErrMsg
		{
			get
			{
				return m_strErr;
			}
		}

		// portions of shared buffer to be shared for different operating modes
			public short[] ARCData
			{
				// The getter hands out the live buffer, so callers write straight into the stored
				// trace.
				get{return m_iARCData;}
				set{m_iARCData = value;}
			}

			// portions of shared buffers to be shared for different operating modes
			public short[] CIMData
			{
				get{return m_iCIMData;}
				set{m_iCIMData = value;}
			}

			/// <summary>
			/// Read-only; the working buffer is replaced by vInit_cim_data or vClear_all_data and
			/// refilled by vCreate_working_data_buffer.
			/// </summary>
			public short[] CIMWorkingData
			{
				get{return m_iCIMWorkingData;}
			}

			// portions of shared buffers to be shared for different operating modes
			public short[] VDEData
			{
				get{return m_iVDEData;}
				set{m_iVDEData = value;}
			}

			public short[] VDEWorkingData
			{
				get{return m_iVDEWorkingData;}
			}

			public short[] LpOffOnData
			{
				get{return m_iLpOffOnData;}
				set{m_iLpOffOnData = value;}
			}

			public short[] LpOffOnWorkingData
			{
				get{return m_iLpOffOnWorkingData;}
			}

			public short[] LpOffOnData2
			{
				get{return m_iLpOffOnData2;}
				set{m_iLpOffOnData2 = value;}
			}

			public short[] LpOffOnWorkingData2
			{
				get{return m_iLpOffOnWorkingData2;}
			}

		/// <summary>
		/// These properties read and write m_mpNow, so they reflect whichever record was last
		/// loaded into it.
		/// </summary>
		public uint NumFrames
		{
			get{return m_mpNow.uNumFrames;}
			set{m_mpNow.uNumFrames = value;}
		}

		public uint FrameSize
		{
			get{return m_mpNow.uFrameSize;}
			set{m_mpNow.uFrameSize = value;}
		}

		// file name
		public string FileName
		{
			get{return m_strFileName;}
			set{m_strFileName = value;}
		}

		// file date
		public string FileDate
		{
			get{return m_strFileDate;}
			set{m_strFileDate = value;}
		}

		// file time
		public string FileTime
		{
			get{return m_strFileTime;}
			set{m_strFileTime = value;}
		}			


		/// <summary>
		/// Progress maximum for the current file operation.
		/// </summary>
		public int MaxFileReads
		{
			get{return m_iMaxFileReadSteps;}
		}


		// # of traces to be averaged that are valid
		public uint NumTDRFrames
		{
			// Number of frames vAvg_tdr sums and divides by.
			get{return m_mpNow.uNumTDRFrames;}
			set{m_mpNow.uNumTDRFrames = value;}
		}

		public float Range
		{
			get{return m_mpNow.fRange;}
			set{m_mpNow.fRange = value;}
		}

		public float CalcRange
		{
			get{return m_mpNow.fCalcRange;}
			set{m_mpNow.fCalcRange = value;}
		}

		public float CalcRangePct
		{
			get{return m_mpNow.fCalcRangePct;}
			set{m_mpNow.fCalcRangePct = value;}
		}

		public float ActualRangePct
		{
			get{return m_mpNow.fActualRangePct;}
			set{m_mpNow.fActualRangePct = value;}
		}

		public ushort RangeIndex
		{
			get{return m_mpNow.uRangeIndex;}
			set{m_mpNow.uRangeIndex = value;}
		}

		/// <summary>
		/// Reads the entry of the current curve.
		/// </summary>
		public ushort PulseWidthIndex 
		{
			get
			{
				return m_mpNow.uPulseWidthIndex[m_mpNow.uCurrentCurve];
			}
			set
			{
				// if channels are independent, set for active channel only
				if (Program.s_clsCfg.TDRIndependent == true)
				{
					m_mpNow.uPulseWidthIndex[m_mpNow.uCurrentCurve] = value;
				}
				else
				{
					// Linked channels: every curve gets the same index.
					for (int ii=0; ii<m_mpNow.uPulseWidthIndex.Length; ii++)
					{
						m_mpNow.uPulseWidthIndex[ii] = value;
					}
				}
			}
		}

		/// <summary>
		/// Highest valid pulse width index, 7.
		/// </summary>
		public ushort MaxPulseWidthIndex
		{
			get{return (ushort)(s_strPulseWidth.Length-1);}
		}

		public ushort GainIndex 
		{
			get
			{
				return m_mpNow.uGainIndex[m_mpNow.uCurrentCurve];
			}
			// Gain follows TDRIndependent only in TDR mode; in every other mode all three entries
			// are set together.
			set
			{
				// if channels are independent in TDR mode, set for active channel only
				if ((Program.s_clsCfg.TDRIndependent == true) && (Program.s_eMode == eMode.M_TDR))
				{
					m_mpNow.uGainIndex[m_mpNow.uCurrentCurve] = value;
				}
				else
				{
					for (int ii=0; ii<m_mpNow.uGainIndex.Length; ii++)
					{
						m_mpNow.uGainIndex[ii] = value;
					}
				}
			}
		}

		/// <summary>
		/// Returns the number of gain entries, 21, which is one more than the highest valid index.
		/// </summary>
		public ushort MaxGainIndex
		{
			get{return (ushort)s_fGain.Length;}
		}

		public ushort CurrentCurve
		{
			get{return m_mpNow.uCurrentCurve;}
			set{m_mpNow.uCurrentCurve = value;}
		}

		public float Clock
		{
			get{return m_mpNow.fClock;}
			set{m_mpNow.fClock = value;}
		}

		/// <summary>
		/// No setter; fClockMult changes through vSet_clock or by copying a record.
		/// </summary>
		public float ClockMult
		{
			get{return m_mpNow.fClockMult;}
		}

		public string CableType
		{
			get{return m_strCableType;}
			set{m_strCableType = value;}
		}

		public float Velocity
		{
			get{return m_fVelocity;}
			set{m_fVelocity = value;}
		}

		public float[] DARTData
		{
			get{return m_farrDART;}
		}

		public bool AutoPulseWidth
		{
			get
			{
				return m_mpNow.bAutoPulseWidth[m_mpNow.uCurrentCurve];
			}
			// Same rule as PulseWidthIndex: one curve when TDRIndependent is on, all three
			// otherwise, in every mode.
			set
			{
				// if channels are independent, set for active channel only
				if (Program.s_clsCfg.TDRIndependent == true)
				{
					m_mpNow.bAutoPulseWidth[m_mpNow.uCurrentCurve] = value;
				}
				else
				{
					for (int ii=0; ii<m_mpNow.bAutoPulseWidth.Length; ii++)
					{
						m_mpNow.bAutoPulseWidth[ii] = value;
					}
				}
			}
		}

		public bool HaveDARTData
		{
			get{return m_bHaveDARTData;}
			set{m_bHaveDARTData = value;}
		}

		public bool LiveData
		{
			get{return m_mpNow.bLiveData;}
			set{m_mpNow.bLiveData = value;}
		}

		public int MajorFileVersion
		{
			get{return m_iMajorVer;}
		}

		public int MinorFileVersion
		{
			get{return m_iMinorVer;}
		}		

		public int XOffset
		{
			get{return m_mpNow.iX_Offset;}
			set{m_mpNow.iX_Offset = value;}
		}

		// auto range flag
		public bool AutoRange
		{
			get{return m_bAutoRange;}
			set{m_bAutoRange = value;}
		}

		/// <summary>
		/// Read-only flag set by the file readers; true when the loaded text file named no ARC
		/// frame.
		/// </summary>
		public bool SelArcTrace
		{
			get{return m_bSelArcTrace;}
		}

		// METHODS
		private void vRaise_progress_event(int iCnt)
		{
			// raise event
			if (m_fphFileProgress != null)
			{
				// Built only when someone has subscribed; the step and m_iMaxFileReadSteps travel
				// together so a listener can show a fraction.
				frmFile.FileProgressEventArgs fpea = new frmFile.FileProgressEventArgs(iCnt, m_iMaxFileReadSteps);
				m_fphFileProgress(this, fpea);
				// Lets the window process pending messages, so the progress display can repaint
				// between steps of a long read or write.
				System.Windows.Forms.Application.DoEvents();
			}
		}

		/// <summary>
		/// Copies the graph's initial offsets for one mode into that mode's stored record; m_mpNow
		/// is not touched.
		/// </summary>
		public void vSet_init_y_offsets(eMode eM)
		{
			// When the form has no graph object yet, the built-in offsets below are used instead.
			if (m_frmMTDR.m_clsGraph != null)
			{
				switch (eM)
				{
					case eMode.M_ARC:
						Array.Copy(m_frmMTDR.m_clsGraph.m_iInit_ARC_y_offsets, m_mpARC.iY_Offset, m_mpARC.iY_Offset.Length);
						break;
					case eMode.M_TDR:
						Array.Copy(m_frmMTDR.m_clsGraph.m_iInit_TDR_y_offsets, m_mpTDR.iY_Offset, m_mpTDR.iY_Offset.Length);
						break;
					case eMode.M_CURRENT_IMPULSE:
						Array.Copy(m_frmMTDR.m_clsGraph.m_iInit_CIM_y_offsets, m_mpCIM.iY_Offset, m_mpCIM.iY_Offset.Length);
						break;
					case eMode.M_VOLTAGE_DECAY:
						Array.Copy(m_frmMTDR.m_clsGraph.m_iInit_VDE_y_offsets, m_mpVDE.iY_Offset, m_mpVDE.iY_Offset.Length);
						break;
					case eMode.M_LOOP_OFF_ON:
						Array.Copy(m_frmMTDR.m_clsGraph.m_iInit_LpOffOn_y_offsets, m_mpLpOffOn.iY_Offset, m_mpLpOffOn.iY_Offset.Length);
						break;
					default:
						break;
				}
			}
			else
			{
				// Only offsets 0 to 2 are set; TDR spreads its three curves to -20, 0 and 20.
				switch (eM)
				{
					case eMode.M_ARC:
						m_mpARC.iY_Offset[0] = 0;
						m_mpARC.iY_Offset[1] = 0;
						m_mpARC.iY_Offset[2] = 0;
						break;
					case eMode.M_TDR:
						m_mpTDR.iY_Offset[0] = -20;
						m_mpTDR.iY_Offset[1] = 0;
						m_mpTDR.iY_Offset[2] = 20;
						break;
					case eMode.M_CURRENT_IMPULSE:
						m_mpCIM.iY_Offset[0] = 20;
						m_mpCIM.iY_Offset[1] = 0;
						m_mpCIM.iY_Offset[2] = 0;
						break;
					case eMode.M_VOLTAGE_DECAY:
						m_mpVDE.iY_Offset[0] = 0;
						m_mpVDE.iY_Offset[1] = 0;
						m_mpVDE.iY_Offset[2] = 0;
						break;
					case eMode.M_LOOP_OFF_ON:
						m_mpLpOffOn.iY_Offset[0] = 20;
						m_mpLpOffOn.iY_Offset[1] = 0;
						m_mpLpOffOn.iY_Offset[2] = 0;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Clears the loop off/on record's shift as well as the live one, so that shift is not
		/// brought back when loop off/on is loaded again; other records receive the zero at the
		/// next vSave_mode_params.
		/// </summary>
		public void vReset_x_offsets(eMode eM)
		{
			if (eM == eMode.M_LOOP_OFF_ON)
			{
				m_mpLpOffOn.iX_Offset = 0;
			}
			m_mpNow.iX_Offset = 0;
		}

		/// <summary>
		/// Replaces both buffers with zeroed arrays and marks no ARC trace held; the ARC-TDR trace
		/// is left alone.
		/// </summary>
		public void vInit_arc_data()
		{
			m_iARCData = new short[128*c_uMaxTraces];
			m_farrDART = new float[128*c_uMaxTraces];
			m_bHaveARC = false;
		}

		/// <summary>
		/// Overwrites every sample of the raw ARC buffer with one value; m_bHaveARC is not changed.
		/// </summary>
		public void vFill_arc_Data(short iValue)
		{
			for (int ii=0; ii<m_iARCData.Length; ii++)
			{
				m_iARCData[ii] = iValue;
			}
		}

		// saves tdr data to secondary buffer
		public void vSave_tdr_data(int iTrace)
		{
			// Copies a whole raw TDR buffer into its backup and marks it; a trace number outside 0
			// to 2 does nothing.
			if (iTrace == 0)
			{
				Array.Copy(m_iTDRData1, m_iTDRDataSave1, m_iTDRDataSave1.Length);
				m_bHaveTDRSave1 = true;
			}
			else if (iTrace == 1)
			{
				Array.Copy(m_iTDRData2, m_iTDRDataSave2, m_iTDRDataSave2.Length);
				m_bHaveTDRSave2 = true;
			}
			else if (iTrace == 2)
			{
				Array.Copy(m_iTDRData3, m_iTDRDataSave3, m_iTDRDataSave3.Length);
				m_bHaveTDRSave3 = true;
			}
		}

		// restores tdr data from secondary buffer
		public void vRestore_tdr_data(int iTrace)
		{
			// Restores only when a backup exists and then clears its flag, so one backup serves
			// one restore; averages are not recomputed here.
			if (iTrace == 0)
			{
				if (m_bHaveTDRSave1)
				{
					Array.Copy(m_iTDRDataSave1, m_iTDRData1, m_iTDRData1.Length);
					m_bHaveTDRSave1 = false;
				}
			}
			else if (iTrace == 1)
			{
				if (m_bHaveTDRSave2)
				{
					Array.Copy(m_iTDRDataSave2, m_iTDRData2, m_iTDRData2.Length);
					m_bHaveTDRSave2 = false;
				}
			}
			else if (iTrace == 2)
			{
				if (m_bHaveTDRSave3)
				{
					Array.Copy(m_iTDRDataSave3, m_iTDRData3, m_iTDRData3.Length);
					m_bHaveTDRSave3 = false;
				}
			}
		}

		/// <summary>
		/// In ARC mode only the ARC-TDR trace is cleared, whatever iTrace is; otherwise iTrace 0 to
		/// 2 clears one TDR trace and -1 clears all three.
		/// </summary>
		public void vInit_tdr_data(int iTrace, eMode em)
		{
			if (em == eMode.M_ARC)
			{
				m_iARCTDRData = new short[128*c_uMaxTraces];
				m_bHaveARCTDR = false;
			}
			else
			{
				if ((iTrace == 0) || (iTrace == -1))
				{
					m_iTDRData1 = new short[128*c_uMaxTraces];
					// Averages take the FrameSize of m_mpNow, so the live record must already hold
					// the wanted range.
					m_farrTDRAvg1 = new float[FrameSize];
					m_bHaveTDR1 = false;
				}
				if ((iTrace == 1) || (iTrace == -1))
				{
					m_iTDRData2 = new short[128*c_uMaxTraces];
					m_farrTDRAvg2 = new float[FrameSize];
					m_bHaveTDR2 = false;
				}
				if ((iTrace == 2) || (iTrace == -1))
				{
					m_iTDRData3 = new short[128*c_uMaxTraces];
					m_farrTDRAvg3 = new float[FrameSize];
					m_bHaveTDR3 = false;
				}
			}
		}

		/// <summary>
		/// Zeroes the raw and working current-impulse buffers; m_bHaveCIM keeps its value.
		/// </summary>
		public void vInit_cim_data()
		{
			m_iCIMData = new short[128*c_uMaxTraces];
			m_iCIMWorkingData = new short[c_uMaxWorkingDataPoints];
		}

		/// <summary>
		/// Voltage decay counterpart of vInit_cim_data; m_bHaveVDE keeps its value.
		/// </summary>
		public void vInit_vde_data()
		{
			m_iVDEData = new short[128*c_uMaxTraces];
			m_iVDEWorkingData = new short[c_uMaxWorkingDataPoints];
		}

		/// <summary>
		/// iTrace 0 or 1 clears one loop off/on trace with its working buffer, and -1 clears both.
		/// </summary>
		public void vInit_LpOffOn_data(int iTrace)
		{
			if ((iTrace == 0) || (iTrace == -1))
			{
				m_iLpOffOnData = new short[128*c_uMaxTraces];
				m_iLpOffOnWorkingData = new short[c_uMaxWorkingDataPoints];
			}
			if ((iTrace == 1) || (iTrace == -1))
			{
				m_iLpOffOnData2 = new short[128*c_uMaxTraces];
				m_iLpOffOnWorkingData2 = new short[c_uMaxWorkingDataPoints];
			}
		}

		/// <summary>
		/// Backs up one raw loop off/on trace; only 0 and 1 are handled.
		/// </summary>
		public void vSave_LpOffOn_data(int iTrace)
		{
			if (iTrace == 0)
			{
				Array.Copy(m_iLpOffOnData, m_iLpOffOnDataSave, m_iLpOffOnDataSave.Length);
				m_bHaveLpOffOnSave = true;
			}
			else if (iTrace == 1)
			{
				Array.Copy(m_iLpOffOnData2, m_iLpOffOnDataSave2, m_iLpOffOnDataSave2.Length);
				m_bHaveLpOffOnSave2 = true;
			}
		}

		public void vRestore_LpOffOn_data(int iTrace)
		{
			if (iTrace == 0)
			{
				if (m_bHaveLpOffOnSave)
				{
					Array.Copy(m_iLpOffOnDataSave, m_iLpOffOnData, m_iLpOffOnData.Length);
					// The raw data changed, so the working copy is rebuilt;
					// vCreate_working_data_buffer acts only when the current mode is loop off/on,
					// and uses the live range index.
					vCreate_working_data_buffer(Program.s_eMode, iTrace, RangeIndex);
					m_bHaveLpOffOnSave = false;
				}
			}
			else if (iTrace == 1)
			{
				if (m_bHaveLpOffOnSave2)
				{
					Array.Copy(m_iLpOffOnDataSave2, m_iLpOffOnData2, m_iLpOffOnData2.Length);
					vCreate_working_data_buffer(Program.s_eMode, iTrace, RangeIndex);
					m_bHaveLpOffOnSave2 = false;
				}
			}
		}

		// return pulsewidth label
		public string strPulseWidth(ushort uIndex)
		{
			// Index 0 to 7; a larger index throws IndexOutOfRangeException.
			return s_strPulseWidth[uIndex];
		}

		public float fPulsewidth(ushort uIndex)
		{
			float fRet = s_fPulseWidth[uIndex];
			// Entries 4 to 7 are microseconds; scaling them makes every result nanoseconds, so
			// index 5 gives 2 * 1000 = 2000 and index 2 gives 200.
			if (uIndex > 3)
			{
				fRet *= 1000;
			}
			return fRet;
		}

		// return gain value
		public float fGain(ushort uIndex)
		{
			// Index 0 to 20, for example index 8 gives 5.
			return s_fGain[uIndex];
		}

		// read data from binary file into mode buffers
		private eErrors eRead_data_binary(System.IO.BinaryReader br)
		{
			// Reads fields in exactly the order eSaveData writes them: version, mode, date, time,
			// filter switch, cable type, velocity and units, four job strings, cursors, step
			// count, then per mode a settings record, have-flags, display state and raw traces.
			// Changing either method means changing both.
			eErrors eRet = eErrors.ERR_NONE;
			// operating mode before reading file
			eMode eOrigMode = Program.s_eMode;
			// Strings are read one char at a time up to the 0 byte eSaveData writes after each;
			// the version string also stops at a carriage return.
			char c;
			string strVersion = "";
			while ((c = br.ReadChar()) != 0)
			{
				if (c == '\r')
				{
					break;
				}
				strVersion = strVersion + c;
			}
			if (strVersion != null)
			{
				m_strFileVersion = strVersion;
				// Parsed first because the layout checks and record readers below depend on these
				// numbers.
				vParse_file_version(strVersion, out m_iMajorVer, out m_iMinorVer);
			}
			else
			{
				m_iMajorVer = 0;
				m_iMinorVer = 0;
			}

			// if not recognized file version, return error
			if ((m_iMajorVer > c_iMajorVersion) || ((m_iMajorVer >= c_iMajorVersion) && (m_iMinorVer > c_iMinorVersion)))
			{
				// A newer file is rejected without reading further; the buffers keep what
				// vClear_all_data left in them.
				eRet = eErrors.ERR_FILE_READ;
				m_strErr = Program.s_clsLang.strGet_text(eLanguageID.ErrReadFile) + "\n" 
							+ Program.s_clsLang.strGet_text(eLanguageID.ErrNewerFileVersion);
			}
			else
			{
				// The saved mode becomes the global mode at once; eOrigMode keeps the mode from
				// before loading for the final vSet_mode_params.
				Program.s_eMode = (eMode)br.ReadInt32();
				m_strFileDate = "";
				while ((c = br.ReadChar()) != 0)
				{
					m_strFileDate = m_strFileDate + c;
				}

				m_strFileTime = "";
				while ((c = br.ReadChar()) != 0)
				{
					m_strFileTime = m_strFileTime + c;
				}

				// filter on/off
				if ((m_iMajorVer >= 3) && (m_iMinorVer >= 4))
				{
					// By this check (major at least 3 and minor at least 4) the file carries the
					// trace filter switch; otherwise filter and auto fault location return to
					// their configured values.
					Program.s_clsCfg.TraceFilterEnableTemp = br.ReadBoolean();
					if (!Program.s_clsCfg.TraceFilterEnable)
					{
						Program.s_clsCfg.AutoFaultLocTemp = false;
					}
				}
				else
				{
					Program.s_clsCfg.TraceFilterEnable = Program.s_clsCfg.TraceFilterEnableCfg;
					Program.s_clsCfg.AutoFaultLoc =Program.s_clsCfg.AutoFaultLocCfg;
				}

				m_strCableType = "";
				while ((c = br.ReadChar()) != 0)
				{
					m_strCableType = m_strCableType + c;
				}

				m_fVelocity = br.ReadSingle();
				Program.s_clsCfg.VelocityUnits = (clsConfig.eVelUnits)br.ReadInt32();

				string strLine = "";
				while ((c = br.ReadChar()) != 0)
				{
					strLine = strLine + c;
				}
				// Each job string is "Title,Info" as eSaveData joins it.
				vParse_job_info(1, strLine);

				strLine = "";
				while ((c = br.ReadChar()) != 0)
				{
					strLine = strLine + c;
				}
				vParse_job_info(2, strLine);

				strLine = "";
				while ((c = br.ReadChar()) != 0)
				{
					strLine = strLine + c;
				}
				vParse_job_info(3, strLine);

				strLine = "";
				while ((c = br.ReadChar()) != 0)
				{
					strLine = strLine + c;
				}
				vParse_job_info(4, strLine);

				// Cursor positions go straight to the graph control, before any mode record is
				// applied.
				m_frmMTDR.m_grphCtrl.LeftCurPos = br.ReadInt32();
				m_frmMTDR.m_grphCtrl.RightCurPos = br.ReadInt32();
				ushort usNumID;
				int iProgressCnt = 0;
				// skip old operating mode
				if ((m_iMajorVer <= 3) && (m_iMinorVer <= 1))
				{
					// Files with major at most 3 and minor at most 1 hold a count and that many
					// ushort values here, which are read and dropped.
					usNumID = br.ReadUInt16();
					for (int ii=0; ii<usNumID; ii++)
					{
						br.ReadUInt16();
					}
				}

				// Step count stored by eSaveData (15), used as the progress maximum for the rest
				// of the read.
				m_iMaxFileReadSteps = br.ReadInt32();
				// raise progress event
				iProgressCnt = 0;
				vRaise_progress_event(iProgressCnt);

				// save operating mode
				eMode ePrevMode = Program.s_eMode;
				
				// ARC record first, then its two have-flags and the ARC frame number, matching the
				// write order.
				vRead_mode_params_struct(ref m_mpARC, br);

				// have specific data flags
				m_bHaveARCTDR = br.ReadBoolean();
				m_bHaveARC = br.ReadBoolean();

				// The ARC frame to display is set on the graph object directly.
				m_frmMTDR.m_clsGraph.ARCFrame = br.ReadUInt32();
				m_bSelArcTrace = false;

				// read arc tdr data
				vRaise_progress_event(iProgressCnt += 1);
				vRead_trace_data(ref m_iARCTDRData, br);

				// read arc data
				vRaise_progress_event(iProgressCnt += 1);
				// vAvg_tdr works from Program.s_eMode and m_mpNow, so ARC mode and the ARC record
				// are put in place before averaging the ARC-TDR trace read just above.
				Program.s_eMode = eMode.M_ARC;
				vCopy_mode_params(m_mpARC, m_mpNow);
				vAvg_tdr(0);
				Program.s_eMode = ePrevMode;
				// The raw ARC trace is read after that average is built.
				vRead_trace_data(ref m_iARCData, br);
				vRaise_progress_event(iProgressCnt += 1);

				// read tdr data
				vRead_mode_params_struct(ref m_mpTDR, br);

				// have specific data flags
				m_bHaveTDR1 = br.ReadBoolean();
				m_bHaveTDR2 = br.ReadBoolean();
				m_bHaveTDR3 = br.ReadBoolean();

				// trace display
				m_frmMTDR.m_iTDRActiveTrace = br.ReadInt32();
				for (int ii=0; ii<3; ii++)
				{
					m_frmMTDR.m_bTDRTraceNum[ii] = br.ReadBoolean();
				}

				// TDR mode and record are made live so that the three TDR averages below use the
				// TDR frame count and size.
				Program.s_eMode = eMode.M_TDR;
				vCopy_mode_params(m_mpTDR, m_mpNow);
				vRaise_progress_event(iProgressCnt += 1);
				vRead_trace_data(ref m_iTDRData1, br);
				vRaise_progress_event(iProgressCnt += 1);
				vRead_trace_data(ref m_iTDRData2, br);
				vRaise_progress_event(iProgressCnt += 1);
				vRead_trace_data(ref m_iTDRData3, br);
				vRaise_progress_event(iProgressCnt += 1);
				// A frame count of 0 means the range tables decide: range index 2 gives 256 frames
				// of 512 samples, and all 256 are averaged.
				if (m_mpNow.uNumFrames == 0)
				{
					m_mpTDR.uNumFrames = m_uRangeTraces[m_mpTDR.uRangeIndex];
					m_mpTDR.uFrameSize = m_uRangeSamples[m_mpTDR.uRangeIndex];
					m_mpTDR.uNumTDRFrames = m_mpTDR.uNumFrames;

					m_mpNow.uNumFrames = m_uRangeTraces[m_mpTDR.uRangeIndex];
					m_mpNow.uFrameSize = m_uRangeSamples[m_mpTDR.uRangeIndex];
					m_mpNow.uNumTDRFrames = m_mpTDR.uNumFrames;
				}

				// average tdr data
				vAvg_tdr(0);
				// All three TDR averages are rebuilt, whatever the have-flags say.
				vAvg_tdr(1);
				vAvg_tdr(2);
				vRaise_progress_event(iProgressCnt += 1);

				// current impulse
				Program.s_eMode = ePrevMode;
				// The mode returns to the file's mode for the remaining records, which need no
				// averaging.
				vRead_mode_params_struct(ref m_mpCIM, br);

				m_bHaveCIM = br.ReadBoolean();
				// mistake that left these parms in cim struct
				if ((m_iMajorVer == 3) && (m_iMinorVer == 0))
				{
					// Version 3.0 files hold an extra bool, int and two bools here, which are read
					// and dropped.
					br.ReadBoolean();
					br.ReadInt32();
					for (int ii=0; ii<2; ii++)
					{
						br.ReadBoolean();
					}
				}

				vRaise_progress_event(iProgressCnt += 1);
				vRead_trace_data(ref m_iCIMData, br);

				// voltage decay
				vRaise_progress_event(iProgressCnt += 1);
				vRead_mode_params_struct(ref m_mpVDE, br);

				m_bHaveVDE = br.ReadBoolean();

				vRaise_progress_event(iProgressCnt += 1);
				vRead_trace_data(ref m_iVDEData, br);

				// loop off on
				vRead_mode_params_struct(ref m_mpLpOffOn, br);

				// Two have-flags, the active trace and two display switches come before the two
				// loop off/on traces.
				m_bHaveLpOffOn = br.ReadBoolean();
				m_bHaveLpOffOn2 = br.ReadBoolean();

				// trace display
				m_frmMTDR.m_iLpOffOnActiveTrace = br.ReadInt32();
				for (int ii=0; ii<2; ii++)
				{
					m_frmMTDR.m_bLpOffOnTraceNum[ii] = br.ReadBoolean();
				}

				vRaise_progress_event(iProgressCnt += 1);
				vRead_trace_data(ref m_iLpOffOnData, br);
				vRaise_progress_event(iProgressCnt += 1);
				vRead_trace_data(ref m_iLpOffOnData2, br);
				// This is the fourteenth increment; afterwards vSet_mode_params loads the file
				// mode's record into m_mpNow and the graph, comparing with the mode before loading
				// for the cursor-offset rule, and eReadData raises the final step.
				vRaise_progress_event(iProgressCnt += 1);

				// restore original operating mode
				vSet_mode_params(eOrigMode, Program.s_eMode);
			}
			return eRet;
		}

		private eErrors eRead_data_text(System.IO.StreamReader sr)
		{
			// Major version below 2 is a flat list of single settings followed by raw point
			// blocks, which are then copied into every mode record; major 2 and later hold one
			// settings record and trace blocks per mode in a fixed order. Any exception, such as a
			// number that fails to convert, ends the read with ERR_FILE_READ.
			eErrors eRet = eErrors.ERR_NONE;
			string strLine;
			int iProgressCnt = 0;
			int iCnt, iIndex;
			ushort uTemp;
			eMode ePrevMode = Program.s_eMode;

			// Annotations of every mode are cleared first, since the text layout holds none to
			// restore.
			for (int ii=0; ii<6; ii++)
			{
				if ((m_mpARC.aalAnnotations[ii] != null) && (m_mpARC.aalAnnotations[ii].Count > 0))
				{
					m_mpARC.aalAnnotations[ii].Clear();
				}
				if ((m_mpTDR.aalAnnotations[ii] != null) && (m_mpTDR.aalAnnotations[ii].Count > 0))
				{
					m_mpTDR.aalAnnotations[ii].Clear();
				}
				if ((m_mpCIM.aalAnnotations[ii] != null) && (m_mpCIM.aalAnnotations[ii].Count > 0))
				{
					m_mpCIM.aalAnnotations[ii].Clear();
				}
				if ((m_mpLpOffOn.aalAnnotations[ii] != null) && (m_mpLpOffOn.aalAnnotations[ii].Count > 0))
				{
					m_mpLpOffOn.aalAnnotations[ii].Clear();
				}
				if ((m_mpVDE.aalAnnotations[ii] != null) && (m_mpVDE.aalAnnotations[ii].Count > 0))
				{
					m_mpVDE.aalAnnotations[ii].Clear();
				}
			}

			// if error, no filtering
			Program.s_clsCfg.TraceFilterEnable = Program.s_clsCfg.TraceFilterEnableCfg;
			// The text layout stores no filter or auto fault location switch, so both take their
			// configured values.
			Program.s_clsCfg.AutoFaultLoc = Program.s_clsCfg.AutoFaultLocCfg;

			m_strErr = "";
			// Default progress maximum until the file gives a better one.
			m_iMaxFileReadSteps = c_iMaxDataFileLines;
			iProgressCnt = 0;

			try
			{
				// check version
				strLine = sr.ReadLine();
				// An empty file leaves the version at 0.0, which takes the oldest layout path.
				if (strLine != null)
				{
					m_strFileVersion = strLine;
					vParse_file_version(strLine, out m_iMajorVer, out m_iMinorVer);
				}
				else
				{
					m_iMajorVer = 0;
					m_iMinorVer = 0;
				}

				// if not version 2.0
				if (m_iMajorVer < 2)
				{ 
					// NumFrames not present in version <=1.3, so set = to 0
					NumFrames = 0;
					// file version 1.4 and higher stored NumFrames
					if ((m_iMajorVer == 1) && (m_iMinorVer >= 4))
					{
						// Version 1.4 up to 2.0 store the number of traces on the line after the
						// version.
						strLine = sr.ReadLine();
						if (strLine != null)
						{
							NumFrames = Convert.ToUInt32(strLine);
						}
					}
				}

				// file type
				strLine = sr.ReadLine();
				if (strLine != null)
				{
					// Only the four mode names below are recognised; any other text selects TDR.
					switch (strLine)
					{
						case c_strOpModeTDR:
							Program.s_eMode = eMode.M_TDR;
							break;
						case c_strOpModeARC:
							Program.s_eMode = eMode.M_ARC;
							break;
						case c_strOpModeCurrentImpulse:
							Program.s_eMode = eMode.M_CURRENT_IMPULSE;
							break;
						case c_strOpModeVoltageDecay:
							Program.s_eMode = eMode.M_VOLTAGE_DECAY;
							break;
						default:
							Program.s_eMode = eMode.M_TDR;
							break;
					}
				}

				if (m_iMajorVer < 2)
				{
					// initialize arrays
					if ((m_iMajorVer == 1) && (m_iMinorVer >= 4))
					{
						if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
						{
							// raise event
							// update progressbar
							m_iMaxFileReadSteps = (int)NumFrames*2;
							iProgressCnt = 0;
							vRaise_progress_event(iProgressCnt);
						}
					}

					if ((Program.s_eMode == eMode.M_CURRENT_IMPULSE) || (Program.s_eMode == eMode.M_VOLTAGE_DECAY))
					{
						// raise event
						// update progressbar
						m_iMaxFileReadSteps = 128*2;
						iProgressCnt = 0;
						vRaise_progress_event(iProgressCnt);
					}

					// ARC and TDR buffers are cleared for every old-layout file before its points
					// are read.
					vInit_tdr_data(-1, Program.s_eMode);
					vInit_arc_data();
				}

				// date recorded
				m_strFileDate = "";
				m_strFileTime = "";
				// Missing date, time and cable lines become empty strings rather than null.
				m_strFileDate = sr.ReadLine();
				if (m_strFileDate == null)
				{
					m_strFileDate = "";
				}
				// time recorded
				m_strFileTime = sr.ReadLine();
				if (m_strFileTime == null)
				{
					m_strFileTime = "";
				}
				// get cable type
				m_strCableType = sr.ReadLine();
				if (m_strCableType == null)
				{
					m_strCableType = "";
				}

				// if not version 2.0
				if (m_iMajorVer < 2)
				{
					uTemp = 0;
					// get range
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						// Up to 1.5 this line is a range value; after that it is an index, which
						// uTemp keeps for later.
						if ((m_iMajorVer == 1) && (m_iMinorVer <= 5))
						{
							Range = Program.s_clsUtils.fConvert_to_single(strLine);
						}
						else
						{
							uTemp = Convert.ToUInt16(strLine);
						}
					}
				}
				else
				{
					uTemp = 0;
				}
				// One more line is read and discarded here in every layout.
				strLine = sr.ReadLine();

				// if not version 2.0
				if (m_iMajorVer < 2)
				{
					// get gain
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						// Set through the properties, so gain and pulse width land in m_mpNow
						// under the current TDRIndependent rules.
						GainIndex = Convert.ToUInt16(strLine);
					}
					// get pulse width
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						PulseWidthIndex = Convert.ToUInt16(strLine);
					}
				}

				// velocity
				strLine = sr.ReadLine();
				if (strLine != null)
				{
					m_fVelocity = Program.s_clsUtils.fConvert_to_single(strLine);
				}

				// units
				strLine = sr.ReadLine();
				if (strLine != null)
				{
					// Any unit text other than the two distance-per-microsecond names means
					// percent.
					if (strLine == c_strDistUnitsFeetPeruSec)
					{
						Program.s_clsCfg.VelocityUnits = clsConfig.eVelUnits.FTPERUS;
					}
					else if (strLine == c_strDistUnitsMetersPeruSec)
					{
						Program.s_clsCfg.VelocityUnits = clsConfig.eVelUnits.MPERUS;
					}
					else
					{
						Program.s_clsCfg.VelocityUnits = clsConfig.eVelUnits.PERCENT;
					}
				}

				// if file version 2.0 or later or 1.2 or later, read job info (titles & info)
				if ((m_iMajorVer >= 2) || ((m_iMajorVer == 1) && (m_iMinorVer >= 2)))
				{
					// Four job info lines from 1.2 on; older files get the localized default
					// titles and empty values.
					strLine = sr.ReadLine();
					vParse_job_info(1, strLine);
					strLine = sr.ReadLine();
					vParse_job_info(2, strLine);
					strLine = sr.ReadLine();
					vParse_job_info(3, strLine);
					strLine = sr.ReadLine();
					vParse_job_info(4, strLine);
				}
				else // default to trans, loc, id, cab, & blank job info
				{
					vReset_job_info();
				}

				// if file version 2.0 or later or 1.1 or later, read cursor positions
				if ((m_iMajorVer >= 2) || ((m_iMajorVer == 1) && (m_iMinorVer >= 1)))
				{
					// Cursor lines exist from 1.1 on.
					strLine = sr.ReadLine();
					m_frmMTDR.m_grphCtrl.LeftCurPos = Convert.ToInt32(strLine);
					strLine = sr.ReadLine();
					m_frmMTDR.m_grphCtrl.RightCurPos = Convert.ToInt32(strLine);
				}

				// unused
				strLine = sr.ReadLine();
				strLine = sr.ReadLine();

				// if not version 2.0
				if (m_iMajorVer < 2)
				{
					// y-graph positions
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						// Y positions are stored into m_mpNow and pushed to the graph as they are
						// parsed.
						vParse_line_into_y_pos(strLine, m_mpNow);
					}

					// get number of traces averaged on display
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						NumTDRFrames = Convert.ToUInt32(strLine);
					}

					// NumFrames not present in versions <= 1.4, so set to 0
					if ((m_iMajorVer == 1) && (m_iMinorVer == 3))
					{
						// get number of traces in buffer
						strLine = sr.ReadLine();
						if (strLine != null)
						{
							NumFrames = Convert.ToUInt32(strLine);
						}
						// update progressbar
						m_iMaxFileReadSteps = (int)NumFrames*2;
						iProgressCnt = 0;
						vRaise_progress_event(iProgressCnt);
					}

					// read number of data points
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						// Total points in the first block; 0 skips all data reading.
						iCnt = Convert.ToInt32(strLine);
					}
					else
					{
						iCnt = 0;
					}

					// if any data exits
					if (iCnt != 0)
					{
						// Points per text line: from 1.4 the block is split evenly over the
						// traces, so 131072 points over 256 traces gives 512; before that each
						// line holds up to 512 points.
						int iSubCnt;
						// if number of traces is non-zero
						if ((m_iMajorVer == 1) && (m_iMinorVer >= 4))
						{
							// modify # data pnts per line based on # traces specified, so exactly the # data pnts
							// specified by m_iCnt get read in
							iSubCnt = iCnt/(int)NumFrames;
						}
						else
						{
							iSubCnt = c_iCVMaxPntsPerLine;
						}

						// read ARC tdr data
						if ((Program.s_eMode == eMode.M_TDR) || (Program.s_eMode == eMode.M_ARC))
						{
							uint uTrace = 0;
							iIndex = 0;
							if (m_iARCTDRData != null)
							{
								// Lines are read until one has no comma or iCnt points are stored.
								while (((strLine = sr.ReadLine()) != null) && (iIndex < iCnt))
								{
									// update progressbar after each line read
									// raise event
									vRaise_progress_event(iProgressCnt += 1);

									// instance count at end of file
									if (strLine.IndexOf(",") < 0)
									{
										// A line without a comma ends the block; in ARC files that
										// same line is the point count of the following ARC block,
										// converted further down.
										break;
									}
									// Counts the lines read, which gives the trace count for files
									// before 1.4.
									uTrace++;
									// convert to traces
									// if possible, convert and store data
									// otherwise store 0, i.e. if partial trace has been read
									vParse_line_into_trace(strLine, iSubCnt, ref m_iARCTDRData, ref iIndex);
								}

								m_bHaveARCTDR = true;

								if ((m_iMajorVer == 1) && (m_iMinorVer < 4))
								{
									// Files before 1.4 store no trace count, so the number of
									// lines read is used.
									NumFrames = uTrace;
								}

								// store 0 until buffer full, so index is case 0 if handed to averaging filter
								while (iIndex < iCnt)
								{
									m_iTDRData1[iIndex++] = 0;
								}

								if ((m_iMajorVer == 1) && (m_iMinorVer <= 5))
								{
									// Up to 1.5 the range index is worked out from the trace
									// count, the inverse of m_uRangeTraces: 128 traces give index
									// 3 and then FrameSize 1024; a count not listed gives 0.
									switch (NumFrames)
									{
										case 16:
											uTemp = 6; 
											break;
										case 32:
											uTemp = 5;
											break;
										case 64:
											uTemp = 4;
											break;
										case 128:
											uTemp = 3;
											break;
										case 256:
											uTemp = 2;
											break;
										case 512:
											uTemp = 1;
											break;
										case 1024:
											uTemp = 0;
											break;
										default:
											uTemp = 0;
											break;
									}
								}
								else if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
								{
									// Later 1.x files keep the index from the range line and set
									// the clock from it.
									vSet_clock(uTemp, Program.s_eMode);
								}
								// Range index and frame size go into m_mpNow, then the form
								// recomputes its point spacing from them.
								RangeIndex = uTemp;
								FrameSize = m_uRangeSamples[uTemp];
								m_frmMTDR.DistBetween2Points = m_frmMTDR.fCalc_dist_2pnts();
							}

							// In ARC files the ARC block follows, its point count being the
							// comma-free line that ended the previous loop.
							if (Program.s_eMode == eMode.M_ARC)
							{
								// read ARC data
								iCnt = Convert.ToInt32(strLine);
								// if any data exits
								if (iCnt != 0)
								{
									iIndex = 0;
									if (m_iARCData != null)
									{
										// for each good line
										while (((strLine = sr.ReadLine()) != null) && (iIndex < iCnt))
										{
											// update progressbar after each line read
											// raise event
											vRaise_progress_event(iProgressCnt += 1);
		
											// instance count at end of file
											if (strLine.IndexOf(",") < 0)
											{
												break;
											}
											// convert to traces
											// if possible, convert and store data
											// otherwise store 0, i.e. if partial trace has been read
											vParse_line_into_trace(strLine, iSubCnt, ref m_iARCData, ref iIndex);
										}
										// store 0 until buffer full, so index is case 0 if handed
										// to averaging filter
										while (iIndex < iCnt)
										{
											m_iARCData[iIndex++] = 0;
										}
										m_bHaveARC = true;
									}
								}
							}
						}
						else
						{
							iIndex = 0;
							if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
							{
								// Single-frame files read up to 131072 points, half a working
								// buffer, into the raw buffer and zero the rest.
								while (((strLine = sr.ReadLine()) != null) && (iIndex < c_uMaxWorkingDataPoints/2))
								{
									// update progressbar after each line read
									// raise event
									vRaise_progress_event(iProgressCnt += 1);
			
									// instance count at end of file
									if (strLine.IndexOf(",") < 0)
									{
										break;
									}
									// convert to traces
									// if possible, convert and store data
									// otherwise store 0, i.e. if partial trace has been read
									vParse_line_into_trace(strLine, iSubCnt, ref m_iCIMData, ref iIndex);
								}
								// store 0 until buffer full, so index is case 0 if handed
								// to averaging filter
								while (iIndex < c_uMaxWorkingDataPoints/2)
								{
									m_iCIMData[iIndex++] = 0;
								}
								m_bHaveCIM = true;
							}
							else
							{
								while (((strLine = sr.ReadLine()) != null) && (iIndex < c_uMaxWorkingDataPoints/2))
								{
									// update progressbar after each line read
									// raise event
									vRaise_progress_event(iProgressCnt += 1);
			
									// instance count at end of file
									if (strLine.IndexOf(",") < 0)
									{
										break;
									}
									// convert to traces
									// if possible, convert and store data
									// otherwise store 0, i.e. if partial trace has been read
									vParse_line_into_trace(strLine, iSubCnt, ref m_iVDEData, ref iIndex);
								}
								// store 0 until buffer full, so index is case 0 if handed
								// to averaging filter
								while (iIndex < c_uMaxWorkingDataPoints/2)
								{
									m_iVDEData[iIndex++] = 0;
								}
								m_bHaveVDE = true;
							}

							if ((m_iMajorVer == 1) && (m_iMinorVer >= 1.6))
							{
								RangeIndex = uTemp;
								FrameSize = m_uSPVDRangeSamples[uTemp];
								m_frmMTDR.DistBetween2Points = m_frmMTDR.fCalc_dist_2pnts();
							}
						}
					}

					// save ARC indpendent parameters
					eMode ePrevOpMode = Program.s_eMode;
					// get ARC mode data
					Program.s_eMode = eMode.M_ARC;
					// store gain & pulse width index, clock, range & averaged data
					m_mpARC.uGainIndex[0] = GainIndex;
					// From here the single values read above are copied into all five mode records
					// (gain and pulse width on all three curves, range index, cursors, frame
					// geometry), so any mode can be shown after an old file loads.
					m_mpARC.uGainIndex[1] = GainIndex;
					m_mpARC.uGainIndex[2] = GainIndex;
					m_mpARC.uPulseWidthIndex[0] = PulseWidthIndex;
					m_mpARC.uPulseWidthIndex[1] = PulseWidthIndex;
					m_mpARC.uPulseWidthIndex[2] = PulseWidthIndex;
					m_mpARC.uCurrentCurve = 0;
					// store range & y-positions
					m_mpARC.uRangeIndex = RangeIndex;
					m_mpARC.fCalcRange = 0;
					m_mpARC.fRange = 0;
					if (m_iMajorVer < 2)
					{
						// Old files store no clock, so 0.01 with multiplier 1 is used, the same
						// value vSet_clock gives for ranges without a multiplier.
						m_mpARC.fClock = 0.01F;
						m_mpARC.fClockMult = 1;
					}
					else
					{
						m_mpARC.fClock = Clock;
						m_mpARC.fClockMult = m_mpNow.fClockMult;
					}
					// store cursor pos into ARC data
					m_mpARC.iLeftCursor = m_frmMTDR.m_grphCtrl.LeftCurPos;
					m_mpARC.iRightCursor = m_frmMTDR.m_grphCtrl.RightCurPos;
					// if same mode, retain current offset
					if (ePrevOpMode == eMode.M_ARC)
					{
						// Offsets shown before loading are kept only when that mode was already
						// active; otherwise ARC gets zeros and the other modes their graph
						// defaults.
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpARC.iY_Offset[iIndex] = m_mpNow.iY_Offset[iIndex];
						}
					}
					else // default offset for ARC mode
					{
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpARC.iY_Offset[iIndex] = 0;
						}
					}
					m_mpARC.uFrameSize = FrameSize;
					// Frame count follows from the buffer size, 131072 / FrameSize, so 1024
					// samples give 128 frames.
					m_mpARC.uNumFrames = 128 * (uint)c_uMaxTraces/FrameSize;
					m_mpARC.uNumTDRFrames = NumTDRFrames;

					// update filtered arc data buffer
					vAvg_tdr(0);

					// get TDR mode data
					Program.s_eMode = eMode.M_TDR;
					// store gain & pulse width index, clock, range & averaged data
					m_mpTDR.uGainIndex[0] = GainIndex;
					m_mpTDR.uGainIndex[1] = GainIndex;
					m_mpTDR.uGainIndex[2] = GainIndex;
					m_mpTDR.uPulseWidthIndex[0] = PulseWidthIndex;
					m_mpTDR.uPulseWidthIndex[1] = PulseWidthIndex;
					m_mpTDR.uPulseWidthIndex[2] = PulseWidthIndex;
					m_mpTDR.uCurrentCurve = 0;
					// store range & y-positions
					m_mpTDR.uRangeIndex = RangeIndex;
					m_mpTDR.fCalcRange = 0;
					m_mpTDR.fRange = 0;
					if (m_iMajorVer < 2)
					{
						m_mpTDR.fClock = 0.01F;
						m_mpTDR.fClockMult = 1;
					}
					else
					{
						m_mpTDR.fClock = Clock;
						m_mpTDR.fClockMult = m_mpNow.fClockMult;
					}
					// store cursor pos into TDR data
					m_mpTDR.iLeftCursor = m_frmMTDR.m_grphCtrl.LeftCurPos;
					m_mpTDR.iRightCursor = m_frmMTDR.m_grphCtrl.RightCurPos;
					// if same mode, retain current offset
					if (ePrevOpMode == eMode.M_TDR)
					{
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpTDR.iY_Offset[iIndex] = m_mpNow.iY_Offset[iIndex];
						}
					}
					else // default offset for TDR mode
					{
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpTDR.iY_Offset[iIndex] = m_frmMTDR.m_clsGraph.m_iInit_TDR_y_offsets[iIndex];
						}
					}

					m_mpTDR.uFrameSize = FrameSize;
					m_mpTDR.uNumFrames = 128 * (uint)c_uMaxTraces/FrameSize;
					m_mpTDR.uNumTDRFrames = NumTDRFrames;

					// update filtered tdr data buffers
					vAvg_tdr(0);
					// Like the call above, these averages use the frame size and count held in
					// m_mpNow, with TDR mode selecting the TDR buffers.
					vAvg_tdr(1);
					vAvg_tdr(2);

					// get CIM mode data
					Program.s_eMode = eMode.M_CURRENT_IMPULSE;
					// store gain & pulse width index, clock, range & averaged data
					m_mpCIM.uGainIndex[0] = GainIndex;
					m_mpCIM.uGainIndex[1] = GainIndex;
					m_mpCIM.uGainIndex[2] = GainIndex;
					m_mpCIM.uPulseWidthIndex[0] = PulseWidthIndex;
					m_mpCIM.uPulseWidthIndex[1] = PulseWidthIndex;
					m_mpCIM.uPulseWidthIndex[2] = PulseWidthIndex;
					m_mpCIM.uCurrentCurve = 0;
					// store range & y-positions
					m_mpCIM.uRangeIndex = RangeIndex;
					m_mpCIM.fCalcRange = 0;
					m_mpCIM.fRange = 0;
					if (m_iMajorVer < 2)
					{
						m_mpCIM.fClock = 0.01F;
						m_mpCIM.fClockMult = 1;
					}
					else
					{
						m_mpCIM.fClock = Clock;
						m_mpCIM.fClockMult = m_mpNow.fClockMult;
					}
					// store cursor pos into CIM data
					m_mpCIM.iLeftCursor = m_frmMTDR.m_grphCtrl.LeftCurPos;
					m_mpCIM.iRightCursor = m_frmMTDR.m_grphCtrl.RightCurPos;
					// if same mode, retain current offset
					if (ePrevOpMode == eMode.M_CURRENT_IMPULSE)
					{
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpCIM.iY_Offset[iIndex] = m_mpNow.iY_Offset[iIndex];
						}
					}
					else // default offset for CIM mode
					{
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpCIM.iY_Offset[iIndex] = m_frmMTDR.m_clsGraph.m_iInit_CIM_y_offsets[iIndex];
						}
					}
					// Single-frame records take their frame size from the single-frame table at
					// the index from the range line.
					m_mpCIM.uFrameSize = m_uSPVDRangeSamples[uTemp];
					m_mpCIM.uNumFrames = 128 * (uint)c_uMaxTraces/FrameSize;
					m_mpCIM.uNumTDRFrames = NumTDRFrames;

					// get VDE mode data
					Program.s_eMode = eMode.M_VOLTAGE_DECAY;
					// store gain & pulse width index, clock, range & averaged data
					m_mpVDE.uGainIndex[0] = GainIndex;
					m_mpVDE.uGainIndex[1] = GainIndex;
					m_mpVDE.uGainIndex[2] = GainIndex;
					m_mpVDE.uPulseWidthIndex[0] = PulseWidthIndex;
					m_mpVDE.uPulseWidthIndex[1] = PulseWidthIndex;
					m_mpVDE.uPulseWidthIndex[2] = PulseWidthIndex;
					m_mpVDE.uCurrentCurve = 0;
					// store range & y-positions
					m_mpVDE.uRangeIndex = RangeIndex;
					m_mpVDE.fCalcRange = 0;
					m_mpVDE.fRange = 0;
					if (m_iMajorVer < 2)
					{
						m_mpVDE.fClock = 0.01F;
						m_mpVDE.fClockMult = 1;
					}
					else
					{
						m_mpVDE.fClock = Clock;
						m_mpVDE.fClockMult = m_mpNow.fClockMult;
					}
					// store cursor pos into VDE data
					m_mpVDE.iLeftCursor = m_frmMTDR.m_grphCtrl.LeftCurPos;
					m_mpVDE.iRightCursor = m_frmMTDR.m_grphCtrl.RightCurPos;
					// if same mode, retain current offset
					if (ePrevOpMode == eMode.M_VOLTAGE_DECAY)
					{
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpVDE.iY_Offset[iIndex] = m_mpNow.iY_Offset[iIndex];
						}
					}
					else // default offset for VDE mode
					{
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpVDE.iY_Offset[iIndex] = m_frmMTDR.m_clsGraph.m_iInit_VDE_y_offsets[iIndex];
						}
					}
					m_mpVDE.uFrameSize = m_uSPVDRangeSamples[uTemp];
					m_mpVDE.uNumFrames = 128 * (uint)c_uMaxTraces/FrameSize;
					m_mpVDE.uNumTDRFrames = NumTDRFrames;

					// get LpOffOn mode data
					// store gain & pulse width index, clock, range & averaged data
					m_mpLpOffOn.uGainIndex[0] = GainIndex;
					m_mpLpOffOn.uGainIndex[1] = GainIndex;
					m_mpLpOffOn.uGainIndex[2] = GainIndex;
					m_mpLpOffOn.uPulseWidthIndex[0] = PulseWidthIndex;
					m_mpLpOffOn.uPulseWidthIndex[1] = PulseWidthIndex;
					m_mpLpOffOn.uPulseWidthIndex[2] = PulseWidthIndex;
					m_mpLpOffOn.uCurrentCurve = 0;
					// store range & y-positions
					m_mpLpOffOn.uRangeIndex = RangeIndex;
					m_mpLpOffOn.fCalcRange = 0;
					m_mpLpOffOn.fRange = 0;
					if (m_iMajorVer < 2)
					{
						m_mpLpOffOn.fClock = 0.01F;
						m_mpLpOffOn.fClockMult = 1;
					}
					else
					{
						m_mpLpOffOn.fClock = Clock;
						m_mpLpOffOn.fClockMult = m_mpNow.fClockMult;
					}
					// store cursor pos into LpOffOn data
					m_mpLpOffOn.iLeftCursor = m_frmMTDR.m_grphCtrl.LeftCurPos;
					m_mpLpOffOn.iRightCursor = m_frmMTDR.m_grphCtrl.RightCurPos;
					// if same mode, retain current offset
					if (ePrevOpMode == eMode.M_VOLTAGE_DECAY)
					{
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpLpOffOn.iY_Offset[iIndex] = m_mpNow.iY_Offset[iIndex];
						}
					}
					else
					{
						for (iIndex=0; iIndex<m_mpNow.iY_Offset.Length; iIndex++)
						{
							m_mpLpOffOn.iY_Offset[iIndex] = m_frmMTDR.m_clsGraph.m_iInit_VDE_y_offsets[iIndex];
						}
					}
					m_mpLpOffOn.uFrameSize = m_uSPVDRangeSamples[uTemp];
					m_mpLpOffOn.uNumFrames = 128 * (uint)c_uMaxTraces/FrameSize;
					m_mpLpOffOn.uNumTDRFrames = NumTDRFrames;

					// Records are marked as holding file data rather than live acquisition; the
					// loop off/on record is not changed here.
					m_mpARC.bLiveData = false;
					m_mpTDR.bLiveData = false;
					m_mpCIM.bLiveData = false;
					m_mpVDE.bLiveData = false;

					// restore op mode
					Program.s_eMode = ePrevOpMode;

					m_bSelArcTrace = true;
				}
				else 
				{
					// Major 2 and later; the mode read from the file is kept so it can be restored
					// after the temporary switches to ARC and TDR for averaging.
					eMode ePrevOperMode = Program.s_eMode;

					// read frame size
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						// Step count saved with the file, used as the progress maximum.
						m_iMaxFileReadSteps = Convert.ToInt32(strLine);
					}

					// raise event
					vRaise_progress_event(0);

					// ARC record, two have-flags, the ARC frame number for 2.1 to 2.x, then the
					// two ARC trace blocks.
					vRead_mode_params_struct(ref m_mpARC, sr);
					// have specific data flags
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						m_bHaveARCTDR = Convert.ToBoolean(strLine);
					}
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						m_bHaveARC = Convert.ToBoolean(strLine);
					}
					if ((m_iMajorVer == 2) && (m_iMinorVer > 0))
					{
						// get arc trace number for display
						strLine = sr.ReadLine();
						if (strLine != null)
						{
							m_frmMTDR.m_clsGraph.ARCFrame = Convert.ToUInt32(strLine);
							m_bSelArcTrace = false;
						}
					}
					else
					{
						m_bSelArcTrace = true;
					}
					// The record passed in decides how many lines each block spans.
					vRead_trace_data(ref m_iARCTDRData, m_mpARC, sr, ref iProgressCnt);

					Program.s_eMode = eMode.M_ARC;
					vCopy_mode_params(m_mpARC, m_mpNow);
					vAvg_tdr(0);

					Program.s_eMode = ePrevOperMode;
					vRead_trace_data(ref m_iARCData, m_mpARC, sr, ref iProgressCnt);

					// read tdr data
					vRead_mode_params_struct(ref m_mpTDR, sr);

					// have flags
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						m_bHaveTDR1 = Convert.ToBoolean(strLine);
					}
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						m_bHaveTDR2 = Convert.ToBoolean(strLine);
					}
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						m_bHaveTDR3 = Convert.ToBoolean(strLine);
					}

					// trace display
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						m_frmMTDR.m_iTDRActiveTrace = Convert.ToInt32(strLine);
					}
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						bool[] bData = new bool[3];
						// Three True/False values, one per TDR trace, for the form's display
						// switches.
						vParse_line_into_array(ref bData, strLine);
						for (int ii=0; ii<3; ii++)
						{
							m_frmMTDR.m_bTDRTraceNum[ii] = bData[ii];
						}
					}

					Program.s_eMode = eMode.M_TDR;
					vCopy_mode_params(m_mpTDR, m_mpNow);
					// Read with the TDR record, whose frame count sets the line layout of each
					// block.
					vRead_trace_data(ref m_iTDRData1, m_mpTDR, sr, ref iProgressCnt);
					vRead_trace_data(ref m_iTDRData2, m_mpTDR, sr, ref iProgressCnt);
					vRead_trace_data(ref m_iTDRData3, m_mpTDR, sr, ref iProgressCnt);

					// Same refill from the range tables as in the binary reader.
					if (m_mpNow.uNumFrames == 0)
					{
						m_mpTDR.uNumFrames = m_uRangeTraces[m_mpTDR.uRangeIndex];
						m_mpTDR.uFrameSize = m_uRangeSamples[m_mpTDR.uRangeIndex];
						m_mpTDR.uNumTDRFrames = m_mpTDR.uNumFrames;
						m_mpNow.uNumFrames = m_uRangeTraces[m_mpTDR.uRangeIndex];
						m_mpNow.uFrameSize = m_uRangeSamples[m_mpTDR.uRangeIndex];
						m_mpNow.uNumTDRFrames = m_mpTDR.uNumFrames;
					}

					// average tdr data
					vAvg_tdr(0);
					vAvg_tdr(1);
					vAvg_tdr(2);

					Program.s_eMode = ePrevOperMode;
					vRead_mode_params_struct(ref m_mpCIM, sr);

					// have specific data flags
					strLine = sr.ReadLine();
					if (strLine != null)
					{
						m_bHaveCIM = Convert.ToBoolean(strLine);
					}

					// By this check (major at least 2 and minor at least 3) three extra lines
					// follow the flag and are skipped.
					if ((m_iMajorVer >= 2) && (m_iMinorVer >= 3))
					{
						// read and not use nearly zero threshold, and timeout, was temporarily placed in cim struct
						strLine = sr.ReadLine();
						strLine = sr.ReadLine();
						// ignore old zero after xfr check variable
						strLine = sr.ReadLine();
					}
					vRead_trace_data(ref m_iCIMData, m_mpCIM, sr, ref iProgressCnt);
					if ((m_iMajorVer >= 2) && (m_iMinorVer >= 3))
					{
						// Under the same check a second current-impulse block follows; it is read
						// past without being stored.
						vRead_trace_data(m_mpCIM, sr, ref iProgressCnt);
					}

					vRead_mode_params_struct(ref m_mpVDE, sr);


					strLine = sr.ReadLine();
					if (strLine != null)
					{
						m_bHaveVDE = Convert.ToBoolean(strLine);
					}

					if ((m_iMajorVer >= 2) && (m_iMinorVer >= 3))
					{
						// skip nearly zero crossing parms was temporarily placed in cim struct
						strLine = sr.ReadLine();
						strLine = sr.ReadLine();
						strLine = sr.ReadLine();
					}

					// Voltage decay is the last block; the text layout carries no loop off/on
					// data.
					vRead_trace_data(ref m_iVDEData, m_mpVDE, sr, ref iProgressCnt);
					
				}
			}
			catch
			{
				// Any exception while reading the layout lands here; whatever was read before it
				// stays in the buffers.
				eRet = eErrors.ERR_FILE_READ;
				m_strErr = Program.s_clsLang.strGet_text(eLanguageID.DataFileReadErr);
			}

			// restore op mode
			vSet_mode_params(ePrevMode, Program.s_eMode);

			// vSet_mode_params above has loaded the record of the file's mode into m_mpNow and the
			// graph, even after an error.
			return eRet;
		}

		// read annotations
		private void vRead_annotations(ModeParams mp, BinaryReader br)
		{
			// Replaces a record's annotations from the binary stream: an int count, then per item
			// the curve number, point index and a length-prefixed string.
			int iCnt;
			int ii;
			// clear annotations for all data
			for (int jj=0; jj<6; jj++)
			{
				if ((mp.aalAnnotations[jj] != null) && (mp.aalAnnotations[jj].Count > 0))
				{
					mp.aalAnnotations[jj].Clear();
				}
			}
			iCnt = br.ReadInt32();

			GraphCtrl.structAnnotation stAn;
			// for each element
			for (ii=0; ii<iCnt; ii++)
			{
				stAn.iCurveNum = br.ReadInt32();
				stAn.iDataPntIndex = br.ReadInt32();
				stAn.strDescription = br.ReadString();
				// Lists are created on first use; a curve number outside 0 to 5 throws and ends
				// the read.
				if (mp.aalAnnotations[stAn.iCurveNum] == null)
				{
					mp.aalAnnotations[stAn.iCurveNum] = new ArrayList();
				}
				mp.aalAnnotations[stAn.iCurveNum].Add(stAn);
			}
		}

		private void vWrite_annotations(ModeParams mp, BinaryWriter bw)
		{
			int iCnt;
			int ii, jj;

			// The total across the six curves is written first so the reader knows how many items
			// follow.
			iCnt = 0;
			for (jj=0; jj<6; jj++)
			{
				if (mp.aalAnnotations[jj] != null)
				{
					iCnt += mp.aalAnnotations[jj].Count;
				}
			}
			bw.Write (iCnt);

			// for each element
			for (jj=0; jj<6; jj++)
			{
				if (mp.aalAnnotations[jj] != null)
				{
					for (ii=0; ii<mp.aalAnnotations[jj].Count; ii++)
					{
						GraphCtrl.structAnnotation stAn = (GraphCtrl.structAnnotation)mp.aalAnnotations[jj][ii];
						bw.Write(stAn.iCurveNum);
						bw.Write(stAn.iDataPntIndex);
						bw.Write(stAn.strDescription);
					}
				}
			}
		}

		/// <summary>
		/// Writes one record in the order vRead_mode_params_struct reads it: all four y offsets, x
		/// offset, cursors, four floats, range index, three frame counts, three gains, three pulse
		/// widths, current curve, ARC trace number and annotations.
		/// </summary>
		private void vWrite_mode_params_struct(ModeParams mp, BinaryWriter bw, eMode emForMP)
		{
			int ii;
			for (ii=0; ii<mp.iY_Offset.Length; ii++)
			{
				bw.Write(mp.iY_Offset[ii]);
			}
			bw.Write(mp.iX_Offset);
			// While zoomed, the cursors of the active mode come from m_grphCtrlWrld instead of the
			// record.
			if (m_frmMTDR.Zoom)
			{
				if (emForMP == Program.s_eMode)
				{
					bw.Write(m_frmMTDR.m_grphCtrlWrld.LeftCurPos);
					bw.Write(m_frmMTDR.m_grphCtrlWrld.RightCurPos);
				}
				else
				{
					bw.Write(mp.iLeftCursor);
					bw.Write(mp.iRightCursor);
				}
			}
			else
			{
				bw.Write(mp.iLeftCursor);
				bw.Write(mp.iRightCursor);
			}
			bw.Write(mp.fCalcRange);
			bw.Write(mp.fClock);
			bw.Write(mp.fClockMult);
			bw.Write(mp.fRange);
			bw.Write(mp.uRangeIndex);
			bw.Write(mp.uFrameSize);
			bw.Write(mp.uNumFrames);
			bw.Write(mp.uNumTDRFrames);
			for (ii=0; ii<mp.uGainIndex.Length; ii++)
			{
				bw.Write(mp.uGainIndex[ii]);
			}
			for (ii=0; ii<mp.uPulseWidthIndex.Length; ii++)
			{
				bw.Write(mp.uPulseWidthIndex[ii]);
			}
			bw.Write(mp.uCurrentCurve);
			bw.Write(mp.uARCTraceNum);
			vWrite_annotations(mp, bw);
		}

		/// <summary>
		/// Reads a record written by vWrite_mode_params_struct, skipping the fields the file's
		/// version lacks.
		/// </summary>
		private void vRead_mode_params_struct(ref ModeParams mp, BinaryReader br)
		{
			int ii;
			// number of y offsets stored in file
			int iMax;
			
			// By this check (major at least 3 and minor at least 5) all four y offsets are stored;
			// older files hold three and offset 3 keeps its value.
			if ((m_iMajorVer >= 3) && (m_iMinorVer >= 5))
			{
				iMax = mp.iY_Offset.Length;
			}
			else
			{
				iMax = 3;
			}
			// version 3.5 and later stores all y offsets
			for (ii=0; ii<iMax; ii++)
			{
				mp.iY_Offset[ii] = br.ReadInt32();
			}
			mp.iX_Offset = br.ReadInt32();
			mp.iLeftCursor = br.ReadInt32();
			mp.iRightCursor = br.ReadInt32();
			mp.fCalcRange = br.ReadSingle();
			mp.fClock = br.ReadSingle();
			mp.fClockMult = br.ReadSingle();
			mp.fRange = br.ReadSingle();
			mp.uRangeIndex = br.ReadUInt16();
			mp.uFrameSize = br.ReadUInt32();
			mp.uNumFrames = br.ReadUInt32();
			mp.uNumTDRFrames = br.ReadUInt32();
			for (ii=0; ii<mp.uGainIndex.Length; ii++)
			{
				mp.uGainIndex[ii] = br.ReadUInt16();
			}
			for (ii=0; ii<mp.uPulseWidthIndex.Length; ii++)
			{
				mp.uPulseWidthIndex[ii] = br.ReadUInt16();
			}
			mp.uCurrentCurve = br.ReadUInt16();
			// if new file format
			if ((m_iMajorVer >= 3) && (m_iMinorVer >= 4))
			{
				// The ARC trace number exists from 3.4 and is 0 for older files.
				mp.uARCTraceNum = br.ReadUInt32();
			}
			else
			{
				mp.uARCTraceNum = 0;
			}
			// Loaded records hold file data and start with automatic pulse width off on every
			// curve.
			mp.bLiveData = false;
			mp.bAutoPulseWidth[0] = false;
			mp.bAutoPulseWidth[1] = false;
			mp.bAutoPulseWidth[2] = false;

			// if new file format
			if ((m_iMajorVer >= 3) && (m_iMinorVer >= 3))
			{
				// Annotations exist from 3.3.
				vRead_annotations(mp, br);
			}
		}

		// binary mode
		private void vWrite_trace_data(short[] iaData, BinaryWriter bw)
		{
			// write total # data pnts
			bw.Write(iaData.Length);
			// Writes the array length as an int and then every short; for the buffers allocated in
			// this class that is 131072 values.
			foreach (short iCntr in iaData)
			{
				bw.Write(iCntr);
			}
		}

		/// <summary>
		/// Reads an int count, then stores up to that many shorts, stopping at the array length.
		/// </summary>
		private void vRead_trace_data(ref short[] iaData, BinaryReader br)
		{
			// read total # data pnts
			int iMaxCnt;
			int ii;
			{
				iMaxCnt = br.ReadInt32();
				for (ii=0; ii<iaData.Length && ii<iMaxCnt; ii++)
				{
					iaData[ii] = br.ReadInt16();
				}
			}
		}

		// text mode
		private void vRead_mode_params_struct(ref ModeParams mp, StreamReader sr)
		{
			// Text counterpart of the binary record reader: one value per line in a fixed order,
			// the x offset only from 2.3 and the current curve only for 2.2 to 2.x; a missing line
			// leaves that field unchanged.
			string strLine;
			if ((strLine = sr.ReadLine()) != null)
			{
				vParse_line_into_y_pos(strLine, mp);
			}
			// x offset
			if ((m_iMajorVer >= 2) && (m_iMinorVer >= 3))
			{
				if ((strLine = sr.ReadLine()) != null)
				{
					mp.iX_Offset = Convert.ToInt32(strLine);
				}
			}
			// left cursor
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.iLeftCursor = Convert.ToInt32(strLine);
			}
			// right cursor
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.iRightCursor = Convert.ToInt32(strLine);
			}
			// calc range
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.fCalcRange = Program.s_clsUtils.fConvert_to_single(strLine);
			}
			// clock
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.fClock = Program.s_clsUtils.fConvert_to_single(strLine);
			}
			// clock mult
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.fClockMult = Program.s_clsUtils.fConvert_to_single(strLine);
			}
			// range
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.fRange = Program.s_clsUtils.fConvert_to_single(strLine);
			}
			// range index
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.uRangeIndex = Convert.ToUInt16(strLine);
			}
			// frame size
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.uFrameSize = Convert.ToUInt32(strLine);
			}
			// num frames
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.uNumFrames = Convert.ToUInt32(strLine);
			}
			// num tdr frames
			if ((strLine = sr.ReadLine()) != null)
			{
				mp.uNumTDRFrames = Convert.ToUInt32(strLine);
			}
			// gain
			if ((strLine = sr.ReadLine()) != null)
			{
				// Up to 2.1 one gain value is stored and copied to all three curves; later files
				// list the three separated by commas.
				if ((m_iMajorVer == 2) && (m_iMinorVer <= 1))
				{
					mp.uGainIndex[0] = Convert.ToUInt16(strLine);
					mp.uGainIndex[1] = mp.uGainIndex[0];
					mp.uGainIndex[2] = mp.uGainIndex[0];
				}
				else
				{
					vParse_line_into_gain(strLine, mp);
				}
			}
			// pulse width
			if ((strLine = sr.ReadLine()) != null)
			{
				if ((m_iMajorVer == 2) && (m_iMinorVer <= 1))
				{
					mp.uPulseWidthIndex[0] = Convert.ToUInt16(strLine);
					mp.uPulseWidthIndex[1] = mp.uPulseWidthIndex[0];
					mp.uPulseWidthIndex[2] = mp.uPulseWidthIndex[0];
				}
				else
				{
					vParse_line_into_pulsewidth(strLine, mp);
				}
			}
			// graph control currently selected data trace being displayed
			if ((m_iMajorVer == 2) && (m_iMinorVer > 1))
			{
				// curve
				if ((strLine = sr.ReadLine()) != null)
				{
					mp.uCurrentCurve = Convert.ToUInt16(strLine);
				}
			}
			mp.bLiveData = false;
			mp.bAutoPulseWidth[0] = false;
			mp.bAutoPulseWidth[1] = false;
			mp.bAutoPulseWidth[2] = false;
			mp.uARCTraceNum = 0;
		}

		/// <summary>
		/// Reads one text trace block: a count line, then data lines into iData, zero-filling up to
		/// the count. ARC/TDR blocks with a known frame count hold one frame per line, so 131072
		/// points and 64 frames give 64 lines of 2048; otherwise lines hold 512 points, 256 lines
		/// for 131072. A count of 0 consumes no further lines.
		/// </summary>
		private void vRead_trace_data(ref short[] iData, ModeParams mp, StreamReader sr, ref int iProgressCnt)
		{
			string strLine;
			strLine = sr.ReadLine();
			int iCnt;
			if (strLine != null)
			{
				iCnt = Convert.ToInt32(strLine);
			}
			else
			{
				iCnt = 0;
			}
			// if any data exists
			if (iCnt != 0)
			{
				// if tdr or arc, filter or not filter required
				int iPntsPerLine, iNumMaxLines;
				if ((mp.eMde == eMode.M_ARC) || (mp.eMde == eMode.M_TDR))
				{
					// if fixed range, set num pnts per line = total data pnts
					if (mp.uNumFrames == 0)
					{
						iPntsPerLine = c_iCVMaxPntsPerLine;
						// set # of lines to be read
						iNumMaxLines = iCnt/c_iCVMaxPntsPerLine;
					}
					else
					{
						iPntsPerLine = iCnt/(int)mp.uNumFrames;
						iNumMaxLines = (int)mp.uNumFrames;
					}
				}
				else
				{
					iPntsPerLine = c_iCVMaxPntsPerLine;
					// set # of lines to be read
					iNumMaxLines = iCnt/c_iCVMaxPntsPerLine;
				}

				// otherwise store all valid data pnts into specified buffer
				int iIndex = 0;
				int iTraceCnt = 0;
				// Stops at end of file, once count points are stored, or after the expected number
				// of lines.
				while (((strLine = sr.ReadLine()) != null) && (iIndex < iCnt))
				{
					// update progressbar for each line read
					// raise event
					vRaise_progress_event(iProgressCnt += 1);

					// at total # traces
					if (iData != null)
					{
						vParse_line_into_trace(strLine, iPntsPerLine, ref iData, ref iIndex);
					}
					// only read as many traces as required
					if (++iTraceCnt == iNumMaxLines)
					{
						break;
					}
				}

				// store 0 until buffer full, so index is case 0 if handed
				// to averaging filter
				if (iData != null)
				{
					// Zero-filling makes a short block read as 0 rather than keeping older values.
					while (iIndex < iCnt)
					{
						iData[iIndex++] = 0;
					}
				}
			}
			// ignore rest of file
		}

		/// <summary>
		/// Same line arithmetic as the reader above, but lines are only read and counted, so a
		/// block can be passed over without a target buffer.
		/// </summary>
		private void vRead_trace_data(ModeParams mp, StreamReader sr, ref int iProgressCnt)
		{
			string strLine;
			strLine = sr.ReadLine();
			int iCnt;
			if (strLine != null)
			{
				iCnt = Convert.ToInt32(strLine);
			}
			else
			{
				iCnt = 0;
			}
			// if any data exists
			if (iCnt != 0)
			{
				// if tdr or arc, filter or not filter required
				int iPntsPerLine, iNumMaxLines;
				if ((mp.eMde == eMode.M_ARC) || (mp.eMde == eMode.M_TDR))
				{
					// if fixed range, set num pnts per line = total data pnts
					if (mp.uNumFrames == 0)
					{
						iPntsPerLine = c_iCVMaxPntsPerLine;
						// set # of lines to be read
						iNumMaxLines = iCnt/c_iCVMaxPntsPerLine;
					}
					else
					{
						iPntsPerLine = iCnt/(int)mp.uNumFrames;
						iNumMaxLines = (int)mp.uNumFrames;
					}
				}
				else
				{
					iPntsPerLine = c_iCVMaxPntsPerLine;
					// set # of lines to be read
					iNumMaxLines = iCnt/c_iCVMaxPntsPerLine;
				}

				// skip all lines of this data block
				int iIndex = 0;
				int iTraceCnt = 0;
				while (((strLine = sr.ReadLine()) != null) && (iIndex < iCnt))
				{
					// update progressbar for each line read
					// raise event
					vRaise_progress_event(iProgressCnt += 1);

					// only read as many traces as required
					if (++iTraceCnt == iNumMaxLines)
					{
						break;
					}
				}
			}
			// ignore rest of file
		}
		// PARSING METHODS
		// convert comma seperated string into short data and store into appropriate buffer
		private void vParse_line_into_trace(string strIn, int iNumPtsPerFrame, ref short[] iBuf, ref int iCnt)
		{
			// Splits a comma-separated line into integers, clamps each above 511, and appends them
			// to iBuf at iCnt, advancing iCnt. The converter receives the previously parsed value
			// as its second argument.
			int iIndex = 0;
			int iPos;
			int iOrigData = 0;
			int iTmp;
			int iPrev = 0;
			// zero based trace
			if (((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR)) && ((iPos = strIn.IndexOf(",", iIndex)) > 0))
			{
				// For ARC or TDR data from files up to 1.4, the first value of the line is
				// subtracted from every value, so "100,105,98" is stored as 0, 5, -2; for other
				// files nothing is subtracted.
				if ((m_iMajorVer == 1) && (m_iMinorVer <= 4))
				{
					iOrigData = Program.s_clsUtils.iConvert_to_int32(strIn.Substring(iIndex, iPos-iIndex), iPrev);
					if (iOrigData > 511)
					{
						iOrigData = 511;
					}
				}
				iTmp = Program.s_clsUtils.iConvert_to_int32(strIn.Substring(iIndex, iPos-iIndex), iPrev);
				iPrev = iTmp;
				if (iTmp > 511)
				{
					iTmp = 511;
				}
				iBuf[iCnt++] = (short)(iTmp - iOrigData);
				iIndex = iPos + 1;
			}
			while ((iPos = strIn.IndexOf(",", iIndex)) > 0)
			{
				iTmp = Program.s_clsUtils.iConvert_to_int32(strIn.Substring(iIndex, iPos-iIndex), iPrev);
				iPrev = iTmp;
				if (iTmp > 511)
				{
					iTmp = 511;
				}
				iBuf[iCnt++] = (short)(iTmp - iOrigData);
				iIndex = iPos + 1;
			}
			// get last value
			iTmp = Program.s_clsUtils.iConvert_to_int32(strIn.Substring(iIndex, strIn.Length-iIndex), iPrev);
			// The text after the last comma, or the whole line if it has none, is the final value.
			if (iTmp > 511)
			{
				iTmp = 511;
			}
			iBuf[iCnt++] = (short)(iTmp - iOrigData);
		}

		// convert comma seperated string into short
		private void vParse_line_into_y_pos(string strIn, ModeParams mp)
		{
			// Stores comma-separated y offsets into mp and the graph control, so "-20,0,20" sets
			// offsets 0, 1 and 2. The value after the last comma is taken only while fewer than
			// three values precede it; an empty string changes nothing.
			if (strIn != "")
			{
				int iIndex = 0;
				int iPos;
				int ii = 0;
				while (((iPos = strIn.IndexOf(",", iIndex)) > 0) && (ii < mp.iY_Offset.Length))
				{
					mp.iY_Offset[ii] = Convert.ToInt16(strIn.Substring(iIndex, iPos-iIndex));
					m_frmMTDR.m_grphCtrl.vSet_y_offset(ii, mp.iY_Offset[ii]);
					iIndex = iPos+1;
					ii++;
				}
				// get last value
				// if older file, no 4th y offset, so just return
				if (ii < (mp.iY_Offset.Length-1))
				{
					mp.iY_Offset[ii] = Convert.ToInt16(strIn.Substring(iIndex, strIn.Length-iIndex));
					m_frmMTDR.m_grphCtrl.vSet_y_offset(ii, mp.iY_Offset[ii]);
				}
			}
		}

		// convert comma seperated string into ushort gain
		private void vParse_line_into_gain(string strIn, ModeParams mp)
		{
			// Comma-separated gain indexes, one per curve: "5,5,7" gives 5, 5 and 7.
			if (strIn != "")
			{
				int iIndex = 0;
				int iPos;
				int ii = 0;
				while (((iPos = strIn.IndexOf(",", iIndex)) > 0) && (ii < mp.iY_Offset.Length))
				{
					mp.uGainIndex[ii] = Convert.ToUInt16(strIn.Substring(iIndex, iPos-iIndex));
					iIndex = iPos+1;
					ii++;
				}
				if (strIn.Length - iIndex > 0)
				{
					mp.uGainIndex[ii] = Convert.ToUInt16(strIn.Substring(iIndex, strIn.Length-iIndex));
				}
			}
		}

		// convert comma seperated string into ushort pulsewidth
		private void vParse_line_into_pulsewidth(string strIn, ModeParams mp)
		{
			// Same layout for pulse width indexes.
			if (strIn != "")
			{
				int iIndex = 0;
				int iPos;
				int ii = 0;
				while (((iPos = strIn.IndexOf(",", iIndex)) > 0) && (ii < mp.iY_Offset.Length))
				{
					mp.uPulseWidthIndex[ii] = Convert.ToUInt16(strIn.Substring(iIndex, iPos-iIndex));
					iIndex = iPos+1;
					ii++;
				}
				if (strIn.Length - iIndex > 0)
				{
					mp.uPulseWidthIndex[ii] = Convert.ToUInt16(strIn.Substring(iIndex, strIn.Length-iIndex));
				}
			}
		}

		// convert comma seperated string into bool array
		private void vParse_line_into_array(ref bool[] bData, string strIn)
		{
			// Comma-separated booleans parsed with Convert.ToBoolean, so "True,False,True" fills
			// three entries.
			if (strIn != "")
			{
				int iIndex = 0;
				int iPos;
				int ii = 0;
				while (((iPos = strIn.IndexOf(",", iIndex)) > 0) && (ii < bData.Length))
				{
					bData[ii] = Convert.ToBoolean(strIn.Substring(iIndex, iPos-iIndex));
					iIndex = iPos+1;
					ii++;
				}
				bData[ii] = Convert.ToBoolean(strIn.Substring(iIndex, strIn.Length-iIndex));
			}
		}

		// return major and minor version separately from full version string
		public void vParse_file_version(string strVersion, out int iMajor, out int iMinor)
		{
			// Splits at the first dot: "3.5" gives 3 and 5, "2.10" gives 2 and 10; text without a
			// dot, or starting with one, gives 0 and 0, and non-numeric parts throw.
			iMajor = 0;
			iMinor = 0;
			int iPos;
			if ((iPos = strVersion.IndexOf(".")) > 0)
			{
				string strMajor = strVersion.Substring(0, iPos);
				iMajor = Convert.ToInt32(strMajor);
				string strMinor = strVersion.Substring(iPos+1);
				iMinor = Convert.ToInt32(strMinor);
			}
		}
		// determine # of traces to be averaged based on range mode
		public void vSet_num_frames_TDR(ushort uRangeIndex, bool bPartial)
		{
			// NumTDRFrames is written into m_mpNow.
			NumTDRFrames = m_uRangeTraces[uRangeIndex];
			if (bPartial)
			{
				NumTDRFrames /= c_uPartialNumFrames;
			}
		}

		public uint uNum_TDR_data_points()
		{
			// Number of points that take part in the average, so 128 frames of 1024 samples give
			// 131072.
			return NumTDRFrames * FrameSize;
		}

		public void vSet_range(ushort uIndex)
		{
			// Sets range index, frame geometry and range values in m_mpNow for the current mode.
			// Range and percentage come from Program.s_clsUtils, with the trace count as input for
			// ARC/TDR and the sample count for the single-frame modes.
			RangeIndex = uIndex;
			float fPct;
			if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
			{
				NumFrames = m_uRangeTraces[uIndex];
				FrameSize = m_uRangeSamples[uIndex];
				// get range
				Range = Program.s_clsUtils.fCalc_range((int)NumFrames, Clock, Program.s_eMode);
				// get range %
				fPct = Program.s_clsUtils.fCalc_range_pct((int)NumFrames, Clock, Program.s_eMode);
				// if auto pulse width, change pulse width based on range
				if (AutoPulseWidth)
				{
					// Automatic pulse width follows the new index through
					// uGet_pulsewidth_for_range.
					PulseWidthIndex = uGet_pulsewidth_for_range();
				}
			}
			else
			{
				// Single-frame modes hold one frame, so index 11 gives one frame of 262144
				// samples.
				NumFrames = 1;
				FrameSize = m_uSPVDRangeSamples[uIndex];
				// get range
				Range = Program.s_clsUtils.fCalc_range((int)FrameSize, Clock, Program.s_eMode);
				// get range %
				fPct = Program.s_clsUtils.fCalc_range_pct((int)FrameSize, Clock, Program.s_eMode);
			}
			// update range parameters
			CalcRange = Range;
			// CalcRange keeps the computed range, while Range may be replaced by a fixed value
			// below.
			CalcRangePct = fPct;
			ActualRangePct = Program.s_clsUtils.ActualRangePct;

			// if fixed range mode, set range
			if (Program.s_clsCfg.UseFixedRanges)
			{
				// Fixed tables are indexed by the range index: index 2 gives 1400 in feet or 400
				// in meters.
				if (Program.s_clsCfg.DistanceUnits == clsConfig.eDistanceUnits.FEET)
				{
					Range = Program.s_clsData.m_uFixedRangesFeet[RangeIndex];
				}
				else
				{
					Range = Program.s_clsData.m_uFixedRangesMeters[RangeIndex];
				}
			}
		}

		public ushort uNum_traces_for_range(ushort uIndex)
		{
			return m_uRangeTraces[uIndex];
		}

		public bool bFile_exists(string strFile)
		{
			bool bRet;
			// Looks for the binary file first and then the text file in the fixed data directory;
			// true if either exists.
			string strFileWithExt = "\\hard disk\\Applications\\MTDR\\Data\\" + strFile + c_strDataFileExtension;
			bRet = File.Exists(strFileWithExt);
			if (!bRet)
			{
				strFileWithExt = "\\hard disk\\Applications\\MTDR\\Data\\" + strFile + c_strTextDataFileExtension;
				bRet = File.Exists(strFileWithExt);
			}
			return bRet;
		}

		public bool bFile_exists(string strFile, string strExt)
		{
			bool bRet;
			string strFileWithExt = "";
			char[] carrSep = {':', '\\'};
			// A name without a drive colon or backslash is taken as relative to the data
			// directory; otherwise it is used as given, with strExt appended in both cases.
			if (strFile.IndexOfAny(carrSep) < 0)
			{
				strFileWithExt = "\\hard disk\\Applications\\MTDR\\Data\\";
			}
			strFileWithExt = strFileWithExt + strFile + strExt;
			bRet = File.Exists(strFileWithExt);
			return bRet;
		}

		// set job info for specified info
		public void vSet_job_info(int iField, string strTitle, string strInfo)
		{
			// Fields 1 to 4; any other number is ignored.
			switch (iField)
			{
				case 1:
					m_strJobInfo1Title = strTitle;
					m_strJobInfo1 = strInfo;
					break;
				case 2:
					m_strJobInfo2Title = strTitle;
					m_strJobInfo2 = strInfo;
					break;
				case 3:
					m_strJobInfo3Title= strTitle;
					m_strJobInfo3= strInfo;
					break;
				case 4:
					m_strJobInfo4Title = strTitle;
					m_strJobInfo4 = strInfo;
					break;
				default:
					break;
			}
		}

		// get data for specified field
		public void vGet_job_info(int iField, out string strTitle, out string strInfo)
		{
			// Both outputs are empty strings for a field number outside 1 to 4.
			strTitle = "";
			strInfo = "";
			switch (iField)
			{
				case 1:
					strTitle = m_strJobInfo1Title;
					strInfo = m_strJobInfo1;
					break;
				case 2:
					strTitle = m_strJobInfo2Title;
					strInfo = m_strJobInfo2;
					break;
				case 3:
					strTitle = m_strJobInfo3Title;
					strInfo = m_strJobInfo3;
					break;
				case 4:
					strTitle = m_strJobInfo4Title;
					strInfo = m_strJobInfo4;
					break;
				default:
					break;
			}
		}

		// parse string into separate fields
		public void vParse_job_info(int iField, string strIn)
		{
			int iPos;
			string strTitle, strInfo;
			// Splits at the first comma: "Title,Info" gives a title and info, "Title," gives empty
			// info, and a string with no comma, or one starting with a comma, becomes the whole
			// title.
			if ((iPos = strIn.IndexOf(',')) > 0)
			{
				strTitle = strIn.Substring(0, iPos);
				if ((iPos + 1) == strIn.Length)
				{
					strInfo = "";
				}
				else
				{
					strInfo = strIn.Substring(iPos+1);
				}
			}
			else 
			{
				strTitle = strIn;
				strInfo = "";
			}

			switch (iField)
			{
				case 1:
					m_strJobInfo1Title = strTitle;
					m_strJobInfo1 = strInfo;
					break;
				case 2:
					m_strJobInfo2Title = strTitle;
					m_strJobInfo2 = strInfo;
					break;
				case 3:
					m_strJobInfo3Title = strTitle;
					m_strJobInfo3 = strInfo;
					break;
				case 4:
					m_strJobInfo4Title = strTitle;
					m_strJobInfo4 = strInfo;
					break;
				default:
					break;
			}
		}
		// reset job info to default
		public void vReset_job_info()
		{
			// Localized default titles and empty values, as used for text files older than 1.2.
			m_strJobInfo1Title = Program.s_clsLang.strGet_text(eLanguageID.TransformerID);
			m_strJobInfo2Title= Program.s_clsLang.strGet_text(eLanguageID.Location);
			m_strJobInfo3Title = Program.s_clsLang.strGet_text(eLanguageID.JobNumber);
			m_strJobInfo4Title = Program.s_clsLang.strGet_text(eLanguageID.CableID);
			m_strJobInfo1 = "";
			m_strJobInfo2 = "";
			m_strJobInfo3 = "";
			m_strJobInfo4 = "";
		}

		// is current impulse mode
		public bool bIs_file_current_impulse(string strLine)
		{
			// Exact match against the mode name used in text files.
			return (strLine == c_strOpModeCurrentImpulse);
		}

		// is voltage decay mode
		public bool bIs_file_voltage_decay(string strLine)
		{
			return (strLine == c_strOpModeVoltageDecay);
		}

		// set clock
		public void vSet_clock(ushort uRangeIndex, eMode eMode)
		{
			// Base time per sample from the fastest clock: 1000000 / 100000000 Hz = 0.01
			// microseconds.
			Clock = 1000000F / m_uiClockFreq[m_uiClockFreq.Length-1];
			// ARC/TDR ranges 7, 8 and 9 multiply it by 2, 4 and 8, so index 9 gives 0.08;
			// single-frame range 11 doubles it. Both Clock and fClockMult are written to m_mpNow.
			if ((eMode == eMode.M_ARC) || (eMode == eMode.M_TDR))
			{
				switch(uRangeIndex)
				{
					case 7:
						m_mpNow.fClockMult = 2;
						break;
					case 8:
						m_mpNow.fClockMult = 4;
						break;
					case 9:
						m_mpNow.fClockMult = 8;
						break;
					default:
						m_mpNow.fClockMult = 1;
						break;
				}
			}
			else // voltague decay or current impulse
			{
				switch(uRangeIndex)
				{
					case 11:
						m_mpNow.fClockMult = 2;
						break;
					default:
						m_mpNow.fClockMult = 1;
						break;
				}
			}
			Clock *= m_mpNow.fClockMult;
		}
		// get pulse width for selected range index
		public ushort uGet_pulsewidth_for_range()
		{
			ushort uRet;
			// Longer ranges get longer pulses: range 0 gives pulse index 1 (100nS), range 5 gives
			// 6 (5uS), and 6 or higher give 7 (10uS).
			switch (RangeIndex)
			{
				case 0:
					uRet = 1;
					break;
				case 1:
					uRet = 2;
					break;
				case 2:
					uRet = 3;
					break;
				case 3:
					uRet = 4;
					break;
				case 4:
					uRet = 5;
					break;
				case 5:
					uRet = 6;
					break;
				default:
					uRet = 7;
					break;
			}
			return uRet;
		}

		public int iNum_SPVD_samples(ushort uiRangeIndex)
		{
			int iNoLoadOffSet;
			// An index past the table falls back to entry 0, 128 samples.
			if (uiRangeIndex < m_uSPVDRangeSamples.Length)
			{
				iNoLoadOffSet = (int)m_uSPVDRangeSamples[uiRangeIndex];
			}
			else
			{
				iNoLoadOffSet = (int)m_uSPVDRangeSamples[0];
			}
			return iNoLoadOffSet;
		}

		// return tdr average based on op mode & trace #
		public float[] fTDRAvg(int iTrace)
		{
			float[] farrRet;
			// ARC mode yields the ARC-TDR average whatever the trace; otherwise 0 and 1 pick their
			// averages and any other value the third.
			if (Program.s_eMode == eMode.M_ARC)
			{
				farrRet = m_farrARCTDRAvg;
			}
			else
			{
				if (iTrace == 0)
				{
					farrRet = m_farrTDRAvg1;
				}
				else if (iTrace == 1)
				{
					farrRet = m_farrTDRAvg2;
				}
				else
				{
					farrRet = m_farrTDRAvg3;
				}
			}
			return farrRet;
		}

		public float[] fTDRAvgNew(int iTrace)
		{
			// Allocates a zeroed average of the current FrameSize for the buffer fTDRAvg will
			// return, plus a fresh TDR frame outside ARC mode, then returns the new average.
			if (Program.s_eMode == eMode.M_ARC)
			{
				m_farrARCTDRAvg = new float[FrameSize];
			}
			else
			{
				m_fTDRDataFrame = new float[FrameSize];
				if (iTrace == 0)
				{
					m_farrTDRAvg1 = new float[FrameSize];
				}
				else if (iTrace == 1)
				{
					m_farrTDRAvg2 = new float[FrameSize];
				}
				else
				{
					m_farrTDRAvg3 = new float[FrameSize];
				}
			}
			return fTDRAvg(iTrace);
		}

		// return raw tdr data buffer based on op mode & trace #
		public short[] iTDRData(int iTrace)
		{
			// ARC mode returns the ARC-TDR raw buffer for any iTrace; other modes map 0, 1 and
			// anything else to the three TDR buffers.
			if (Program.s_eMode == eMode.M_ARC)
			{
				return m_iARCTDRData;
			}
			if (iTrace == 0)
			{
				return m_iTDRData1;
			}
			if (iTrace == 1)
			{
				return m_iTDRData2;
			}
			return m_iTDRData3;
		}

		// averages multiple traces, which must have been already extracted in order to not overwrite display trace
		public void vAvg_tdr(int iTrace)
		{
			// read tdr or arc data based on operating type
			uint ii, jj;
			// Builds a fresh average for one trace: each of the NumTDRFrames frames is read
			// through eReadDataFrame, added point by point, and the sum divided by the frame
			// count. Mode, FrameSize and NumTDRFrames come from Program.s_eMode and m_mpNow, so
			// callers set those first.
			int iCurveNum;
			float[] farrAvgTemp = fTDRAvgNew(iTrace);

			// The graph supplies the curve number for this trace, which decides between ARC and
			// ARC-TDR data inside eReadDataFrame.
			iCurveNum = m_frmMTDR.m_clsGraph.iGet_TDR_curve_num(iTrace);
			
			// sum traces
			for (ii=0; ii<NumTDRFrames; ii++)
			{
				// if no error in reading frame
				if (eReadDataFrame(ii, iCurveNum, iTrace) == eErrors.ERR_NONE)
				{
					// if trace is good, sum with total
					for (jj=0; jj<FrameSize; jj++)
					{
						// Adds m_fTDRDataFrame, which eReadDataFrame refills in TDR mode and for
						// ARC curve type 0.
						farrAvgTemp[jj] = farrAvgTemp[jj] + m_fTDRDataFrame[jj];
					}
				}
			}

			// get average
			// if more than one trace to be averaged
			if (NumTDRFrames > 1)
			{
				// compute average
				for (jj=0; jj<FrameSize; jj++)
				{
					// With 0 or 1 frame the sum is left as it is; 4 frames with 10, 12, 14 and 16
					// at one point give 52 / 4 = 13.
					farrAvgTemp[jj] /= NumTDRFrames; 
				}
			}
		}

		// loads specified data type and curve type, using stored data, to specified buffer
		public eErrors eReadDataFrame(uint uFrame, int iCurveType, int iTrace)
		{
			// init return value
			eErrors eRet = eErrors.ERR_NONE;
			// Copies one frame, starting at uFrame * FrameSize in the chosen raw or working
			// buffer, into a freshly allocated float frame, clamping each value to the graph's
			// GraphMin and GraphMax. The buffer is chosen by Program.s_eMode, by iCurveType in ARC
			// mode (1 raw ARC, 0 ARC-TDR) and by iTrace.
			int iOffset, iIndex, iIndex2, iExpandedIndex;
			// store pointer to array to read filtered data into
			short[] iaData = null;
			// source data buffer pointer
			float[] fDataFrame = null;

			if (Program.s_eMode == eMode.M_TDR)
			{
				m_fTDRDataFrame = new float[FrameSize];
				fDataFrame = m_fTDRDataFrame;
				iExpandedIndex = 0;
				iaData = iTDRData(iTrace);
			}
			else if (Program.s_eMode == eMode.M_ARC)
			{
				if (iCurveType == 1)
				{
					iaData = m_iARCData;
					m_fARCDataFrame = new float[FrameSize];
					fDataFrame = m_fARCDataFrame;
				}
				else if (iCurveType == 0)
				{				
					m_fTDRDataFrame = new float[FrameSize];
					fDataFrame = m_fTDRDataFrame;
					iaData = iTDRData(iTrace);
				}
				iExpandedIndex = 0;
			}
			else if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
			{
				// Single-frame modes read the working buffer, not the raw one, so it must already
				// have been built by vCreate_working_data_buffer.
				iaData = m_iCIMWorkingData;
				m_fARCDataFrame = new float[FrameSize];
				fDataFrame = m_fARCDataFrame;
			}
			else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
			{
				if (iTrace == 0)
				{
					iaData = m_iLpOffOnWorkingData;
					m_fLpOffOnDataFrame1 = new float[FrameSize];
					fDataFrame = m_fLpOffOnDataFrame1;
				}
				else
				{
					iaData = m_iLpOffOnWorkingData2;
					m_fLpOffOnDataFrame2 = new float[FrameSize];
					fDataFrame = m_fLpOffOnDataFrame2;
				}
			}
			else
			{
				iaData = m_iVDEWorkingData;
				m_fARCDataFrame = new float[FrameSize];
				fDataFrame = m_fARCDataFrame;
			}
			iExpandedIndex = 0;

			// if data read was successful
			if (eRet == eErrors.ERR_NONE)
			{
				// if ARC data and average filtering is enabled
				if ((Program.s_eMode == eMode.M_ARC) && m_bHaveARC && (iCurveType == 1))
				{
					// When filtering or automatic fault location is on and the analysis holds good
					// ARC traces, the ARC curve comes from that list instead of the raw buffer; a
					// frame number past the list uses entry 0.
					if (Program.s_clsCfg.FilterTraces || Program.s_clsCfg.AutoFaultLoc)
					{
						if (m_frmMTDR.m_clsAnl.m_uiNumGoodARCTraces > 0)
						{
							int[] iaTemp;
							if (uFrame < m_frmMTDR.m_clsAnl.m_iaGoodArcTraces.Length)
							{
								iaTemp = m_frmMTDR.m_clsAnl.m_iaGoodArcTraces[uFrame];
							}
							else 
							{
								iaTemp = m_frmMTDR.m_clsAnl.m_iaGoodArcTraces[0];
							}
							for (iIndex=0; iIndex < iaTemp.Length; iIndex++)
							{
								if (iIndex >= fDataFrame.Length)
								{
									break;
								}
								short sTemp = (short)iaTemp[iIndex];
								if (sTemp > m_frmMTDR.m_grphCtrl.GraphMax)
								{
									sTemp = (short)m_frmMTDR.m_grphCtrl.GraphMax;
								}
								else if (sTemp < m_frmMTDR.m_grphCtrl.GraphMin)
								{
									sTemp = (short)m_frmMTDR.m_grphCtrl.GraphMin;
								}
								fDataFrame[iIndex] = sTemp;
							}
							// Returns early, so the raw ARC buffer is not read.
							return eRet;
						}
					}
				}

				// point to specified trace frame
				iOffset = (int)uFrame * (int)FrameSize; 

				// read data
				for (iIndex=0; iIndex<fDataFrame.Length; iIndex++)
				{
					// get data
					iIndex2 = iOffset+iIndex;
					// Stops at the end of the source buffer; frame points past it stay 0.
					if (iIndex2 >= iaData.Length)
					{
						break;
					}
					short sTemp = iaData[iIndex2];
					// limit
					if (sTemp > m_frmMTDR.m_grphCtrl.GraphMax)
					{
						sTemp = (short)m_frmMTDR.m_grphCtrl.GraphMax;
					}
					else if (sTemp < m_frmMTDR.m_grphCtrl.GraphMin)
					{
						sTemp = (short)m_frmMTDR.m_grphCtrl.GraphMin;
					}
					// store into local buffer
					
					fDataFrame[iExpandedIndex++] = sTemp;
				}
			}
			return eRet;
		}

		// convert operating mode data into save file using specified name
		public eErrors eSaveData(string strName)
		{
			// Writes every mode's settings and traces to a binary file in the order
			// eRead_data_binary expects, strings going out char by char with a 0 byte after each.
			// An empty name is replaced by a generated one, and any exception returns
			// ERR_FILE_WRITE with a message.
			eErrors eRet = eErrors.ERR_NONE;

			// save current op mode into current mode buffer
			vSave_mode_params();

			string strFileName;
			int iProgressCnt = 0;
			System.IO.BinaryWriter bw = null;
			byte byTemp = 0;
			char cTmp;
			string strTmp;

			// raise progress event
			iProgressCnt = 0;
			m_iMaxFileReadSteps = 15;
			vRaise_progress_event(iProgressCnt);

			// save arc trace number
			m_mpNow.uARCTraceNum = m_frmMTDR.m_clsGraph.ARCFrame;

			// Saved a second time so the ARC trace number just put into m_mpNow reaches the mode
			// record.
			vSave_mode_params();

			// if no file name provided, use file name generator
			if (strName == "")
			{
				strName = Program.s_clsUtils.strCreate_unique_filename();
			}

			// The binary file goes to the data directory with the .MTDR extension.
			strFileName = "\\hard disk\\Applications\\MTDR\\Data\\" + strName + c_strDataFileExtension;

			// write data to file in binary format
			try
			{
				// create directories recursively
				if (!Directory.Exists("\\hard disk\\Applications\\MTDR\\Data\\"))
				{
					Directory.CreateDirectory("\\hard disk\\Applications\\MTDR\\Data\\");
				}
				// FileMode.Create replaces an existing file of that name.
				bw = new BinaryWriter(File.Open(strFileName, FileMode.Create));

				// display version num
				foreach (char cCntr in c_strDataFileVersion)
				{
					cTmp = cCntr;
					bw.Write(cTmp);
				}
				// ASCII null terminator
				bw.Write(byTemp);

				// current op mode
				bw.Write((int)Program.s_eMode);

				// date
				foreach (char cCntr in m_strFileDate)
				{
					cTmp = cCntr;
					bw.Write(cTmp);
				}
				// ASCII null terminator
				bw.Write(byTemp);

				// time
				foreach (char cCntr in m_strFileTime)
				{
					cTmp = cCntr;
					bw.Write(cTmp);
				}
				// ASCII null terminator
				bw.Write(byTemp);

				// trace filter enable
				bw.Write(Program.s_clsCfg.TraceFilterEnable);

				// cable type
				foreach (char cCntr in m_strCableType)
				{
					cTmp = cCntr;
					bw.Write(cTmp);
				}
				// ASCII null terminator
				bw.Write(byTemp);

				// velocity
				bw.Write(m_fVelocity);

				// velocity units
				bw.Write((int)Program.s_clsCfg.VelocityUnits);

				// transformer id
				strTmp = m_strJobInfo1Title + "," + m_strJobInfo1;
				foreach (char cCntr in strTmp)
				{
					cTmp = cCntr;
					bw.Write(cTmp);
				}
				// ASCII null terminator
				bw.Write (byTemp);

				// location
				strTmp = m_strJobInfo2Title + "," + m_strJobInfo2;
				foreach (char cCntr in strTmp)
				{
					cTmp = cCntr;
					bw.Write(cTmp);
				}
				// ASCII null terminator
				bw.Write (byTemp);

				// job number
				strTmp = m_strJobInfo3Title + "," + m_strJobInfo3;
				foreach (char cCntr in strTmp)
				{
					cTmp = cCntr;
					bw.Write(cTmp);
				}
				// ASCII null terminator
				bw.Write (byTemp);

				// cable id
				strTmp = m_strJobInfo4Title + "," + m_strJobInfo4;
				foreach (char cCntr in strTmp)
				{
					cTmp = cCntr;
					bw.Write(cTmp);
				}
				// ASCII null terminator
				bw.Write (byTemp);

				// graph cursor positions
				if (!m_frmMTDR.Zoom)
				{
					// While zoomed the cursors of m_grphCtrlWrld are written instead of those of
					// m_grphCtrl.
					bw.Write(m_frmMTDR.m_grphCtrl.LeftCurPos);
				}
				else
				{
					bw.Write(m_frmMTDR.m_grphCtrlWrld.LeftCurPos);
				}
				if (!m_frmMTDR.Zoom)
				{
					bw.Write(m_frmMTDR.m_grphCtrl.RightCurPos);
				}
				else
				{
					bw.Write(m_frmMTDR.m_grphCtrlWrld.RightCurPos);
				}

				// if fixed mode
				if (m_mpTDR.uNumFrames == 0)
				{
					// must update values in TDR struct
					m_mpTDR.uNumFrames = m_uRangeTraces[m_mpTDR.uRangeIndex];
					// A TDR record with frame count 0 is filled from the range tables before
					// writing, as the reader expects.
					m_mpTDR.uFrameSize = m_uRangeSamples[m_mpTDR.uRangeIndex];
					m_mpTDR.uNumTDRFrames = m_mpTDR.uNumFrames;
				}

				// file read steps
				bw.Write(m_iMaxFileReadSteps);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);

				// ARC mode
				vWrite_mode_params_struct(m_mpARC, bw, eMode.M_ARC);
				bw.Write(m_bHaveARCTDR);
				bw.Write(m_bHaveARC);
				bw.Write(m_frmMTDR.m_clsGraph.ARCFrame);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);
				// Each raw block is written with its length; progress rises once per block, 14
				// times in all, and the final event reports 15.
				vWrite_trace_data(m_iARCTDRData, bw);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);
				vWrite_trace_data(m_iARCData, bw);

				// TDR mode
				vWrite_mode_params_struct(m_mpTDR, bw, eMode.M_TDR);
				bw.Write(m_bHaveTDR1);
				bw.Write(m_bHaveTDR2);
				bw.Write(m_bHaveTDR3);
				bw.Write(m_frmMTDR.m_iTDRActiveTrace);
				foreach (bool bVal in m_frmMTDR.m_bTDRTraceNum)
				{
					bw.Write(bVal);
				}

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);
				vWrite_trace_data(m_iTDRData1, bw);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);
				vWrite_trace_data(m_iTDRData2, bw);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);
				vWrite_trace_data(m_iTDRData3, bw);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);

				// current impulse
				vWrite_mode_params_struct(m_mpCIM, bw, eMode.M_CURRENT_IMPULSE);
				bw.Write(m_bHaveCIM);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);
				vWrite_trace_data(m_iCIMData, bw);
				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);

				// voltage decay
				vWrite_mode_params_struct(m_mpVDE, bw, eMode.M_VOLTAGE_DECAY);
				bw.Write(m_bHaveVDE);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);

				vWrite_trace_data(m_iVDEData, bw);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);
				// loop off on
				vWrite_mode_params_struct(m_mpLpOffOn, bw, eMode.M_LOOP_OFF_ON);
				bw.Write(m_bHaveLpOffOn);
				bw.Write(m_bHaveLpOffOn2);
				bw.Write(m_frmMTDR.m_iLpOffOnActiveTrace);
				foreach (bool bVal in m_frmMTDR.m_bLpOffOnTraceNum)
				{
					bw.Write(bVal);
				}

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);

				vWrite_trace_data(m_iLpOffOnData, bw);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);

				vWrite_trace_data(m_iLpOffOnData2, bw);

				// update progress
				// raise event
				vRaise_progress_event(++iProgressCnt);
			}
			catch
			{
				// The file may be left partly written.
				m_strErr = Program.s_clsLang.strGet_text(eLanguageID.DataFileWriteErr) + ": " + strName;
				eRet = eErrors.ERR_FILE_WRITE;
			}

			// close file
			if (bw != null)
			{
				// Closed outside the try so that a failed write still releases the file.
				bw.Close();
			}

			// raise progress event
			// empty progress bar when done
			vRaise_progress_event(m_iMaxFileReadSteps);
			
			return eRet;
		}

		// read specified data into array from file
		// read binary file or text file for backwards compatibility
		public eErrors eReadData(string strFile)
		{
			// Clears all data, then tries the binary file and, if opening or reading it throws,
			// the text file of the same name. On success the working buffers of the single-frame
			// modes are rebuilt from the loaded raw data.
			eErrors eRet = eErrors.ERR_NONE;
			System.IO.BinaryReader br = null;
			System.IO.StreamReader sr = null;
			string strFileName;

			m_strErr = "";

			// free previously stored data
			vClear_all_data();

			string strStreamFileName;
			// With m_bUseSpecifiedPath the name is taken as a full path, without the data
			// directory.
			if (m_bUseSpecifiedPath)
			{
				strStreamFileName = strFile + c_strTextDataFileExtension;
				strFileName = strFile + c_strDataFileExtension;
			}
			else
			{
				strStreamFileName = "\\hard disk\\Applications\\MTDR\\Data\\" + strFile + c_strTextDataFileExtension;
				strFileName = "\\hard disk\\Applications\\MTDR\\Data\\" + strFile + c_strDataFileExtension;
			}

			// first try to read file in binary format
			// if it fails, try to read file in text format
			int ii = 0;
			// ii 0 is the binary attempt and ii 1 the text attempt; the loop ends with break after
			// a read that did not throw, or when both attempts threw.
			while (ii < 2)
			{
				try
				{
					if (ii == 0) // binary
					{
						// open file
						br = new BinaryReader(File.Open(strFileName, FileMode.Open));
						// if file handle is valid
						if (br != null)
						{
							m_strFileName = strFileName;
							// A version error returned without an exception also breaks the loop,
							// so the text file is not tried then.
							eRet = eRead_data_binary(br);
							br.Close();
						}
						else
						{
							ii++;
							continue;
						}
					}
					else 
					{
						// open file
						sr = new StreamReader(strStreamFileName);
						// if file handle is valid
						if (sr != null)
						{
							m_strFileName = strStreamFileName;
							eRet = eRead_data_text(sr);
							sr.Close();
						}
					}
					break;
				}
				catch
				{
					// A read that failed midway leaves its file open.
					if (br != null)
					{
						br.Close();
					}
					if (sr != null)
					{
						sr.Close();
					}
					ii++;
					// If the text attempt then succeeds, its result replaces this error.
					eRet = eErrors.ERR_FILE_READ;
					m_strErr = Program.s_clsLang.strGet_text(eLanguageID.DataFileReadErr) + ": " + strFile;
				}
			}

			if (eRet == eErrors.ERR_NONE)
			{
				// Each working buffer is rebuilt at its mode's stored range index, doubling
				// samples at index 11.
				vCreate_working_data_buffer(eMode.M_CURRENT_IMPULSE, 0, m_mpCIM.uRangeIndex);
				vCreate_working_data_buffer(eMode.M_VOLTAGE_DECAY, 0, m_mpVDE.uRangeIndex);
				vCreate_working_data_buffer(eMode.M_LOOP_OFF_ON, 0, m_mpLpOffOn.uRangeIndex);
				vCreate_working_data_buffer(eMode.M_LOOP_OFF_ON, 1, m_mpLpOffOn.uRangeIndex);
			}

			// The final event reports the maximum, completing the progress display.
			vRaise_progress_event(m_iMaxFileReadSteps);

			return eRet;
		}

		// store current operating mode parms into arc-specific memory
		public void vSave_mode_params()
		{
			// save current gui into current op mode
			for (int ii=0; ii<m_mpNow.iY_Offset.Length; ii++)
			{
				// Graph offsets and cursors are read into m_mpNow first, then m_mpNow is copied
				// into the record of Program.s_eMode.
				m_mpNow.iY_Offset[ii] = m_frmMTDR.m_grphCtrl.iGet_y_offset(ii);
			}
			m_mpNow.iLeftCursor = m_frmMTDR.m_grphCtrl.LeftCurPos;
			m_mpNow.iRightCursor = m_frmMTDR.m_grphCtrl.RightCurPos;

			switch (Program.s_eMode)
			{
				case eMode.M_ARC:
					vCopy_mode_params(m_mpNow, m_mpARC);
					// Unless ARC and TDR are configured as independent, the shared settings also
					// go to the other of the two records.
					if (!Program.s_clsCfg.ARCTDRIndependent)
					{
						vUpdate_ARCTDR_mode_params(m_mpARC, m_mpTDR);
					}
					// Only the ARC and TDR records take their annotations from the graph.
					vSave_annotations(m_mpARC);
					break;
				case eMode.M_TDR:
					vCopy_mode_params(m_mpNow, m_mpTDR);
					if (!Program.s_clsCfg.ARCTDRIndependent)
					{
						vUpdate_ARCTDR_mode_params(m_mpTDR, m_mpARC);
					}
					vSave_annotations(m_mpTDR);
					break;
				case eMode.M_CURRENT_IMPULSE:
					vCopy_mode_params(m_mpNow, m_mpCIM);
					break;
				case eMode.M_VOLTAGE_DECAY:
					vCopy_mode_params(m_mpNow, m_mpVDE);
					break;
				case eMode.M_LOOP_OFF_ON:
					vCopy_mode_params(m_mpNow, m_mpLpOffOn);
					break;
				default:
					break;
			}
		}

		private void vSave_annotations(ModeParams mpDest)
		{
			// for each curve
			int ii, jj;
			// Each curve's list is cleared and refilled by stepping jj through the graph's
			// annotations until bGet_annotation returns false.
			GraphCtrl.structAnnotation stAnno = new GraphCtrl.structAnnotation();
			for (ii=0; ii<6; ii++)
			{
				if (mpDest.aalAnnotations[ii] != null)
				{
					mpDest.aalAnnotations[ii].Clear();
				}
				jj = 0;
				while (m_frmMTDR.m_grphCtrl.bGet_annotation(ii, ref jj, out stAnno))
				{
					if (mpDest.aalAnnotations[ii] == null)
					{
						mpDest.aalAnnotations[ii] = new ArrayList();
					}
					mpDest.aalAnnotations[ii].Add(stAnno);
				}
			}
		}

		// recall specified op mode data into opmode specific memory, setting gui where appropriate
		public void vSet_mode_params(eMode emPrev, eMode em)
		{
			// Loads the record for em into m_mpNow, sets the range limit, and pushes offsets,
			// cursors and, for ARC and TDR, annotations to the graph; emPrev matters only for the
			// cursor offset switch.
			int ii;
			switch (em)
			{
				case eMode.M_ARC:
					vCopy_mode_params(m_mpARC, m_mpNow);
					m_uMaxRangeIndex = c_uMaxRangeIndex;
					vSet_annotations(m_mpARC);
					break;
				case eMode.M_TDR:
					vCopy_mode_params(m_mpTDR, m_mpNow);
					m_uMaxRangeIndex = c_uMaxRangeIndex;
					vSet_annotations(m_mpTDR);
					break;
				case eMode.M_CURRENT_IMPULSE:
					vCopy_mode_params(m_mpCIM, m_mpNow);
					m_uMaxRangeIndex = c_uMaxSPVDRangeIndex;
					break;
				case eMode.M_VOLTAGE_DECAY:
					vCopy_mode_params(m_mpVDE, m_mpNow);
					m_uMaxRangeIndex = c_uMaxSPVDRangeIndex;
					break;
				case eMode.M_LOOP_OFF_ON:
					vCopy_mode_params(m_mpLpOffOn, m_mpNow);
					m_uMaxRangeIndex = c_uMaxSPVDRangeIndex;
					break;
				default:
					break;
			}

			// if range is too high, set to max
			if (m_mpNow.uRangeIndex > m_uMaxRangeIndex)
			{
				// An index above the mode's limit is lowered to it, so 11 becomes 9 in ARC or TDR.
				m_mpNow.uRangeIndex = m_uMaxRangeIndex;
			}

			for (ii=0; ii<m_mpNow.iY_Offset.Length; ii++)
			{
				m_frmMTDR.m_grphCtrl.vSet_y_offset(ii, m_mpNow.iY_Offset[ii]);
			}
			m_frmMTDR.m_grphCtrl.LeftCurPos = m_mpNow.iLeftCursor;
			m_frmMTDR.m_grphCtrl.RightCurPos = m_mpNow.iRightCursor;

			// Moving from ARC/TDR to a single-frame mode turns the cursor offset off; moving back
			// restores the configured setting.
			if (emPrev != em)
			{
				if (((emPrev == eMode.M_TDR) || (emPrev == eMode.M_ARC)) && ((em == eMode.M_CURRENT_IMPULSE) || (em == eMode.M_LOOP_OFF_ON) || (em == eMode.M_VOLTAGE_DECAY)))
				{
					Program.s_clsCfg.CursorOffsetActive = false;
				}
				else if (((emPrev == eMode.M_CURRENT_IMPULSE) || (emPrev == eMode.M_LOOP_OFF_ON) || (emPrev == eMode.M_VOLTAGE_DECAY)) && ((em == eMode.M_TDR) || (em == eMode.M_ARC)))
				{
					Program.s_clsCfg.CursorOffsetActive = Program.s_clsCfg.CursorOffsetActiveActual;
				}
			}

			// With the offset on, the left cursor is pinned to the configured position and the
			// right one moved past it when needed, so left 40 with right 30 become 40 and 41.
			if (Program.s_clsCfg.CursorOffsetActive)
			{
				m_frmMTDR.m_grphCtrl.LeftCurPos = Program.s_clsCfg.LeftCursorOffset;
				if (m_frmMTDR.m_grphCtrl.LeftCurPos >= m_frmMTDR.m_grphCtrl.RightCurPos)
				{
					m_frmMTDR.m_grphCtrl.RightCurPos = m_frmMTDR.m_grphCtrl.LeftCurPos + 1;
				}
			}
		}

		private void vSet_annotations(ModeParams mpSrc)
		{
			// The graph's annotations are replaced by those of the record.
			m_frmMTDR.m_clsGraph.vClear_annotations();
			for (int ii=0; ii<6; ii++)
			{
				m_frmMTDR.m_clsGraph.vEnable_annotations(mpSrc.bAnnotations[ii], ii);
				if (mpSrc.aalAnnotations[ii] != null)
				{
					for (int jj=0; jj<mpSrc.aalAnnotations[ii].Count; jj++)
					{
						GraphCtrl.structAnnotation stAnno = (GraphCtrl.structAnnotation)(mpSrc.aalAnnotations[ii][jj]);
						m_frmMTDR.m_clsGraph.vAdd_annotation(ii, stAnno.iDataPntIndex, stAnno.strDescription);
					}
				}
			}
		}

		// copy all values except paths
		void vCopy_mode_params(ModeParams mpSrc, ModeParams mpDest)
		{
			// Copies every field, including mode id, offsets and annotations; annotation lists are
			// refilled item by item, so the destination keeps its own ArrayList objects. A null
			// source list leaves the destination list unchanged.
			mpDest.bLiveData = mpSrc.bLiveData;
			mpDest.eMde = mpSrc.eMde;
			mpDest.fActualRangePct = mpSrc.fActualRangePct;
			mpDest.fCalcRange = mpSrc.fCalcRange;
			mpDest.fCalcRangePct = mpSrc.fCalcRangePct;
			mpDest.fClock = mpSrc.fClock;
			mpDest.fClockMult = mpSrc.fClockMult;
			mpDest.fRange = mpSrc.fRange;
			mpDest.iLeftCursor = mpSrc.iLeftCursor;
			mpDest.iRightCursor = mpSrc.iRightCursor;
			mpDest.iX_Offset = mpSrc.iX_Offset;

			int ii;
			// Uses the destination's length; every record has four offsets.
			for (ii=0; ii<mpDest.iY_Offset.Length; ii++)
			{
				mpDest.iY_Offset[ii] = mpSrc.iY_Offset[ii];
			}
			for (ii=0; ii<3; ii++)
			{
				mpDest.uGainIndex[ii] = mpSrc.uGainIndex[ii];
				mpDest.uPulseWidthIndex[ii] = mpSrc.uPulseWidthIndex[ii];
				mpDest.bAutoPulseWidth[ii] = mpSrc.bAutoPulseWidth[ii];
			}
			mpDest.uCurrentCurve = mpSrc.uCurrentCurve;
			mpDest.uFrameSize = mpSrc.uFrameSize;
			mpDest.uNumFrames = mpSrc.uNumFrames;
			mpDest.uNumTDRFrames = mpSrc.uNumTDRFrames;
			mpDest.uRangeIndex = mpSrc.uRangeIndex;
			mpDest.uARCTraceNum = mpSrc.uARCTraceNum;
			for (int jj=0; jj<6; jj++)
			{
				mpDest.bAnnotations[jj] = mpSrc.bAnnotations[jj];
				if (mpSrc.aalAnnotations[jj] != null)
				{
					if (mpDest.aalAnnotations[jj] != null)
					{
						mpDest.aalAnnotations[jj].Clear();
					}
					for (ii=0; ii<mpSrc.aalAnnotations[jj].Count; ii++)
					{
						if (mpDest.aalAnnotations[jj] == null)
						{
							mpDest.aalAnnotations[jj] = new ArrayList();
						}
						GraphCtrl.structAnnotation stAnno = (GraphCtrl.structAnnotation)(mpSrc.aalAnnotations[jj][ii]);
						mpDest.aalAnnotations[jj].Add(stAnno);
					}
				}
			}
		}

		// copy subset of values common for arc & tdr
		void vUpdate_ARCTDR_mode_params(ModeParams mpSrc, ModeParams mpDest)
		{
			// Copies only the settings ARC and TDR share: range values, clock, cursors, gain,
			// pulse width and frame geometry; offsets, current curve, mode id and annotations stay
			// separate.
			mpDest.bLiveData = mpSrc.bLiveData;
			mpDest.fActualRangePct = mpSrc.fActualRangePct;
			mpDest.fCalcRange = mpSrc.fCalcRange;
			mpDest.fCalcRangePct = mpSrc.fCalcRangePct;
			mpDest.fClock = mpSrc.fClock;
			mpDest.fClockMult = mpSrc.fClockMult;
			mpDest.fRange = mpSrc.fRange;
			mpDest.iLeftCursor = mpSrc.iLeftCursor;
			mpDest.iRightCursor = mpSrc.iRightCursor;

			int ii;
			for (ii=0; ii<3; ii++)
			{
				mpDest.uGainIndex[ii] = mpSrc.uGainIndex[ii];
				mpDest.uPulseWidthIndex[ii] = mpSrc.uPulseWidthIndex[ii];
				mpDest.bAutoPulseWidth[ii] = mpSrc.bAutoPulseWidth[ii];
			}
			mpDest.uFrameSize = mpSrc.uFrameSize;
			mpDest.uNumFrames = mpSrc.uNumFrames;
			mpDest.uNumTDRFrames = mpSrc.uNumTDRFrames;
			mpDest.uRangeIndex = mpSrc.uRangeIndex;
		}

		public uint uGet_points_on_display()
		{
			uint uTemp;
			// Not zoomed: one whole frame. Zoomed: the zoom window width when the selected cursor
			// lies inside it, otherwise the whole frame.
			if (!m_frmMTDR.Zoom)
			{
				uTemp = FrameSize;
			}
			else
			{
				// if left cursor is selected
				if (m_frmMTDR.m_grphCtrl.CursorSel == 0)
				{
					if ((m_frmMTDR.m_grphCtrl.LeftCurPos >= m_frmMTDR.m_grphCtrlWrld.ZoomLeft) && (m_frmMTDR.m_grphCtrl.LeftCurPos <= m_frmMTDR.m_grphCtrlWrld.ZoomRight))
					{
						uTemp = (uint)(m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.ZoomLeft);
					}
					else
					{
						uTemp = FrameSize;
					}
				}
				else
				{
					if ((m_frmMTDR.m_grphCtrl.RightCurPos >= m_frmMTDR.m_grphCtrlWrld.ZoomLeft) && (m_frmMTDR.m_grphCtrl.RightCurPos <= m_frmMTDR.m_grphCtrlWrld.ZoomRight))
					{
						uTemp = (uint)(m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.ZoomLeft);
					}
					else
					{
						uTemp = FrameSize;
					}
				}
			}
			return uTemp;
		}

		public uint uGet_data_pnts_per_pixel(int iRangeIndex)
		{
			uint uTemp;
			// Samples per pixel: the frame's sample count, or the zoom width plus one, divided by
			// the graph's XSize and raised to at least 1; 2048 samples on an XSize of 512 give 4.
			if (!m_frmMTDR.Zoom)
			{
				if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
				{
					uTemp = m_uRangeSamples[iRangeIndex];
				}
				else
				{
					uTemp = m_uSPVDRangeSamples[iRangeIndex];
				}
			}
			else
			{
				uTemp = (uint)(m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.ZoomLeft + 1);
			}

			uTemp /= (uint)m_frmMTDR.m_grphCtrl.XSize;
			if (uTemp == 0)
			{
				uTemp = 1;
			}

			return uTemp;
		}

		// set rs232 configurable parameters to default
		public void vLoad_default_config()
		{
			// based on mode
			switch (Program.s_eMode)
			{
				// Loads only the current mode's configured defaults into its record; ARC and the
				// single-frame modes set curve 0, while TDR sets all three curves and the display
				// switches.
				case eMode.M_ARC:
					m_mpARC.uRangeIndex = Program.s_clsCfg.RangeIndexARC;
					m_mpARC.uPulseWidthIndex[0] = Program.s_clsCfg.PulseWidthIndexARC;
					m_mpARC.uGainIndex[0] = Program.s_clsCfg.GainIndexARC;
					Program.s_clsCfg.vGet_Y_Offsets(eMode.M_ARC, ref m_mpARC.iY_Offset);
					m_mpARC.bAutoPulseWidth[0] = Program.s_clsCfg.AutoPulseWidthARC;
					break;
				case eMode.M_TDR:
					m_mpTDR.uRangeIndex = Program.s_clsCfg.RangeIndexTDR;
					Program.s_clsCfg.vGet_TDR_PulseWidth_Index(m_mpTDR.uPulseWidthIndex);
					Program.s_clsCfg.vGet_TDR_Gain_Index(m_mpTDR.uGainIndex);
					Program.s_clsCfg.vGet_TDR_Display(m_frmMTDR.m_bTDRTraceNum);
				
					Program.s_clsCfg.vGet_Y_Offsets(eMode.M_TDR, ref m_mpTDR.iY_Offset);
					// The configured offsets also become the graph's initial offsets for this
					// mode.
					Array.Copy(m_mpTDR.iY_Offset, m_frmMTDR.m_clsGraph.m_iInit_TDR_y_offsets, m_mpTDR.iY_Offset.Length);
					Program.s_clsCfg.vGet_Auto_PulseWidth_TDR(m_mpTDR.bAutoPulseWidth);
					// active trace
					m_frmMTDR.m_iTDRActiveTrace = Program.s_clsCfg.ActiveTDRTrace;
					m_mpTDR.uCurrentCurve = (ushort)(Program.s_clsCfg.ActiveTDRTrace);
					// if fixed mode, must update values in TDR struct
					m_mpTDR.uNumFrames = m_uRangeTraces[m_mpTDR.uRangeIndex];
					// TDR frame geometry comes straight from the range tables at the configured
					// index.
					m_mpTDR.uFrameSize = m_uRangeSamples[m_mpTDR.uRangeIndex];
					m_mpTDR.uNumTDRFrames = m_mpTDR.uNumFrames;
					break;
				case eMode.M_CURRENT_IMPULSE:
					m_mpCIM.uRangeIndex = Program.s_clsCfg.RangeIndexCIM;
					m_mpCIM.uGainIndex[0] = Program.s_clsCfg.GainIndexCIM;
					m_mpCIM.iX_Offset = 0;
					Program.s_clsCfg.vGet_Y_Offsets(eMode.M_CURRENT_IMPULSE, ref m_mpCIM.iY_Offset);
					Array.Copy(m_mpCIM.iY_Offset, m_frmMTDR.m_clsGraph.m_iInit_CIM_y_offsets, m_mpCIM.iY_Offset.Length);
					break;
				case eMode.M_VOLTAGE_DECAY:
					m_mpVDE.uRangeIndex = Program.s_clsCfg.RangeIndexVDE;
					m_mpVDE.uGainIndex[0] = Program.s_clsCfg.GainIndexVDE;
					m_mpVDE.iX_Offset = 0;
					Program.s_clsCfg.vGet_Y_Offsets(eMode.M_VOLTAGE_DECAY, ref m_mpVDE.iY_Offset);
					Array.Copy(m_mpVDE.iY_Offset, m_frmMTDR.m_clsGraph.m_iInit_VDE_y_offsets, m_mpVDE.iY_Offset.Length);
					break;
				case eMode.M_LOOP_OFF_ON:
					m_mpLpOffOn.uRangeIndex = Program.s_clsCfg.RangeIndexLpOffOn;
					m_mpLpOffOn.uGainIndex[0] = Program.s_clsCfg.GainIndexLpOffOn;
					m_frmMTDR.m_bLpOffOnTraceNum[0] = Program.s_clsCfg.DisplayLpOffOn1;
					m_frmMTDR.m_bLpOffOnTraceNum[1] = Program.s_clsCfg.DisplayLpOffOn2;
					m_mpLpOffOn.iX_Offset = 0;
					Program.s_clsCfg.vGet_Y_Offsets(eMode.M_LOOP_OFF_ON, ref m_mpLpOffOn.iY_Offset);
					Array.Copy(m_mpLpOffOn.iY_Offset, m_frmMTDR.m_clsGraph.m_iInit_LpOffOn_y_offsets, m_mpLpOffOn.iY_Offset.Length);
					break;
				default:
					break;
			}

			// The record is then made live, the clock set for its range, and m_mpNow copied back
			// so the record holds the clock as well.
			vSet_mode_params(Program.s_eMode, Program.s_eMode);

			// update clock based on range index
			vSet_clock(m_mpNow.uRangeIndex, Program.s_eMode);

			// store into current op values structure
			vSave_mode_params();
		}

		// save current parameters as default configuration
		public void vSave_default_config()
		{
			// Saves the current state first so the record matches the screen, then writes the
			// current mode's settings to the configuration and the graph's initial offsets, and
			// stores the configuration with eWrite.
			vSave_mode_params();
			// based on mode
			switch (Program.s_eMode)
			{
				case eMode.M_ARC:
					Program.s_clsCfg.RangeIndexARC = m_mpARC.uRangeIndex;
					Program.s_clsCfg.PulseWidthIndexARC = m_mpARC.uPulseWidthIndex[0];
					Program.s_clsCfg.GainIndexARC = m_mpARC.uGainIndex[0];
					Program.s_clsCfg.AutoPulseWidthARC = m_mpARC.bAutoPulseWidth[0];
					for (int ii=0; ii<m_mpARC.iY_Offset.Length; ii++)
					{
						Program.s_clsCfg.vSet_ARC_Y_Offset(ii, m_mpARC.iY_Offset[ii]);
						m_frmMTDR.m_clsGraph.m_iInit_ARC_y_offsets[ii] = m_mpARC.iY_Offset[ii];
					}
					break;
				case eMode.M_TDR:
					Program.s_clsCfg.RangeIndexTDR = m_mpTDR.uRangeIndex;
					Program.s_clsCfg.vSet_TDR_PulseWidth_Index(m_mpTDR.uPulseWidthIndex);
					Program.s_clsCfg.vSet_TDR_Gain_Index(m_mpTDR.uGainIndex);
					Program.s_clsCfg.vSet_TDR_Display(m_frmMTDR.m_bTDRTraceNum);
					Program.s_clsCfg.vSet_Auto_PulseWidth_TDR(m_mpTDR.bAutoPulseWidth);
					for (int ii=0; ii<m_mpTDR.iY_Offset.Length; ii++)
					{
						Program.s_clsCfg.vSet_TDR_Y_Offset(ii, m_mpTDR.iY_Offset[ii]);
						m_frmMTDR.m_clsGraph.m_iInit_TDR_y_offsets[ii] = m_mpTDR.iY_Offset[ii];
					}
					// active trace
					Program.s_clsCfg.ActiveTDRTrace = m_frmMTDR.m_iTDRActiveTrace;
					break;
				case eMode.M_CURRENT_IMPULSE:
					Program.s_clsCfg.RangeIndexCIM = m_mpCIM.uRangeIndex;
					Program.s_clsCfg.GainIndexCIM = m_mpCIM.uGainIndex[0];
					for (int ii=0; ii<m_mpCIM.iY_Offset.Length; ii++)
					{
						Program.s_clsCfg.vSet_CIM_Y_Offset(ii, m_mpCIM.iY_Offset[ii]);
						m_frmMTDR.m_clsGraph.m_iInit_CIM_y_offsets[ii] = m_mpCIM.iY_Offset[ii];
					}
					break;
				case eMode.M_VOLTAGE_DECAY:
					Program.s_clsCfg.RangeIndexVDE = m_mpVDE.uRangeIndex;
					Program.s_clsCfg.GainIndexVDE = m_mpVDE.uGainIndex[0];
					for (int ii=0; ii<m_mpVDE.iY_Offset.Length; ii++)
					{
						Program.s_clsCfg.vSet_VDE_Y_Offset(ii, m_mpVDE.iY_Offset[ii]);
						m_frmMTDR.m_clsGraph.m_iInit_VDE_y_offsets[ii] = m_mpVDE.iY_Offset[ii];
					}
					break;
				case eMode.M_LOOP_OFF_ON:
					Program.s_clsCfg.RangeIndexLpOffOn = m_mpLpOffOn.uRangeIndex;
					Program.s_clsCfg.GainIndexLpOffOn = m_mpLpOffOn.uGainIndex[0];
					Program.s_clsCfg.DisplayLpOffOn1 = m_frmMTDR.m_bLpOffOnTraceNum[0];
					Program.s_clsCfg.DisplayLpOffOn2 = m_frmMTDR.m_bLpOffOnTraceNum[1];
					for (int ii=0; ii<m_mpCIM.iY_Offset.Length; ii++)
					{
						Program.s_clsCfg.vSet_LpOffOn_Y_Offset(ii, m_mpLpOffOn.iY_Offset[ii]);
						m_frmMTDR.m_clsGraph.m_iInit_LpOffOn_y_offsets[ii] = m_mpLpOffOn.iY_Offset[ii];
					}
					break;
				default:
					break;
			}
			Program.s_clsCfg.eWrite();
		}

		// shift x offset, limited to +/- frame size
		public void vSet_XOffset(int iOffset)
		{
			// Adds to the shift and limits it to plus or minus uFrameSize: with a 512-sample
			// frame, 500 plus 100 gives 600 in m_iXOffSetSave and 512 in the record.
			m_mpNow.iX_Offset += iOffset;
			m_iXOffSetSave = m_mpNow.iX_Offset;
			if (m_mpNow.iX_Offset <= (-(int)m_mpNow.uFrameSize))
			{
				m_mpNow.iX_Offset = -(int)m_mpNow.uFrameSize;
			}
			else if (m_mpNow.iX_Offset >= (int)m_mpNow.uFrameSize)
			{
				m_mpNow.iX_Offset = (int)m_mpNow.uFrameSize;
			}
		}

		public void vCreate_working_data_buffer(
			eMode em, int iTrace, ushort uRange)
		{
			// Refreshes a single-frame mode's working buffer from its raw data: below index 11 a
			// straight copy of the 131072 raw shorts, leaving the second half as it was; at 11 or
			// above each raw sample is written twice to fill 262144.
			if (em == eMode.M_CURRENT_IMPULSE)
			{
				// if not SPVDRange11
				if (uRange < c_uMaxSPVDRangeIndex)
				{
					Array.Copy(m_iCIMData, m_iCIMWorkingData, m_iCIMData.Length);
				}
				else
				{
					vCopy_expand_data_buffer(m_iCIMData, m_iCIMWorkingData);
				}
			}
			else if (em == eMode.M_VOLTAGE_DECAY)
			{
				if (uRange < c_uMaxSPVDRangeIndex)
				{
					Array.Copy(m_iVDEData, m_iVDEWorkingData, m_iVDEData.Length);
				}
				else
				{
					vCopy_expand_data_buffer(m_iVDEData, m_iVDEWorkingData);
				}
			}
			else if (em == eMode.M_LOOP_OFF_ON)
			{
				if (uRange < c_uMaxSPVDRangeIndex)
				{
					// iTrace 0 is the first loop off/on trace; any other value selects the second.
					if (iTrace == 0)
					{
						Array.Copy(m_iLpOffOnData, m_iLpOffOnWorkingData, m_iLpOffOnData.Length);
					}
					else
					{
						Array.Copy(m_iLpOffOnData2, m_iLpOffOnWorkingData2, m_iLpOffOnData2.Length);
					}
				}
				else
				{
					if (iTrace == 0)
					{
						vCopy_expand_data_buffer(m_iLpOffOnData, m_iLpOffOnWorkingData);
					}
					else
					{
						vCopy_expand_data_buffer(m_iLpOffOnData2, m_iLpOffOnWorkingData2);
					}
				}
			}
		}

		// duplicates every short value, so 131072 becomes 262144
		void vCopy_expand_data_buffer(short[] iSrcBuf, short[] iDestBuf)
		{
			// Writes each source sample to two neighbouring destination slots, so a, b, c becomes
			// a, a, b, b, c, c.
			int ii, iDestIndex;
			for (ii=0, iDestIndex=0; (ii<iSrcBuf.Length) && (iDestIndex<iDestBuf.Length); ii++, iDestIndex++)
			{
				// duplicate existing sample
				iDestBuf[iDestIndex] = iSrcBuf[ii];

				// repeat sample for the sample lost during sample rate reduction
				iDestBuf[++iDestIndex] = iSrcBuf[ii];
				
			}
		}

		public void vClear_all_data()
		{
			// Resets every raw, backup, average and working buffer to zeros with the have-flags
			// false, marks the records live, clears the file name, and calls the form's update
			// methods with the current gain, pulse width and range indexes.
			m_iTDRData1 = new short[128*c_uMaxTraces];
			m_iTDRData2 = new short[128*c_uMaxTraces];
			m_iTDRData3 = new short[128*c_uMaxTraces];
			// Averages take the FrameSize of m_mpNow at this moment.
			m_farrTDRAvg1 = new float[FrameSize];
			m_farrTDRAvg2 = new float[FrameSize];
			m_farrTDRAvg3 = new float[FrameSize];
			m_bHaveTDR1 = false;
			m_bHaveTDR2 = false;
			m_bHaveTDR3 = false;
			m_iTDRDataSave1 = new short[128*c_uMaxTraces];
			m_iTDRDataSave2 = new short[128*c_uMaxTraces];
			m_iTDRDataSave3 = new short[128*c_uMaxTraces];
			m_bHaveTDRSave1 = false;
			m_bHaveTDRSave2 = false;
			m_bHaveTDRSave3 = false;
			m_iARCData = new short[128*c_uMaxTraces];
			m_iARCTDRData = new short[128*c_uMaxTraces];
			m_farrARCTDRAvg = new float[FrameSize];
			m_farrDART = new float[128*c_uMaxTraces];
			m_bHaveARC = false;
			m_bHaveARCTDR = false;
			m_iCIMData = new short[128*c_uMaxTraces];
			m_iCIMWorkingData = new short[c_uMaxWorkingDataPoints];
			m_bHaveCIM = false;
			m_iVDEData = new short[128*c_uMaxTraces];
			m_iVDEWorkingData = new short[c_uMaxWorkingDataPoints];
			m_bHaveVDE = false;
			m_iLpOffOnData = new short[128*c_uMaxTraces];
			m_iLpOffOnWorkingData = new short[c_uMaxWorkingDataPoints];
			m_bHaveLpOffOn = false;
			m_iLpOffOnData2 = new short[128*c_uMaxTraces];
			m_iLpOffOnWorkingData2 = new short[c_uMaxWorkingDataPoints];
			m_bHaveLpOffOn2 = false;
			m_iLpOffOnDataSave = new short[128*c_uMaxTraces];
			m_iLpOffOnDataSave2 = new short[128*c_uMaxTraces];
			m_bHaveLpOffOnSave = false;
			m_bHaveLpOffOnSave2 = false;
			
			// clear filename
			FileName = "";

			// set all modes to live data
			m_mpNow.bLiveData = true;
			m_mpARC.bLiveData = true;
			m_mpTDR.bLiveData = true;
			m_mpCIM.bLiveData = true;
			m_mpVDE.bLiveData = true;

			m_frmMTDR.vDisplay_mode();

			m_frmMTDR.vUpdate_gain(Program.s_clsData.GainIndex, false);

			m_frmMTDR.vUpdate_pulsewidth(Program.s_clsData.PulseWidthIndex, false);

			m_frmMTDR.vUpdate_range_hw(Program.s_clsData.RangeIndex, false);
		}
	}
}
