/*
 * Keeps the instrument's settings in one object and moves them to and from a text file of
 * key=value lines. eRead opens the file, splits each line at its first '=' and switches on the key
 * to convert the value into a field. eWrite rebuilds every line in a fixed order from the fields.
 * Array settings are stored as comma-joined values and parsed back by the vParse_line_into_array
 * overloads. Trace filtering and automatic fault location each keep a working value beside a saved
 * copy, and only the saved copy is written, so temporary changes last until vReInit_filt_auto_loc
 * or the next eRead.
 */
using System;
using System.IO;

namespace MTDR
{
    /// <summary>
    ///  All parameters stored between sessions should be stored here.
    /// </summary>
    public class clsConfig
    {
        /// <summary>
        /// Stored in the file as its integer value: PERCENT is 0 and the default, FTPERUS is 1 and
        /// MPERUS is 2. eRead casts whatever integer it finds with no range check, and
        /// strVelocityUnits shows the percent text for any value other than FTPERUS or MPERUS.
        /// </summary>
        public enum eVelUnits: int
        {
            PERCENT = 0,
            FTPERUS,
            MPERUS,
            LAST
        }

        /// <summary>
        /// Saved as 0 for FEET or 1 for METERS. strDistanceUnits treats every value other than
        /// METERS, including an out-of-range number read from the file, as feet.
        /// </summary>
        public enum eDistanceUnits: int
        {
            FEET = 0,
            METERS,
            LAST
        }

        /// <summary>
        /// Only the file name. eRead and eWrite each prefix the same fixed directory as their own
        /// literal, so a change of location has to be made in both places.
        /// </summary>
        private const string c_strConfigFile = "MTDRConfig.txt";
        /// <summary>
        /// Splits key from value. vParse_input cuts at the first occurrence only, so a value may
        /// itself contain '='; for example LastFileName=a=b gives the value a=b.
        /// </summary>
        private const string c_strSeparator = "=";

        // variables stored in config file
        private const string c_strVelocity = "Velocity";
        private const string c_strVelocityUnits = "VelocityUnits";
        private const string c_strDistanceUnits = "DistanceUnits";
        private const string c_strLanguage = "Language";
        private const string c_strDateFmt = "DateFmt";
        private const string c_strTimeFmt = "TimeFmt";
        private const string c_strDefCableType = "DefCableType";
        private const string c_strDART = "DART";
        private const string c_strVp2 = "Vp/2";
        private const string c_strLeftCursorOffset = "LeftCursorOffset";
        private const string c_strFilterTraces = "FilterTraces";
        private const string c_strFindEndOfCable = "FindEndOfCable";
        private const string c_strCIVDSameInputs = "CIVDSameInputs";
        private const string c_strInvertTDR = "InvertTDR";
        private const string c_strInvertSurgePulse = "InvertSurgePulse";
        private const string c_strInvertVoltageDecay = "InvertVoltageDecay";
        private const string c_strUseFixedRanges = "UseFixedRanges";
        private const string c_strCursorMenu = "CursorMenu";
        private const string c_strARCPlusDefault = "ARCPlusDefault";
        private const string c_strCursorOffsetActive = "CursorOffsetActive";
        private const string c_strMaxDataPntDiff = "MaxDataPntDiff";
        private const string c_strMinNumMatchingTraces = "MinNumMatchingTraces";
        private const string c_strMinARCPctTDREnergy = "MinARCPctTDREnergy";
        private const string c_strLastFileName = "LastFileName";
        private const string c_strStartupMode = "StartupMode";
        private const string c_strInternationalKeybrd = "InternationalKeybrd";
        private const string c_strPulseWidthIndexARC = "PulseWidthIndexARC";
        private const string c_strPulseWidthIndexTDR = "PulseWidthIndexTDR";
        private const string c_strGainIndexARC = "GainIndexARC";
        private const string c_strGainIndexTDR = "GainIndexTDR";
        private const string c_strGainIndexCI = "GainIndexCI";
        private const string c_strGainIndexVD = "GainIndexVD";
        private const string c_strRangeIndexARC = "RangeIndexARC";
        private const string c_strRangeIndexTDR = "RangeIndexTDR";
        private const string c_strRangeIndexCI = "RangeIndexCI";
        private const string c_strRangeIndexVD = "RangeIndexVD";
        private const string c_strDisplayTDR = "DisplayTDR";
        private const string c_strDisplayCIM1 = "DisplayCIM1";
        private const string c_strDisplayCIM2 = "DisplayCIM2";
        private const string c_strARC_Y_Offset = "ARC_Y_Offset";
        private const string c_strTDR_Y_Offset = "TDR_Y_Offset";
        private const string c_strCIM_Y_Offset = "CIM_Y_Offset";
        private const string c_strVDE_Y_Offset = "VDE_Y_Offset";
        private const string c_strTDR_1ph_3ph = "TDR_1ph_3ph";
        private const string c_strDisplayLpOffOn1 = "DisplayLpOffOn1";
        private const string c_strDisplayLpOffOn2 = "DisplayLpOffOn2";
        private const string c_strLpOffOn_Y_Offset = "LpOffOn_Y_Offset";
        private const string c_strGainIndexLpOffOn = "GainIndexLpOffOn";
        private const string c_strRangeIndexLpOffOn = "RangeIndexLpOffOn";
        private const string c_strActiveTDRTrace = "ActiveTDRTrace";
        private const string c_strAutoFaultLoc = "AutoFaultLoc";
        private const string c_strAutoRangeStartup = "AutoRangeStartup";
        private const string c_strAutoPulseWidthARC = "AutoPulseWidthARC";
        private const string c_strAutoPulseWidthTDR = "AutoPulseWidthTDR";
        /// <summary>
        /// The key text differs from the constant's name: the file holds IndependentARCTDRModes,
        /// and eRead matches the text, not the name. Changing any key text means a file saved
        /// earlier no longer sets that field, which then keeps its current value.
        /// </summary>
        private const string c_strARCTDRIndependent = "IndependentARCTDRModes";
        private const string c_strTDRIndependent = "IndependentTDRTraces";
        /// <summary>
        /// Starting value of m_fVelocity. It stays in place until a Velocity line is read or the
        /// Velocity property is set.
        /// </summary>
        public const float c_fDefVelocity = 55.0f;
        /// <summary>
        /// Result of the latest eRead or eWrite. Both methods reset it and m_strErr to no error on
        /// entry, so Err and ErrMsg never carry over from an earlier call.
        /// </summary>
        private eErrors m_eErr;
        private string m_strErr;
        private float m_fVelocity = c_fDefVelocity;
        private eVelUnits m_eVelocityUnits;
        private eDistanceUnits m_eDistUnits;
        private string m_strLanguage = "en-US";
        private clsCableType.CABLE_TYPE m_ctDefCableType;
        private bool m_bShowDART;
        private bool m_bVP_2;
        private int m_iLeftCursorOffset;
        /// <summary>
        /// Working filter flag. FilterTraces and TraceFilterEnableTemp change it without touching
        /// the saved copy.
        /// </summary>
        private bool m_bTraceFilterEnable = false;
        /// <summary>
        /// Saved copy of the filter flag. eWrite stores this rather than m_bTraceFilterEnable, and
        /// vReInit_filt_auto_loc copies it back into the working flag.
        /// </summary>
        private bool m_bTraceFilterEnableCfg = false;
        private bool m_bFindEndOfCable = false;
        private bool m_bCIVDSameInputs = true;
        private bool m_bInvertTDR;
        private bool m_bInvertSurgePulse;
        private bool m_bInvertVoltageDecay;
        private bool m_bUseFixedRanges;
        private bool m_bCursorMenu;
        /// <summary>
        /// Defaults for the static s_eDateFmt and s_eTimeFmt. They apply once for the type, not
        /// once per instance.
        /// </summary>
        private const eDateFmt c_eDefDateFmt = eDateFmt.MM_DD_YYYY;
        private const eTimeFmt c_eDefTimeFmt = eTimeFmt.T12_00;
        private const eVelUnits c_eDefVelUnits = eVelUnits.PERCENT;
        private const eDistanceUnits c_eDefDistanceUnits = eDistanceUnits.FEET;
        /// <summary>
        /// Used both as the starting value of m_uARCPlusDefault and whenever
        /// vSet_ARCPlusDefault(string) cannot convert its text.
        /// </summary>
        private const uint c_uDefARCPlusDefault = 4;

        private uint m_uARCPlusDefault = c_uDefARCPlusDefault;
        /// <summary>
        /// CursorOffsetActive and CursorOffsetActiveActual have separate setters. eRead loads both
        /// from one key, but eWrite saves only the Actual value, so a change made through
        /// CursorOffsetActive alone is not saved.
        /// </summary>
        private bool m_bCursorOffsetActive;
        private bool m_bCursorOffsetActiveActual;
        /// <summary>
        /// These three tuning limits have read-only properties. Only a line in the file can change
        /// them; otherwise these initial values stand.
        /// </summary>
        private uint m_uiMaxDataPntDiff = 10;
        private uint m_uiMinNumMatchingTraces = 5;
        private float m_fMinARCPctTDREnergy = .25f;
        private string m_strLastFileName = "";
        private eMode m_eStartupMode;
        private bool m_bInternationalKeybrd = true;
        /// <summary>
        /// A single ARC value. Its TDR counterpart below holds three entries and is saved as one
        /// comma-joined line.
        /// </summary>
        private ushort m_uPulseWidthIndexARC = 2;
        /// <summary>
        /// Three entries, all zero until loaded. The array object is never replaced; eRead and the
        /// TDR get/set methods copy values into or out of it.
        /// </summary>
        private ushort[] m_uPulseWidthIndexTDR = new ushort[3];
        private ushort m_uGainIndexARC = 5;
        private ushort[] m_uGainIndexTDR = new ushort[3];
        private ushort m_uGainIndexCIM = 5;
        private ushort m_uGainIndexVDE = 5;
        private ushort m_uRangeIndexARC;
        private ushort m_uRangeIndexTDR;
        private ushort m_uRangeIndexCIM;
        private ushort m_uRangeIndexVDE;
        /// <summary>
        /// Three display flags, all false until loaded. They are saved as True/False words joined
        /// by commas.
        /// </summary>
        private bool[] m_bDisplayTDR = new bool[3];
        private bool m_bDisplayCIM1 = true;
        private bool m_bDisplayCIM2;
        /// <summary>
        /// Four offsets per mode, all zero until loaded. vGet_Y_Offsets copies all four, and the
        /// vSet_*_Y_Offset methods accept indexes 0 to 3 only.
        /// </summary>
        private int[] m_iARC_Y_Offset = new int[4];
        private int[] m_iTDR_Y_Offset = new int[4];
        private int[] m_iCIM_Y_Offset = new int[4];
        private int[] m_iVDE_Y_Offset = new int[4];
        private int m_iActiveTDRTrace;
        private int m_iTDR_1ph_3ph = 1;
        private bool m_bDisplayLpOffOn1 = true;
        private bool m_bDisplayLpOffOn2;
        private int[] m_iLpOffOn_Y_Offset = new int[4];
        private ushort m_uGainIndexLpOffOn = 5;
        private ushort m_uRangeIndexLpOffOn;
        /// <summary>
        /// Working and saved auto-location flags. They follow the same pattern as the trace filter
        /// pair: eWrite stores the Cfg copy, and vReInit_filt_auto_loc restores the working flag
        /// from it.
        /// </summary>
        private bool m_bAutoFaultLoc = true;
        private bool m_bAutoFaultLocCfg = true;
        private bool m_AutoRangeStartup;
        private bool m_bAutoPulseWidthARC;
        /// <summary>
        /// Three entries, saved like m_bDisplayTDR.
        /// </summary>
        private bool[] m_bAutoPulseWidthTDR = new bool[3];

        private bool m_bARCTDRIndependent;
        private bool m_bTDRIndependent;

        public eErrors Err
        {
            get { return m_eErr; }
        }
        public string ErrMsg
        {
            get { return m_strErr; }
        }
        public float Velocity
        {
            get { return m_fVelocity; }
            set { m_fVelocity = value; }
        }
        public eVelUnits VelocityUnits
        {
            get { return m_eVelocityUnits; }
            set { m_eVelocityUnits = value; }
        }

        public eDistanceUnits DistanceUnits
        {
            get { return m_eDistUnits; }
            set { m_eDistUnits = value; }
        }

        public string Language
        {
            get { return m_strLanguage; }
            set { m_strLanguage = value; }
        }
        /// <summary>
        /// Static, so eRead on any instance changes the format seen through every instance and
        /// through the static DateFmt property.
        /// </summary>
        static eDateFmt s_eDateFmt = c_eDefDateFmt;
        public static eDateFmt DateFmt
        {
            get { return s_eDateFmt; }
            set { s_eDateFmt = value; }
        }

        /// <summary>
        /// Static for the same reason as s_eDateFmt: one value shared by all instances.
        /// </summary>
        static eTimeFmt s_eTimeFmt = c_eDefTimeFmt;
        public static eTimeFmt TimeFmt
        {
            get { return s_eTimeFmt; }
            set { s_eTimeFmt = value; }
        }

        public clsCableType.CABLE_TYPE DefCableType
        {
            get { return m_ctDefCableType; }
            set { m_ctDefCableType = value; }
        }

        public bool ShowDART
        {
            get { return m_bShowDART; }
            set { m_bShowDART = value; }
        }
        public bool VP2
        {
            get { return m_bVP_2; }
            set { m_bVP_2 = value; }
        }
        public int LeftCursorOffset
        {
            get { return m_iLeftCursorOffset; }
            set { m_iLeftCursorOffset = value; }
        }
        /// <summary>
        /// Backed by the same field as TraceFilterEnableTemp. Setting it changes only the working
        /// flag, so the change is neither saved by eWrite nor kept by vReInit_filt_auto_loc.
        /// </summary>
        public bool FilterTraces
        {
            get { return m_bTraceFilterEnable; }
            set { m_bTraceFilterEnable = value; }
        }

        /// <summary>
        /// Sets the working flag and the saved copy together. The new value is what eWrite stores
        /// and what vReInit_filt_auto_loc restores.
        /// </summary>
        public bool TraceFilterEnable
        {
            get { return m_bTraceFilterEnable; }
            set { m_bTraceFilterEnable = value; m_bTraceFilterEnableCfg = value; }
        }
        /// <summary>
        /// Changes only what will be saved and restored. The current working flag stays as it is
        /// until vReInit_filt_auto_loc or eRead.
        /// </summary>
        public bool TraceFilterEnableCfg
        {
            get { return m_bTraceFilterEnableCfg; }
            set { m_bTraceFilterEnableCfg = value; }
        }
        public bool TraceFilterEnableTemp
        {
            get { return m_bTraceFilterEnable; }
            set { m_bTraceFilterEnable = value; }
        }

        public bool FindEndOfCable
        {
            get { return m_bFindEndOfCable; }
            set { m_bFindEndOfCable = value; }
        }
        public bool CIVDSameInputs
        {
            get { return m_bCIVDSameInputs; }
            set { m_bCIVDSameInputs = value; }
        }
        public bool InvertTDR
        {
            get { return m_bInvertTDR; }
            set { m_bInvertTDR = value; }
        }
        public bool InvertSurgePulse
        {
            get { return m_bInvertSurgePulse; }
            set { m_bInvertSurgePulse = value; }
        }
        public bool InvertVoltageDecay
        {
            get { return m_bInvertVoltageDecay; }
            set { m_bInvertVoltageDecay = value; }
        }
        public bool UseFixedRanges
        {
            get { return m_bUseFixedRanges; }
            set { m_bUseFixedRanges = value; }
        }
        public bool CursorMenu
        {
            get { return m_bCursorMenu; }
            set { m_bCursorMenu = value; }
        }
        /// <summary>
        /// Independent of CursorOffsetActiveActual; eWrite saves only the latter.
        /// </summary>
        public bool CursorOffsetActive
        {
            get { return m_bCursorOffsetActive; }
            set { m_bCursorOffsetActive = value; }
        }

        public bool CursorOffsetActiveActual
        {
            get { return m_bCursorOffsetActiveActual; }
            set { m_bCursorOffsetActiveActual = value; }
        }
        /// <summary>
        /// No setter. eRead converts the file value with Convert.ToUInt16, so a value above 65535
        /// throws and ends the read even though the field is a uint.
        /// </summary>
        public uint MaxDataPntDiff
        {
            get { return m_uiMaxDataPntDiff; }
        }
        public uint MinNumMatchingTraces
        {
            get { return m_uiMinNumMatchingTraces; }
        }
        /// <summary>
        /// Written with two decimals ("N2"). The default 0.25 is written back as 0.25, but a value
        /// such as 0.257 is saved as 0.26.
        /// </summary>
        public float MinARCPctTDREnergy
        {
            get { return m_fMinARCPctTDREnergy; }
        }
        /// <summary>
        /// eRead takes everything after the first '=' as the name. A name containing '=' is
        /// therefore read back whole.
        /// </summary>
        public string LastFileName
        {
            get { return m_strLastFileName; }
            set { m_strLastFileName = value; }
        }

        public ushort PulseWidthIndexARC
        {
            get { return m_uPulseWidthIndexARC; }
            set { m_uPulseWidthIndexARC = value; }
        }

        public ushort GainIndexARC
        {
            get { return m_uGainIndexARC; }
            set { m_uGainIndexARC = value; }
        }

        public ushort GainIndexCIM
        {
            get { return m_uGainIndexCIM; }
            set { m_uGainIndexCIM = value; }
        }

        public ushort GainIndexVDE
        {
            get { return m_uGainIndexVDE; }
            set { m_uGainIndexVDE = value; }
        }

        public ushort RangeIndexARC
        {
            get { return m_uRangeIndexARC; }
            set { m_uRangeIndexARC = value; }
        }

        public ushort RangeIndexTDR
        {
            get { return m_uRangeIndexTDR; }
            set { m_uRangeIndexTDR = value; }
        }

        public ushort RangeIndexCIM
        {
            get { return m_uRangeIndexCIM; }
            set { m_uRangeIndexCIM = value; }
        }

        public ushort RangeIndexVDE
        {
            get { return m_uRangeIndexVDE; }
            set { m_uRangeIndexVDE = value; }
        }

        public bool DisplayCIM1
        {
            get { return m_bDisplayCIM1; }
            set { m_bDisplayCIM1 = value; }
        }

        public bool DisplayCIM2
        {
            get { return m_bDisplayCIM2; }
            set { m_bDisplayCIM2 = value; }
        }

        public int ActiveTDRTrace
        {
            get { return m_iActiveTDRTrace; }
            set { m_iActiveTDRTrace = value; }
        }

        public int TDR_1ph_3ph
        {
            get { return m_iTDR_1ph_3ph; }
            set { m_iTDR_1ph_3ph = value; }
        }

        public bool DisplayLpOffOn1
        {
            get { return m_bDisplayLpOffOn1; }
            set { m_bDisplayLpOffOn1 = value; }
        }

        public bool DisplayLpOffOn2
        {
            get { return m_bDisplayLpOffOn2; }
            set { m_bDisplayLpOffOn2 = value; }
        }

        public ushort RangeIndexLpOffOn
        {
            get { return m_uRangeIndexLpOffOn; }
            set { m_uRangeIndexLpOffOn = value; }
        }

        public ushort GainIndexLpOffOn
        {
            get { return m_uGainIndexLpOffOn; }
            set { m_uGainIndexLpOffOn = value; }
        }

        public eMode StartMode
        {
            get { return m_eStartupMode; }
            set { m_eStartupMode = value; }
        }
        public bool UseInternationalKeybrd
        {
            get { return m_bInternationalKeybrd; }
            set { m_bInternationalKeybrd = value; }
        }
        /// <summary>
        /// Sets the working flag and the saved copy together, like TraceFilterEnable.
        /// </summary>
        public bool AutoFaultLoc
        {
            get { return m_bAutoFaultLoc; }
            set { m_bAutoFaultLoc = value; m_bAutoFaultLocCfg = value; }
        }

        /// <summary>
        /// Changes only the value eWrite saves and vReInit_filt_auto_loc restores.
        /// </summary>
        public bool AutoFaultLocCfg
        {
            get { return m_bAutoFaultLocCfg; }
            set { m_bAutoFaultLocCfg = value; }
        }
        /// <summary>
        /// Changes only the working flag. eWrite ignores it, and vReInit_filt_auto_loc overwrites
        /// it.
        /// </summary>
        public bool AutoFaultLocTemp
        {
            get { return m_bAutoFaultLoc; }
            set { m_bAutoFaultLoc = value; }
        }

        public bool AutoRangeStartup
        {
            get { return m_AutoRangeStartup; }
            set { m_AutoRangeStartup = value; }
        }

        public bool AutoPulseWidthARC
        {
            get { return m_bAutoPulseWidthARC; }
            set { m_bAutoPulseWidthARC = value; }
        }

        public bool ARCTDRIndependent
        {
            get { return m_bARCTDRIndependent; }
            set { m_bARCTDRIndependent = value; }
        }

        public bool TDRIndependent
        {
            get { return m_bTDRIndependent; }
            set { m_bTDRIndependent = value; }
        }

        /// <summary>
        /// Fields start at their initializers; nothing is loaded until eRead is called.
        /// </summary>
        public clsConfig()
        {
        }

        /// <summary>
        /// Reads the configuration file from a drive.  Returns an error code depending on
        /// success or failure of the attempted read.
        /// </summary>
        /// <returns> Error code.  ERR_NONE if the file was read without error. </returns>
        public eErrors eRead()
        {
            // Stays null if the open fails, which tells the close step below whether there is
            // anything to release.
            StreamReader file = null;
            string strInput;
            string strID;
            string strValue;
            // Reset first so that a failure in this call is not confused with the result of an
            // earlier one.
            m_eErr = eErrors.ERR_NONE;
            m_strErr = "";
            try
            {
                // Opens the file in a fixed directory. If the file is missing or cannot be opened,
                // the constructor throws, the catch reports a read error, and every field keeps
                // its current value.
                file = new StreamReader("\\hard disk\\Applications\\MTDR\\" + c_strConfigFile);
                // Lines are applied in file order. A key that appears twice ends with the later
                // value, a key the file lacks keeps whatever the field already held, and an
                // unknown key is skipped.
                while ((strInput = file.ReadLine()) != null)
                {
                    // A line with no '=' or one that begins with '=' yields an empty key, which
                    // matches no case and is ignored. Keys and values are not trimmed.
                    vParse_input(strInput, out strID, out strValue);
                    switch (strID)
                    {
                        case c_strLanguage:
                            m_strLanguage = strValue;
                            break;

                        case c_strDistanceUnits:
                            // Cast without a range check: an unknown number is kept as an enum
                            // value outside the named members.
                            m_eDistUnits = (eDistanceUnits)Convert.ToInt16(strValue);
                            break;

                        case c_strVelocity:
                            // Velocity is written before DefCableType, so this line is reached
                            // first when the file comes from eWrite.
                            m_fVelocity = Program.s_clsUtils.fConvert_to_single(strValue);
                            break;

                        case c_strVelocityUnits:
                            m_eVelocityUnits = (eVelUnits)Convert.ToInt16(strValue);
                            break;

                        case c_strDateFmt:
                            s_eDateFmt = (eDateFmt)Convert.ToInt16(strValue);
                            break;

                        case c_strTimeFmt:
                            s_eTimeFmt = (eTimeFmt)Convert.ToInt16(strValue);
                            break;

                        // When the value is empty, the cable type is marked invalid and takes the
                        // current velocity. Because Velocity comes earlier in the file,
                        // m_fVelocity already holds the value read from the same file at that
                        // point.
                        case c_strDefCableType:
                            // eWrite leaves this value empty when the cable type is not valid, and
                            // the empty value marks it invalid again here.
                            if (strValue != "")
                            {
                                m_ctDefCableType = Program.s_clsCT.ctParse_line(strValue);
                                Program.s_clsCT.vSet_valid(ref m_ctDefCableType, true);
                            }
                            else
                            {
                                Program.s_clsCT.vSet_valid(ref m_ctDefCableType, false);
                                m_ctDefCableType.fVelocity = this.Velocity;
                            }
                            break;
                        case c_strDART:
                            m_bShowDART = Convert.ToBoolean(strValue);
                            break;

                        case c_strVp2:
                            m_bVP_2 = Convert.ToBoolean(strValue);
                            break;

                        case c_strLeftCursorOffset:
                            m_iLeftCursorOffset = Convert.ToInt32(strValue);
                            break;

                        case c_strFilterTraces:
                            // Loads the working flag and the saved copy together, so both start
                            // out equal to the file.
                            m_bTraceFilterEnable = Convert.ToBoolean(strValue);
                            m_bTraceFilterEnableCfg = m_bTraceFilterEnable ;
                            break;

                        case c_strFindEndOfCable:
                            m_bFindEndOfCable = Convert.ToBoolean(strValue);
                            break;

                        case c_strCIVDSameInputs:
                            m_bCIVDSameInputs = Convert.ToBoolean(strValue);
                            break;

                        case c_strInvertTDR:
                            m_bInvertTDR = Convert.ToBoolean(strValue);
                            break;

                        case c_strInvertSurgePulse:
                            m_bInvertSurgePulse = Convert.ToBoolean(strValue);
                            break;

                        case c_strInvertVoltageDecay:
                            m_bInvertVoltageDecay = Convert.ToBoolean(strValue);
                            break;

                        case c_strUseFixedRanges:
                            m_bUseFixedRanges = Convert.ToBoolean(strValue);
                            break;

                        case c_strCursorMenu:
                            m_bCursorMenu = Convert.ToBoolean(strValue);
                            break;

                        case c_strARCPlusDefault:
                            // Unlike the other numeric keys, bad text here does not end the read.
                            // vSet_ARCPlusDefault catches the conversion error and falls back to
                            // 4.
                            vSet_ARCPlusDefault(strValue);
                            break;

                        case c_strCursorOffsetActive:
                            m_bCursorOffsetActive = Convert.ToBoolean(strValue);
                            // Both cursor flags start equal to the file value; after this they can
                            // diverge through their separate setters.
                            m_bCursorOffsetActiveActual = m_bCursorOffsetActive;
                            break;

                        case c_strMaxDataPntDiff:
                            // ToUInt16 limits this uint setting to 0 to 65535 when read from the
                            // file.
                            m_uiMaxDataPntDiff = Convert.ToUInt16(strValue);
                            break;

                        case c_strMinNumMatchingTraces:
                            m_uiMinNumMatchingTraces = Convert.ToUInt32(strValue);
                            break;

                        case c_strMinARCPctTDREnergy:
                            m_fMinARCPctTDREnergy = Program.s_clsUtils.fConvert_to_single(strValue);
                            break;

                        case c_strLastFileName:
                            m_strLastFileName = strValue;
                            break;

                        case c_strPulseWidthIndexARC:
                            m_uPulseWidthIndexARC = Convert.ToUInt16(strValue);
                            break;

                        case c_strPulseWidthIndexTDR:
                            // Fills the existing three-entry array in place.
                            // vParse_line_into_array decides what happens with short, long or
                            // empty lists.
                            vParse_line_into_array(strValue, m_uPulseWidthIndexTDR);
                            break;

                        case c_strGainIndexARC:
                            m_uGainIndexARC = Convert.ToUInt16(strValue);
                            break;

                        case c_strGainIndexTDR:
                            vParse_line_into_array(strValue, m_uGainIndexTDR);
                            break;

                        case c_strGainIndexCI:
                            m_uGainIndexCIM = Convert.ToUInt16(strValue);
                            break;

                        case c_strGainIndexVD:
                            m_uGainIndexVDE = Convert.ToUInt16(strValue);
                            break;

                        case c_strRangeIndexARC:
                            m_uRangeIndexARC = Convert.ToUInt16(strValue);
                            break;

                        case c_strRangeIndexTDR:
                            m_uRangeIndexTDR = Convert.ToUInt16(strValue);
                            break;

                        case c_strRangeIndexCI:
                            m_uRangeIndexCIM = Convert.ToUInt16(strValue);
                            break;

                        case c_strRangeIndexVD:
                            m_uRangeIndexVDE = Convert.ToUInt16(strValue);
                            break;

                        case c_strDisplayTDR:
                            // Each entry is converted with Convert.ToBoolean, as in the
                            // single-flag cases.
                            vParse_line_into_array(strValue, m_bDisplayTDR);
                            break;

                        case c_strDisplayCIM1:
                            m_bDisplayCIM1 = Convert.ToBoolean(strValue);
                            break;

                        case c_strDisplayCIM2:
                            m_bDisplayCIM2 = Convert.ToBoolean(strValue);
                            break;

                        case c_strARC_Y_Offset:
                            // The four ARC offsets are filled in place from the comma list. The
                            // other Y offset keys below work the same way.
                            vParse_line_into_array(strValue, m_iARC_Y_Offset);
                            break;

                        case c_strTDR_Y_Offset:
                            vParse_line_into_array(strValue, m_iTDR_Y_Offset);
                            break;

                        case c_strCIM_Y_Offset:
                            vParse_line_into_array(strValue, m_iCIM_Y_Offset);
                            break;

                        case c_strVDE_Y_Offset:
                            vParse_line_into_array(strValue, m_iVDE_Y_Offset);
                            break;

                        case c_strActiveTDRTrace:
                            m_iActiveTDRTrace = Convert.ToInt32(strValue);
                            break;

                        case c_strTDR_1ph_3ph:
                            m_iTDR_1ph_3ph = Convert.ToInt32(strValue);
                            break;

                        case c_strDisplayLpOffOn1:
                            m_bDisplayLpOffOn1 = Convert.ToBoolean(strValue);
                            break;

                        case c_strDisplayLpOffOn2:
                            m_bDisplayLpOffOn2 = Convert.ToBoolean(strValue);
                            break;

                        case c_strLpOffOn_Y_Offset:
                            vParse_line_into_array(strValue, m_iLpOffOn_Y_Offset);
                            break;

                        case c_strGainIndexLpOffOn:
                            m_uGainIndexLpOffOn = Convert.ToUInt16(strValue);
                            break;

                        case c_strRangeIndexLpOffOn:
                            m_uRangeIndexLpOffOn = Convert.ToUInt16(strValue);
                            break;

                        case c_strStartupMode:
                            // Written as a short and read back as an unsigned 16-bit number, then
                            // cast to eMode without a range check.
                            m_eStartupMode = (eMode)Convert.ToUInt16(strValue);
                            break;

                        case c_strInternationalKeybrd:
                            m_bInternationalKeybrd = Convert.ToBoolean(strValue);
                            break;

                        case c_strAutoFaultLoc:
                            m_bAutoFaultLoc = Convert.ToBoolean(strValue);
                            // Working flag and saved copy start equal, as for FilterTraces.
                            m_bAutoFaultLocCfg=m_bAutoFaultLoc;
                            break;

                        case c_strAutoRangeStartup:
                            m_AutoRangeStartup = Convert.ToBoolean(strValue);
                            break;

                        case c_strAutoPulseWidthARC:
                            m_bAutoPulseWidthARC = Convert.ToBoolean(strValue);
                            break;

                        case c_strAutoPulseWidthTDR:
                            vParse_line_into_array(strValue, m_bAutoPulseWidthTDR);
                            break;

                        case c_strARCTDRIndependent:
                            m_bARCTDRIndependent = Convert.ToBoolean(strValue);
                            break;

                        case c_strTDRIndependent:
                            m_bTDRIndependent = Convert.ToBoolean(strValue);
                            break;
                    }
                }
            }
            catch
            {
                // Any exception from opening, reading or converting lands here and stops
                // processing. Settings already applied from earlier lines stay in place, and later
                // lines are not read.
                m_strErr = Program.s_clsLang.strGet_text(eLanguageID.CfgFileReadErr);
                m_eErr = eErrors.ERR_CONFIG_FILE_READ;
            }
            // The close sits outside the try, so the file is released on success and on failure
            // alike.
            if (file != null)
            {
                file.Close();
            }
            return (m_eErr);
        }
        /// <summary>
        /// Writes the configuration file to a drive.  Returns an error code depending on 
        /// success or failure of the attempted write.
        /// </summary>
        /// <returns> Error code.  ERR_NONE if the file was written without error.
        ///  </returns>
        public eErrors eWrite()
        {
            StreamWriter file = null;
            string strFileLine;
            int i;
            m_eErr = eErrors.ERR_NONE;
            m_strErr = "";
            try
            {
                // StreamWriter replaces any existing file, so the whole file is rebuilt each time
                // from the current fields. eRead depends on the order only in that Velocity must
                // come before DefCableType.
                file = new StreamWriter("\\hard disk\\Applications\\MTDR\\" + c_strConfigFile);
                strFileLine = c_strLanguage + c_strSeparator + m_strLanguage;
                file.WriteLine(strFileLine);

                // Enums are written as their integer values, which eRead casts back.
                i = (int)m_eDistUnits;
                strFileLine = c_strDistanceUnits + c_strSeparator + i.ToString();
                file.WriteLine(strFileLine);

                // "N2" keeps two decimals; the default 55 is written as 55.00.
                strFileLine = c_strVelocity + c_strSeparator + m_fVelocity.ToString("N2");
                file.WriteLine(strFileLine);
                i = (int)m_eVelocityUnits;
                strFileLine = c_strVelocityUnits + c_strSeparator + i.ToString();
                file.WriteLine(strFileLine);

                i = (int)s_eDateFmt;
                // Concatenating the int gives the same digits as i.ToString().
                strFileLine = c_strDateFmt + c_strSeparator + i;
                file.WriteLine(strFileLine);

                i = (int)s_eTimeFmt;
                strFileLine = c_strTimeFmt + c_strSeparator + i;
                file.WriteLine(strFileLine);

                // A cable type that is not valid is written with an empty value. eRead turns that
                // back into an invalid type carrying the saved velocity.
                if (Program.s_clsCT.bIs_valid((m_ctDefCableType)))
                {
                    strFileLine = c_strDefCableType + c_strSeparator + Program.s_clsCT.strGet_formatted_cable_type(m_ctDefCableType);
                }
                else
                {
                    strFileLine = c_strDefCableType + c_strSeparator;
                }
                file.WriteLine(strFileLine);

                strFileLine = c_strDART + c_strSeparator + m_bShowDART.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strVp2 + c_strSeparator + m_bVP_2.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strLeftCursorOffset + c_strSeparator + m_iLeftCursorOffset.ToString();
                file.WriteLine(strFileLine);

                // Writes the saved copy, not the working flag, so a filter change made through
                // FilterTraces or TraceFilterEnableTemp is not kept.
                strFileLine = c_strFilterTraces + c_strSeparator + m_bTraceFilterEnableCfg.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strFindEndOfCable + c_strSeparator + m_bFindEndOfCable.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strCIVDSameInputs + c_strSeparator + m_bCIVDSameInputs.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strInvertTDR + c_strSeparator + m_bInvertTDR.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strInvertSurgePulse + c_strSeparator + m_bInvertSurgePulse.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strInvertVoltageDecay + c_strSeparator + m_bInvertVoltageDecay.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strUseFixedRanges + c_strSeparator + m_bUseFixedRanges.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strCursorMenu + c_strSeparator + m_bCursorMenu.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strARCPlusDefault + c_strSeparator + m_uARCPlusDefault.ToString();
                file.WriteLine(strFileLine);
                // Only the Actual flag is saved; eRead copies it into both cursor flags.
                strFileLine = c_strCursorOffsetActive + c_strSeparator + m_bCursorOffsetActiveActual.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strMaxDataPntDiff + c_strSeparator + m_uiMaxDataPntDiff.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strMinNumMatchingTraces + c_strSeparator + m_uiMinNumMatchingTraces.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strMinARCPctTDREnergy + c_strSeparator + m_fMinARCPctTDREnergy.ToString("N2");
                file.WriteLine(strFileLine);

                strFileLine = c_strLastFileName + c_strSeparator + m_strLastFileName;
                file.WriteLine(strFileLine);

                strFileLine = c_strPulseWidthIndexARC + c_strSeparator + m_uPulseWidthIndexARC.ToString();
                file.WriteLine(strFileLine);

                // Joins the entries with commas and appends the last one after the loop, which
                // leaves i at Length-1. For example, {2,0,1} becomes PulseWidthIndexTDR=2,0,1 with
                // no trailing comma.
                strFileLine = c_strPulseWidthIndexTDR + c_strSeparator;
                for (i = 0; i < m_uPulseWidthIndexTDR.Length - 1; i++)
                {
                    strFileLine += m_uPulseWidthIndexTDR[i].ToString() + ",";
                }
                strFileLine += m_uPulseWidthIndexTDR[i].ToString();

                file.WriteLine(strFileLine);

                strFileLine = c_strGainIndexARC + c_strSeparator + m_uGainIndexARC.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strGainIndexTDR + c_strSeparator;
                for (i = 0; i < m_uGainIndexTDR.Length - 1; i++)
                {
                    strFileLine += m_uGainIndexTDR[i].ToString() + ",";
                }
                strFileLine += m_uGainIndexTDR[i].ToString();

                file.WriteLine(strFileLine);

                strFileLine = c_strGainIndexCI + c_strSeparator + m_uGainIndexCIM.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strGainIndexVD + c_strSeparator + m_uGainIndexVDE.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strRangeIndexARC + c_strSeparator + m_uRangeIndexARC.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strRangeIndexTDR + c_strSeparator + m_uRangeIndexTDR.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strRangeIndexCI + c_strSeparator + m_uRangeIndexCIM.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strRangeIndexVD + c_strSeparator + m_uRangeIndexVDE.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strDisplayTDR + c_strSeparator;
                for (i = 0; i < m_bDisplayTDR.Length - 1; i++)
                {
                    // Booleans come out as True or False, which Convert.ToBoolean reads back.
                    strFileLine += m_bDisplayTDR[i] + ",";
                }
                strFileLine += m_bDisplayTDR[i].ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strDisplayCIM1 + c_strSeparator + m_bDisplayCIM1.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strDisplayCIM2 + c_strSeparator + m_bDisplayCIM2.ToString();
                file.WriteLine(strFileLine);

                // Writes all four ARC offsets in the same joined form; the other Y offset lines
                // that follow repeat this pattern.
                strFileLine = c_strARC_Y_Offset + c_strSeparator;
                for (i = 0; i < m_iARC_Y_Offset.Length - 1; i++)
                {
                    strFileLine += m_iARC_Y_Offset[i].ToString() + ",";
                }
                strFileLine += m_iARC_Y_Offset[i].ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strTDR_Y_Offset + c_strSeparator;
                for (i = 0; i < m_iTDR_Y_Offset.Length - 1; i++)
                {
                    strFileLine += m_iTDR_Y_Offset[i].ToString() + ",";
                }
                strFileLine += m_iTDR_Y_Offset[i].ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strCIM_Y_Offset + c_strSeparator;
                for (i = 0; i < m_iCIM_Y_Offset.Length - 1; i++)
                {
                    strFileLine += m_iCIM_Y_Offset[i].ToString() + ",";
                }
                strFileLine += m_iCIM_Y_Offset[i].ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strVDE_Y_Offset + c_strSeparator;
                for (i = 0; i < m_iVDE_Y_Offset.Length - 1; i++)
                {
                    strFileLine += m_iVDE_Y_Offset[i].ToString() + ",";
                }
                strFileLine += m_iVDE_Y_Offset[i].ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strActiveTDRTrace + c_strSeparator + m_iActiveTDRTrace.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strTDR_1ph_3ph + c_strSeparator + m_iTDR_1ph_3ph.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strDisplayLpOffOn1 + c_strSeparator + m_bDisplayLpOffOn1.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strDisplayLpOffOn2 + c_strSeparator + m_bDisplayLpOffOn2.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strLpOffOn_Y_Offset + c_strSeparator;
                for (i = 0; i < m_iLpOffOn_Y_Offset.Length - 1; i++)
                {
                    strFileLine += m_iLpOffOn_Y_Offset[i].ToString() + ",";
                }
                strFileLine += m_iLpOffOn_Y_Offset[i].ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strGainIndexLpOffOn + c_strSeparator + m_uGainIndexLpOffOn.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strRangeIndexLpOffOn + c_strSeparator + m_uRangeIndexLpOffOn.ToString();
                file.WriteLine(strFileLine);

                // Written as a signed short; eRead reads it as an unsigned 16-bit number.
                strFileLine = c_strStartupMode + c_strSeparator + ((short)m_eStartupMode).ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strInternationalKeybrd + c_strSeparator + m_bInternationalKeybrd.ToString();
                file.WriteLine(strFileLine);

                // Writes the saved copy, so AutoFaultLocTemp changes are dropped.
                strFileLine = c_strAutoFaultLoc + c_strSeparator + m_bAutoFaultLocCfg.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strAutoRangeStartup + c_strSeparator + m_AutoRangeStartup.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strAutoPulseWidthARC + c_strSeparator + m_bAutoPulseWidthARC.ToString();
                file.WriteLine(strFileLine);
  
                strFileLine = c_strAutoPulseWidthTDR + c_strSeparator;
                for (i = 0; i < m_bAutoPulseWidthTDR.Length - 1; i++)
                {
                    strFileLine += m_bAutoPulseWidthTDR[i].ToString() + ",";
                }
                strFileLine += m_bAutoPulseWidthTDR[i].ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strARCTDRIndependent + c_strSeparator + m_bARCTDRIndependent.ToString();
                file.WriteLine(strFileLine);

                strFileLine = c_strTDRIndependent + c_strSeparator + m_bTDRIndependent.ToString();
                file.WriteLine(strFileLine);
            }
            catch
            {
                // A failure part way through leaves a file holding only the lines written before
                // it once the file is closed below. On the next eRead, the missing keys keep their
                // current values.
                m_strErr = Program.s_clsLang.strGet_text(eLanguageID.CfgFileWriteErr);
                m_eErr = eErrors.ERR_FILE_WRITE;
            }
            if (file != null)
            {
                file.Close();
            }
            return (m_eErr);
        }

        /// <summary>
        /// Splits at the first '=' and needs at least one character before it (index &gt; 0);
        /// otherwise both outputs stay empty. Nothing is trimmed, so 'Velocity = 55' yields the key
        /// 'Velocity ', which matches no case.
        /// </summary>
        private void vParse_input(string strIn, out string strID, out string strValue)
        {
            strID = "";
            strValue = "";
            int i;
            if ((i = strIn.IndexOf(c_strSeparator)) > 0)
            {
                strID = strIn.Substring(0, i);
                strValue = strIn.Substring(i + 1);
            }
        }

        /// <summary>
        /// Returns the localized abbreviation for the current unit. Any value other than METERS
        /// gives the feet text.
        /// </summary>
        public string strDistanceUnits()
        {
            string strOut; ;
            if (m_eDistUnits == eDistanceUnits.METERS)
            {
                strOut = Program.s_clsLang.strGet_text(eLanguageID.MeterAbbrev);
            }
            else
            {
                strOut = Program.s_clsLang.strGet_text(eLanguageID.FeetAbbrev);
            }

            return (strOut);
        }
        /// <summary>
        /// Returns the localized unit text. FTPERUS and MPERUS have their own texts, and every
        /// other value, including LAST or an out-of-range number, gives the percent text.
        /// </summary>
        public string strVelocityUnits()
        {
            string strOut;
            if (m_eVelocityUnits == eVelUnits.FTPERUS)
            {
                strOut = Program.s_clsLang.strGet_text(eLanguageID.FtperUSec);
            }
            else if (m_eVelocityUnits == eVelUnits.MPERUS)
            {
                strOut = Program.s_clsLang.strGet_text(eLanguageID.MPerUSec); // mps
            }
            else
            {
                strOut = Program.s_clsLang.strGet_text(eLanguageID.Percent);
            }
            return (strOut);
        }

        public string strGet_ARCPlusDefault()
        {
            return (m_uARCPlusDefault.ToString());
        }
        public uint uGet_ARCPlusDefault()
        {
            return (m_uARCPlusDefault);
        }
        /// <summary>
        /// Any conversion error, such as empty, non-numeric, negative or too large text, is caught
        /// and the default 4 is restored, so this overload does not throw on bad text.
        /// </summary>
        public void vSet_ARCPlusDefault(string strValue)
        {
            try
            {
                m_uARCPlusDefault = Convert.ToUInt32(strValue);
            }
            catch
            {
                m_uARCPlusDefault = c_uDefARCPlusDefault;
            } 
        }
        /// <summary>
        /// Stores the value as given, with no range check.
        /// </summary>
        public void vSet_ARCPlusDefault(uint uValue)
        {
            m_uARCPlusDefault = uValue;
        }

        /// <summary>
        /// Copies the four offsets of the given mode into the caller's array, which must hold at
        /// least four entries. A mode not listed leaves the array untouched. Because values are
        /// copied, later edits to iaData do not reach the stored offsets.
        /// </summary>
        public void vGet_Y_Offsets(eMode em, ref int[] iaData)
        {
            switch(em)
            {
                case eMode.M_ARC:
                    Array.Copy(m_iARC_Y_Offset, iaData, m_iARC_Y_Offset.Length);
                    break;
                case eMode.M_TDR:
                    Array.Copy(m_iTDR_Y_Offset, iaData, m_iTDR_Y_Offset.Length);
                    break;
                case eMode.M_CURRENT_IMPULSE:
                    Array.Copy(m_iCIM_Y_Offset, iaData, m_iCIM_Y_Offset.Length);
                    break;
                case eMode.M_LOOP_OFF_ON:
                    Array.Copy(m_iLpOffOn_Y_Offset, iaData, m_iLpOffOn_Y_Offset.Length);
                    break;
                case eMode.M_VOLTAGE_DECAY:
                    Array.Copy(m_iVDE_Y_Offset, iaData, m_iVDE_Y_Offset.Length);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// iIndex must be 0 to 3; other indexes throw. The new offset reaches the file only when
        /// eWrite runs. The four setters that follow behave the same for their own modes.
        /// </summary>
        public void vSet_ARC_Y_Offset(int iIndex, int iOffset)
        {
            m_iARC_Y_Offset[iIndex] = iOffset;
        }
        public void vSet_TDR_Y_Offset(int iIndex, int iOffset)
        {
            m_iTDR_Y_Offset[iIndex] = iOffset;
        }
        public void vSet_CIM_Y_Offset(int iIndex, int iOffset)
        {
            m_iCIM_Y_Offset[iIndex] = iOffset;
        }
        public void vSet_VDE_Y_Offset(int iIndex, int iOffset)
        {
            m_iVDE_Y_Offset[iIndex] = iOffset;
        }
        public void vSet_LpOffOn_Y_Offset(int iIndex, int iOffset)
        {
            m_iLpOffOn_Y_Offset[iIndex] = iOffset;
        }

        /// <summary>
        /// Fills iArray in place from a comma list. An empty string changes nothing, and a value
        /// that will not convert throws to eRead's catch. For example, '5,7' into four slots sets
        /// [0]=5 and [1]=7 and leaves [2] and [3] as they were. '1,2,3,4,5' into four slots sets 1
        /// to 4 and ignores 5.
        /// </summary>
        private void vParse_line_into_array(string strIn, int[] iArray)
        {
            if (strIn != "")
            {
                int istartIndex = 0;
                int iCommaIndex;
                int i = 0;
                // Each pass takes the text up to the next comma. The loop stops when no comma is
                // left or every slot is filled.
                while ((iCommaIndex = strIn.IndexOf(",", istartIndex)) > 0 && i < iArray.Length)
                {
                    iArray[i] = Convert.ToInt32(strIn.Substring(istartIndex, iCommaIndex - istartIndex));
                    istartIndex = iCommaIndex + 1;
                    i++;
                }
                // Takes the text after the last comma consumed. This step is skipped when the loop
                // has already filled every slot, which is how extra values are dropped.
                if (i < iArray.Length)
                {
                    iArray[i] = Convert.ToInt32(strIn.Substring(istartIndex, strIn.Length - istartIndex));
                }
            }
        }

        /// <summary>
        /// Same rules as the int overload, but each entry goes through Convert.ToUInt16, so a
        /// negative entry or one above 65535 throws.
        /// </summary>
        private void vParse_line_into_array(string strIn, ushort[] uArray)
        {
            if (strIn != "")
            {
                int istartIndex = 0;
                int iCommaIndex;
                int i = 0;

                while ((iCommaIndex = strIn.IndexOf(",", istartIndex)) > 0 && i < uArray.Length)
                {
                    uArray[i] = Convert.ToUInt16(strIn.Substring(istartIndex, iCommaIndex - istartIndex));
                    istartIndex = iCommaIndex + 1;
                    i++;
                }
                if ( i < uArray.Length )
                {
                    uArray[i] = Convert.ToUInt16(strIn.Substring(istartIndex, strIn.Length - istartIndex));
                }
            }
        }

        /// <summary>
        /// Same rules as the int overload, with each entry read by Convert.ToBoolean, which accepts
        /// True or False in any letter case.
        /// </summary>
        private void vParse_line_into_array(string strIn, bool[] bArray)
        {
            if (strIn != "")
            {
                int istartIndex = 0;
                int iCommaIndex;
                int i = 0;

                while ((iCommaIndex = strIn.IndexOf(",", istartIndex)) > 0 && i < bArray.Length)
                {
                    bArray[i] = Convert.ToBoolean(strIn.Substring(istartIndex, iCommaIndex - istartIndex));
                    istartIndex = iCommaIndex + 1;
                    i++;
                }
                if (i < bArray.Length)
                {
                    bArray[i] = Convert.ToBoolean(strIn.Substring(istartIndex, strIn.Length - istartIndex));
                }
            }
        }

        /// <summary>
        /// Discards temporary changes by setting the working filter and auto-location flags back to
        /// their saved copies. The TraceFilterEnable and AutoFaultLoc setters also write the saved
        /// copy, but only with its own value, so the saved copies are unchanged.
        /// </summary>
        public void vReInit_filt_auto_loc()
        {
            FilterTraces = m_bTraceFilterEnableCfg;
            TraceFilterEnable = m_bTraceFilterEnableCfg;
            AutoFaultLoc = m_bAutoFaultLocCfg;
        }

        /// <summary>
        /// Copies the three stored entries out to the caller, which must supply at least three
        /// slots. The stored array itself is never handed out.
        /// </summary>
        public void vGet_TDR_PulseWidth_Index(ushort[] uaData)
        {
            Array.Copy(m_uPulseWidthIndexTDR, uaData, m_uPulseWidthIndexTDR.Length);
        }

        /// <summary>
        /// Copies the first three of the caller's entries into the stored array. A shorter array
        /// throws.
        /// </summary>
        public void vSet_TDR_PulseWidth_Index(ushort[] uaData)
        {
            Array.Copy(uaData, m_uPulseWidthIndexTDR, m_uPulseWidthIndexTDR.Length);
        }

        public void vGet_TDR_Gain_Index(ushort[] uaData)
        {
            Array.Copy(m_uGainIndexTDR, uaData, m_uGainIndexTDR.Length);
        }

        public void vSet_TDR_Gain_Index(ushort[] uaData)
        {
            Array.Copy(uaData, m_uGainIndexTDR, m_uGainIndexTDR.Length);
        }

        /// <summary>
        /// Display flags are copied out and in the same way as the pulse-width indexes.
        /// </summary>
        public void vGet_TDR_Display(bool[] baData)
        {
            Array.Copy(m_bDisplayTDR, baData, m_bDisplayTDR.Length);
        }

        public void vSet_TDR_Display(bool[] baData)
        {
            Array.Copy(baData, m_bDisplayTDR, m_bDisplayTDR.Length);
        }

        /// <summary>
        /// Auto pulse-width flags are copied the same way; the caller's array needs at least three
        /// slots.
        /// </summary>
        public void vGet_Auto_PulseWidth_TDR(bool[] bData)
        {
            Array.Copy(m_bAutoPulseWidthTDR, bData, m_bAutoPulseWidthTDR.Length);
        }

        public void vSet_Auto_PulseWidth_TDR(bool[] bData)
        {
            Array.Copy(bData, m_bAutoPulseWidthTDR, m_bAutoPulseWidthTDR.Length);
        }

    }
}
