/*
 * Collects helpers shared across the program: range and velocity calculations driven by the global
 * data and configuration objects, click-speed-based step sizes for spin buttons, number and string
 * formatting, free disk space through a native call, and launching an updater from a USB drive.
 * Every spin-change method reads and then overwrites m_lSpinBtnClickTime. Two of them also share a
 * five-slot ring of recent click gaps through lGet_time_diff, so using several of them on one
 * instance lets their timings affect each other. fCalc_range_pct stores an unrounded range that
 * ActualRangePct exposes afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace MTDR
{
    public class clsUtils
    {
        //used to show user storage info
        [DllImport("coredll.dll", EntryPoint = "GetDiskFreeSpaceEx")]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out long lpFreeBytesAvailable, out long lpTotalNumberOfBytes, out long lpTotalNumberOfFreeBytes);

        #region Constants
        /// <summary>
        /// Number of recent click gaps held in the ring that lGet_time_diff averages.
        /// </summary>
        private const long c_lNumRLClicks = 5;
        #endregion

        #region Private Members

        /// <summary>
        /// Time of the last spin-button click in milliseconds (ticks divided by 10000); it starts
        /// at zero, so the first click sees a huge gap and gets the smallest step.
        /// </summary>
        long m_lSpinBtnClickTime;
        /// <summary>
        /// Ring of recent click gaps in milliseconds, written at m_lRLClickTimeIndex, which wraps
        /// from 4 back to 0.
        /// </summary>
        long[] m_lRLClickTime = new long[c_lNumRLClicks];
        long m_lRLClickTimeIndex;
        /// <summary>
        /// Unrounded range from the last fCalc_range_pct call; 0 until that has run.
        /// </summary>
        float m_fActualRangePct;
        #endregion

        #region Properties

        //**********************************************************************
        public long SpinBtnClickTime
        {
            // Writable so a caller can reset or seed the click timing used by the spin-change
            // methods.
            set { m_lSpinBtnClickTime = value; }
            get { return m_lSpinBtnClickTime; }
        }
        //**********************************************************************
        public float ActualRangePct
        {
            get { return m_fActualRangePct; }
        }

        #endregion

        public enum eSpinChange
        {
            SP_NONE,
            SP_SLOW,
            SP_NORMAL,
            SP_FAST,
            SP_MEDIUM,  //for new Zoom window
        }

        #region Constructor
        //**********************************************************************
        public clsUtils()
        {
        }
        #endregion

        #region Public Methods

        //**********************************************************************
        public float fCalc_range( int iTraces, float fClock, eMode eMode)
        {
            // Converts the stored velocity, treated as percent, into the configured units, then
            // derives the range from trace count, clock and mode and rounds it up to a whole
            // number.
            float fRange;
            float fVelocity;

            //Get velocity in proper units
            fVelocity = Program.s_clsUtils.fConvert_velocity(Program.s_clsData.Velocity,
                                     clsConfig.eVelUnits.PERCENT,
                                     Program.s_clsCfg.VelocityUnits,
                                     Program.s_clsCfg.VP2);
            
            //If the velocity units = %, convert it to distance units
            if (Program.s_clsCfg.VelocityUnits == clsConfig.eVelUnits.PERCENT)
            {
                // For PERCENT units fConvert_velocity has no matching branch and returns the value
                // unchanged, so it is scaled here with the same factors as the MPERUS and FTPERUS
                // conversions and then halved.
                if (Program.s_clsCfg.DistanceUnits == clsConfig.eDistanceUnits.METERS)
                {
                    fVelocity = 299.79245f * (fVelocity / 100) / 2;
                }
                else
                {
                    fVelocity = 983.57104f * (fVelocity / 100) / 2;
                }
            }


            // In TDR and ARC modes the trace count divides 131072, so more traces give a shorter
            // range: 1024 traces give (128 - 1) times fClock. Other modes grow with the trace
            // count and divide by the data's clock multiplier.
            if (eMode == eMode.M_TDR || eMode == MTDR.eMode.M_ARC)
            {
                fRange = (131072f / iTraces - 1) * fClock;
            }
            else
            {
                fRange = (iTraces - 1) * fClock / Program.s_clsData.ClockMult;
            }
            fRange = fRange * fVelocity;

            // Truncates and adds one, so 12.3 becomes 13 and an exact 12.0 also becomes 13.
            fRange = (int)fRange + 1;

            return fRange;
        }

        //**********************************************************************
        public float fCalc_range_pct(int iTraces, float fClock, eMode eMode)
        {
            float fRange;
            float fVelocity;

            // Unlike fCalc_range, the velocity is always taken as percent and converted straight
            // to distance units, so the configured velocity units and VP2 play no part.
            fVelocity = Program.s_clsData.Velocity;

            if (Program.s_clsCfg.DistanceUnits == clsConfig.eDistanceUnits.METERS)
            {
                fVelocity = 299.79245f * (fVelocity / 100) / 2;
            }
            else
            {
                fVelocity = 983.57104f * (fVelocity / 100) / 2;
            }


            if (eMode == eMode.M_TDR || eMode == MTDR.eMode.M_ARC)
            {
                fRange = (131072f / iTraces - 1) * fClock;
            }
            else
            {
                fRange = (iTraces - 1) * fClock / Program.s_clsData.ClockMult;
            }
            fRange = fRange * fVelocity;

            // Keeps the range before rounding so ActualRangePct can report the exact figure while
            // the return value is rounded up.
            m_fActualRangePct = fRange;

            fRange = (int)fRange + 1;

            return fRange;
        }

        //**********************************************************************
        public string strRange(float fRange, string strUnits)
        {
            string strRange;

            // N0 rounds to no decimals and adds the current culture's group separators, so 1234.6
            // with "m" gives "1,235 m" under an English culture.
            strRange = fRange.ToString("N0") + " " + strUnits;

            return strRange;
        }

        //**********************************************************************
        public float fConvert_velocity(float fVelocity,
                                       clsConfig.eVelUnits eFrom,
                                       clsConfig.eVelUnits eTo,
                                       bool bVP2)
        {
            // Only the six pairings between different units are handled; same-unit pairs return
            // the input unchanged. VP2 halves the result when converting from percent and doubles
            // it when converting to percent, so a round trip with the same flag restores the
            // value. For example, 50 percent to MPERUS gives 149.896, or 74.948 with VP2.
            if (eFrom == clsConfig.eVelUnits.PERCENT)
            {
                if (eTo == clsConfig.eVelUnits.MPERUS)
                {
                    fVelocity = fVelocity / 100 * 299.79245f;
                    if (bVP2) fVelocity /= 2;
                }
                else if (eTo == clsConfig.eVelUnits.FTPERUS)
                {
                    fVelocity = fVelocity / 100 * 983.57104f;
                    if (bVP2) fVelocity /= 2;
                }
            }
            else if (eFrom == clsConfig.eVelUnits.FTPERUS)
            {
                if (eTo == clsConfig.eVelUnits.MPERUS)
                {
                    // VP2 is not applied between the two distance units.
                    fVelocity = fVelocity / 983.57104f * 299.79245f;
                }
                else if (eTo == clsConfig.eVelUnits.PERCENT)
                {
                    fVelocity = fVelocity / 983.57104f * 100;
                    if (bVP2) fVelocity *= 2;
                }
            }
            else if (eFrom == clsConfig.eVelUnits.MPERUS)   //from meters
            {
                if (eTo == clsConfig.eVelUnits.FTPERUS)
                {
                    fVelocity = fVelocity / 299.79245f * 983.57104f;
                }
                else if (eTo == clsConfig.eVelUnits.PERCENT)
                {
                    fVelocity = fVelocity / 299.79245f * 100;
                    if (bVP2) fVelocity *= 2;
                }
            }

            return fVelocity;
        }

        //**********************************************************************
        public string strNum_to_2_chars(int iNum, string strLeadingChar)
        {
            // Only values under 10 get the prefix, so 7 with "0" becomes "07" while 42 stays "42".
            // A prefix longer than one character makes the result longer than two characters.
            string strNum = iNum.ToString();

            if (iNum < 10)
            {
                strNum = strNum.Insert(0, strLeadingChar);
            }

            return strNum;
        }

        //**********************************************************************
        public int iGet_spin_change_cursor()
        {
            int iChange;
            long lTimeDiff, lTimeNow;


            // The gap since the previous click is measured and the stored time replaced before
            // anything else, so every call counts as a click.
            lTimeNow = DateTime.Now.Ticks / 10000;

            lTimeDiff = lTimeNow - m_lSpinBtnClickTime;

            m_lSpinBtnClickTime = lTimeNow;


            // Smoothed by lGet_time_diff: gaps under half a second come back as a scaled average,
            // and longer gaps come back unchanged.
            lTimeDiff = lGet_time_diff(lTimeDiff);

            //reduce the amount if we are zoomed in for better control
            iChange = (int)Program.s_clsData.uGet_data_pnts_per_pixel(Program.s_clsData.RangeIndex);
            
            // The base step is the data points per pixel at the current range index. At one point
            // per pixel, a smoothed gap of 2 or less gives 5, and anything else gives 1. At larger
            // values the step is multiplied by 20 for a gap of 1 or less, kept up to 25, and
            // dropped to 1 beyond that.
            if (iChange == 1)
            {
                if (lTimeDiff <= 2)
                {
                    iChange *= 5;
                }
                else if (lTimeDiff <= 25)
                {
                    iChange *= 1;
                }
                else
                {
                    iChange = 1;
                }
            }
            else
            {
                if (lTimeDiff <= 1)
                {
                    iChange *= 20;
                }
                else if (lTimeDiff <= 25)
                {
                    iChange *= 1;
                }
                else
                {
                    iChange = 1;
                }
            }


            return iChange;
        }

        //**********************************************************************
        public int iGet_spin_change()
        {
            int iChange;
            long lTimeDiff, lTimeNow;


            // Uses the raw gap without smoothing: under 20 ms steps by 25, under 100 ms by 5,
            // otherwise by 1, so clicks 50 ms apart step by 5.
            lTimeNow = (DateTime.Now.Ticks / 10000);

            lTimeDiff = lTimeNow - m_lSpinBtnClickTime;

            m_lSpinBtnClickTime = lTimeNow;

            if (lTimeDiff < 20)
            {
                iChange = 25;
            }
            else if (lTimeDiff < 100)
            {
                iChange = 5;
            }
            else
            {
                iChange = 1;
            }

            return iChange;
        }

        //**********************************************************************
        public int iGet_spin_change_2(eSpinChange eSP)
        {
            int iChange;
            long lTimeDiff, lTimeNow;

            lTimeNow = DateTime.Now.Ticks / 10000;

            lTimeDiff = lTimeNow - m_lSpinBtnClickTime;

            m_lSpinBtnClickTime = lTimeNow;


            // Passes through the shared ring, so this method's clicks and
            // iGet_spin_change_cursor's clicks are averaged together.
            lTimeDiff = lGet_time_diff(lTimeDiff);

            // Only SP_FAST depends on speed: a smoothed gap of 0 gives 200, 1 to 4 gives 10, and
            // anything else gives 1. Every other value, SP_MEDIUM included, steps by 1. Five gaps
            // of 8 ms average to 8, and dividing by 10 gives 0, so the step is 200.
            if (eSP == eSpinChange.SP_FAST)
            {
                if (lTimeDiff < 1)
                {
                    iChange = 200;
                }
                else if (lTimeDiff < 5)
                {
                    iChange = 10;
                }
                else
                {
                    iChange = 1;
                }
            }
            else
            {
                iChange = 1;
            }

            return iChange;
        }
        
        //**********************************************************************
        private long lGet_time_diff(long lTimeDiff)
        {
            long lAve;
            const long HALF_SECOND = 500;
            long l;

            // A gap under half a second counts as part of a burst. The gap is stored in the ring
            // and the result is the mean of all five slots divided by 10, so five gaps of 20 ms
            // give 2.
            if (lTimeDiff < HALF_SECOND)  //in Frames this number should be less than the frame redraw time
            {
                m_lRLClickTime[m_lRLClickTimeIndex] = lTimeDiff;

                // The index is not reset when the ring is cleared, so a long gap left in slot 0
                // stays in the mean until the index wraps to it. With the index at 2, 800 in slot
                // 0 and a new gap of 40, the result is (800 + 40) / 5 = 168, divided by 10 = 16.
                if (++m_lRLClickTimeIndex >= c_lNumRLClicks)
                {
                    m_lRLClickTimeIndex = 0;
                }

                lAve = 0;
                for (l = 0; l < c_lNumRLClicks; l++)
                {
                    lAve += m_lRLClickTime[l];
                }
                lAve /= c_lNumRLClicks;
                lAve /= 10;  //increase the delta time so that larger changes are registered

            }
            else
            {
                // A gap of half a second or more clears the ring, keeps that gap in slot 0 and
                // returns it unscaled, so slow clicks reach the smallest-step branches of the
                // callers.
                for (l = 0; l < c_lNumRLClicks; l++)
                {
                    m_lRLClickTime[l] = 0;
                }
                m_lRLClickTime[0] = lTimeDiff;

                lAve = lTimeDiff;
            }

            return lAve;
        }

        //**********************************************************************
        public int iConvert_to_int32(string strNum, int iDefault)
        {
            // Convert.ToInt32 turns null into 0; text that is not an integer, or is out of range,
            // throws and yields iDefault.
            try
            {
                return Convert.ToInt32(strNum);
            }
            catch
            {
                return iDefault;
            }
        }

        //**********************************************************************
        public bool bGet_free_disk_space(out long lFreeSpace, out long lTotalDiskSpace)
        {
            bool b;
            long lNumFreeBytes;

            // The first out receives the bytes available to the caller and the second the total
            // bytes; the total free count is discarded. The native call's success flag is
            // returned.
            lFreeSpace = 0;
            lTotalDiskSpace = 0;

            b = GetDiskFreeSpaceEx("hard disk", out lFreeSpace, out lTotalDiskSpace, out lNumFreeBytes);

            return b;
        }
        //**********************************************************************
        public bool bUpdate(bool bShowUpdMsgs)
        {
            string strFile;
            string[] strFiles;
            string[] strDirs;
            bool bDone = false;
            string strMsg;
            StreamWriter sw = null;

            // bShowUpdMsgs only controls the three precondition messages (no USB drive, no Update
            // folder, empty folder). Errors after that point are always shown.
            if (!Program.s_clsUSB.bIsUSBDrive())
            {
                if (bShowUpdMsgs)
                {
                    strMsg = Program.s_clsLang.strGet_text(eLanguageID.NoUSBDrive);
                    Program.eShowMsgBox(strMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                }
            }
            else
            {
                // Appends the folder name without doubling a backslash when the drive path already
                // ends in one.
                if (Program.s_clsUSB.USBDrive.LastIndexOf("\\") == Program.s_clsUSB.USBDrive.Length-1)
                {
                    strFile = Program.s_clsUSB.USBDrive + "Update";
                }
                else
                {
                    strFile = Program.s_clsUSB.USBDrive + "\\Update";
                }

                if (!Directory.Exists(strFile))
                {
                    if (bShowUpdMsgs)
                    {
                        strMsg = Program.s_clsLang.strGet_text(eLanguageID.NoUpdateDir);
                        Program.eShowMsgBox(strMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                    }
                }
                else
                {
                    strFiles = Directory.GetFiles(strFile);
                    strDirs = Directory.GetDirectories(strFile);

                    // A folder holding only subfolders still counts as non-empty and goes ahead.
                    if (strFiles.Length == 0 && strDirs.Length == 0)
                    {
                        if (bShowUpdMsgs)
                        {
                            strMsg = Program.s_clsLang.strGet_text(eLanguageID.NoFilesInUpdateDir);
                            Program.eShowMsgBox(strMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                        }
                    }
                    else
                    {
                        strFile = strFile + "\\";

                        // Set before the optional copy: when MTDRUpdate.exe is not in the folder,
                        // the copy is skipped and the later start uses whatever copy is already on
                        // the hard disk.
                        bDone = true;
                        if (File.Exists(strFile + "MTDRUpdate.exe"))
                        {
                            try
                            {
                                // Overwrites any updater already in the application folder.
                                File.Copy(strFile + "MTDRUpdate.exe", "\\hard disk\\Applications\\MTDR\\MTDRUpdate.exe", true);
                            }
                            catch
                            {
                                //tell the user that this failed
                                bDone = false;
                                strMsg = Program.s_clsLang.strGet_text(eLanguageID.ErrUpdatingUpdPgm);
                                Program.eShowMsgBox(strMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                            }
                        }

                        if (bDone)
                        {
                            //create the text file that tells the updater where to get the files and where to copy them to
                            try
                            {
                                // The first line is the source folder with a trailing backslash,
                                // the second the destination folder; the file is replaced on each
                                // run.
                                sw = new StreamWriter("\\hard disk\\Applications\\MTDR\\MTDRUpdateFile.txt");
                                sw.WriteLine(strFile);
                                sw.WriteLine("\\hard disk\\Applications\\MTDR\\");
                            }
                            catch
                            {
                                bDone = false;
                                strMsg = Program.s_clsLang.strGet_text(eLanguageID.ErrWritingUpdFile);
                                Program.eShowMsgBox(strMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                            }

                            // Closed outside the try so a writer opened before a failing write is
                            // still released.
                            if (sw != null)
                            {
                                sw.Close();
                            }

                            // The updater starts only if its instruction file was written.
                            if (bDone)
                            {
                                try
                                {
                                    // Mono names the started program after the path as written: only
                                    // with '/' is its name the program's own, which its version reads.
                                    System.Diagnostics.Process.Start("\\hard disk\\Applications\\MTDR\\MTDRUpdate.exe".Replace('\\', '/'), "");
                                }
                                catch
                                {
                                    // A failure to start is reported, but bDone stays true, so the
                                    // method still returns true.
                                    strMsg = Program.s_clsLang.strGet_text(eLanguageID.ErrStartUpdPgm);
                                    Program.eShowMsgBox(strMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                                }
                            }
                        }
                    }
                }
            }

            return bDone;
        }

        //**********************************************************************
        public string strCreate_unique_filename()
        {
            string strExt;
            string strDate;
            string strFileName;

            // A prefix taken from the current global mode; any other mode gives an empty prefix,
            // so the name then begins with an underscore.
            switch (Program.s_eMode)
            {
                case eMode.M_ARC:
                    strExt = "ARC";
                    break;

                case eMode.M_TDR:
                    strExt = "TDR";
                    break;

                case eMode.M_VOLTAGE_DECAY:
                    strExt = "VDE";
                    break;


                case eMode.M_CURRENT_IMPULSE:
                    strExt = "CIM";
                    break;

                case eMode.M_LOOP_OFF_ON:
                    strExt = "LOOP";
                    break;

                default:
                    strExt = "";
                    break;
            }

            // Uniqueness rests on the date and time text from frmDateTime; two calls in the same
            // mode that format to the same time give the same name.
            strDate = frmDateTime.strFmt_file_date_time();

            strFileName = strExt + "_" + strDate;

            return strFileName;
        }

        //**********************************************************************
        public float fConvert_to_single(string strIn)
        {
            float f = 0;
            int i;
            string str = strIn;

            // Replaces the last '.' if there is one, otherwise the last ',', with the current
            // culture's decimal separator, so "3.5" and "3,5" both parse under any culture.
            if (((i = strIn.LastIndexOf('.')) >= 0)
                    ||
                ((i = strIn.LastIndexOf(',')) >= 0))
            {
                str = strIn.Substring(0, i) + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + strIn.Substring(i + 1);
            }

            try
            {
                // On failure a message box is shown and 0 is returned, so a failed parse gives the
                // same result as a real zero.
                f = Convert.ToSingle(str);
            }
            catch
            {
                MessageBox.Show(Program.s_clsLang.strGet_text(eLanguageID.TheString) + " " + strIn + Program.s_clsLang.strGet_text(eLanguageID.CantBeConvToDecNum),
                                Program.s_clsLang.strGet_text(eLanguageID.Error));
            }

            return f;
        }

        //**********************************************************************
        public bool bFloat_equal(float f1, float f2, ushort uNumDecPlaces)
        {
            string strFmt;
            string str1;
            string str2;

            bool bEqual;


            // Compares the values as culture-formatted text rounded to the given number of
            // decimals: at two places 1.004 and 1.001 both become "1.00" and are equal, while
            // 1.006 becomes "1.01" and is not.
            strFmt = "N" + uNumDecPlaces.ToString();

            str1 = f1.ToString(strFmt);
            str2 = f2.ToString(strFmt);

            if (str1 == str2)
            {
                bEqual = true;
            }
            else
            {
                bEqual = false;
            }

            return bEqual;
        }

        //**********************************************************************
        public string strDataPnt_to_distance(int iDataPnt, float fPointDistance, string strUnits)
        {
            float fDist;
            // A new NumberFormatInfo gives formatting that does not depend on the current culture.
            NumberFormatInfo nfi = new NumberFormatInfo();

            nfi.NumberDecimalDigits = 2;

            // The point index times the distance per point, rounded to a whole number: 123 points
            // at 0.25 gives 30.75, returned as "31" plus strUnits with no space between. Ties go
            // to the even number, so 30.5 gives 30.
            fDist = (float)Math.Round((iDataPnt * fPointDistance), 0);

            return Convert.ToString(fDist, nfi) + strUnits;
        }

        #endregion
    }
}
