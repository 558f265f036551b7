/*
 * A borderless dialog offers three actions on the defaults for the current mode (save, load and
 * set as startup mode), plus Back, all driven by a knob. Left and Right move focus through a fixed
 * control array, and Enter acts on whichever control has focus. Load builds that array, focuses
 * Back and places the form from ptLocation, so the caller must set ptLocation before the form is
 * shown. Save and set-startup act at once through shared Program objects, while Load only raises
 * DefaultsLoaded for the caller to read after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using MTDR;

namespace MTDR
{
	/// <summary>
	/// Summary description for frmDefaults.
	/// </summary>
	public class frmDefaults : System.Windows.Forms.Form
	{
		/// <summary>
		/// Order gives each control's index in m_ctrlList; LAST is the count (4) and the array
		/// size.
		/// </summary>
		enum eCtrlList {SAVE_DEFAULTS, LOAD_DEFAULTS, SET_STARTUP_MODE, BACK, LAST};
		
		/// <summary>
		/// Nothing in this class changes it, so KeyDown always takes its field-navigation branch.
		/// </summary>
		eNavigate m_eNav = eNavigate.NAV_FIELDS;

        /// <summary>
        /// Anchor point from ptLocation, read once in Load; if never set it stays (0,0).
        /// </summary>
        Point		m_ptForm;
        Control[]	m_ctrlList;
		/// <summary>
		/// Index into m_ctrlList of the focused control; vProcess_button_press switches on it.
		/// </summary>
		int			m_iCtrlFocus;
		frmMTDR		m_frmMTDR;
		/// <summary>
		/// Set true only when the user confirms Load defaults, false when they decline.
		/// </summary>
		bool		m_bDefaultsLoaded = false;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.TextBox txtSaveDefaults;
		private System.Windows.Forms.TextBox txtLoadDefaults;
		private System.Windows.Forms.TextBox txtStartUpMode;
		private System.Windows.Forms.Button btnBack;

		public System.Drawing.Point ptLocation
		{
			set{m_ptForm = value;}
		}
		
		public bool DefaultsLoaded
		{
			get{return m_bDefaultsLoaded;}
		}

        public frmDefaults(frmMTDR frmParent)
        {
            InitializeComponent();
            m_frmMTDR	=	frmParent;
        }

        private void frmDefaults_Load(object sender, EventArgs e)
        {
			vSet_form_text();
            m_ctrlList		= new Control[(int)eCtrlList.LAST];
			m_ctrlList[(int)eCtrlList.SAVE_DEFAULTS]		= txtSaveDefaults;
			m_ctrlList[(int)eCtrlList.LOAD_DEFAULTS]		= txtLoadDefaults;
			m_ctrlList[(int)eCtrlList.SET_STARTUP_MODE]		= txtStartUpMode;
			m_ctrlList[(int)eCtrlList.BACK]					= btnBack;
			// Starting on Back means an immediate Enter takes the Back path rather than a
			// data-changing one.
			m_iCtrlFocus	= (int)eCtrlList.BACK;
            frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
            
            // Size minus ClientSize is the frame thickness, zero with no border, so the form's
            // bottom edge lands on m_ptForm.Y; e.g. Y=400 and height 210 give Top=190.
            Top		=	m_ptForm.Y - Size.Height - (Size.Height - ClientSize.Height);
			Left	=	m_ptForm.X + (Size.Width - ClientSize.Width);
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

        private void frmDefaults_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
			StringBuilder	sb = new StringBuilder();
            
			// Every key is marked handled, including ones none of the branches below use.
			e.Handled	=	true;
            Keys k	= e.KeyCode;
            if (m_eNav == eNavigate.NAV_FIELDS)
            {
                if (frmMTDR.s_clsDisplay.bIsLeft(k))
                {
                    m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                }
				else if (frmMTDR.s_clsDisplay.bIsRight(k))
				{
					m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
				}
				else if (frmMTDR.s_clsDisplay.bIsEnter(k))
                {
					vProcess_button_press(true);
				}
            }
        }

        private void frmDefaults_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
			// Each Paint rebuilds all three labels, replacing what vSet_form_text set, so they
			// track the current language and mode.
			txtLoadDefaults.Text		= Program.s_clsLang.strGet_text(eLanguageID.LoadDefaults);
			string strTemp;
			SizeF szWord, szSpace; 

			szWord	= e.Graphics.MeasureString(txtLoadDefaults.Text, txtLoadDefaults.Font);
			szSpace	= e.Graphics.MeasureString(" ", txtLoadDefaults.Font);
			// Spaces needed to centre the text: e.g. width 339, text 150 px, space 5 px gives
			// (339-150)/2/5 = 18 spaces (integer division). If the text is wider than the box, the
			// count is negative and PadLeft leaves the text unpadded.
			int iLeftPad	= (txtLoadDefaults.Width - (int)szWord.Width)/2/(int)szSpace.Width;
			// The label becomes two lines: the action, then the mode name, each centred
			// separately.
			txtLoadDefaults.Text		= txtLoadDefaults.Text.PadLeft(iLeftPad + txtLoadDefaults.Text.Length) + "\r\n";
			strTemp	= Program.s_clsLang.strGet_text_for_mode(Program.s_eMode);
			szWord	= e.Graphics.MeasureString(strTemp, txtLoadDefaults.Font);
			iLeftPad	= ((int)txtLoadDefaults.Width - (int)szWord.Width)/2/(int)szSpace.Width;	
			txtLoadDefaults.Text	+= strTemp.PadLeft(iLeftPad + strTemp.Length);
			
			txtSaveDefaults.Text		= Program.s_clsLang.strGet_text(eLanguageID.SaveDefaults);
			szWord	= e.Graphics.MeasureString(txtSaveDefaults.Text, txtSaveDefaults.Font);
			// The space is measured again for this control's own font before padding.
			szSpace	= e.Graphics.MeasureString(" ", txtSaveDefaults.Font);
			iLeftPad	= (txtSaveDefaults.Width - (int)szWord.Width)/2/(int)szSpace.Width;
			txtSaveDefaults.Text		= txtSaveDefaults.Text.PadLeft(iLeftPad + txtSaveDefaults.Text.Length) + "\r\n";
			strTemp	= Program.s_clsLang.strGet_text_for_mode(Program.s_eMode);
			szWord	= e.Graphics.MeasureString(strTemp, txtSaveDefaults.Font);
			iLeftPad	= ((int)txtSaveDefaults.Width - (int)szWord.Width)/2/(int)szSpace.Width;	
			txtSaveDefaults.Text	+= strTemp.PadLeft(iLeftPad + strTemp.Length);

			txtStartUpMode.Text			= Program.s_clsLang.strGet_text(eLanguageID.SetStartupMode);
			szWord	= e.Graphics.MeasureString(txtStartUpMode.Text, txtStartUpMode.Font);
			szSpace	= e.Graphics.MeasureString(" ", txtStartUpMode.Font);
			iLeftPad	= (txtStartUpMode.Width - (int)szWord.Width)/2/(int)szSpace.Width;
			txtStartUpMode.Text		= txtStartUpMode.Text.PadLeft(iLeftPad + txtStartUpMode.Text.Length) + "\r\n";
			strTemp	= Program.s_clsLang.strGet_text_for_mode(Program.s_eMode);
			szWord	= e.Graphics.MeasureString(strTemp, txtStartUpMode.Font);
			iLeftPad	= ((int)txtStartUpMode.Width - (int)szWord.Width)/2/(int)szSpace.Width;	
			txtStartUpMode.Text	+= strTemp.PadLeft(iLeftPad + strTemp.Length);
        }

        /// <summary>
        /// Initial one-line labels; Paint later replaces the three text boxes' text with centred
        /// two-line versions.
        /// </summary>
        private void vSet_form_text()
        {
            btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);
			txtSaveDefaults.Text	= Program.s_clsLang.strGet_text(eLanguageID.SaveDefaults);
			txtLoadDefaults.Text	= Program.s_clsLang.strGet_text(eLanguageID.LoadDefaults);
			txtStartUpMode.Text		= Program.s_clsLang.strGet_text(eLanguageID.SetStartupMode) + " " + Program.s_clsLang.strGet_text_for_mode(Program.s_eMode);
        }

        /// <summary>
        /// Every branch closes the dialog except a declined confirmation, which leaves it open for
        /// another choice.
        /// </summary>
        private void vProcess_button_press(bool bSpinKnobPress)
        {
			StringBuilder	sb = new StringBuilder();

			switch (m_iCtrlFocus)
			{
				case (int)eCtrlList.BACK:
					// Back writes the configuration before closing; a write error is shown but the
					// dialog closes anyway.
					if (Program.s_clsCfg.eWrite() != eErrors.ERR_NONE)
					{
						Program.eShowMsgBox(Program.s_clsCfg.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
					}
					Close();					
					break;
				case (int)eCtrlList.SAVE_DEFAULTS:
					// The localized prompt is a format string whose {0} receives the mode name,
					// formatted with the en-US culture.
					sb.AppendFormat(new System.Globalization.CultureInfo("en-US", true), Program.s_clsLang.strGet_text(eLanguageID.SureSaveDefaults), 
						Program.s_clsLang.strGet_text_for_mode(Program.s_eMode));					
					// NO is passed as the default result, so a plain dismissal counts as a
					// refusal.
					if (Program.eShowMsgBox(sb.ToString(), MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO, MMsgBox.eResults.NO) == MMsgBox.eResults.YES)
					{
						// Saving happens here; only a confirmed save closes the dialog.
						Program.s_clsData.vSave_default_config();
						Close();
					}					
					break;
				case (int)eCtrlList.LOAD_DEFAULTS:
					sb.AppendFormat(new System.Globalization.CultureInfo("en-US", true), Program.s_clsLang.strGet_text(eLanguageID.SureLoadDefaults), 
						Program.s_clsLang.strGet_text_for_mode(Program.s_eMode));					
					if (Program.eShowMsgBox(sb.ToString(), MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO, MMsgBox.eResults.NO) == MMsgBox.eResults.YES)
					{
						// No defaults are loaded here; the caller checks DefaultsLoaded after the
						// dialog closes and does the loading.
						m_bDefaultsLoaded = true;
						Close();
					}					
					else
					{
						m_bDefaultsLoaded = false;
					}
					break;
				case (int)eCtrlList.SET_STARTUP_MODE:
					sb.AppendFormat(new System.Globalization.CultureInfo("en-US", true), Program.s_clsLang.strGet_text(eLanguageID.SureSetStartupMode), 
						Program.s_clsLang.strGet_text_for_mode(Program.s_eMode));					
					if (Program.eShowMsgBox(sb.ToString(), MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO, MMsgBox.eResults.NO) == MMsgBox.eResults.YES)
					{                    
						// The startup mode is stored and written at once; on failure the error is
						// shown, as for Back, and the dialog still closes.
						Program.s_clsCfg.StartMode = Program.s_eMode;
						if (Program.s_clsCfg.eWrite() != eErrors.ERR_NONE)
						{
							Program.eShowMsgBox(Program.s_clsCfg.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
						}
						Close();
					}					
					break;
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
		/// <summary>
		/// KeyPreview sends knob keys to the form's KeyDown first, and every control has TabStop
		/// off, so focus moves only through m_ctrlList.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.txtSaveDefaults = new System.Windows.Forms.TextBox();
			this.txtLoadDefaults = new System.Windows.Forms.TextBox();
			this.txtStartUpMode = new System.Windows.Forms.TextBox();
			this.btnBack = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtSaveDefaults
			// 
			this.txtSaveDefaults.BackColor = System.Drawing.SystemColors.Control;
			this.txtSaveDefaults.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.txtSaveDefaults.Location = new System.Drawing.Point(11, 6);
			this.txtSaveDefaults.Multiline = true;
			this.txtSaveDefaults.Name = "txtSaveDefaults";
			this.txtSaveDefaults.Size = new System.Drawing.Size(338, 52);
			this.txtSaveDefaults.TabIndex = 119;
			this.txtSaveDefaults.TabStop = false;
			this.txtSaveDefaults.Text = "save defaults for";
			// 
			// txtLoadDefaults
			// 
			this.txtLoadDefaults.BackColor = System.Drawing.SystemColors.Control;
			this.txtLoadDefaults.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.txtLoadDefaults.Location = new System.Drawing.Point(10, 62);
			this.txtLoadDefaults.Multiline = true;
			this.txtLoadDefaults.Name = "txtLoadDefaults";
			this.txtLoadDefaults.Size = new System.Drawing.Size(339, 52);
			this.txtLoadDefaults.TabIndex = 118;
			this.txtLoadDefaults.TabStop = false;
			this.txtLoadDefaults.Text = "load defaults for";
			// 
			// txtStartUpMode
			// 
			this.txtStartUpMode.BackColor = System.Drawing.SystemColors.Control;
			this.txtStartUpMode.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.txtStartUpMode.Location = new System.Drawing.Point(10, 118);
			this.txtStartUpMode.Multiline = true;
			this.txtStartUpMode.Name = "txtStartUpMode";
			this.txtStartUpMode.Size = new System.Drawing.Size(339, 52);
			this.txtStartUpMode.TabIndex = 120;
			this.txtStartUpMode.TabStop = false;
			this.txtStartUpMode.Text = "set startup mode to";
			// 
			// btnBack
			// 
			this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.btnBack.Location = new System.Drawing.Point(11, 174);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(340, 30);
			this.btnBack.TabIndex = 121;
			this.btnBack.TabStop = false;
			this.btnBack.Text = "back";
			// 
			// frmDefaults
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.ClientSize = new System.Drawing.Size(360, 210);
			this.ControlBox = false;
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.txtStartUpMode);
			this.Controls.Add(this.txtSaveDefaults);
			this.Controls.Add(this.txtLoadDefaults);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDefaults";
			this.Load += new System.EventHandler(this.frmDefaults_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmDefaults_Paint);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDefaults_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion
    }
}
