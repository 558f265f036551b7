using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MTDR;

namespace MTDR
{
    /// <summary>
    /// Cable Types entry of Preferences: picks a cable type from the table, opens the table editor
    /// or saves/loads the default cable type. The caller reads m_bCableTypeSelected and
    /// DefaultLoadedSaved after it closes.
    /// </summary>
    public class frmCableTypes : System.Windows.Forms.Form
    {
        enum eCtrlList {CABLE_TYPE_LIST, DEFAULTS, BACK, LAST};

        /// <summary>
        /// Fixed list rows before the first cable type; the table index is the row minus
        /// frmEditCableTypes.c_uNonCableTypes.
        /// </summary>
        private const int c_iCancelRow = 0;
        private const int c_iEditRow = 1;

        /// <summary>
        /// Left edge, in pixels, of the velocity column in a list row; the list is 520 px wide.
        /// </summary>
        private const int c_iVelocityColumn = 330;

        eNavigate m_eNav = eNavigate.NAV_FIELDS;

        Point       m_ptForm = new Point(-1, -1);
        Control[]   m_ctrlList;
        int         m_iCtrlFocus;
        frmMTDR     m_frmMTDR;
        bool        m_bDefLoadedSaved = false;
        bool        m_bListBoxFilledIn = false;
        int         m_iListboxIndex = c_iCancelRow;

        /// <summary>
        /// True once a cable type was picked and applied to the main form.
        /// </summary>
        public bool m_bCableTypeSelected = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox lstCableTypes;
        private System.Windows.Forms.Button btnDefaults;
        private System.Windows.Forms.Button btnBack;

        /// <summary>
        /// Top-left of the form; when it is not set the form centres itself.
        /// </summary>
        public System.Drawing.Point ptLocation
        {
            set { m_ptForm = value; }
        }

        /// <summary>
        /// True when the default cable type was saved or loaded in frmDefCableType.
        /// </summary>
        public bool DefaultLoadedSaved
        {
            get { return m_bDefLoadedSaved; }
        }

        public frmCableTypes(frmMTDR frmParent)
        {
            InitializeComponent();
            m_frmMTDR = frmParent;
        }

        private void frmCableTypes_Load(object sender, EventArgs e)
        {
            clsCableType.CABLE_TYPE ct = m_frmMTDR.m_ct;
            int iCTIndex;

            vSet_form_text();
            m_ctrlList = new Control[(int)eCtrlList.LAST];
            m_ctrlList[(int)eCtrlList.CABLE_TYPE_LIST] = lstCableTypes;
            m_ctrlList[(int)eCtrlList.DEFAULTS] = btnDefaults;
            m_ctrlList[(int)eCtrlList.BACK] = btnBack;
            // Focus starts on Back so a stray Enter press only closes the dialog.
            m_iCtrlFocus = (int)eCtrlList.BACK;
            frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

            // The row of the current cable type is preselected; iGet_ct_index returns
            // NumCableTypes when nothing matches, which leaves the [Cancel] row.
            m_iListboxIndex = c_iCancelRow;
            if (Program.s_clsCT.bIs_valid(ct))
            {
                iCTIndex = Program.s_clsCT.iGet_ct_index(ct.strInsulation, ct.fKV.ToString("N1"), ct.strSize, ct.fVelocity.ToString("N2"));
                if (iCTIndex < Program.s_clsCT.NumCableTypes)
                {
                    m_iListboxIndex = iCTIndex + frmEditCableTypes.c_uNonCableTypes;
                }
            }

            // A location of (-1, -1) means the caller set none, so the form is centred.
            if (m_ptForm.Y == -1 && m_ptForm.X == -1)
            {
                m_ptForm = frmMTDR.s_clsDisplay.ptCalc_center_screen(this);
            }
            Top = m_ptForm.Y;
            Left = m_ptForm.X;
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

        private void frmCableTypes_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Every key is marked handled so the list never moves its selection by itself.
            e.Handled = true;
            Keys k = e.KeyCode;
            if (m_eNav == eNavigate.NAV_FIELDS)
            {
                // Left moves to the next field and right to the previous.
                if (frmMTDR.s_clsDisplay.bIsLeft(k))
                {
                    m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                    this.Invalidate();
                }
                else if (frmMTDR.s_clsDisplay.bIsRight(k))
                {
                    m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                    this.Invalidate();
                }
                else if (frmMTDR.s_clsDisplay.bIsEnter(k))
                {
                    vProcess_button_press(true);
                }
            }
            else
            {
                // The list is active: left is the next row and right the previous, both clamped.
                if (frmMTDR.s_clsDisplay.bIsLeft(k))
                {
                    if (lstCableTypes.SelectedIndex < lstCableTypes.Items.Count - 1)
                    {
                        lstCableTypes.SelectedIndex += 1;
                        m_iListboxIndex = lstCableTypes.SelectedIndex;
                    }
                }
                else if (frmMTDR.s_clsDisplay.bIsRight(k))
                {
                    if (lstCableTypes.SelectedIndex > c_iCancelRow)
                    {
                        lstCableTypes.SelectedIndex -= 1;
                        m_iListboxIndex = lstCableTypes.SelectedIndex;
                    }
                }
                else if (frmMTDR.s_clsDisplay.bIsEnter(k))
                {
                    vProcess_list_row();
                }
            }
        }

        private void frmCableTypes_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            clsCableType.CABLE_TYPE ct;
            int i;
            Pen penSel;

            // The rows are built here because the formatter measures text with e.Graphics; the
            // flag is cleared again whenever the table may have changed.
            if (m_bListBoxFilledIn == false)
            {
                m_bListBoxFilledIn = true;
                lstCableTypes.Items.Clear();
                lstCableTypes.Items.Add("[" + Program.s_clsLang.strGet_text(eLanguageID.Cancel) + "]");
                lstCableTypes.Items.Add("[" + Program.s_clsLang.strGet_text(eLanguageID.NewEditDeleteCableType) + "]");
                // The table ends at the first invalid entry.
                for (i = 0; ; i++)
                {
                    ct = Program.s_clsCT.ctGet_CableType(i);
                    if (ct.bValid == false)
                    {
                        break;
                    }
                    lstCableTypes.Items.Add(strFormat_cable_type(ct, e.Graphics));
                }
                if (m_iListboxIndex >= lstCableTypes.Items.Count)
                {
                    m_iListboxIndex = c_iCancelRow;
                }
                lstCableTypes.SelectedIndex = m_iListboxIndex;
            }

            // A yellow frame marks the list while it has the field focus.
            if ((m_iCtrlFocus == (int)eCtrlList.CABLE_TYPE_LIST) && (m_eNav == eNavigate.NAV_FIELDS))
            {
                penSel = new Pen(Color.Yellow, 4);
                e.Graphics.DrawRectangle(penSel, lstCableTypes.Left - 2, lstCableTypes.Top - 2, (lstCableTypes.Right - lstCableTypes.Left) + 4, (lstCableTypes.Bottom - lstCableTypes.Top) + 4);
                penSel.Dispose();
            }
        }

        /// <summary>
        /// Row text of a valid cable type: the cable type, then its velocity in the configured
        /// units, padded with spaces to start at c_iVelocityColumn. Also used by frmEditCableTypes,
        /// whose list has the same font and width, with that form's Graphics.
        /// </summary>
        public string strFormat_cable_type(clsCableType.CABLE_TYPE ct, System.Drawing.Graphics grph)
        {
            string strType = Program.s_clsCT.strCable_type(ct);
            string strVelocity;
            SizeF szType, szSpace;
            int iPad;

            // The table holds percent; the row shows the units the user configured.
            strVelocity = Program.s_clsUtils.fConvert_velocity(ct.fVelocity, clsConfig.eVelUnits.PERCENT, Program.s_clsCfg.VelocityUnits, Program.s_clsCfg.VP2).ToString("N1")
                + " " + Program.s_clsCfg.strVelocityUnits();

            szType = grph.MeasureString(strType, lstCableTypes.Font);
            szSpace = grph.MeasureString(" ", lstCableTypes.Font);
            // Spaces needed to reach the column; a cable type wider than that gets one space.
            iPad = (c_iVelocityColumn - (int)szType.Width) / (int)szSpace.Width;
            if (iPad < 1)
            {
                iPad = 1;
            }
            return strType.PadRight(strType.Length + iPad) + strVelocity;
        }

        private void vSet_form_text()
        {
            this.Text = Program.s_clsLang.strGet_text(eLanguageID.CableTypes);
            btnDefaults.Text = Program.s_clsLang.strGet_text(eLanguageID.Defaults);
            btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);
        }

        private void vProcess_button_press(bool bSpinKnobPress)
        {
            frmDefCableType frm;

            switch (m_iCtrlFocus)
            {
                case (int)eCtrlList.BACK:
                    Close();
                    break;
                case (int)eCtrlList.CABLE_TYPE_LIST:
                    // Enter on the list switches the knob from moving between fields to moving
                    // between rows.
                    m_eNav = eNavigate.NAV_NONE;
                    frmMTDR.s_clsDisplay.vReSet_focus(lstCableTypes);
                    this.Invalidate();
                    break;
                case (int)eCtrlList.DEFAULTS:
                    frm = new frmDefCableType(m_frmMTDR);
                    // Its Load uses ptLocation as the top-left corner.
                    frm.ptLocation = frmMTDR.s_clsDisplay.ptCalc_center_screen(frm);
                    frm.ShowDialog();
                    m_bDefLoadedSaved = frm.DefaultLoadedSaved;
                    frm.Dispose();
                    if (m_bDefLoadedSaved)
                    {
                        Close();
                    }
                    break;
            }
        }

        /// <summary>
        /// Enter on a list row: [Cancel] closes, [New/Edit/Delete] opens the table editor, a cable
        /// type is applied to the main form.
        /// </summary>
        private void vProcess_list_row()
        {
            frmEditCableTypes frm;
            clsCableType.CABLE_TYPE ct;

            if (lstCableTypes.SelectedIndex == c_iCancelRow)
            {
                Close();
            }
            else if (lstCableTypes.SelectedIndex == c_iEditRow)
            {
                frm = new frmEditCableTypes(this);
                frm.ShowDialog();
                frm.Dispose();
                // The table may have been edited, sorted, deleted from or re-read, so the rows are
                // rebuilt on the next paint.
                m_bListBoxFilledIn = false;
                m_iListboxIndex = c_iEditRow;
                m_eNav = eNavigate.NAV_FIELDS;
                frmMTDR.s_clsDisplay.vSet_focus(lstCableTypes);
                this.Invalidate();
            }
            else
            {
                ct = Program.s_clsCT.ctGet_CableType(lstCableTypes.SelectedIndex - frmEditCableTypes.c_uNonCableTypes);
                // Velocity first, as frmDefCableType applies a cable type; the table holds percent,
                // which vUpdate_velocity takes.
                m_frmMTDR.vUpdate_velocity(ct.fVelocity);
                m_frmMTDR.vSet_cable_type(ct);
                m_bCableTypeSelected = true;
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lstCableTypes = new System.Windows.Forms.ListBox();
            this.btnDefaults = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstCableTypes
            // 
            this.lstCableTypes.BackColor = System.Drawing.SystemColors.Control;
            this.lstCableTypes.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lstCableTypes.Location = new System.Drawing.Point(11, 8);
            this.lstCableTypes.Name = "lstCableTypes";
            this.lstCableTypes.Size = new System.Drawing.Size(520, 186);
            this.lstCableTypes.TabIndex = 0;
            this.lstCableTypes.TabStop = false;
            // 
            // btnDefaults
            // 
            this.btnDefaults.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnDefaults.Location = new System.Drawing.Point(175, 202);
            this.btnDefaults.Name = "btnDefaults";
            this.btnDefaults.Size = new System.Drawing.Size(192, 30);
            this.btnDefaults.TabIndex = 1;
            this.btnDefaults.TabStop = false;
            this.btnDefaults.Text = "defaults";
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnBack.Location = new System.Drawing.Point(175, 236);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(192, 30);
            this.btnBack.TabIndex = 2;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "back";
            // 
            // frmCableTypes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(543, 274);
            this.ControlBox = false;
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnDefaults);
            this.Controls.Add(this.lstCableTypes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCableTypes";
            this.Load += new System.EventHandler(this.frmCableTypes_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmCableTypes_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCableTypes_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
