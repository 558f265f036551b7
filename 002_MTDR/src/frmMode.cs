/*
 * Shows a borderless, top-most list of five measurement-mode buttons and lets the spin knob pick
 * one. The caller sets Mode and ptLocation before the form loads. Load labels the buttons in the
 * current language, focuses the button for the current mode and places the form above that point.
 * Left and Right move the focus through the button list, and Enter stores the matching mode and
 * closes the form, so the choice is read back from Mode afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MTDR
{
	public class frmMode : Form
	{

		private Point m_ptForm = new Point();
		private eMode m_eMode;
		public eMode Mode
		{
			get { return m_eMode; }
			set { m_eMode = value; }
		}
		private Control[] m_ctrlList;
		private int m_iCtrlFocus;
		/// <summary>
		/// Indexes into m_ctrlList; the order follows the buttons from top to bottom on the form,
		/// and LAST is the count.
		/// </summary>
		private enum eCtrlList
		{
			CL_ARC = 0,
			CL_TDR = 1,
			CL_CURRENT_IMPULSE = 2,
			CL_LOOP_OFF_ON = 3,
			CL_VOLTAGE_DECAY = 4,
			LAST = 5
		}

		private IContainer components = null;
		private Button btnArcReflection;
		private Button btnTDR;
		private Button btnCurrentImpulse;
		private Button btnVoltageDecay;
		private Button btnLoopOffOn;

		public Point ptLocation
		{
			set { m_ptForm = value; }
		}

		public frmMode()
		{
			InitializeComponent();
		}

		private void frmMode_Load(object sender, EventArgs e)
		{
			vSet_form_text();

			m_ctrlList = new Control[(int)eCtrlList.LAST];
			m_ctrlList[(int)eCtrlList.CL_ARC] = btnArcReflection;
			m_ctrlList[(int)eCtrlList.CL_TDR] = btnTDR;
			m_ctrlList[(int)eCtrlList.CL_CURRENT_IMPULSE] = btnCurrentImpulse;
			m_ctrlList[(int)eCtrlList.CL_LOOP_OFF_ON] = btnLoopOffOn;
			m_ctrlList[(int)eCtrlList.CL_VOLTAGE_DECAY] = btnVoltageDecay;

			// The starting index is the incoming mode cast to int, so it must fall in 0 to 4 or
			// the array lookup throws.
			m_iCtrlFocus = (int)m_eMode;
			frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

			// Puts the form's bottom edge at the given point; with no border Size equals
			// ClientSize, so a 182-pixel-high form at Y = 400 gets Top = 218.
			this.Top = m_ptForm.Y - Size.Height - (Size.Height - ClientSize.Height);
			this.Left = m_ptForm.X + (Size.Width - ClientSize.Width);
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

		private void frmMode_KeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = true;
			Keys key = e.KeyCode;

			// Knob input is marked handled but otherwise ignored while the main form is powering
			// down.
			if (!frmMTDR.s_bPoweringDown)
			{
				if (frmMTDR.s_clsDisplay.bIsLeft(key))
					m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
				else if (frmMTDR.s_clsDisplay.bIsRight(key))
					m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
				else if (frmMTDR.s_clsDisplay.bIsEnter(key))
					vProcess_button_press(true);
			}
		}

		private void vSet_form_text()
		{
			btnArcReflection.Text = Program.s_clsLang.strGet_text(eLanguageID.ARCReflection);
			btnTDR.Text = Program.s_clsLang.strGet_text(eLanguageID.TDR);
			btnCurrentImpulse.Text = Program.s_clsLang.strGet_text(eLanguageID.CurrentImpulse);
			btnVoltageDecay.Text = Program.s_clsLang.strGet_text(eLanguageID.VoltageDecay);
			btnLoopOffOn.Text = Program.s_clsLang.strGet_text(eLanguageID.LoopOffLoopOn);
		}

		private void vProcess_button_press(
			bool bSpinKnobPress
			)
		{
			switch (m_iCtrlFocus)
			{
				case (int)eCtrlList.CL_ARC:
					m_eMode = eMode.M_ARC;
					break;
				case (int)eCtrlList.CL_TDR:
					m_eMode = eMode.M_TDR;
					break;
				case (int)eCtrlList.CL_CURRENT_IMPULSE:
					m_eMode = eMode.M_CURRENT_IMPULSE;
					break;
				case (int)eCtrlList.CL_LOOP_OFF_ON:
					m_eMode = eMode.M_LOOP_OFF_ON;
					break;
				case (int)eCtrlList.CL_VOLTAGE_DECAY:
					m_eMode = eMode.M_VOLTAGE_DECAY;
					break;
				// An index outside the list leaves m_eMode as it was, and the form still closes.
				default:
					break;
			}
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnArcReflection = new Button();
			this.btnTDR = new Button();
			this.btnCurrentImpulse = new Button();
			this.btnVoltageDecay = new Button();
			this.btnLoopOffOn = new Button();
			this.SuspendLayout();
			// 
			// btnArcReflection
			// 
			this.btnArcReflection.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnArcReflection.Location = new Point(8, 7);
			this.btnArcReflection.Name = "btnArcReflection";
			this.btnArcReflection.Size = new Size(240, 30);
			this.btnArcReflection.TabIndex = 4;
			this.btnArcReflection.Text = "arc reflection";
			// 
			// btnTDR
			// 
			this.btnTDR.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnTDR.Location = new Point(8, 42);
			this.btnTDR.Name = "btnTDR";
			this.btnTDR.Size = new Size(240, 30);
			this.btnTDR.TabIndex = 5;
			this.btnTDR.Text = "tdr";
			// 
			// btnCurrentImpulse
			// 
			this.btnCurrentImpulse.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnCurrentImpulse.Location = new Point(8, 77);
			this.btnCurrentImpulse.Name = "btnCurrentImpulse";
			this.btnCurrentImpulse.Size = new Size(240, 30);
			this.btnCurrentImpulse.TabIndex = 6;
			this.btnCurrentImpulse.Text = "current impulse";
			// 
			// btnVoltageDecay
			// 
			this.btnVoltageDecay.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnVoltageDecay.Location = new Point(8, 145);
			this.btnVoltageDecay.Name = "btnVoltageDecay";
			this.btnVoltageDecay.Size = new Size(240, 30);
			this.btnVoltageDecay.TabIndex = 7;
			this.btnVoltageDecay.Text = "voltage decay";
			// 
			// btnLoopOffOn
			// 
			this.btnLoopOffOn.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnLoopOffOn.Location = new Point(8, 111);
			this.btnLoopOffOn.Name = "btnLoopOffOn";
			this.btnLoopOffOn.Size = new Size(240, 30);
			this.btnLoopOffOn.TabIndex = 8;
			this.btnLoopOffOn.Text = "loop off - loop on";
			// 
			// frmMode
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.BackColor = SystemColors.ControlDark;
			this.ClientSize = new Size(256, 182);
			this.ControlBox = false;
			this.Controls.Add(this.btnLoopOffOn);
			this.Controls.Add(this.btnVoltageDecay);
			this.Controls.Add(this.btnCurrentImpulse);
			this.Controls.Add(this.btnTDR);
			this.Controls.Add(this.btnArcReflection);
			this.FormBorderStyle = FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMode";
			this.TopMost = true;
			this.Load += new EventHandler(this.frmMode_Load);
			this.KeyDown += new KeyEventHandler(this.frmMode_KeyDown);
			this.ResumeLayout(false);
		}
	}
}
