/*
 * A borderless, knob-driven menu for saving, loading, deleting and copying trace files, and for
 * opening job information. On load it localizes the button texts and fills m_ctrlList in eCtrlList
 * order, which matches the buttons' top-to-bottom layout. It also subscribes to the data object's
 * file-progress event and places itself above and beside the point given through ptLocation.
 * KeyDown moves m_iCtrlFocus through that list and, on Enter, runs vProcess_button_press, which
 * branches on the focused index. Save and load go through Program.s_clsData and report progress to
 * vUpdate_file_progress, while USB copies are streamed here with their own progress counting.
 * While a save or load runs, m_bDataIOInProgress makes KeyDown ignore keys, and Closing removes
 * the progress subscription.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace MTDR {
    //==========================================================================================
    // Form Name:   frmFile
    //
    // Description: Save a TDR trace and info
    //
    //==========================================================================================
    public partial class frmFile : Form {
        /// <summary>
        /// Must be set through ptLocation before the form is shown, because frmFile_Load reads it
        /// to place the form; Y serves as the reference for the form's bottom edge and X for its
        /// left edge.
        /// </summary>
        private Point m_ptForm;                     // Location of message form
        /// <summary>
        /// The parent form, whose graphs, cursors, analysis and control area are cleared and
        /// rebuilt when a file is loaded; its cable type is also written into the data before a
        /// save.
        /// </summary>
        private frmMTDR m_frmMTDR;
        /// <summary>
        /// Built in frmFile_Load with one slot per button, indexed by eCtrlList; it is the list
        /// that the display helpers step through when the knob turns.
        /// </summary>
        private Control [] m_ctrlList;
        /// <summary>
        /// The index of the focused button in m_ctrlList; vProcess_button_press switches on this
        /// value, so it must always hold an eCtrlList index below LAST.
        /// </summary>
        private int m_iCtrlFocus = 0;               // Control list index
        /// <summary>
        /// True only while eSaveData or vRead_data_file runs. Those paths call
        /// Application.DoEvents, which can dispatch queued key presses, so KeyDown checks this flag
        /// and drops them.
        /// </summary>
        private bool m_bDataIOInProgress = false;
        /// <summary>
        /// Set to true only when the save name equals c_strServiceMenu, just before the form
        /// closes. It is public so the owner can read it afterwards, and it is never reset here.
        /// </summary>
        public bool m_bStartServiceMenu = false;

        // File selection indexes:
        private enum eCtrlList : int { SAVE, LOAD, DELETE, JOB_INFO, COPY_TO, COPY_FROM, BACK, LAST }

        // Graph annotation marks
        private const int TICK_MARKS_Y = 0;
        private const int MINOR_MARKS_Y = 1;
        private const int MAJOR_MARKS_Y = 2;

        /// <summary>
        /// The minimum spacing, in data points, that vRead_data_file enforces between the left and
        /// right graph cursors after a load.
        /// </summary>
        private const int MIN_PTS_BETWEEN_CURSORS = 2;

        /// <summary>
        /// A save name equal to this text does not save anything; instead it sets
        /// m_bStartServiceMenu and closes the form.
        /// </summary>
        private string c_strServiceMenu = "SERVICE_MENU";
        /// <summary>
        /// The chunk size in bytes for binary copies; it is also the divisor used to size the
        /// progress bar for those copies.
        /// </summary>
        private Int32 c_iCopyBufSize = 2048;
        /// <summary>
        /// Empty until frmFile_Load sets it to the localized Cancel text in brackets. It is shown
        /// as the selector's first entry and compared with the returned name to tell a cancel from
        /// a real file.
        /// </summary>
        private string m_strNoSelection = "";

        //==========================================================================================
        // Description: Set the location of this form.
        //
        //==========================================================================================
        public Point ptLocation {
            // The property is write-only; it takes effect only if it is set before Load runs.
            set { m_ptForm = value; }
        }

        //==========================================================================================
        // Description: Send in parent for control reference.
        //
        //==========================================================================================
        public frmFile (frmMTDR frmParent) {
            InitializeComponent();

            // Only the parent reference is kept here; control lists, texts and event hookups wait
            // for the Load event.
            m_frmMTDR = frmParent;
        }

        //==========================================================================================
        // Description: Initialize this form before it is displayed
        //
        //==========================================================================================
        private void frmFile_Load (object sender, EventArgs e) {
            // Add event to handle progress bar
            Program.s_clsData.OnFileProgressData += new clsData.FileProgressHandler (vUpdate_file_progress);

            // Set the text to be returned when file select should just "go back"
            m_strNoSelection = "[" + Program.s_clsLang.strGet_text (eLanguageID.Cancel) + "]";

            // Get ready to update the progress bar for this new activity
            progressBar1.Hide ();

            // Replaces the designer's English placeholder texts with the current language's texts.
            vSet_form_text();
            // LAST equals the number of buttons (seven), so every eCtrlList value below LAST has a
            // slot; because each assignment below uses the enum index, their order does not
            // matter.
            m_ctrlList = new Control [(int) eCtrlList.LAST];
            
            m_ctrlList[(int) eCtrlList.SAVE] = btnSave;
            m_ctrlList[(int) eCtrlList.LOAD] = btnLoad;
            m_ctrlList[(int) eCtrlList.JOB_INFO] = btnJobInfo;
            m_ctrlList[(int) eCtrlList.DELETE] = btnDelete;
            m_ctrlList[(int) eCtrlList.COPY_TO] = btnCopyToUSB;
            m_ctrlList[(int) eCtrlList.COPY_FROM] = btnCopyFromUSB;
            m_ctrlList[(int) eCtrlList.BACK] = btnBack;
            
            // Focus starts on Back, so pressing Enter straight away just closes the form.
            m_iCtrlFocus = (int) eCtrlList.BACK;
            frmMTDR.s_clsDisplay.vSet_focus (m_ctrlList[m_iCtrlFocus]);

            // Places the bottom edge at the reference Y, less any border height. For example, with
            // Y = 400 and a borderless height of 285, Top = 400 - 285 - 0 = 115.
            this.Top = m_ptForm.Y - this.Size.Height - (this.Size.Height - this.ClientSize.Height);
            // Shifts Left by the non-client width; with the borderless style from
            // InitializeComponent this adds nothing and Left equals X.
            this.Left = m_ptForm.X + (this.Size.Width - this.ClientSize.Width);    // Calculate Left from right border

            this.Invalidate();
        }

        //==========================================================================================
        // Description: Reset data stream from frmFile.
        //
        //==========================================================================================
        private void frmFile_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // A new delegate for the same method and instance compares equal to the one added in
            // Load, so this removes it. Without this, the data object would keep calling
            // vUpdate_file_progress on this form after it closes.
            Program.s_clsData.OnFileProgressData -= new clsData.FileProgressHandler(vUpdate_file_progress); // Turn off progress bar
        }

        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
        /// to move the input focus between the controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData) {
            // base.ProcessDialogKey is never called, so no key gets default dialog navigation;
            // with KeyPreview on, all keys reach frmFile_KeyDown.
            return false;
        }

        //==========================================================================================
        // Description: Handle rotary switch key events
        //
        //==========================================================================================
        private void frmFile_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            Keys key = e.KeyCode;
            // Marked handled before the busy check, so keys that arrive during a save or load are
            // consumed rather than passed on.
            e.Handled = true;

            if (m_bDataIOInProgress)
                return;

            // Any accepted key hides the bar, which can still be showing after a failed save,
            // because in that case the form stays open.
            progressBar1.Hide();
            // A knob turn to the left advances to the next field and a turn to the right goes to
            // the previous one; keys other than Left, Right and Enter change nothing.
            if (frmMTDR.s_clsDisplay.bIsLeft(key))
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            else if (frmMTDR.s_clsDisplay.bIsRight(key))
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            else if (frmMTDR.s_clsDisplay.bIsEnter(key))
                vProcess_button_press(true);
        }

        //==========================================================================================
        // Description: Read MTDR trace and info file.
        //
        //==========================================================================================
        private void vRead_data_file (string strFile) {
            // Both graphs are fully cleared before reading, so no old trace, cursor or annotation
            // survives if the file does not set it.
            m_frmMTDR.vZoom(false);
            m_frmMTDR.m_grphCtrl.GraphUpperRightText = "";
            m_frmMTDR.m_grphCtrl.ClearData(); // Clear breadcrumb trace and trace counter
            m_frmMTDR.m_grphCtrl.vReset_cursors();
            m_frmMTDR.m_clsGraph.vClear_annotations();
            m_frmMTDR.m_grphCtrlWrld.ClearData();
            m_frmMTDR.m_grphCtrlWrld.vReset_cursors();
            // Lets pending paint and progress messages run, so the cleared graphs are redrawn
            // before the read may take a while.
            Application.DoEvents();
            // Read into the cleared graphs: the file sets their cursors, offsets and annotations.
            eErrors eError = Program.s_clsData.eReadData(strFile);

            // On a read error the method returns with the graphs already cleared and nothing
            // redrawn.
            if (eError != eErrors.ERR_NONE) {
                Program.eShowMsgBox(Program.s_clsData.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                return;
            }

            // Passing -1 turns every annotation off; the mode branches below then turn on only the
            // mark sets that each mode uses.
            m_frmMTDR.m_clsGraph.vEnable_annotations(false, -1);
            m_frmMTDR.m_clsAnl.vReset();

            Program.s_clsData.HaveDARTData = false;  // DART data will always be read in a DARTFile message and not in a file

            //Verify Cable Type
            if(Program.s_clsData.CableType != "")
                m_frmMTDR.vSet_cable_type(Program.s_clsCT.ctParse_line(Program.s_clsData.CableType));

            // Set control area display
            m_frmMTDR.vDisplay_gain ();
            m_frmMTDR.vDisplay_mode();
            m_frmMTDR.vDisplay_pulse_width ();
            m_frmMTDR.vUpdate_range (Program.s_clsData.RangeIndex, true);
            m_frmMTDR.vDisplay_velocity ();
            m_frmMTDR.vDisplay_mode();
            m_frmMTDR.vSet_mode_hardware();
            m_frmMTDR.vSet_text_for_mode ();
            m_frmMTDR.vSet_Test_btn_color();
            m_frmMTDR.vEnable_btns_file_live_modes(Program.s_clsData.LiveData);
            Program.s_clsData.vSave_mode_params(); // Save new parameters for this loaded file to the cfg file
 
            // Handle OTDR data
            if(Program.s_clsData.m_bHaveARC==true)  {
                // Analysis runs first because it fills m_uGoodARCTraces, which the frame selection
                // below reads. For a 3.3 file the version test fails and element 0 is used. For
                // 3.4 or 4.0, the saved trace number is kept only if its entry in m_uGoodARCTraces
                // is non-zero.
                m_frmMTDR.vAnalyze_data();

                // Only files of version 3.4 or later store the ARC trace number that was on
                // screen.
                if((Program.s_clsData.MajorFileVersion > 3) || ((Program.s_clsData.MajorFileVersion == 3) && (Program.s_clsData.MinorFileVersion >= 4)))  {
                    // First check if the saved ARC frame number was used in the ARC calculation
                    if (m_frmMTDR.m_clsAnl.m_uGoodARCTraces[Program.s_clsData.m_mpARC.uARCTraceNum] != (uint) 0)
                        m_frmMTDR.m_clsGraph.ARCFrame = Program.s_clsData.m_mpARC.uARCTraceNum;
                    else
                        // If it wasn't one used in the ARC calc., then use a valid one instead
                        m_frmMTDR.m_clsGraph.ARCFrame = m_frmMTDR.m_clsAnl.m_uGoodARCTraces[0];
                }
                else
                    m_frmMTDR.m_clsGraph.ARCFrame = m_frmMTDR.m_clsAnl.m_uGoodARCTraces[0];
            }

            // Redraw graph
            if (Program.s_eMode == eMode.M_ARC)  {
                // In ARC mode only minor and tick marks are enabled, and major marks stay off from
                // the earlier reset; trace 0 is drawn and then the selected ARC frame.
                m_frmMTDR.m_clsGraph.vEnable_annotations(true, MINOR_MARKS_Y);
                m_frmMTDR.m_clsGraph.vEnable_annotations(true, TICK_MARKS_Y);
                m_frmMTDR.m_clsGraph.vDraw_TDR(m_frmMTDR.m_grphCtrl, 0);
                eErrors eErr = m_frmMTDR.m_clsGraph.eDraw_ARC(m_frmMTDR.m_grphCtrl, m_frmMTDR.m_clsGraph.ARCFrame, 1);
                if(eErr != eErrors.ERR_NONE)
                    Program.eShowMsgBox(eErr.ToString(), MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                // This return, like the one in the TDR branch, skips the cursor adjustment at the
                // end of the method; only the remaining modes reach it.
                return;
            }
            else if (Program.s_eMode == eMode.M_TDR) {
                m_frmMTDR.m_clsGraph.vEnable_annotations(true, TICK_MARKS_Y);
                m_frmMTDR.m_clsGraph.vEnable_annotations(true, MINOR_MARKS_Y);
                m_frmMTDR.m_clsGraph.vEnable_annotations(true, MAJOR_MARKS_Y);
                // TDR mode enables all three mark sets and passes 0u to the trace-number display,
                // while every other branch passes 1u.
                m_frmMTDR.vDisplay_tdr_trace_num(0u);

                // The active trace index comes from the parent; each trace whose flag is set in
                // m_bTDRTraceNum is then drawn, using its array index as the trace number.
                Program.s_clsData.CurrentCurve = (UInt16) m_frmMTDR.m_iTDRActiveTrace;
                m_frmMTDR.vSet_Test_btn_color();
                for (int i = 0; i < m_frmMTDR.m_bTDRTraceNum.Length; i++)
                {
                    if (m_frmMTDR.m_bTDRTraceNum[i])
                        m_frmMTDR.m_clsGraph.vDraw_TDR(m_frmMTDR.m_grphCtrl, i);
                }
                return;
            }
            else if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)  {
                // Current impulse mode always works on curve 0.
                m_frmMTDR.vDisplay_tdr_trace_num (1u);
                Program.s_clsData.CurrentCurve = 0;
                m_frmMTDR.m_clsGraph.eDraw_CIM_VDE (m_frmMTDR.m_grphCtrl, 0, 0);
            }
            else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)  {
                m_frmMTDR.vDisplay_tdr_trace_num(1u);
                // Loop off/on takes the parent's active loop trace as the current curve and draws
                // every flagged trace in m_bLpOffOnTraceNum.
                Program.s_clsData.CurrentCurve = (UInt16) m_frmMTDR.m_iLpOffOnActiveTrace;

                for (int i = 0; i < m_frmMTDR.m_bLpOffOnTraceNum.Length; i++) {
                    if (m_frmMTDR.m_bLpOffOnTraceNum[i])
                        m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrl, 0, i);
                }
            }
            else {
                // Any mode not matched above is shown the same way as current impulse: curve 0 and
                // a single drawing call.
                m_frmMTDR.vDisplay_tdr_trace_num(1u);
                Program.s_clsData.CurrentCurve = 0;
                m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrl, 0, 0);
            }

            // Pulls an out-of-range right cursor back to the last point; for example, with 1000
            // points a right cursor at 1200 becomes 999.
            if (m_frmMTDR.m_grphCtrl.RightCurPos >= m_frmMTDR.m_grphCtrl.MaxDataPoints)  {
                m_frmMTDR.m_grphCtrl.RightCurPos = m_frmMTDR.m_grphCtrl.MaxDataPoints - 1;
            }

            // If the right cursor is not past the left one, it is placed MIN_PTS_BETWEEN_CURSORS
            // points to the right; for example, left 500 gives right 502. It stays on the last
            // point at most.
            if (m_frmMTDR.m_grphCtrl.RightCurPos <= m_frmMTDR.m_grphCtrl.LeftCurPos)  {
                // When the left cursor is on the last point, the cap makes both cursors equal; for
                // example, with 1000 points and left at 999, right becomes min(1001, 999) = 999.
                m_frmMTDR.m_grphCtrl.RightCurPos = Math.Min(m_frmMTDR.m_grphCtrl.LeftCurPos + MIN_PTS_BETWEEN_CURSORS, m_frmMTDR.m_grphCtrl.MaxDataPoints - 1);
            }
        }

        //==========================================================================================
        // Description: Let the user select a file
        //
        //==========================================================================================
        private string strSelect_file (string strSecondFile, frmFileSelect.eSourceDrive eSrcDrive) {
            string strFile;
            // The selector lists files from the given drive. FirstFile is the cancel entry and
            // SecondFile is an optional extra entry, such as the new-file text when saving;
            // callers pass "" when they do not need one.
            frmFileSelect frmFile = new frmFileSelect (eSrcDrive);

            frmFile.FirstFile = m_strNoSelection;
            frmFile.SecondFile = strSecondFile;

            frmFile.ShowDialog ();
            // SelectedFile is read before Dispose, because afterwards the form should no longer be
            // used. Callers treat both "" and m_strNoSelection as no choice.
            strFile = frmFile.SelectedFile;
            frmFile.Dispose();
            frmFile = null;

            return strFile;
        }

        //==========================================================================================
        // Description: Get file name
        //
        //==========================================================================================
        private string strShow_keyboard () {
            string strFile;
            clsKeyboard kbdMTDR = new clsKeyboard ();

            // Show the keyboard so that we can get a possible file name
            if ( ! kbdMTDR.bShow_keyboard (clsKeyboard.eKeyboardUse.FILE)) {
                // A cancelled keyboard returns "", which every caller treats as nothing to do.
                strFile = "";
            }
            else {
                strFile = kbdMTDR.EnteredText;
                // An entered name is stored as the last file name and written to the configuration
                // straight away, before the save itself is attempted.
                Program.s_clsCfg.LastFileName = strFile;
                Program.s_clsCfg.eWrite ();
            }
            kbdMTDR = null;

            return strFile;
        }

        //==========================================================================================
        // FUNCTION:    vUpdate_file_progress
        //
        // DESCRIPTION: Respond to progress event from the data parser. This function updates the
        //              progress bar associated with reading files or saving files. The max value
        //              has to be initialized by the caller by sending a zero count.
        //
        //==========================================================================================
        public void vUpdate_file_progress (object obj, FileProgressEventArgs e) {
            // A zero count means m_iMax is the new maximum. Any other count becomes the bar's
            // value, which ProgressBar rejects with an exception if it lies outside its range, so
            // the sender must announce the maximum first.
            if (e.m_iCnt == 0)
                progressBar1.Maximum = e.m_iMax;
            else
                progressBar1.Value = e.m_iCnt;

            // Saves and loads run on the UI thread, so this repaints the bar between steps; it
            // also dispatches key events, which is why KeyDown checks m_bDataIOInProgress.
            Application.DoEvents();
        }

        //==========================================================================================
        // Description: Determine if the current USB drive directory is still accessible.
        //
        //==========================================================================================
        private bool bIsUSBDrive() {
            // Only whether listing the USB directory throws matters, and the file list itself is
            // discarded. A null or missing path, an unplugged drive or a refused access all give
            // false.
            try {
                string[] strFiles;

                strFiles = Directory.GetFiles(Program.s_clsUSB.USBDrive);
                return true;
            }
            catch { return false; }
        }

        //==========================================================================================
        // Description: Copy a data file to or from the USB drive.
        //
        //==========================================================================================
        private void vCopy_file (bool bToUSB) {
            string strFileName;
            string strSrc = "", strDest = "";
            bool bBinaryFile = false;
            bool bCopy = true;

            // The drive is checked before any selection, so no file list is shown when it is
            // missing.
            if (!bIsUSBDrive())
                Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.NoUSBDrive), MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
            else {
                // The copy direction decides which drive the selector lists: the local data folder
                // when copying to USB, and the USB drive when copying from it.
                if (bToUSB)
                    strFileName = strSelect_file("", frmFileSelect.eSourceDrive.LOCAL);
                else
                    strFileName = strSelect_file("", frmFileSelect.eSourceDrive.USB);

                if ((strFileName != "") && (strFileName != m_strNoSelection)) {
                    if (bToUSB) {
                        // Names are appended to the USB path and c_strDataPath by plain
                        // concatenation, so both prefixes must already end with a path separator.
                        strDest = Program.s_clsUSB.USBDrive + strFileName;
                        strSrc = Program.c_strDataPath + strFileName;
                    }
                    else {
                        strSrc = Program.s_clsUSB.USBDrive + strFileName;
                        strDest = Program.c_strDataPath + strFileName;
                    }

                    // A .MTDR file at the source is copied as binary. Otherwise .CSV is assumed
                    // without checking, and a missing CSV then shows up as the open error in
                    // vCopy_text_file.
                    if (Program.s_clsData.bFile_exists(strSrc, ".MTDR")) {
                        strSrc += ".MTDR";
                        strDest += ".MTDR";
                        bBinaryFile = true;
                    }
                    else { // Must be .CSV
                        strSrc += ".CSV";
                        strDest += ".CSV";
                        bBinaryFile = false;
                    }

                    // The user is asked only when the destination already exists; answering No
                    // leaves bCopy false, so nothing is copied.
                    if (File.Exists(strDest)) {
                        if (Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.WantToOverwriteFile) + "?", MMsgBox.eMsgType.WARNING, MMsgBox.eButtons.YES_NO) == MMsgBox.eResults.YES)
                            bCopy = true;
                        else
                            bCopy = false;
                    }

                    // Do copy if all checks okay
                    if (bCopy) {
                        // The bar is reset to zero here, while each copy routine sets its own
                        // Maximum.
                        progressBar1.Show();
                        progressBar1.Value = 0;

                        if (bBinaryFile)
                            vCopy_bin_file(strDest, strSrc);
                        else
                            vCopy_text_file(strDest, strSrc);

                        // The bar is forced to full, whatever number of steps the copy counted,
                        // before the completion message is shown.
                        progressBar1.Value = progressBar1.Maximum;
                        Application.DoEvents();

                        Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.CopyComplete), MMsgBox.eMsgType.INFO, MMsgBox.eButtons.OK);

                        progressBar1.Hide();
                    }
                }
            }
        }
        //==========================================================================================
        // Description: Copy a text file.
        //
        //==========================================================================================
        private void vCopy_text_file (string strDest, string strSrc) {
            StreamReader srFileIn = null;           // File reader
            StreamWriter swFileOut = null;          // File writer
            Int32 iLine = 0, iMajor = 0, iMinor = 0;
            string strLine;
            // True while reading and false while writing, so a caught exception names the source
            // or the destination path accordingly.
            bool bSrcFile = true;

            progressBar1.Maximum = 2068; // Value greater than lines in a CSV file
            Application.DoEvents();

            // Read source text file and write destination file            
            try {
                srFileIn = new StreamReader(strSrc);
                swFileOut = new StreamWriter(strDest);

                // ReadLine strips line terminators and WriteLine adds the writer's own, so line
                // endings in the copy follow the writer and the last line always ends with one.
                while ((strLine = srFileIn.ReadLine ()) != null) {
                    // Adjust the size if needed
                    ++iLine;
                    if (iLine == 1)
                        Program.s_clsData.vParse_file_version (strLine, out iMajor, out iMinor);
                    else if (iLine == 2) {
                        if ((iMajor == 1) && (iMinor >= 4))
                            progressBar1.Maximum = Convert.ToInt32 (strLine) * 2;    // Contains both TDR and BC trace
                    }
                    else if (iLine == 3) { 
                        if (Program.s_clsData.bIs_file_current_impulse (strLine) || Program.s_clsData.bIs_file_voltage_decay (strLine))
                            progressBar1.Maximum = 256;
                    }

                    // Write the next line of the file
                    bSrcFile = false;
                    swFileOut.WriteLine (strLine);
                    // The value stops at Maximum, so a file with more lines than the estimate
                    // never pushes it out of range.
                    if (progressBar1.Value < progressBar1.Maximum)
                        progressBar1.Value += 1;
                    bSrcFile = true;
                }
            }
            catch (Exception e) {
                String strErr;
                
                // Debug.Assert shows the exception text only in debug builds; in both build types,
                // execution then continues to the user message.
                System.Diagnostics.Debug.Assert (false, e.ToString());

                // Which object is still null shows how far the copy got: no reader means opening
                // failed, no writer means creating failed, and otherwise a line transfer failed.
                if (srFileIn == null)
                    strErr = Program.s_clsLang.strGet_text(eLanguageID.ErrOpening) + strSrc;
                else if (swFileOut == null)
                    strErr = Program.s_clsLang.strGet_text(eLanguageID.ErrCreating) + strDest;
                else {
                    strErr = Program.s_clsLang.strGet_text(eLanguageID.ErrReading);
                
                    if (bSrcFile)
                        strErr = strErr + " " + strSrc;
                    else
                        strErr = strErr + " " + strDest;
                }

                Program.eShowMsgBox (strErr, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
            }

            // Both streams are closed outside the try, so they close after success and after a
            // caught failure alike.
            if (srFileIn != null)
                srFileIn.Close();

            if (swFileOut != null)
                swFileOut.Close();
        }
        //==========================================================================================
        // Description: Copy a binary file.
        //
        //==========================================================================================
        private void vCopy_bin_file (string strDest, string strSrc) {
            BinaryReader brSrc = null;              // File reader
            BinaryWriter bwDest = null;             // File writer
            byte[] byteArray;
            bool bSrcFile = true;

            try {
                // Read source file and write destination file            
                brSrc = new BinaryReader (File.Open (strSrc, FileMode.Open));
                bwDest = new BinaryWriter (File.Open (strDest, FileMode.Create));

                // Setup progress bar
                progressBar1.Maximum = (Int32) (brSrc.BaseStream.Length / c_iCopyBufSize);
                Application.DoEvents();

                while (true) {
                    bSrcFile = true;
                    // ReadBytes returns a shorter array for the last chunk and an empty one at end
                    // of file, which ends the loop.
                    byteArray = brSrc.ReadBytes (c_iCopyBufSize);
                    if (byteArray.Length == 0)
                        break;
                    
                    bSrcFile = false;
                    bwDest.Write(byteArray);

                    if (progressBar1.Value < progressBar1.Maximum)
                        progressBar1.Value += 1;
                }

            }
            catch (Exception e) {
                String strErr;

                System.Diagnostics.Debug.Assert (false, e.ToString());

                if (brSrc == null)
                    strErr = Program.s_clsLang.strGet_text(eLanguageID.ErrOpening) + strSrc;
                else if (bwDest == null)
                    strErr = Program.s_clsLang.strGet_text(eLanguageID.ErrCreating) + strDest;
                else {
                    strErr = Program.s_clsLang.strGet_text(eLanguageID.ErrReading);
                
                    if (bSrcFile)
                        strErr = strErr + " " + strSrc;
                    else
                        strErr = strErr + " " + strDest;
                }

                Program.eShowMsgBox (strErr, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
            }

            if (brSrc != null)
                brSrc.Close();

            if (bwDest != null)
                bwDest.Close();
        }

        //==========================================================================================
        // Description: Set form with proper fonts and colors
        //
        //==========================================================================================
        private void vSet_form_text () {
            // Each button gets its text in the current language.
            btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);
            btnSave.Text = Program.s_clsLang.strGet_text(eLanguageID.Save);
            btnLoad.Text = Program.s_clsLang.strGet_text(eLanguageID.Load);
            btnDelete.Text = Program.s_clsLang.strGet_text(eLanguageID.Delete);
            btnCopyToUSB.Text = Program.s_clsLang.strGet_text(eLanguageID.CopyToUSB);
            btnCopyFromUSB.Text = Program.s_clsLang.strGet_text(eLanguageID.CopyFromUSB);
            btnJobInfo.Text = Program.s_clsLang.strGet_text(eLanguageID.JobInfo);
        }

        //==========================================================================================
        // Description: Determine what form does after being pushed
        //
        //==========================================================================================
        private void vProcess_button_press (bool bSpinKnobPress) {
            string strFile;
            bool fStorage = false;

            switch(m_iCtrlFocus) {
                case (int) eCtrlList.SAVE:
                    {
                        Int64 uiTotalFreeBytes, uiTotalBytes;

                        // Saving needs at least 2,000,000 free bytes; if the free-space query
                        // itself fails, the save is allowed.
                        if (Program.s_clsUtils.bGet_free_disk_space(out uiTotalFreeBytes, out uiTotalBytes))
                            fStorage = (uiTotalFreeBytes >= 2000000L) ? true : false;
                        else
                            fStorage = true;  // If API fails, allow save

                        if (fStorage == true) {
                            bool bFileNameOkay = true;

                            // The selector offers the localized new-file text as an extra entry;
                            // choosing it opens the on-screen keyboard for a name.
                            strFile = strSelect_file (Program.s_clsLang.strGet_text(eLanguageID.NewFile), frmFileSelect.eSourceDrive.LOCAL);
                            if (strFile != m_strNoSelection) {
                                if (strFile == Program.s_clsLang.strGet_text(eLanguageID.NewFile))
                                    strFile = strShow_keyboard ();
                            
                                // An empty name, from a cancelled keyboard or an empty selection,
                                // falls through without doing anything.
                                if ((strFile != "") && (strFile != c_strServiceMenu)) {
                                    if (Program.s_clsData.bFile_exists(strFile)) {
                                        // The overwrite prompt defaults to No, so only an explicit
                                        // Yes keeps bFileNameOkay true.
                                        if (Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.WantToOverwriteFile) + ", " + strFile + "?",
                                                        MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO, MMsgBox.eResults.NO) == MMsgBox.eResults.NO)
                                            bFileNameOkay = false;
                                    }

                                    if (bFileNameOkay) {
                                        // Any .CSV with the same name in the data path is deleted
                                        // before eSaveData writes.
                                        if (Program.s_clsData.bFile_exists(strFile, ".CSV"))
                                            File.Delete(Program.c_strDataPath + strFile + ".CSV");

                                        // The date, time and formatted cable type are stored into
                                        // the data just before the save, so the file records them
                                        // as they are at save time.
                                        Program.s_clsData.FileDate = frmDateTime.strGet_def_date ();
                                        Program.s_clsData.FileTime = frmDateTime.strGet_def_time ();
                                        Program.s_clsData.CableType = Program.s_clsCT.strGet_formatted_cable_type (m_frmMTDR.m_ct);

                                        eErrors deError;

                                        progressBar1.Show();
                                        progressBar1.Value = 0;
                                        // 2068 is only the starting maximum; a zero-count progress
                                        // event from the save replaces it.
                                        progressBar1.Maximum = 2068; // Value greater than lines in a CSV file

                                        m_bDataIOInProgress = true;
                                        deError =Program.s_clsData.eSaveData(strFile);
                                        m_bDataIOInProgress = false;

                                        // After a failed save the form stays open with its bar
                                        // showing, and a successful save closes it.
                                        if (deError != eErrors.ERR_NONE) {
                                            Program.eShowMsgBox(Program.s_clsData.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                                        }
                                        else
                                            Close();
                                    }
                                }
                                else if (strFile == c_strServiceMenu) {
                                    // The service-menu name skips saving entirely; the flag is set
                                    // before Close so that it can be read once the form has
                                    // closed.
                                    m_bStartServiceMenu = true;
                                    Close();
                                }
                            }
                        }
                        else {
                            // Shown when the free-space query succeeded but reported fewer than
                            // 2,000,000 bytes.
                            Program.eShowMsgBox (Program.s_clsLang.strGet_text(eLanguageID.NotEnoughRoom), MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                        }
                    }
                    break;
                case (int) eCtrlList.LOAD:
                    strFile = strSelect_file ("", frmFileSelect.eSourceDrive.LOCAL);
                    if ((strFile != "") && (strFile != m_strNoSelection)) {
                        progressBar1.Show();
                        progressBar1.Value = 0;
                        progressBar1.Maximum = 2068; // Value greater than lines in a CSV file
                        progressBar1.Refresh();
                        Application.DoEvents();

                        // The flag is cleared right after the read returns, whether or not the
                        // read reported an error.
                        m_bDataIOInProgress = true;
                        vRead_data_file(strFile);
                        m_bDataIOInProgress = false;

                        // The form closes after any attempted load; a read error has already been
                        // shown inside vRead_data_file.
                        Close();
                    }
                    else {
                        // On cancel, the highlight is taken off Load and focus returns to Back,
                        // keeping m_iCtrlFocus in step with the display.
                        frmMTDR.s_clsDisplay.vReSet_focus (btnLoad);
                        m_iCtrlFocus = (int) eCtrlList.BACK;
                        frmMTDR.s_clsDisplay.vSet_focus (btnBack);
                    }
                    break;

                case (int) eCtrlList.JOB_INFO:
                    {
                        frmJobInfo frmJob = new frmJobInfo(m_frmMTDR);
                        // The job information dialog is placed relative to the focused button and
                        // this form, then shown modally.
                        frmJob.ptLocation = frmMTDR.s_clsDisplay.ptCalc_form_top_left(m_ctrlList[m_iCtrlFocus], this, frmJob);
                        frmJob.ShowDialog();
                        frmJob.Dispose();
                        break;
                    }

                case (int) eCtrlList.DELETE:
                    strFile = strSelect_file("", frmFileSelect.eSourceDrive.LOCAL);
                    if ((strFile != "") && (strFile != m_strNoSelection)) {
                        string strMsg = Program.s_clsLang.strGet_text(eLanguageID.SureDelete) + " " + strFile + "?";

                        // The confirmation defaults to No.
                        if (Program.eShowMsgBox(strMsg, MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO, MMsgBox.eResults.NO) == MMsgBox.eResults.YES) {
                            // The .CSV file is deleted if it exists, and otherwise the .MTDR;
                            // File.Delete does not throw when the file is absent, and the deleted
                            // message is shown either way.
                            if (Program.s_clsData.bFile_exists(strFile, ".CSV"))
                                File.Delete(Program.c_strDataPath + strFile + ".CSV");
                            else
                                File.Delete(Program.c_strDataPath + strFile + ".MTDR");

                            Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.TheFile) + ", " + strFile + ", " + Program.s_clsLang.strGet_text(eLanguageID.HasBeenDeleted), MMsgBox.eMsgType.INFO, MMsgBox.eButtons.OK);                        
                        }
                    }
                    break;
                case (int) eCtrlList.COPY_TO:
                    // Both copy directions share vCopy_file, and the argument picks which drive is
                    // the source.
                    vCopy_file (true);
                    break;
                case (int) eCtrlList.COPY_FROM:
                    vCopy_file (false);
                    break;

                case (int) eCtrlList.BACK:
                    // Closing raises Closing, which removes the progress subscription.
                    Close();
                    break;
            }
        }
        
        //==========================================================================================
        // Definition of new arguments passing the the event handler to update file progress bar.
        //
        //==========================================================================================
        public class FileProgressEventArgs : EventArgs {
            /// <summary>
            /// A count of zero announces the maximum in m_iMax, and a non-zero count is the new bar
            /// value; vUpdate_file_progress reads them in this way.
            /// </summary>
            public readonly int m_iCnt;
            public readonly int m_iMax;

            public FileProgressEventArgs(int iCnt, int iMax) {
                m_iCnt = iCnt;
                m_iMax = iMax;
            }
        }
    }
}
