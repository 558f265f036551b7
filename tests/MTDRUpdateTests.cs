/*
 * Drives the updater form in this process against a folder tree on the USB and hard-disk paths,
 * then checks its status label, the copied files and its log. The constructor builds the source
 * tree and an empty destination, and makes the destination the working folder, where the tests
 * expect the log. Each test first writes or deletes the update file and then calls strRun_update.
 * That helper puts new static config and language objects in place before it shows a new form.
 * Dispose removes the source tree and the update file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MTDR.Tests
{
    /// <summary>
    /// Runs the updater on an update folder on the USB drive ("/USB Storage/Update/") with the
    /// update file in the program folder, as MTDR leaves them before it starts MTDRUpdate.
    /// </summary>
    public class MTDRUpdateTests : IDisposable
    {
        /// <summary>
        /// Destination of the copy and, during a test, the working folder; the log the asserts read
        /// is expected here.
        /// </summary>
        const string c_strDest = "/tmp/MTDRUpdateTest/";

        public MTDRUpdateTests()
        {
            Directory.CreateDirectory("/hard disk/Applications/MTDR");
            Directory.CreateDirectory("/USB Storage/Update/Language");
            File.WriteAllText("/USB Storage/Update/VelolcityTbl.txt", "PILC,0.0,,50.00\n");
            File.WriteAllText("/USB Storage/Update/MTDRUpdate.exe", "skipped");
            File.WriteAllText("/USB Storage/Update/Language/de-DE.xml", "<MTDRText/>");
            // Deleted and made again so files copied by an earlier run cannot make the asserts
            // pass.
            if (Directory.Exists(c_strDest))
            {
                Directory.Delete(c_strDest, true);
            }
            Directory.CreateDirectory(c_strDest);
            Environment.CurrentDirectory = c_strDest;
        }

        public void Dispose()
        {
            Directory.Delete("/USB Storage", true);
            File.Delete("/hard disk/Applications/MTDR/MTDRUpdateFile.txt");
        }

        string strRun_update()
        {
            // New static objects on each call, so one run's config or language state does not
            // carry into the next.
            MTDRUpdate.Program.s_clsCfg = new MTDRUpdate.clsConfig();
            MTDRUpdate.Program.s_clsLang = new MTDRUpdate.clsLanguage();
            MTDRUpdate.frmMTDRUpdate frm = new MTDRUpdate.frmMTDRUpdate();
            frm.Show();
            // The status is read after Show returns and before the form is disposed, so it
            // reflects the finished run.
            string strStatus = frm.Controls.Find("lblUpdateStatus", true)[0].Text;
            frm.Dispose();
            return strStatus;
        }

        [Fact]
        public void Update_copies_files_and_subfolders_and_logs_each_step()
        {
            // Two lines, source then destination, in backslash form with a closing backslash; the
            // test expects them to reach the slash paths made in the constructor.
            File.WriteAllText("/hard disk/Applications/MTDR/MTDRUpdateFile.txt",
                "\\USB Storage\\Update\\\n\\tmp\\MTDRUpdateTest\\\n");

            string strStatus = strRun_update();

            Assert.StartsWith("The update completed successfully.", strStatus);
            Assert.Equal("PILC,0.0,,50.00\n", File.ReadAllText(c_strDest + "VelolcityTbl.txt"));
            Assert.True(File.Exists(c_strDest + "Language/de-DE.xml"));
            // MTDRUpdate.exe is in the source folder but is expected to be left out of the copy.
            Assert.False(File.Exists(c_strDest + "MTDRUpdate.exe"));
            string strLog = File.ReadAllText(c_strDest + "MTDRUpdateLog.txt");
            Assert.Contains("Copied: VelolcityTbl.txt", strLog);
            Assert.Contains("Copied: de-DE.xml", strLog);
        }

        [Fact]
        public void Missing_or_short_update_file_shows_the_error_text()
        {
            // With no update file at all, the run is expected to end on the error text rather than
            // throw.
            File.Delete("/hard disk/Applications/MTDR/MTDRUpdateFile.txt");

            string strStatus = strRun_update();

            Assert.StartsWith("There were errors, a log file has been created.", strStatus);

            // A file without the destination line is a read error, not a crash in the copy.
            File.WriteAllText("/hard disk/Applications/MTDR/MTDRUpdateFile.txt", "\\USB Storage\\Update\\\n");
            Assert.StartsWith("There were errors, a log file has been created.", strRun_update());
            // Nothing from the source may reach the destination when the destination line is
            // missing.
            Assert.False(File.Exists(c_strDest + "VelolcityTbl.txt"));
        }
    }
}
