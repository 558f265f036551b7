/*
 * Drives MTDR's File menu and service menu end to end with xUnit. Each test installs a device
 * folder and a waveform, then hands Device.vRun a local iterator that sends knob keys and yields
 * until the expected form is on top. Every key count starts from a fixed focus: the main row from
 * Test or File, the File menu from Back, a file list from its first entry and the keyboard from
 * its first key. Reordering a menu or changing where a dialog opens its focus therefore shifts the
 * counts here. Values read while a dialog is open go into the test's locals and are asserted after
 * vRun returns, and three tests run the program twice over the same Data folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace MTDR.Tests
{
    /// <summary>
    /// The File menu (save, load, delete, copy to and from the USB drive, job information) and
    /// the service menu it leads to, turned by the knob from the main screen's File button, on
    /// traces the card stand-in captures from a waveform file.
    /// </summary>
    public class FileTests
    {
        /// <summary>
        /// Saved files land here as name plus ".MTDR"; Device.vInstall deletes this folder, so each
        /// test starts with no saved files.
        /// </summary>
        const string c_strData = Device.c_strDir + "Data/";
        /// <summary>
        /// Rewritten by every vInstall, so each test captures the same eight raw values whatever
        /// ran before.
        /// </summary>
        const string c_strWave = "/tmp/FileTests-wave.txt";

        /// <summary>
        /// The keys of the en-US keyboard in knob order as a file name may use them ('.' and '/'
        /// are disabled and skipped); case, backspace, Enter and Cancel follow.
        /// </summary>
        const string c_strKeys = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890_- ";

        /// <summary>
        /// Installs the device folder with the configuration and a waveform that makes TDR frames
        /// of 0, -10, 10, 45, -211, 255 (clamped from 300 raw), 20, 40.
        /// </summary>
        static void vInstall(string strConfig)
        {
            // Device.vInstall clears SX_GPIO_WAVEFORM, so the variable has to be set after it,
            // never before.
            Device.vInstall(strConfig);
            // Read against the summary, each listed frame is 300 minus its raw line: 310 gives
            // -10, 511 gives -211, and 0 gives 300, shown as the clamped 255.
            File.WriteAllText(c_strWave, "300\n310\n290\n255\n511\n0\n280\n260\n");
            Environment.SetEnvironmentVariable("SX_GPIO_WAVEFORM", c_strWave);
        }

        /// <summary>
        /// The first step may come while the main form's constructor pumps messages.
        /// </summary>
        static IEnumerable Started()
        {
            // The harness already waits for a visible top form, but that may not be the main form.
            // Device.Main is null until frmMTDR is open, hence both checks.
            return Device.Until(delegate { return Device.Main != null && Device.Main.Visible; });
        }

        /// <summary>
        /// Matches Form.Name, not the type. Like every Device.Until wait, it throws after 300 steps
        /// (about 30 s at the harness's 100 ms tick), closing the dialogs first.
        /// </summary>
        static IEnumerable On_top(string strForm)
        {
            return Device.Until(delegate { return Device.Top.Name == strForm; });
        }

        /// <summary>
        /// True only once every dialog above the main form has closed and its loop has returned.
        /// </summary>
        static IEnumerable On_main()
        {
            return Device.Until(delegate { return Device.Top == Device.Main; });
        }

        /// <summary>
        /// For example, akRepeat(Keys.Left, 5, Keys.Return) gives five Lefts then Return. A count
        /// of 0 gives only kLast, which akPick relies on for the first list entry.
        /// </summary>
        static Keys[] akRepeat(Keys k, int iCount, Keys kLast)
        {
            Keys[] ak = new Keys[iCount + 1];
            for (int i = 0; i < iCount; i++)
            {
                ak[i] = k;
            }
            ak[iCount] = kLast;
            return ak;
        }

        /// <summary>
        /// Types strText on the en-US keyboard, which opens with the first key in focus, and
        /// presses its Enter key.
        /// </summary>
        static Keys[] akType(string strText)
        {
            // iPos is the key in focus, carried from one character to the next. The keyboard keeps
            // its focus after a key is pressed, so each character costs only the distance from the
            // previous one. Left moves to the next key and Right to the one before.
            ArrayList al = new ArrayList();
            int iPos = 0;
            foreach (char c in strText + "\n")
            {
                // '\n' stands for Enter, at c_strKeys.Length + 2 = 41 (after case at 39 and
                // backspace at 40). Typing "T1" gives 19 Lefts and Return for T, 7 Lefts and
                // Return for '1' (index 26), then 15 Lefts and Return to reach Enter: 44 keys in
                // all.
                int iTo = (c == '\n') ? c_strKeys.Length + 2 : c_strKeys.IndexOf(c);
                for (; iPos < iTo; iPos++)
                {
                    al.Add(Keys.Left);
                }
                for (; iPos > iTo; iPos--)
                {
                    al.Add(Keys.Right);
                }
                al.Add(Keys.Return);
            }
            // Typed as Keys[] so the result can be passed straight to vKey's params array.
            return (Keys[])al.ToArray(typeof(Keys));
        }

        /// <summary>
        /// Turns the file list on top down to strName and presses the knob; [Cancel], the first
        /// entry, when the name is not listed.
        /// </summary>
        static Keys[] akPick(string strName)
        {
            // Reads the list on the form on top when the step runs, so it must be called after
            // On_top("frmFileSelect"). Using the actual index keeps it right whichever entries,
            // such as [New File ...], come before the files.
            ListBox lst = (ListBox)Device.Top.Controls.Find("lstFiles", true)[0];
            // IndexOf gives -1 for a missing name, and Math.Max turns that into 0, so Return lands
            // on [Cancel]. With [Cancel], [New file ...], OLD, picking OLD is two Lefts and
            // Return.
            return akRepeat(Keys.Left, Math.Max(0, lst.Items.IndexOf(strName)), Keys.Return);
        }

        /// <summary>
        /// From Test, in TDR mode, to File (Mode, Traces, Position, Zoom, File) and press it.
        /// </summary>
        static readonly Keys[] c_akFile = akRepeat(Keys.Left, 5, Keys.Return);

        /// <summary>
        /// In the File menu, which opens on Back: up to the entry, and press it.
        /// </summary>
        static Keys[] akMenu(int iEntry)
        {
            // The menu opens focused on Back, index 6, and Right moves up. akMenu(c_iSave) is six
            // Rights and Return; akMenu(c_iDelete) is four.
            return akRepeat(Keys.Right, c_iBack - iEntry, Keys.Return);
        }

        /// <summary>
        /// In the File menu, from the entry last pressed back to Back, and press it.
        /// </summary>
        static Keys[] akBack(int iFrom)
        {
            // After an entry's dialog closes, the menu's focus stays on that entry, so
            // akBack(c_iCopyFrom) is one Left and Return, and akBack(c_iSave) is six.
            return akRepeat(Keys.Left, c_iBack - iFrom, Keys.Return);
        }
        /// <summary>
        /// Positions of the File menu entries from the top, with Back last. akMenu and akBack both
        /// count from c_iBack, and the copy tests reach Copy From with one Left from Copy To (4 to
        /// 5).
        /// </summary>
        const int c_iSave = 0, c_iLoad = 1, c_iDelete = 2, c_iJobInfo = 3, c_iCopyTo = 4, c_iCopyFrom = 5, c_iBack = 6;

        /// <summary>
        /// Test in TDR mode (from the Test button's focus), then File, Save, [New File], the name
        /// typed on the keyboard; ends back on the main screen with the focus on File.
        /// </summary>
        static IEnumerable Test_and_save(string strName)
        {
            // Begins with Started itself, so a caller must not wait for Started first.
            foreach (object o in Started()) yield return o;
            // The main form opens with the focus on Test, so Return starts a capture.
            Device.vKey(Keys.Return);
            // Waits for the capture to finish; File is not pressed before there is a trace to
            // save.
            foreach (object o in Device.Until(delegate { return Program.s_clsData.m_bHaveTDR1; })) yield return o;
            Device.vKey(c_akFile);
            foreach (object o in On_top("frmFile")) yield return o;
            Device.vKey(akMenu(c_iSave));
            foreach (object o in On_top("frmFileSelect")) yield return o;
            // The file list opens on [Cancel]; one Left reaches [New File].
            Device.vKey(Keys.Left, Keys.Return);
            foreach (object o in On_top("frmKeyboard")) yield return o;
            Device.vKey(akType(strName));
            // Saving a new name closes the keyboard, the list and the menu, leaving the focus on
            // the main row's File button. Later steps press Return there to reopen the menu.
            foreach (object o in On_main()) yield return o;
        }

        /// <summary>
        /// The text of the message box on top. A script asserts nothing while a dialog is open:
        /// the harness closes the forms after a failure and a dialog's loop would not return.
        /// </summary>
        static string strMessage()
        {
            // When no message box is on top, the form's name is returned instead, so the assertion
            // after the run names the form that came up.
            return (Device.Top.Name == "MMsgBox") ? Device.strText(Device.Top, "lblMessage") : Device.Top.Name;
        }

        [Fact]
        public void Save_then_load_gives_back_mode_trace_cursors_offsets_and_annotations()
        {
            // The mode set here only has to differ from the second run's mode, so that the load is
            // seen to change it.
            vInstall("StartupMode=1\n");
            // The local iterators capture these locals: the first run fills them and the second
            // run compares against them.
            float[] afTrace = null;
            int iLeft = 0, iRight = 0, iYOffset = 0;
            Device.vRun(delegate { return Save(); });
            IEnumerable Save()
            {
                foreach (object o in Started()) yield return o;
                frmMTDR frm = Device.Main;
                // Added on the main form before saving, so the loaded file can be checked for it.
                frm.m_clsGraph.vAdd_annotation(0, 5, "Splice");
                // Cursor positions and y offset as the first run has them; the second run starts
                // in another mode, so equal values after the load come from the file.
                iLeft = frm.m_grphCtrl.LeftCurPos;
                iRight = frm.m_grphCtrl.RightCurPos;
                iYOffset = frm.m_grphCtrl.iGet_y_offset(0);
                foreach (object o in Test_and_save("CABLE 7")) yield return o;
                // Cloned because Program's statics outlive the run, and the second run may refill
                // the same array.
                afTrace = (float[])Program.s_clsData.m_farrTDRAvg1.Clone();
            }
            Assert.True(File.Exists(c_strData + "CABLE 7.MTDR"));
            // Only the first eight points are compared, against the frames that vInstall's
            // waveform gives.
            float[] afStart = new float[8];
            Array.Copy(afTrace, afStart, 8);
            Assert.Equal(new float[] { 0, -10, 10, 45, -211, 255, 20, 40 }, afStart);

            // Started again in current-impulse mode, whose button row has no Traces button.
            File.WriteAllText(Device.c_strDir + "MTDRConfig.txt", "StartupMode=2\n");
            // A fresh start through the entry point, reading the rewritten configuration and the
            // same Data folder.
            Device.vRun(delegate { return Load(); });
            IEnumerable Load()
            {
                foreach (object o in Started()) yield return o;
                frmMTDR frm = Device.Main;
                // File is the fourth turn Left from Test on this mode's button row.
                Device.vKey(akRepeat(Keys.Left, 4, Keys.Return));
                foreach (object o in On_top("frmFile")) yield return o;
                Device.vKey(akMenu(c_iLoad));
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(akPick("CABLE 7"));
                foreach (object o in On_main()) yield return o;
                // The load switches both the program-wide mode and the hardware's mode, not only
                // the graph.
                Assert.Equal(eMode.M_TDR, Program.s_eMode);
                Assert.Equal(eMode.M_TDR, frm.m_clsHw.Mode);
                Assert.Equal(afTrace, Program.s_clsData.m_farrTDRAvg1);
                // Curve 0 holds the loaded trace, and the title carries the file's name.
                Assert.True(frm.m_grphCtrl.bHaveCurve(0));
                Assert.Contains("CABLE 7.MTDR", frm.m_grphCtrl.GraphTitle);
                Assert.Equal(iLeft, frm.m_grphCtrl.LeftCurPos);
                Assert.Equal(iRight, frm.m_grphCtrl.RightCurPos);
                Assert.Equal(iYOffset, frm.m_grphCtrl.iGet_y_offset(0));
                int i = 0;
                GraphCtrl.structAnnotation st;
                // i starts the search at the first annotation of curve 0.
                Assert.True(frm.m_grphCtrl.bGet_annotation(0, ref i, out st));
                Assert.Equal("Splice", st.strDescription);
            }
        }

        [Fact]
        public void Load_of_an_ARC_file_analyses_it_and_shows_the_saved_frame()
        {
            // Without automatic fault location every frame of equal energy is a good trace.
            vInstall("StartupMode=0\nAutoFaultLoc=False\n");
            // This run starts in ARC mode, whose row has the Trace # button and its label.
            Device.vRun(delegate { return Save(); });
            IEnumerable Save()
            {
                foreach (object o in Started()) yield return o;
                Device.vKey(Keys.Return);
                // The label is blank until a capture has been analysed, so a non-empty text means
                // there are frames to step through.
                foreach (object o in Device.Until(delegate { return Device.strText(Device.Main, "lblARCTraceNum") != ""; })) yield return o;
                // Trace #, three frames on, then File (Test, Mode, Position, Zoom, File).
                Device.vKey(Keys.Right, Keys.Return, Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                // Sent as a second batch; both batches are posted to the main form and run in
                // order.
                Device.vKey(akRepeat(Keys.Left, 5, Keys.Return));
                foreach (object o in On_top("frmFile")) yield return o;
                Device.vKey(akMenu(c_iSave));
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(Keys.Left, Keys.Return);
                foreach (object o in On_top("frmKeyboard")) yield return o;
                Device.vKey(akType("ARC"));
                foreach (object o in On_main()) yield return o;
            }
            File.WriteAllText(Device.c_strDir + "MTDRConfig.txt", "StartupMode=1\n");
            Device.vRun(delegate { return Load(); });
            IEnumerable Load()
            {
                foreach (object o in Started()) yield return o;
                frmMTDR frm = Device.Main;
                Device.vKey(c_akFile);
                foreach (object o in On_top("frmFile")) yield return o;
                Device.vKey(akMenu(c_iLoad));
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(akPick("ARC"));
                foreach (object o in On_main()) yield return o;
                // Loading the ARC file switches the program to ARC mode, though the second run
                // started in another mode.
                Assert.Equal(eMode.M_ARC, Program.s_eMode);
                // Every frame counts as good here because automatic fault location is off in the
                // saved run.
                Assert.Equal(1024u, frm.m_clsAnl.m_uNumGoodARCTraces);
                // Three Rights from the first frame give frame 3 counted from zero, and the label
                // shows it from one, hence " 4".
                Assert.Equal(3u, frm.m_clsGraph.ARCFrame);
                Assert.EndsWith(" 4", Device.strText(frm, "lblARCTraceNum"));
                Assert.True(frm.m_grphCtrl.bHaveCurve(clsGraph.c_iARCCurve));
            }
        }

        [Fact]
        public void Job_information_typed_on_the_keyboard_goes_into_the_next_file_and_comes_back_with_it()
        {
            vInstall("StartupMode=1\n");
            Device.vRun(delegate { return Edit(); });
            IEnumerable Edit()
            {
                foreach (object o in Started()) yield return o;
                // Test first, so the file saved later has a trace to go with the job information.
                Device.vKey(Keys.Return);
                foreach (object o in Device.Until(delegate { return Program.s_clsData.m_bHaveTDR1; })) yield return o;
                Device.vKey(c_akFile);
                foreach (object o in On_top("frmFile")) yield return o;
                // Job Information is akMenu(3), three Rights and Return from Back.
                Device.vKey(akMenu(c_iJobInfo));
                foreach (object o in On_top("frmJobInfo")) yield return o;
                // From Cancel to the first value.
                Device.vKey(akRepeat(Keys.Right, 9, Keys.Return));
                foreach (object o in On_top("frmKeyboard")) yield return o;
                // "T1" goes into the first value, which the second run reads back as txtInfo1.
                Device.vKey(akType("T1"));
                foreach (object o in On_top("frmJobInfo")) yield return o;
                // One turn Left reaches the field that the second run reads back as txtTitle1.
                Device.vKey(Keys.Left, Keys.Return);
                foreach (object o in On_top("frmKeyboard")) yield return o;
                Device.vKey(akType("FEEDER"));
                foreach (object o in On_top("frmJobInfo")) yield return o;
                // Seven turns Left to the button that closes the dialog and keeps what was typed,
                // back on Job Information in the File menu.
                Device.vKey(akRepeat(Keys.Left, 7, Keys.Return));
                foreach (object o in On_top("frmFile")) yield return o;
                // From Job Information up to Save.
                Device.vKey(akRepeat(Keys.Right, c_iJobInfo - c_iSave, Keys.Return));
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(Keys.Left, Keys.Return);
                foreach (object o in On_top("frmKeyboard")) yield return o;
                // The job information is written with this save; nothing in the dialog itself
                // writes a file.
                Device.vKey(akType("JOB"));
                foreach (object o in On_main()) yield return o;
            }
            // Filled from the second run's open dialog and asserted after vRun, because asserting
            // while the dialog is open would stall the harness.
            string strTitle = null, strInfo = null;
            Device.vRun(delegate { return Load(); });
            IEnumerable Load()
            {
                foreach (object o in Started()) yield return o;
                Device.vKey(c_akFile);
                foreach (object o in On_top("frmFile")) yield return o;
                Device.vKey(akMenu(c_iLoad));
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(akPick("JOB"));
                foreach (object o in On_main()) yield return o;
                // After the load the focus is back on File, so Return reopens the menu.
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFile")) yield return o;
                Device.vKey(akMenu(c_iJobInfo));
                foreach (object o in On_top("frmJobInfo")) yield return o;
                strTitle = Device.strText(Device.Top, "txtTitle1");
                strInfo = Device.strText(Device.Top, "txtInfo1");
                // The dialog opens on Cancel, so Return closes it without changing anything.
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFile")) yield return o;
                // Three Lefts from Job Information to Back.
                Device.vKey(akBack(c_iJobInfo));
                foreach (object o in On_main()) yield return o;
            }
            Assert.Equal("FEEDER", strTitle);
            Assert.Equal("T1", strInfo);
        }

        [Fact]
        public void Delete_asks_and_removes_the_chosen_file()
        {
            vInstall("StartupMode=1\n");
            string strAsk = null, strMsg = null;
            Device.vRun(delegate { return Delete(); });
            IEnumerable Delete()
            {
                // Saves A1 first, so the Data folder holds exactly one file to delete.
                foreach (object o in Test_and_save("A1")) yield return o;
                // Test_and_save leaves the focus on File.
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFile")) yield return o;
                Device.vKey(akMenu(c_iDelete));
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(akPick("A1"));
                foreach (object o in On_top("MMsgBox")) yield return o;
                strAsk = strMessage();
                // The question opens on No; Left goes to Yes.
                Device.vKey(Keys.Left, Keys.Return);
                // The question and the result box are both named MMsgBox, so the file being gone
                // tells the second box from the first.
                foreach (object o in Device.Until(delegate { return Device.Top.Name == "MMsgBox" && !File.Exists(c_strData + "A1.MTDR"); })) yield return o;
                strMsg = strMessage();
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFile")) yield return o;
                // Four Lefts from Delete to Back.
                Device.vKey(akBack(c_iDelete));
                foreach (object o in On_main()) yield return o;
            }
            Assert.Equal("Are you sure you want to delete A1?", strAsk);
            Assert.Equal("The file, A1, has been deleted.", strMsg);
            // Empty, not just without A1: the delete left no other file behind.
            Assert.Empty(Directory.GetFiles(c_strData));
        }

        [Fact]
        public void Copy_to_USB_and_back_copies_the_file_unchanged()
        {
            vInstall("StartupMode=1\n");
            // The folder's presence is what makes the program see a drive, as the test without it
            // shows.
            Directory.CreateDirectory(Device.c_strUSB);
            // Removed in finally, so a failure here cannot leave a drive for later tests, such as
            // the one that asserts there is none.
            try
            {
                byte[] abyFile = null, abyUSB = null;
                string strTo = null, strFrom = null;
                Device.vRun(delegate { return Copy(); });
                IEnumerable Copy()
                {
                    foreach (object o in Test_and_save("U1")) yield return o;
                    // The bytes as saved, before any copy, for both comparisons.
                    abyFile = File.ReadAllBytes(c_strData + "U1.MTDR");
                    Device.vKey(Keys.Return);
                    foreach (object o in On_top("frmFile")) yield return o;
                    Device.vKey(akMenu(c_iCopyTo));
                    foreach (object o in On_top("frmFileSelect")) yield return o;
                    Device.vKey(akPick("U1"));
                    foreach (object o in On_top("MMsgBox")) yield return o;
                    strTo = strMessage();
                    // Read while the completion box is still open; the copy has already been
                    // written by then.
                    abyUSB = File.ReadAllBytes(Device.c_strUSB + "U1.MTDR");
                    // The local file is deleted, so Copy From has to recreate it rather than find
                    // it in place.
                    File.Delete(c_strData + "U1.MTDR");
                    // Copy From USB is the next entry.
                    Device.vKey(Keys.Return);
                    foreach (object o in On_top("frmFile")) yield return o;
                    Device.vKey(Keys.Left, Keys.Return);
                    foreach (object o in On_top("frmFileSelect")) yield return o;
                    Device.vKey(akPick("U1"));
                    foreach (object o in On_top("MMsgBox")) yield return o;
                    strFrom = strMessage();
                    Device.vKey(Keys.Return);
                    foreach (object o in On_top("frmFile")) yield return o;
                    // One Left from Copy From to Back.
                    Device.vKey(akBack(c_iCopyFrom));
                    foreach (object o in On_main()) yield return o;
                }
                Assert.Equal("Copy is complete.", strTo);
                Assert.Equal(abyFile, abyUSB);
                Assert.Equal("Copy is complete.", strFrom);
                Assert.Equal(abyFile, File.ReadAllBytes(c_strData + "U1.MTDR"));
            }
            finally
            {
                Directory.Delete(Device.c_strUSB, true);
            }
        }

        [Fact]
        public void Without_a_USB_drive_both_copies_say_so()
        {
            vInstall("StartupMode=1\n");
            // Precondition: the copy test's finally has removed any drive folder.
            Assert.False(Directory.Exists(Device.c_strUSB));
            string strTo = null, strFrom = null;
            Device.vRun(delegate { return Copy(); });
            IEnumerable Copy()
            {
                foreach (object o in Started()) yield return o;
                Device.vKey(c_akFile);
                foreach (object o in On_top("frmFile")) yield return o;
                // With no drive there is no file list; the message box comes up directly.
                Device.vKey(akMenu(c_iCopyTo));
                foreach (object o in On_top("MMsgBox")) yield return o;
                strTo = strMessage();
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFile")) yield return o;
                // One Left from Copy To reaches Copy From.
                Device.vKey(Keys.Left, Keys.Return);
                foreach (object o in On_top("MMsgBox")) yield return o;
                strFrom = strMessage();
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFile")) yield return o;
                Device.vKey(akBack(c_iCopyFrom));
                foreach (object o in On_main()) yield return o;
            }
            Assert.Equal("There is no USB drive attached.", strTo);
            Assert.Equal("There is no USB drive attached.", strFrom);
        }

        [Fact]
        public void Saving_over_an_existing_file_asks_first_and_No_keeps_it()
        {
            vInstall("StartupMode=1\n");
            byte[] abyOld = null, abyAfterNo = null, abyAfterYes = null;
            string strAsk = null;
            Device.vRun(delegate { return Save(); });
            IEnumerable Save()
            {
                foreach (object o in Test_and_save("OLD")) yield return o;
                abyOld = File.ReadAllBytes(c_strData + "OLD.MTDR");
                // Changes the job information, so a save made after Yes differs in bytes from the
                // first one.
                Program.s_clsData.vSet_job_info(1, "Transformer ID", "T9");
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFile")) yield return o;
                Device.vKey(akMenu(c_iSave));
                foreach (object o in On_top("frmFileSelect")) yield return o;
                // The existing name picked from the list: [Cancel], [New file ...], OLD.
                Device.vKey(akPick("OLD"));
                foreach (object o in On_top("MMsgBox")) yield return o;
                strAsk = strMessage();
                // No, where the question opens: nothing is written and the menu stays.
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFile")) yield return o;
                abyAfterNo = File.ReadAllBytes(c_strData + "OLD.MTDR");
                // The focus is still on Save, so Return reopens the file list.
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(akPick("OLD"));
                foreach (object o in On_top("MMsgBox")) yield return o;
                // Left to Yes, overwriting; a completed save returns to the main form.
                Device.vKey(Keys.Left, Keys.Return);
                foreach (object o in On_main()) yield return o;
                abyAfterYes = File.ReadAllBytes(c_strData + "OLD.MTDR");
            }
            Assert.Equal("Do you want to overwrite the file, OLD?", strAsk);
            Assert.Equal(abyOld, abyAfterNo);
            Assert.NotEqual(abyOld, abyAfterYes);
            // The saved file holds the job information as name-comma-value text.
            Assert.Contains("Transformer ID,T9", System.Text.Encoding.UTF8.GetString(abyAfterYes));
        }

        [Fact]
        public void An_empty_or_cancelled_name_saves_nothing_and_keeps_the_menu()
        {
            vInstall("StartupMode=1\n");
            string strTop1 = null, strTop2 = null;
            Device.vRun(delegate { return Save(); });
            IEnumerable Save()
            {
                foreach (object o in Started()) yield return o;
                Device.vKey(c_akFile);
                foreach (object o in On_top("frmFile")) yield return o;
                // Enter on the keyboard with nothing typed: from the first key back to Enter.
                Device.vKey(akMenu(c_iSave));
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(Keys.Left, Keys.Return);
                foreach (object o in On_top("frmKeyboard")) yield return o;
                // The keys wrap: one Right from the first key reaches Cancel, the last one, and a
                // second reaches Enter, at index 41 in akType's count.
                Device.vKey(Keys.Right, Keys.Right, Keys.Return);
                // Waits only for the keyboard to go, not for a given form, so strTop1 records
                // whatever came up.
                foreach (object o in Device.Until(delegate { return Device.Top.Name != "frmKeyboard"; })) yield return o;
                strTop1 = Device.Top.Name;
                // Cancel, one key further back.
                Device.vKey(Keys.Return);
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(Keys.Left, Keys.Return);
                foreach (object o in On_top("frmKeyboard")) yield return o;
                Device.vKey(Keys.Right, Keys.Return);
                foreach (object o in Device.Until(delegate { return Device.Top.Name != "frmKeyboard"; })) yield return o;
                strTop2 = Device.Top.Name;
                // Six Lefts from Save to Back.
                Device.vKey(akBack(c_iSave));
                foreach (object o in On_main()) yield return o;
            }
            Assert.Equal("frmFile", strTop1);
            Assert.Equal("frmFile", strTop2);
            Assert.Empty(Directory.GetFiles(c_strData));
        }

        [Fact]
        public void On_the_Russian_keyboard_a_Cyrillic_name_is_saved()
        {
            // The language setting brings up the Russian keyboard form instead of the en-US one.
            vInstall("Language=ru-RU\nStartupMode=1\n");
            Device.vRun(delegate { return Save(); });
            IEnumerable Save()
            {
                foreach (object o in Started()) yield return o;
                Device.vKey(c_akFile);
                foreach (object o in On_top("frmFile")) yield return o;
                Device.vKey(akMenu(c_iSave));
                foreach (object o in On_top("frmFileSelect")) yield return o;
                Device.vKey(Keys.Left, Keys.Return);
                // Matched by its type rather than its Name.
                foreach (object o in Device.Until(delegate { return Device.Top is frmKeyboard_ru_RU; })) yield return o;
                // The second letter, then back past the first and round to Enter.
                Device.vKey(Keys.Left, Keys.Return, Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                foreach (object o in On_main()) yield return o;
            }
            // The only file saved is named with the second Cyrillic capital letter.
            Assert.Equal(new string[] { c_strData + "\u0411.MTDR" }, Directory.GetFiles(c_strData));
        }

        /// <summary>
        /// Opens the service menu: File, Save, [New File], SERVICE_MENU typed as the name.
        /// </summary>
        static IEnumerable Service_menu()
        {
            // Starts with Return, so the caller must leave the main row's focus on File.
            Device.vKey(Keys.Return);
            foreach (object o in On_top("frmFile")) yield return o;
            Device.vKey(akMenu(c_iSave));
            foreach (object o in On_top("frmFileSelect")) yield return o;
            Device.vKey(Keys.Left, Keys.Return);
            foreach (object o in On_top("frmKeyboard")) yield return o;
            // This name opens the service menu instead of being saved; '_' is at index 36 of
            // c_strKeys.
            Device.vKey(akType("SERVICE_MENU"));
            foreach (object o in On_top("frmServiceMenu")) yield return o;
        }

        [Fact]
        public void Service_menu_writes_its_settings_to_the_config_and_Exit_closes_MTDR()
        {
            // A three-phase unit: the phase select is off until TDR is set to one phase.
            vInstall("StartupMode=1\nTDR_1ph_3ph=3\n");
            string strAddr = null, strFree = null, strTotal = null;
            ushort uPhase = 0;
            float fInverted = 0;
            bool bStillRunning = false;
            Device.vRun(delegate { return Service(); });
            IEnumerable Service()
            {
                foreach (object o in Started()) yield return o;
                // Five Lefts and no Return: the focus moves from Test to File, and Service_menu's
                // first key presses it.
                Device.vKey(akRepeat(Keys.Left, 4, Keys.Left));
                foreach (object o in Service_menu()) yield return o;
                strAddr = Device.strText(Device.Top, "lblNetAddr");
                strFree = Device.strText(Device.Top, "lblAvailDiskSpace");
                strTotal = Device.strText(Device.Top, "lblTotalDiskSpace");
                // From Back, turning right: independent TDR traces and ARC/TDR modes on; TDR 1Ph;
                // phase B; ARC plus default up one; the three inverts on; separate inputs; then
                // all the way left to Back.
                Device.vKey(Keys.Right, Keys.Right, Keys.Return, Keys.Right, Keys.Return,
                    Keys.Right, Keys.Return, Keys.Left, Keys.Return,
                    Keys.Left, Keys.Return, Keys.Right, Keys.Return,
                    Keys.Right, Keys.Right, Keys.Return, Keys.Right, Keys.Return,
                    Keys.Right, Keys.Return, Keys.Right, Keys.Return, Keys.Right, Keys.Return,
                    Keys.Right, Keys.Right, Keys.Return);
                // The settings keys leave the focus a net eleven entries right of Back (thirteen
                // Rights, two Lefts), so eleven Lefts return to it.
                Device.vKey(akRepeat(Keys.Left, 11, Keys.Return));
                foreach (object o in On_main()) yield return o;
                // Read once back on the main form; the assert expects 1 for the phase chosen in
                // the menu.
                uPhase = Device.Main.m_clsHw.uGetPhase();
                // Test (from File: Zoom, Position, Traces, Mode, Test) now captures inverted.
                Device.vKey(akRepeat(Keys.Right, 5, Keys.Return));
                foreach (object o in Device.Until(delegate { return Program.s_clsData.m_bHaveTDR1; })) yield return o;
                // Point 1 is the -10 frame of the waveform, so an inverted capture gives 10.
                fInverted = Program.s_clsData.m_farrTDRAvg1[1];
                // Again five Lefts from Test to File, unpressed, for Service_menu.
                Device.vKey(akRepeat(Keys.Left, 4, Keys.Left));
                foreach (object o in Service_menu()) yield return o;
                // Exit into Windows, then Yes, where the question opens.
                Device.vKey(Keys.Right, Keys.Return);
                foreach (object o in On_top("MMsgBox")) yield return o;
                // Yes ends the program's loop, so the entry point returns, the timer is disposed
                // and this iterator is not resumed.
                Device.vKey(Keys.Return);
                // Thirty steps (about 3 s) for the exit; bStillRunning is set only if the program
                // is still pumping after them.
                for (int i = 0; i < 30; i++)
                {
                    yield return null;
                }
                bStillRunning = true;
            }
            Assert.False(bStillRunning);
            Assert.Equal((ushort)1, uPhase);
            Assert.Equal(10f, fInverted);
            string strCfg = File.ReadAllText(Device.c_strDir + "MTDRConfig.txt");
            foreach (string str in new string[] { "CIVDSameInputs=False", "InvertTDR=True", "InvertSurgePulse=True",
                "InvertVoltageDecay=True", "ARCPlusDefault=5", "TDR_1ph_3ph=1", "IndependentARCTDRModes=True",
                "IndependentTDRTraces=True" })
            {
                // The trailing "\n" makes each setting match as a whole line: "ARCPlusDefault=5"
                // alone would also match inside "ARCPlusDefault=50".
                Assert.Contains(str + "\n", strCfg);
            }
            IPAddress ip;
            // Each label reads a caption, then ": ", then the value, so the value starts two
            // characters after that separator.
            Assert.True(IPAddress.TryParse(strAddr.Substring(strAddr.IndexOf(": ") + 2), out ip));
            long lFree = long.Parse(strFree.Substring(strFree.IndexOf(": ") + 2));
            long lTotal = long.Parse(strTotal.Substring(strTotal.IndexOf(": ") + 2));
            // Free space has to be positive and no larger than the total.
            Assert.True(lFree > 0 && lTotal >= lFree);
        }
    }
}
