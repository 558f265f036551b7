/*
 * Shows a borderless message box with a caption, a message and one or two buttons, and records
 * which button the user picked. Load fills the caption and button texts from the language table,
 * chooses the starting button and places the form. KeyDown then moves the focus between the
 * buttons through the shared display helper. Enter turns the focused button and the button set
 * into Result and closes the form, so the caller reads Result after the box has closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MTDR
{
	/// <summary>
	/// Summary description for MMsgBox.
	/// </summary>
	public class MMsgBox : System.Windows.Forms.Form
	{
        /// <summary>
        /// The value (-1, -1) means no location was given, and Load then centres the form on the
        /// screen; a caller who sets exactly (-1, -1) gets the same centring.
        /// </summary>
        private Point m_ptForm = new Point(-1, -1);
        public Point ptLocation { set { m_ptForm = value; } }

        public enum eMsgType
        {
            INFO = 0,
            WARNING,
            ERROR,
            CONFIRM
        }

        public enum eButtons
        {
            OK = 0,
            OK_CANCEL,
            YES_NO
        }

        public enum eResults
        {
            OK = 0,
            CANCEL,
            YES,
            NO
        }

        /// <summary>
        /// These are indexes into m_ctrlList. LAST is the control count, used both as the array
        /// size and as the wrap bound for focus moves.
        /// </summary>
        private enum eCtrlList
        {
            BUTTON1 = 0,
            BUTTON2,

            LAST
        }

        private Control[] m_ctrlList;
        /// <summary>
        /// This is the index of the focused button in m_ctrlList. vProcess_button_press reads it to
        /// decide the result.
        /// </summary>
        private int m_iCtrlFocus;

        private string m_strMsg = "";
        private MMsgBox        .eMsgType   m_eMsgType;
        private MMsgBox        .eButtons   m_eButtons;
        /// <summary>
        /// Until Enter is pressed, this holds OK, the enum's zero value.
        /// </summary>
        public  MMsgBox        .eResults   Result { get { return m_eResult; } }
        private MMsgBox        .eResults   m_eResult;
        /// <summary>
        /// The three-argument constructor leaves this at OK, its zero value, so that box starts
        /// with focus on btn1.
        /// </summary>
        private MMsgBox        .eResults   m_eStartBtn;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Button btn1;
        private System.Windows.Forms.Button btn2;
        private System.Windows.Forms.Label lblCaption;

        public MMsgBox(string strMsg, eMsgType eType, eButtons eBtn)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            m_strMsg = strMsg;
            m_eMsgType = eType;
            m_eButtons = eBtn;
        }

        public MMsgBox(string strMsg, eMsgType eType, eButtons eBtn, eResults eStartBtn)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_strMsg = strMsg;
            m_eMsgType = eType;
            m_eButtons = eBtn;
            m_eStartBtn = eStartBtn;
        }

        private void MMsgBox_Load(object sender, System.EventArgs e)
        {
            // The list is built here rather than in the constructor, so focus moves and Enter only
            // work once Load has run.
            m_ctrlList = new Control[(int)eCtrlList.LAST];
            m_ctrlList[(int)eCtrlList.BUTTON1] = btn1;
            m_ctrlList[(int)eCtrlList.BUTTON2] = btn2;

            switch (m_eMsgType)
            {
                case eMsgType.ERROR:
                    lblCaption.Text = Program.s_clsLang.strGet_text(eLanguageID.Error);
                    break;

                case eMsgType.INFO:
                    lblCaption.Text = Program.s_clsLang.strGet_text(eLanguageID.Information);
                    break;

                case eMsgType.WARNING:
                    lblCaption.Text = Program.s_clsLang.strGet_text(eLanguageID.Warning);
                    break;

                case eMsgType.CONFIRM:
                    lblCaption.Text = Program.s_clsLang.strGet_text(eLanguageID.Confirmation);
                    break;
            }

            lblMessage.Text = m_strMsg;
            // With OK only, btn2 is hidden and disabled and btn1 is centred; for a 427-pixel-wide
            // form and an 82-pixel button, that gives Left = (427 - 82) / 2 = 172.
            if(m_eButtons == eButtons.OK)
            {
                btn2.Hide();
                btn2.Enabled = false;
                btn1.Left = (this.Width - btn1.Width) / 2;
                btn1.Text = Program.s_clsLang.strGet_text(eLanguageID.Ok);
            }
            else if(m_eButtons == eButtons.YES_NO)
            {
                btn1.Text = Program.s_clsLang.strGet_text(eLanguageID.Yes);
                btn2.Text = Program.s_clsLang.strGet_text(eLanguageID.No);
            }
            else
            {
                btn1.Text = Program.s_clsLang.strGet_text(eLanguageID.Ok);
                btn2.Text = Program.s_clsLang.strGet_text(eLanguageID.Cancel);
            }

            // CANCEL and NO both start on btn2; OK and YES start on btn1.
            if (m_eStartBtn == eResults.OK || m_eStartBtn == eResults.YES)
            {
                m_iCtrlFocus = (int)eCtrlList.BUTTON1;
            }
            else
            {
                m_iCtrlFocus = (int)eCtrlList.BUTTON2;
            }

            frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

            vSize_form();

            // The location is only computed when the caller set none; otherwise the value given
            // through ptLocation is used unchanged.
            if (m_ptForm.Y == -1 && m_ptForm.X == -1)
            {
                m_ptForm = frmMTDR.s_clsDisplay.ptCalc_center_screen((Form)this);
            }

            Top = m_ptForm.Y;
            Left = m_ptForm.X;

            // This forces a repaint, so the red frame is drawn at the final size and position.
            Invalidate();
        }

        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
        /// to move the input focus between the controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        private void MMsgBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The key is marked handled, so no other control acts on Left, Right or Enter.
            e.Handled = true;

            Keys key = e.KeyCode;

            if (frmMTDR.s_clsDisplay.bIsRight(key) == true)
            {
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsLeft(key) == true)
            {
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter(key) == true)
            {
                vProcess_button_press(true);
            }
        }

        private void MMsgBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // This draws a 4-pixel red frame inset by 4 pixels; a 427 x 221 form gets a rectangle
            // from (4, 4) sized 419 x 213. The pen is disposed after each paint.
            Pen pen = new Pen(Color.Red, 4);
            e.Graphics.DrawRectangle(pen, 4, 4, Width - 8, Height - 8);
            pen.Dispose();
        }

        private void vSize_form()
        {
        }

        /// <summary>
        /// The result depends on both the focus and the button set: btn1 gives OK for OK or
        /// OK_CANCEL and YES for YES_NO, while btn2 gives CANCEL for OK_CANCEL and NO otherwise.
        /// </summary>
        private void vProcess_button_press(bool bSpinKnobPress)
        {
            if (m_iCtrlFocus == (int)eCtrlList.BUTTON1)
            {
                if (m_eButtons == eButtons.OK || m_eButtons == eButtons.OK_CANCEL)
                {
                    m_eResult = eResults.OK;
                }
                else
                {
                    m_eResult = eResults.YES;
                }
            }
            else
            {
                if (m_eButtons == eButtons.OK_CANCEL)
                {
                    m_eResult = eResults.CANCEL;
                }
                else
                {
                    m_eResult = eResults.NO;
                }
            }

            // The result is set before Close, so it is already in place when the caller's wait
            // ends.
            Close();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components are only released on an explicit dispose, not during finalization.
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
            this.lblMessage = new System.Windows.Forms.Label();
            this.btn1 = new System.Windows.Forms.Button();
            this.btn2 = new System.Windows.Forms.Button();
            this.lblCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblMessage.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(9, 48);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(408, 130);
            this.lblMessage.Text = "Message";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btn1
            // 
            this.btn1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn1.Location = new System.Drawing.Point(123, 185);
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(82, 30);
            this.btn1.TabIndex = 4;
            this.btn1.TabStop = false;
            this.btn1.Text = "ok";
            // 
            // btn2
            // 
            this.btn2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn2.Location = new System.Drawing.Point(222, 185);
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(82, 30);
            this.btn2.TabIndex = 6;
            this.btn2.TabStop = false;
            this.btn2.Text = "cancel";
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lblCaption.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(9, 9);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(408, 30);
            this.lblCaption.Text = "Caption";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // MMsgBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(427, 221);
            this.ControlBox = false;
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.lblMessage);
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MMsgBox";
            this.Text = "MMsgBox";
            this.Load += new System.EventHandler(this.MMsgBox_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MMsgBox_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MMsgBox_KeyDown);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
