/*
 * Runs the update screen. On load it sets the language, reads the source and destination folders
 * from an update file in the MTDR folder, copies every file and subfolder from source to
 * destination, and writes the on-screen status list to a log. Each step appends progress and
 * errors to lstStatus, and any failure sets the shared m_bError flag. That flag decides whether
 * the copy runs and which final message appears. The arrow keys move focus between the Close
 * button and the list or scroll the list, and Enter on Close starts the main program once no USB
 * drive is reported. clsProgramInfo supplies the version shown in the title.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace MTDRUpdate
{
    public partial class frmMTDRUpdate : Form
    {
        /// <summary>
        /// Read from the MTDR folder: the first line is the source folder and the second the
        /// destination folder.
        /// </summary>
        private const string c_strUpdateFile = "MTDRUpdateFile.txt";        // The file to get the source and destination from.
        /// <summary>
        /// Receives one line per status-list entry, written by vSave_status after the copy.
        /// </summary>
        private const string c_strUpdateLog = "MTDRUpdateLog.txt";          // The log file save the files we processed.

        public const string c_strRoot = "\\hard disk\\Applications\\";
        public const string c_strMTDRDir = @"\hard disk\Applications\MTDR\";
        public const string c_strDataPath = @"\hard disk\Applications\MTDR\Data\";

        public const string c_strMTDRUpdatePgm = "MTDRUpdate.exe";
        public const string c_strMTDRPgm = "MTDR.exe";
        /// <summary>
        /// Compared with the upper-cased file name, so this name in any casing gets the special
        /// handling in vCopy_files.
        /// </summary>
        private const string c_strCEOS = "NK.BIN";

        /// <summary>
        /// Where that file is copied, in place of the update destination.
        /// </summary>
        private const string c_strHardDisk = "\\hard disk\\";

        /// <summary>
        /// Both paths are joined directly with file and folder names, so each must end in a
        /// backslash, e.g. "\USB\Update\" + "a.dll".
        /// </summary>
        private String m_strSrc = "";                                       // Source to copy the update files from.
        private String m_strDest = "";                                      // Destination to copy the update files to.

        // Control list.
        private Control[] m_ctrlList;
        /// <summary>
        /// Index into m_ctrlList using eCtrlList values; vGet_update_file starts it at CLOSE.
        /// </summary>
        private int m_iCtrlFocus;                                   // Indicates which field has the focus.

        /// <summary>
        /// Reset only in Load; any failed step sets it, and nothing clears it afterward.
        /// </summary>
        private Boolean m_bError;                                   // Indicates if there were any errors.
        /// <summary>
        /// Set only when the OS image file is copied. It switches the success text from the Close
        /// hint to the restart hint.
        /// </summary>
        private Boolean m_bRestartSystem;                           // Indicates if the system needs to be restarted.

        /// <summary>
        /// Values index m_ctrlList; LAST is its length (2).
        /// </summary>
        private enum eCtrlList
        {
            CLOSE = 0,
            STATUS_LIST = 1,
            LAST
        }

        public frmMTDRUpdate()
        {
            InitializeComponent();
        }

        //=======================================================================
        private void frmMTDRUpdate_Load(object sender, EventArgs e)
        {
            // Created first because the key handler and the focus call in vGet_update_file go
            // through Program.s_clsDisplay.
            Program.s_clsDisplay = new clsDisplay();
            Program.s_clsDisplay.BackColor = btnClose.BackColor;

            // Read config file.
            if (!Program.s_clsCfg.bRead())
            {
                // On a failed read the default is put back explicitly before any text is loaded.
                Program.s_clsCfg.Language = clsConfig.c_strDefLanguage;
            }

            // Must come before vSet_form_text and every strGet_text call, since all shown texts
            // depend on the loaded document.
            Program.s_clsLang.vRead_lang_file(Program.s_clsCfg.Language);
            vSet_form_text();

            m_bError = false;
            Cursor.Hide();      // Hide cursor.
            clsProgramInfo clsProgram = new clsProgramInfo(this);
            lblTitle.Text += " (" + Program.s_clsLang.strGet_text(eLanguageID.Version)
                + ": " + clsProgram.strVersion() + ")";

            // This call also builds the focus list, so it must run even when the update file is
            // missing. On failure it has already shown the error text.
            vGet_update_file();

            // The copy runs only when both folder paths were read.
            if (!m_bError)
            {
                // Delay for 2 seconds.
                System.Threading.Thread.Sleep(2000);

                // Copies, logs and sets the final message in one pass. The result stays on screen
                // until Enter is pressed on Close.
                vUpdate();
            }
        }

        //=======================================================================
        private void frmMTDRUpdate_KeyDown(object sender, KeyEventArgs e)
        {
            // Marked handled so the focused control does not act on the key itself; all navigation
            // happens here.
            e.Handled = true;
            Keys keyData = e.KeyCode;

            if (Program.s_clsDisplay.bIsLeft(keyData))
            {
                // While the list has focus, left and right scroll it rather than move focus, and
                // Enter is the way back.
                if (m_iCtrlFocus == (int)eCtrlList.STATUS_LIST)
                {
                    vProcess_list(keyData);
                }
                else
                {
                    // Focus moves through m_ctrlList via the display helper. If it lands on the
                    // list with nothing selected, the first entry is selected so the list shows a
                    // position.
                    m_iCtrlFocus = Program.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus,
                        (int)eCtrlList.LAST);
                    if (m_iCtrlFocus == (int)eCtrlList.STATUS_LIST &&
                        lstStatus.SelectedIndex < 0 && lstStatus.Items.Count > 0)
                    {
                        lstStatus.SelectedIndex = 0;
                    }
                }
            }
            else if (Program.s_clsDisplay.bIsRight(keyData))
            {
                if (m_iCtrlFocus == (int)eCtrlList.STATUS_LIST)
                {
                    vProcess_list(keyData);
                }
                else
                {
                    m_iCtrlFocus = Program.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus,
                        (int)eCtrlList.LAST);
                    if (m_iCtrlFocus == (int)eCtrlList.STATUS_LIST &&
                        lstStatus.SelectedIndex < 0 && lstStatus.Items.Count > 0)
                    {
                        lstStatus.SelectedIndex = 0;
                    }
                }
            }
            else if (Program.s_clsDisplay.bIsEnter(keyData))
            {
                if (m_iCtrlFocus == (int)eCtrlList.STATUS_LIST)
                {
                    // Enter on the list hands focus back through iPrev_field instead of starting
                    // anything.
                    m_iCtrlFocus = Program.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus,
                        (int)eCtrlList.LAST);
                }
                else if (m_iCtrlFocus == (int)eCtrlList.CLOSE)
                {
                    // The main program is started only when no USB drive is reported; otherwise
                    // the user is told to remove it and nothing else happens.
                    clsUSB clsUSBUpdate = new clsUSB();
                    if (clsUSBUpdate.bIsUSBDrive())
                    {
                        Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.RemoveUSB),
                            MMsgBox.eMsgType.WARNING, MMsgBox.eButtons.OK);
                    }
                    else
                    {
                        Boolean bStarted = false;
                        try
                        {
                            // Mono takes the started program's folder, where it looks for
                            // GraphCtrl.dll, from the path as written: only with '/' is it the
                            // program folder.
                            System.Diagnostics.Process.Start(c_strMTDRDir.Replace('\\', '/') + c_strMTDRPgm, "");
                            // Reached only when Process.Start returns without an exception.
                            bStarted = true;
                        }
                        catch
                        {
                            String strMsg = Program.s_clsLang.strGet_text(eLanguageID.CantStartMTDR)
                                + " " + c_strMTDRPgm;

                            // The failure goes into the list and the label switches to the error
                            // text; the form stays open, so Enter can be pressed again.
                            vAdd_to_status_list(strMsg);
                            m_bError = true;
                        }

                        // The form closes once the main program is started, also after a failed
                        // update, whose errors are in the log.
                        if (bStarted)
                        {
                            Close();
                        }
                        else
                        {
                            vDisplay_error_sts();
                        }
                    }
                }
            }
        }

        //=======================================================================
        // Look for the left and right arrows so we can scroll the list.
        private void vProcess_list(Keys keyData)
        {
            if (Program.s_clsDisplay.bIsLeft(keyData))
            {
                // Left moves the selection one entry toward the end and right one toward the
                // start, each stopping at the ends; with 5 entries at index 4, left does nothing.
                if (lstStatus.Items.Count > 0 &&
                    lstStatus.SelectedIndex < (lstStatus.Items.Count - 1))
                {
                    lstStatus.SelectedIndex++;
                }
            }
            else if (Program.s_clsDisplay.bIsRight(keyData))
            {
                if (lstStatus.Items.Count > 0 &&
                    lstStatus.SelectedIndex > 0)
                {
                    lstStatus.SelectedIndex--;
                }
            }
        }

        //=======================================================================
        // Save the status list in a log file.
        private void vSave_status()
        {
            StreamWriter sw = null;

            try
            {
                // Creates or overwrites the log with every list entry in order, which by now
                // includes the source, the destination and each copy or error line.
                sw = new StreamWriter(c_strUpdateLog);
                for (int i = 0; i < lstStatus.Items.Count; i++)
                {
                    sw.WriteLine(lstStatus.Items[i].ToString());
                }
            }
            catch (Exception e)
            {
                // Write failures are added to the list after the log is written, so they appear
                // only on screen.
                String strMsg = Program.s_clsLang.strGet_text(eLanguageID.ErrWriteLog);
                vAdd_to_status_list(strMsg);
                vAdd_to_status_list(e.Message);

                m_bError = true;
            }
            if (sw != null)
            {
                // Closed outside the try, so a partly written log is still released.
                sw.Close();
            }
        }

        //=======================================================================
        // Add a message to the status list.
        private void vAdd_to_status_list(String strMsg)
        {
            lstStatus.Items.Add(strMsg);
            // Selecting the newest entry keeps it in view as entries are added, and gives the list
            // a selection once any message exists.
            lstStatus.SelectedIndex = lstStatus.Items.Count - 1;
        }

        //=======================================================================
        private void vUpdate()
        {
            // Destination comes first, matching vCopy_files' parameter order.
            vCopy_files(m_strDest, m_strSrc);
            // Logged whether or not the copy succeeded, so the log covers the whole run.
            vSave_status();

            if (!m_bError)
            {
                lblUpdateStatus.ForeColor = Color.LightGreen;
                lblUpdateStatus.Text = Program.s_clsLang.strGet_text(eLanguageID.UpdateSuccess);
                lblUpdateStatus.Text += "\n" + Program.s_clsLang.strGet_text(eLanguageID.RemoveUSB) + "\n";

                // Copying the OS image calls for a power cycle, so the restart hint replaces the
                // Close hint.
                if (!m_bRestartSystem)
                {
                    lblUpdateStatus.Text += Program.s_clsLang.strGet_text(eLanguageID.SelCloseButton);
                }
                else
                {
                    lblUpdateStatus.Text += Program.s_clsLang.strGet_text(eLanguageID.RestartSystem);
                }
            }
            else
            {
                vDisplay_error_sts();
            }
        }

        //=======================================================================
        // Copy the files to the destination directory.
        private void vCopy_files(String strDestDir, String strSrcDir)
        {
            // A missing source folder is reported, and nothing is copied.
            DirectoryInfo di = new DirectoryInfo(strSrcDir);
            if (di.Exists)
            {
                // Check if any files exist.
                FileInfo[] fi = di.GetFiles("*.*");
                // Subfolders are copied even when the top folder holds no files.
                if (fi.Length > 0)
                {
                    String strDest = strDestDir;
                    String strSrc = strSrcDir;

                    // Copy all the files.
                    foreach (FileInfo fiFile in fi)
                    {
                        try
                        {
                            // NK.BIN in any casing goes to the hard disk root, not the
                            // destination, and flags a restart.
                            if (fiFile.Name.ToUpper() == c_strCEOS)
                            {
                                // Display copy details.
                                vAdd_to_status_list(Program.s_clsLang.strGet_text(eLanguageID.Copied)
                                    + ": " + fiFile.Name);

                                // true overwrites an existing file of the same name.
                                File.Copy(strSrc + fiFile.Name, c_strHardDisk + fiFile.Name,
                                    true);
                                m_bRestartSystem = true;
                            }
                            else if (fiFile.Name != c_strMTDRUpdatePgm)
                            {
                                // Display copy details.
                                vAdd_to_status_list(Program.s_clsLang.strGet_text(eLanguageID.Copied)
                                    + ": " + fiFile.Name);

                                // Every other file except the updater's own program, matched with
                                // exact case, goes to destination plus name, overwriting; e.g.
                                // "\USB\Update\a.dll" goes to "\hard
                                // disk\Applications\MTDR\a.dll".
                                String strFullPathName = strSrc + fiFile.Name;
                                File.Copy(strFullPathName, strDest + fiFile.Name, true);
                            }
                        }
                        catch
                        {
                            // A failed file is logged and the loop moves on, so one bad file does
                            // not stop the rest.
                            String strMsg = Program.s_clsLang.strGet_text(eLanguageID.Error)
                                + " " + Program.s_clsLang.strGet_text(eLanguageID.Copyingfile)
                                + ": " + fiFile.Name;

                            vAdd_to_status_list(strMsg);
                            m_bError = true;
                        }
                    }
                }
                // Copy the subdirectories.
                vCopy_subdirectory(strDestDir, strSrcDir);
            }
            else
            {
                // The message names the source path as read from the update file.
                vAdd_to_status_list(Program.s_clsLang.strGet_text(eLanguageID.Error)
                    + " " + Program.s_clsLang.strGet_text(eLanguageID.Source) + ": " + strSrcDir);
                m_bError = true;
            }
        }

        //=======================================================================
        // Copy the subdirectories.
        // strDestDir is the destination directory.
        // strSrcDir  is the source directory.        
        private void vCopy_subdirectory(String strDestDir, String strSrcDir)
        {
            // Recursively copy all subdirectories.

            String[] strParentDir = Directory.GetDirectories(strSrcDir);
            DirectoryInfo diChildDir;
            String strChildDir;
            String strParentPath;

            strChildDir = "";
            strParentPath = "";

            // Each subfolder of strSrcDir becomes a folder of the same name under strDestDir; its
            // files are copied and the method recurses into it. These copies skip the NK.BIN and
            // updater checks of vCopy_files.
            foreach (String strDir in strParentDir)
            {
                diChildDir = new DirectoryInfo(strDir);
                if (diChildDir.Exists)
                {
                    // Create the subdirectory
                    strChildDir = strDestDir + diChildDir.Name;
                    // Trailing backslashes are added here and in the recursive call because names
                    // are joined directly. Source "\USB\Update\Data" with destination "\hard
                    // disk\Applications\MTDR\" gives child "\hard disk\Applications\MTDR\Data" and
                    // recurses with "...\MTDR\Data\" and "\USB\Update\Data\".
                    strParentPath = strDir + "\\";
                    // An existing destination folder is reused, and files already in it are
                    // overwritten below.
                    if (!Directory.Exists(strChildDir))
                    {
                        try
                        {
                            Directory.CreateDirectory(strChildDir);
                            vAdd_to_status_list(Program.s_clsLang.strGet_text(eLanguageID.CreateDir)
                                + ": " + strChildDir);
                        }
                        catch
                        {
                            // A failed create is logged; the file copies below still run, and each
                            // one that fails adds its own entry.
                            String strMsg = Program.s_clsLang.strGet_text(eLanguageID.Error)
                                + " " + Program.s_clsLang.strGet_text(eLanguageID.CreatingDirectory)
                                + ": " + strChildDir;

                            vAdd_to_status_list(strMsg);
                            m_bError = true;
                        }
                    }

                    // Check if any files exist.
                    FileInfo[] fi = diChildDir.GetFiles();
                    if (fi.Length > 0)
                    {
                        // Copy all the files.
                        foreach (FileInfo fiFile in fi)
                        {
                            try
                            {
                                // Display copy details.
                                vAdd_to_status_list(Program.s_clsLang.strGet_text(eLanguageID.Copied)
                                    + ": " + fiFile.Name);

                                String strFullPathName = strParentPath + fiFile.Name;
                                // Source comes from the subfolder path and target from the new
                                // child folder, overwriting any existing file.
                                File.Copy(strFullPathName, strChildDir + "\\" + fiFile.Name, true);
                            }
                            catch
                            {
                                String strMsg = Program.s_clsLang.strGet_text(eLanguageID.Error)
                                    + " " + Program.s_clsLang.strGet_text(eLanguageID.Copyingfile)
                                    + ": " + fiFile.Name;

                                vAdd_to_status_list(strMsg);
                                m_bError = true;
                            }
                        }
                    }
                }

                // Recursion goes as deep as the source tree, one level per call.
                vCopy_subdirectory(strChildDir + "\\", strParentPath);
            }
        }

        //=======================================================================
        private void vDisplay_error_sts()
        {
            // Red text that sends the user to the log by its file name.
            lblUpdateStatus.ForeColor = Color.Red;
            lblUpdateStatus.Text = Program.s_clsLang.strGet_text(eLanguageID.LogFileCreated) + "\n" +
                Program.s_clsLang.strGet_text(eLanguageID.LogFile) + ": " + c_strUpdateLog;
        }

        //=======================================================================
        // Get the source and destination directories the update files exist in.
        private void vGet_update_file()
        {
            StreamReader sr = null;
            // The focus list is built here rather than in the constructor, so Load must call this
            // before any key is handled.
            m_ctrlList = new Control[(int)eCtrlList.LAST];

            m_ctrlList[(int)eCtrlList.CLOSE] = btnClose;
            m_ctrlList[(int)eCtrlList.STATUS_LIST] = lstStatus;

            m_iCtrlFocus = (int)eCtrlList.CLOSE;
            // Close starts with the focus, so Enter alone can start the main program.
            Program.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

            try
            {
                // Read from the fixed MTDR folder, not from the source drive.
                sr = new StreamReader(c_strMTDRDir + c_strUpdateFile);
                // ReadLine returns null at end of file, so a short file leaves a null path and is
                // a read error.
                m_strSrc = sr.ReadLine();
                vAdd_to_status_list(Program.s_clsLang.strGet_text(eLanguageID.Source)
                    + ": " + m_strSrc);
                m_strDest = sr.ReadLine();
                vAdd_to_status_list(Program.s_clsLang.strGet_text(eLanguageID.Destination)
                    + ": " + m_strDest);
                if (m_strDest == null)
                {
                    throw new EndOfStreamException();
                }
            }
            catch
            {
                String strMsg = "";
                // A null reader means the file could not be opened. Otherwise a field being "" or
                // null means the failure came before, during or at the end of the reads.
                if (sr == null)
                {
                    strMsg = Program.s_clsLang.strGet_text(eLanguageID.ErrOpenFile)
                        + ": " + c_strMTDRDir + c_strUpdateFile;
                }
                else if (String.IsNullOrEmpty(m_strSrc) || String.IsNullOrEmpty(m_strDest))
                {
                    strMsg = Program.s_clsLang.strGet_text(eLanguageID.ErrReadFile)
                        + ": " + c_strMTDRDir + c_strUpdateFile;
                }

                vAdd_to_status_list(strMsg);
                m_bError = true;

                // Replaces the label text with the error text right away, since Load skips vUpdate
                // when an error is flagged.
                vDisplay_error_sts();
            }
            if (sr != null)
            {
                sr.Close();
            }
        }

        //=======================================================================
        private void vSet_form_text()
        {
            // Replaces the designer defaults with translated text; lblUpdateStatus keeps its
            // designer text until vUpdate or vDisplay_error_sts sets it.
            lblTitle.Text = Program.s_clsLang.strGet_text(eLanguageID.MTDRUpdate);
            lblStatus.Text = Program.s_clsLang.strGet_text(eLanguageID.UpdateStatus);
            btnClose.Text = Program.s_clsLang.strGet_text(eLanguageID.Close);
        }
    }

    //###########################################################################
    internal class clsProgramInfo
    {
        /// <summary>
        /// The form whose Name is used to find the type that carries the version.
        /// </summary>
        private System.Windows.Forms.Form m_frm;

        public clsProgramInfo(System.Windows.Forms.Form frm)
        {
            m_frm = frm;
        }

        //=======================================================================
        // Get the program version from the assembly information.
        // It gets the full version "#.#.#.#", and only returns the first 3 digits.
        public String strVersion()
        {
            String strVersion = "";
            // E.g. "MTDRUpdate.exe" becomes "MTDRUpdate" once everything from the last dot on is
            // cut.
            String strName = System.AppDomain.CurrentDomain.FriendlyName;
            int k;
            if ((k = strName.LastIndexOf('.')) > 0)
            {
                // Remove extension.
                strName = strName.Substring(0, k);
            }

            // The type is looked up as "<program name>.<form Name>", e.g.
            // "MTDRUpdate.frmMTDRUpdate", so it is found only while the namespace matches the
            // executable's name.
            Type myType = Type.GetType(strName + "." + m_frm.Name);
            if (myType != null)
            {
                strVersion = myType.Assembly.FullName;
                if ((k = strVersion.IndexOf("Version")) >= 0)
                {
                    strVersion = strVersion.Substring(k + 8);
                    if ((k = strVersion.IndexOf(",")) >= 0)
                    {
                        strVersion = strVersion.Substring(0, k);
                    }
                }
            }
            else
            {
                // Without the type, the title shows names instead of a number, e.g. "MTDRUpdate,
                // frmMTDRUpdate".
                strVersion = strName + ", " + m_frm.Name;
            }
            return strVersion;
        }
    }
}
