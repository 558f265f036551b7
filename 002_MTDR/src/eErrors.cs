using System;

namespace MTDR
{
    #region  enums
    /// <summary>
    /// Shared result codes; ERR_NONE is 0 and means success.
    /// </summary>
    public enum eErrors:int {ERR_NONE,ERR_READ_FIFO,ERR_FIFO_FULL_TIMEOUT,
							ERR_WRITE_AMPLIFIER,ERR_CREATE_FILE_MSM0,
							ERR_WRITE_RANGE_REGISTER,ERR_WRITE_CLOCK_REGISTER,
							ERR_WRITE_RX_REGISTER,ERR_WRITE_PHASE_REGISTER,
							ERR_WRITE_PUSLE_WIDTH_REGISTER,ERR_WRITE_START_REGISTER,
							ERR_WRITE_RESET_REGISTER,ERR_FIFO_CONTROL_REGISTER,
							ERR_WRITE_GAIN_REGISTER,ERR_INVALID_DATA_FRAME,
							ERR_READ_FIFO_FULL_EMPTY,ERR_FILL_FIFO,
							ERR_READ_TEST_SWITCHES_REGISTER,ERR_FILE_WRITE,
							ERR_CONFIG_FILE_READ,ERR_FILE_READ,ERR_GET_NET_ADDR};

		/// <summary>
		/// LAST marks the count of entries and is not a real navigation target.
		/// </summary>
		public enum eNavigate:int {NAV_NONE,NAV_FIELDS,NAV_RIGHT_CURSOR,NAV_LEFT_CURSOR,
			    	               NAV_ARM,NAV_TEST,NAV_TRACE,LAST};

        /// <summary>
        /// LAST gives the number of modes and is not itself a mode.
        /// </summary>
        public enum eMode:int {M_ARC, M_TDR, M_CURRENT_IMPULSE, M_LOOP_OFF_ON, M_VOLTAGE_DECAY, LAST};


        /// <summary>
        /// LAST in both formats is a count marker, not a format.
        /// </summary>
        public enum eTimeFmt:int {T24_00,T12_00,LAST}
		public enum eDateFmt:int {DD_MM_YYYY,MM_DD_YYYY,LAST}

		//these values must be in the same order as the string values defined in c_astrLangaues
		public enum eLanguageID:int{
			AboutToChgSw, ActTDRTraceNotDisplayed, 
			AddCableTypeErr, AddChange, AM, ARC, ARCPlus, ARCPlusDefault, ARCReflection, Arm, 
			ARMED, Auto, AutoName,  AvailDiskSpace, Average, 
			AvgAbbrev, Back, Black, Blue, CableID, 
			CableType, CableTypes, Cancel, CfgFileReadErr, 
			CfgFileWriteErr, ChangeNotSaved, CI_VD,  ClearAverage, 
			ClearData, Configuration, Confirmation, CopyComplete, CopyFromUSB, 
			CopyToUSB, CurrentImpulse, CursorOffsetActive, Cursors, 
			DART, DataFileReadErr, DataFileWriteErr, Date, 
			DateFormat, DateTime, Default, Delete, Description, 
			Disarm, DistanceUnits, ErrCreating, ErrOpening, 
			Error, ErrReading, ErrStartUpdPgm, ErrUpdatingUpdPgm, ErrWriting, 
			ErrWritingUpdFile, Exit, ExitPgm, Feet, FeetAbbrev, 
			FieldsEmpty, File, FileName, FilterTraces, FixedRanges,
			FtperUSec, Gain, Green, HasBeenChangedTo, HasBeenDeleted, 
			IndexOutOfRange, Information, Insulation, InvertSurgePulse, InvertTDR, 
			InvertVoltageDecay, JobInfo, JobInfoChangedSave, JobInfoReport, JobNumber, 
			KM, KV, KVNotCorrect, Language, LastFileName, 
			Left, Load, Location, MeterAbbrev, Meters, 
			Mode, MPerUSec, NetAddr, NewCableType, NewCustomCableType, 
			NewFile, No, NoFilesInUpdateDir, NoSelection, NotEnoughRoom, 
			NoToCancelUpdate, NoUpdateDir, NoUSBDrive, Ok, Pan, 
			Percent, PhaseA, PhaseB, PhaseC, PM, 
			Preferences, Pulse, Pulse_Width, Range, Red, 
			Reset, Right, SameInputs, Save, Select,	SelectTrace, 
			SeparateInputs, SetCursorOffset, Setup, ShowTrace, Silver, 
			Size, SureDelete, SureExitPgm, SureSaveCursorOffset, SureToDelete, 
			SureToDoThis, TDR, Test, TheCableType, TheFile, 
			Time, TimeFormat, TotalDiskSpace, TraceNum, Traces, 
			TransformerID, Unzoom, Update, Velocity, VelocityNotCorrect, 
			VelocityTooLarge, VelocityTooSmall,	VelocityUnits, VelTblReadErr, VelTblWriteErr, 
			Version, Position, View, VoltageDecay, Vp, Vp2,
			WantToOverwriteFile, WantToUpdateList, Warning, Yes, YesToUpdate, 
			Zoom,
			TheString, CantBeConvToDecNum, SaveDefaults, SureSaveDefaults, LoadDefaults, 
			SureLoadDefaults,PleaseSelectTrace,TDR1Phase,TDR3Phase,Show, 
			LoopOffLoopOn, LoopOff, LoopOn, SelectModel, SetStartupMode,
			SureSetStartupMode, Defaults, NewEditDeleteCableType, SaveDefaultCableType, 
			SureSaveDefaultCableType, LoadDefaultCableType, SureLoadDefaultCableType, InternationalKeybrd, 
			AutoFaultLocation, AutoRangeStartup, AutoRanging, Print, SelectPrinter, 
			IndependentARCTDRModes, IndependentTDRTraces,ErrNewerFileVersion,ErrReadFile,
			/// <summary>
			/// LAST equals the number of text IDs and must stay last.
			/// </summary>
			LAST};


    #endregion //enums
}
