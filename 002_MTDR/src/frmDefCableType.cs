/*
 * Lets the user either save the main form's current cable type as the default or load the stored
 * default back into the main form. Three controls are cycled with the knob keys, and Enter acts on
 * the focused one. Save or Load first asks for confirmation through a yes/no message box, and only
 * a Yes changes anything. Each paint rebuilds both text boxes as a centred heading line plus a
 * cable-type name, shortened at commas to fit the box width. DefaultLoadedSaved tells the caller
 * afterwards whether a save or load took place.
 */
using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;

namespace MTDR
{
	/// <summary>
	/// Summary description for DefCableType.
	/// </summary>
	public class frmDefCableType : Form
    {
        /// <summary>
        /// Nothing centres this form, so if ptLocation is never set, Load places it at (0, 0).
        /// </summary>
        private Point m_ptForm;
        public Point ptLocation { set { m_ptForm = value; } }
        /// <summary>
        /// The order here is the focus order that iNext_field and iPrev_field step through. LAST
        /// equals 3, the number of entries.
        /// </summary>
        private enum eCtrlList
        {
            SAVE_DEFAULTS = 0,
            LOAD_DEFAULTS,

            BACK,

            LAST
        }
        private Control[] m_ctrlList;
        private int m_iCtrlFocus;

        private frmMTDR m_frmMTDR;
        /// <summary>
        /// This is set to true only after a confirmed save or load, just before the form closes.
        /// </summary>
        private bool m_bDefLoadedSaved;
        private System.Windows.Forms.Button btnBack;
        public bool DefaultLoadedSaved { get { return m_bDefLoadedSaved; } }
 
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.TextBox txtSaveDefaults;
        private System.Windows.Forms.TextBox txtLoadDefaults;

		public frmDefCableType(frmMTDR frmMTDR)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            m_frmMTDR = frmMTDR;
        }

        private void frmDefCableType_Load(object sender, System.EventArgs e)
        {
            // The literal 3 must match eCtrlList.LAST, or indexing by the enum goes out of range.
            m_ctrlList = new Control[3];

            m_ctrlList[(int)eCtrlList.SAVE_DEFAULTS] = txtSaveDefaults;
            m_ctrlList[(int)eCtrlList.LOAD_DEFAULTS] = txtLoadDefaults;
            m_ctrlList[(int)eCtrlList.BACK] = btnBack;

            // Focus starts on Back, so an accidental Enter only closes the form.
            m_iCtrlFocus = (int)eCtrlList.BACK;

            frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

            btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);

            Top = m_ptForm.Y;
            Left = m_ptForm.X;
        }

        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
        /// to move the input focus between the controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        private void frmDefCableType_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            e.Handled = true;

            Keys key = e.KeyCode;

            // Left steps to the next control and Right to the previous one, the opposite of
            // MMsgBox.
            if (frmMTDR.s_clsDisplay.bIsLeft(key) == true)
            {
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsRight(key) == true)
            {
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter(key) == true)
            {
                vProcess_button_press();
            }
        }

        /// <summary>
        /// The texts are recomputed on every paint, so both the current and the stored cable types
        /// stay current whenever the form redraws.
        /// </summary>
        private void frmDefCableType_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string strPad;

            txtSaveDefaults.Text = Program.s_clsLang.strGet_text(eLanguageID.SaveDefaultCableType);

            SizeF size = e.Graphics.MeasureString(txtSaveDefaults.Text, txtSaveDefaults.Font);
            SizeF sizeSpace = e.Graphics.MeasureString(" ", txtSaveDefaults.Font);
            // Centring uses leading spaces: half the free width divided by the width of one space.
            // For a 367-pixel box, 200-pixel text and 5-pixel spaces, that is (167 / 2) / 5 = 16
            // spaces; integer division truncates each step.
            int iPad = ((txtSaveDefaults.Width - (int)size.Width) / 2) / (int)sizeSpace.Width;
            txtSaveDefaults.Text = txtSaveDefaults.Text.PadLeft(iPad + txtSaveDefaults.Text.Length) + "\r\n";

            // The top box shows the main form's current cable type, which is what Save would
            // store.
            strPad = strReSize_cable_type(e.Graphics, txtSaveDefaults, Program.s_clsCT.strCable_type(m_frmMTDR.m_ct));

            size = e.Graphics.MeasureString(strPad, txtSaveDefaults.Font);
            iPad = ((txtSaveDefaults.Width - (int)size.Width) / 2) / (int)sizeSpace.Width;
            txtSaveDefaults.Text += strPad.PadLeft(iPad + strPad.Length);

            txtLoadDefaults.Text = Program.s_clsLang.strGet_text(eLanguageID.LoadDefaultCableType);

            size = e.Graphics.MeasureString(txtLoadDefaults.Text, txtLoadDefaults.Font);
            // The space width is measured again with the Load box's own font before padding its
            // lines.
            sizeSpace = e.Graphics.MeasureString(" ", txtLoadDefaults.Font);
            iPad = ((txtLoadDefaults.Width - (int)size.Width) / 2) / (int)sizeSpace.Width;
            txtLoadDefaults.Text = txtLoadDefaults.Text.PadLeft(iPad + txtLoadDefaults.Text.Length) + "\r\n";

            // The bottom box shows the stored default from the configuration, which is what Load
            // would apply.
            strPad = strReSize_cable_type(e.Graphics, txtLoadDefaults, Program.s_clsCT.strCable_type(Program.s_clsCfg.DefCableType));

            size = e.Graphics.MeasureString(strPad, txtLoadDefaults.Font);
            iPad = ((txtLoadDefaults.Width - (int)size.Width) / 2) / (int)sizeSpace.Width;
            txtLoadDefaults.Text += strPad.PadLeft(iPad + strPad.Length);
        }

		/// <summary>
		/// The name is measured with the paint handler's Graphics and the box's font, so the fit
		/// check uses the same metrics as the centring.
		/// </summary>
		private string strReSize_cable_type(Graphics grph, TextBox txtbx, string strCableType)
		{
            SizeF size; 

            int iLoc;

            string strTmp;

            strTmp = strCableType;

            // Each pass cuts the name back to the comma before the kept one and keeps that comma,
            // until it fits the box width. A comma at index 0, or no comma at all, ends the loop,
            // and the returned text may then still be wider than the box.
            while (true)
            {
                size = grph.MeasureString(strTmp, txtbx.Font);
                
                if ((int)size.Width <= txtbx.Width)
                {
                    break;
                }
                else if ((iLoc = strTmp.TrimEnd(',').LastIndexOf(',')) > 0)
                {
                    // The comma kept on the pass before is passed over, so for "a,b,c" that gives
                    // "a,b," and then "a,".
                    strTmp = strTmp.Substring(0, iLoc + 1);
                }
                else
                { 
                    break;
                }
            }

            return strTmp;
        }

        /// <summary>
        /// Only Back closes the form without asking; Save and Load close only after a Yes, and a No
        /// leaves the form open.
        /// </summary>
        private void vProcess_button_press()
        {
            StringBuilder sb = new StringBuilder();

            switch (m_iCtrlFocus)
            {
                case (int)eCtrlList.BACK:

                    Close();

                    break;

                case (int)eCtrlList.SAVE_DEFAULTS:

                    // The language text serves as the format string, with the cable type's name as
                    // the single argument, formatted with the en-US culture.
                    sb.AppendFormat(new System.Globalization.CultureInfo("en-US"), Program.s_clsLang.strGet_text(eLanguageID.SureSaveDefaultCableType), Program.s_clsCT.strCable_type(m_frmMTDR.m_ct));
                    // The confirmation starts on No, so pressing Enter straight away declines.
                    if (Program.eShowMsgBox(sb.ToString(), MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO, MMsgBox.eResults.NO) == MMsgBox.eResults.YES)
                    {
                        // Both the cable type and the current velocity from the data object are
                        // stored before eWrite, so a single write saves them together.
                        Program.s_clsCfg.DefCableType = m_frmMTDR.m_ct;
                        // save cable velocity
                        Program.s_clsCfg.Velocity = Program.s_clsData.Velocity;
                        Program.s_clsCfg.eWrite();

                        m_bDefLoadedSaved = true;

                        Close();
                    }

                    break;

                case (int)eCtrlList.LOAD_DEFAULTS:

                    sb.AppendFormat(new System.Globalization.CultureInfo("en-US"), Program.s_clsLang.strGet_text(eLanguageID.SureLoadDefaultCableType), Program.s_clsCT.strCable_type(Program.s_clsCfg.DefCableType));
                    if (Program.eShowMsgBox(sb.ToString(), MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO, MMsgBox.eResults.NO) == MMsgBox.eResults.YES)
                    {
                        // The default's velocity is already in percent, the unit
                        // vUpdate_velocity takes, so it is applied unconverted. The cable
                        // type is set after the velocity.
                        m_frmMTDR.vUpdate_velocity(Program.s_clsCfg.DefCableType.fVelocity);
                        m_frmMTDR.vSet_cable_type(Program.s_clsCfg.DefCableType);
                        m_bDefLoadedSaved = true;
                        Close();
                    }

                    break;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnBack = new System.Windows.Forms.Button();
            this.txtSaveDefaults = new System.Windows.Forms.TextBox();
            this.txtLoadDefaults = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Location = new System.Drawing.Point(10, 118);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(367, 30);
            this.btnBack.TabIndex = 125;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "back";
            // 
            // txtSaveDefaults
            // 
            this.txtSaveDefaults.BackColor = System.Drawing.SystemColors.Control;
            this.txtSaveDefaults.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSaveDefaults.Location = new System.Drawing.Point(10, 6);
            this.txtSaveDefaults.Multiline = true;
            this.txtSaveDefaults.Name = "txtSaveDefaults";
            this.txtSaveDefaults.Size = new System.Drawing.Size(367, 52);
            this.txtSaveDefaults.TabIndex = 123;
            this.txtSaveDefaults.TabStop = false;
            this.txtSaveDefaults.Text = "save defaults for";
            // 
            // txtLoadDefaults
            // 
            this.txtLoadDefaults.BackColor = System.Drawing.SystemColors.Control;
            this.txtLoadDefaults.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLoadDefaults.Location = new System.Drawing.Point(9, 62);
            this.txtLoadDefaults.Multiline = true;
            this.txtLoadDefaults.Name = "txtLoadDefaults";
            this.txtLoadDefaults.Size = new System.Drawing.Size(367, 52);
            this.txtLoadDefaults.TabIndex = 122;
            this.txtLoadDefaults.TabStop = false;
            this.txtLoadDefaults.Text = "load defaults for";
            // 
            // frmDefCableType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(386, 154);
            this.ControlBox = false;
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.txtSaveDefaults);
            this.Controls.Add(this.txtLoadDefaults);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDefCableType";
            this.Load += new System.EventHandler(this.frmDefCableType_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmDefCableType_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDefCableType_KeyDown);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
