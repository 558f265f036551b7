/*
 * Shows a borderless picker that lists up to two preset names, then the base names of the .MTDR
 * files and then the .CSV files in a data folder. The folder is either a local applications folder
 * or the drive given by Program.s_clsUSB. The caller sets FirstFile, SecondFile and ptLocation
 * before the form loads, because frmFileSelect_Load reads them only once. The keys move the
 * selection, and Enter stores the chosen name in SelectedFile and closes the form. SelectedFile
 * stays empty when nothing was listed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace MTDR
{
    public partial class frmFileSelect : Form
    {
        public enum eSourceDrive { LOCAL, USB };

        /// <summary>
        /// (-1, -1) means no position was given, and Load then centres the form on the screen.
        /// </summary>
        Point m_ptForm = new Point(-1, -1);
        string m_strSelectedFile = "";

        private eSourceDrive m_eSrcDrive;

        /// <summary>
        /// Load skips an empty string, so these two are optional entries placed ahead of the file
        /// names.
        /// </summary>
        string m_strFirstFile = "";
        string m_strSecondFile = "";

        public frmFileSelect(eSourceDrive eSrcDrive)
        {
            InitializeComponent();
            m_eSrcDrive = eSrcDrive;
        }

        public Point ptLocation
        {
            set
            {
                m_ptForm = value;
            }
        }
        public string SelectedFile
        {
            get
            {
                return m_strSelectedFile;
            }
        }
        public string FirstFile
        {
            set
            {
                m_strFirstFile = value;
            }
        }
        public string SecondFile
        {
            set
            {
                m_strSecondFile = value;
            }
        }

        private void frmFileSelect_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (m_strFirstFile != "")
                {
                    lstFiles.Items.Add(m_strFirstFile);
                }
                if (m_strSecondFile != "")
                {
                    lstFiles.Items.Add(m_strSecondFile);
                }

                string[] strFiles;
                string strDrive;
                if (m_eSrcDrive == eSourceDrive.USB)
                {
                    strDrive = Program.s_clsUSB.USBDrive;
                }
                else
                {
                    strDrive = "\\hard disk\\Applications\\MTDR\\Data\\";
                    // The first save makes the folder; until then it lists as empty.
                    Directory.CreateDirectory(strDrive);
                }
                string strFilterExt = "*.MTDR";
                // Only the bare file name goes into the list, so the selection has no folder or
                // extension, and a name found as both .MTDR and .CSV appears twice.
                strFiles = Directory.GetFiles(strDrive, strFilterExt);
                for (int i = 0; i < strFiles.Length; i++)
                {
                    lstFiles.Items.Add(Path.GetFileNameWithoutExtension(strFiles[i]));
                }

                strFilterExt = "*.CSV";
                strFiles = Directory.GetFiles(strDrive, strFilterExt);
                for (int i = 0; i < strFiles.Length; i++)
                {
                    lstFiles.Items.Add(Path.GetFileNameWithoutExtension(strFiles[i]));
                }
            }
            catch
            {
                // Any exception while listing, such as a missing folder, shows this message
                // instead; entries added before the failure stay in the list.
                Program.eShowMsgBox("No files to select", MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
            }
            // Selecting index 0 gives Enter an item to take at once; with an empty list the index
            // stays at -1.
            if (lstFiles.Items.Count > 0)
            {
                lstFiles.SelectedIndex = 0;
            }

            // Centring happens only when both coordinates are -1; a position with just one of them
            // at -1 is used as given.
            if ((m_ptForm.Y == -1) && (m_ptForm.X == -1))
            {
                m_ptForm = frmMTDR.s_clsDisplay.ptCalc_center_screen(this);
            }
            this.Top = m_ptForm.Y;
            this.Left = m_ptForm.X;

            this.Invalidate();
        }

        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
        /// to move the input focus between the controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        private void frmFileSelect_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = true;
            Keys eKey = e.KeyCode;

            if (frmMTDR.s_clsDisplay.bIsLeft(eKey))
            {
                // Left moves the selection down the list and Right moves it up; both stop at the
                // ends instead of wrapping round.
                if ((lstFiles.Items.Count > 0) && (lstFiles.SelectedIndex < (lstFiles.Items.Count - 1)))
                {
                    lstFiles.SelectedIndex++;
                }
            }
            else if (frmMTDR.s_clsDisplay.bIsRight(eKey))
            {
                if ((lstFiles.Items.Count > 0) && (lstFiles.SelectedIndex > 0))
                {
                    lstFiles.SelectedIndex--;
                }
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter(eKey))
            {
                vProcess_button_press();
            }
        }

        void vProcess_button_press()
        {
            // With no items SelectedItem is null, so the count check keeps ToString from being
            // called on it and the result is an empty string.
            if (lstFiles.Items.Count > 0)
            {
                m_strSelectedFile = lstFiles.SelectedItem.ToString();
            }
            else
            {
                m_strSelectedFile = "";
            }

            Close();
        }

        ListBox lstFiles;
    }
}
