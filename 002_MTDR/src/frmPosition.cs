/*
 * Pops up a borderless list of up to three trace buttons plus Reset and Back, lets the spin knob
 * choose one, and exposes the choice to the caller through its public getters. Which rows appear,
 * and their labels, arrow images and colours, depend on Program.s_eMode and on which traces the
 * parent frmMTDR currently has. The caller sets ptLocation before showing the form, and Load
 * builds the focus list starting on Back. Enter only closes the form and leaves m_iCtrlFocus in
 * place, so iGet_selected_trace, strGet_color, bIsReset and bIsVert are read after it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Resources;

namespace MTDR
{
	public class frmPosition : Form
	{

		private Point m_ptForm = new Point();
		private Control[] m_ctrlList;
		private int m_iCtrlFocus;
		/// <summary>
		/// The order matches the buttons from top to bottom, so Left and Right step through them in
		/// screen order; LAST is the count.
		/// </summary>
		private enum eCtrlList
		{
			TRACE1 = 0,
			TRACE2 = 1,
			TRACE3 = 2,
			RESET = 3,
			BACK = 4,
			LAST = 5
		}
		/// <summary>
		/// Parent form that supplies the curve checks, trace flags and trace colours.
		/// </summary>
		private frmMTDR m_frmMTDR;

		public Point ptLocation
		{
			set { m_ptForm = value; }
		}

		/// <summary>
		/// Key handling only acts while this is NAV_FIELDS, which is its starting value.
		/// </summary>
		private eNavigate m_eNav = eNavigate.NAV_FIELDS;

		private static ResourceManager s_RM;
		private Image m_imgArrowVert;
		private Image m_imgArrowHoriz;
		private Image m_imgArrowVertGrayed;
		private Image m_imgArrowHorizGrayed;

		private IContainer components = null;
		private Button btnBack;
		private Button btnTrace1;
		private Button btnTrace2;
		private Button btnTrace3;
		private Button btnReset;
		private PictureBox pbxVH1;
		private PictureBox pbxVH2;
		private PictureBox pbxVH3;

		public frmPosition(frmMTDR frmParent)
		{
			InitializeComponent();

			m_frmMTDR = frmParent;
		}

		private void frmPosition_Load(object sender, EventArgs e)
		{
			// The arrow images must be loaded before vSet_form_text, which assigns them to the
			// picture boxes.
			s_RM = MTDR.Properties.Resources.ResourceManager;
			m_imgArrowVert = (Image)s_RM.GetObject("arrow_vertical");
			m_imgArrowHoriz = (Image)s_RM.GetObject("arrow_horizontal");
			m_imgArrowVertGrayed = (Image)s_RM.GetObject("arrow_vertical_grayed");
			m_imgArrowHorizGrayed = (Image)s_RM.GetObject("arrow_horizontal_grayed");

			vSet_form_text();
			// Current-impulse and voltage-decay modes show only one trace, so rows 2 and 3 are
			// hidden and Reset and Back move up into their places.
			if ((Program.s_eMode == eMode.M_CURRENT_IMPULSE) || (Program.s_eMode == eMode.M_VOLTAGE_DECAY))
			{
				btnTrace2.Hide();
				pbxVH2.Hide();
				btnTrace2.Enabled = false;
				btnTrace3.Hide();
				pbxVH3.Hide();
				btnTrace3.Enabled = false;
				btnBack.Location = btnTrace3.Location;
				btnReset.Location = btnTrace2.Location;
				// Removes the two freed rows: 30 + (75 - 37) = 68 pixels, so a height of 181
				// becomes 113 when Height equals the client height.
				this.Height -= (btnBack.Height + (btnTrace3.Top - btnTrace1.Bottom));
			}

			m_ctrlList = new Control[(int)eCtrlList.LAST];
			m_ctrlList[(int)eCtrlList.TRACE1] = btnTrace1;
			m_ctrlList[(int)eCtrlList.TRACE2] = btnTrace2;
			m_ctrlList[(int)eCtrlList.TRACE3] = btnTrace3;
			m_ctrlList[(int)eCtrlList.RESET] = btnReset;
			m_ctrlList[(int)eCtrlList.BACK] = btnBack;

			m_iCtrlFocus = (int)eCtrlList.BACK;			// default to BACK button

			frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
			vSet_foreground_colors();

			// Must run after vSet_form_text, because it replaces the normal arrows set there with
			// grayed ones for traces that are absent.
			vSetup_traces();
			// Same placement as the mode menu: the form's bottom edge sits at ptLocation.Y and its
			// left edge at ptLocation.X when there is no border.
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

		private void frmVPos_KeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = true;
			Keys key = e.KeyCode;

			if (m_eNav == eNavigate.NAV_FIELDS)
			{
				if (frmMTDR.s_clsDisplay.bIsLeft(key))
					m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
				else if (frmMTDR.s_clsDisplay.bIsRight(key))
					m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
				else if (frmMTDR.s_clsDisplay.bIsEnter(key))
					vProcess_button_press(true);
			}
		}

		/// <summary>
		/// A trace that exists gets its colour as the button's text colour; a trace that does not
		/// is disabled through vSet_disabled and its arrow is grayed.
		/// </summary>
		private void vSetup_traces(
			)
		{
			switch (Program.s_eMode)
			{
				case eMode.M_ARC:
					if (m_frmMTDR.m_grphCtrl.bHaveCurve(clsGraph.TDRColor))
						btnTrace1.ForeColor = clsGraph.TDRColor;
					else
					{
						frmMTDR.s_clsDisplay.vSet_disabled(btnTrace1);
						pbxVH1.Image = m_imgArrowVertGrayed;
					}
					if (m_frmMTDR.m_grphCtrl.bHaveCurve(clsGraph.ARCColor))
						btnTrace2.ForeColor = clsGraph.ARCColor;
					else
					{
						frmMTDR.s_clsDisplay.vSet_disabled(btnTrace2);
						pbxVH2.Image = m_imgArrowVertGrayed;
					}
					// The third arc-mode trace also needs ShowDART set in the configuration;
					// without it the row is shown disabled even when its curve exists.
					if (m_frmMTDR.m_grphCtrl.bHaveCurve(clsGraph.DARTColor) &&
						Program.s_clsCfg.ShowDART)
						btnTrace3.ForeColor = clsGraph.DARTColor;
					else
					{
						frmMTDR.s_clsDisplay.vSet_disabled(btnTrace3);
						pbxVH3.Image = m_imgArrowVertGrayed;
					}
					break;
				case eMode.M_TDR:
					if (m_frmMTDR.m_bTDRTraceNum[0])
						btnTrace1.ForeColor = m_frmMTDR.m_clsGraph.TDRTrace1Color;
					else
					{
						frmMTDR.s_clsDisplay.vSet_disabled(btnTrace1);
						pbxVH1.Image = m_imgArrowVertGrayed;
					}
					if (m_frmMTDR.m_bTDRTraceNum[1])
						btnTrace2.ForeColor = m_frmMTDR.m_clsGraph.TDRTrace2Color;
					else
					{
						frmMTDR.s_clsDisplay.vSet_disabled(btnTrace2);
						pbxVH2.Image = m_imgArrowVertGrayed;
					}
					if (m_frmMTDR.m_bTDRTraceNum[2])
						btnTrace3.ForeColor = m_frmMTDR.m_clsGraph.TDRTrace3Color;
					else
					{
						frmMTDR.s_clsDisplay.vSet_disabled(btnTrace3);
						pbxVH3.Image = m_imgArrowVertGrayed;
					}
					break;
				case eMode.M_CURRENT_IMPULSE:
					btnTrace1.ForeColor = m_frmMTDR.m_clsGraph.CIMTrace1Color;
					break;
				case eMode.M_LOOP_OFF_ON:
					if (m_frmMTDR.m_bLpOffOnTraceNum[0])
						btnTrace1.ForeColor = m_frmMTDR.m_clsGraph.LpOffOnTrace1Color;
					else
					{
						frmMTDR.s_clsDisplay.vSet_disabled(btnTrace1);
						pbxVH1.Image = m_imgArrowVertGrayed;
					}
					// Loop off/on uses one flag for rows 2 and 3: both share the second trace's
					// colour, and row 3 grays a horizontal arrow instead of a vertical one.
					if (m_frmMTDR.m_bLpOffOnTraceNum[1])
					{
						btnTrace2.ForeColor = m_frmMTDR.m_clsGraph.LpOffOnTrace2Color;
						btnTrace3.ForeColor = m_frmMTDR.m_clsGraph.LpOffOnTrace2Color;
					}
					else
					{
						frmMTDR.s_clsDisplay.vSet_disabled(btnTrace2);
						pbxVH2.Image = m_imgArrowVertGrayed;
						frmMTDR.s_clsDisplay.vSet_disabled(btnTrace3);
						pbxVH3.Image = m_imgArrowHorizGrayed;
					}
					break;
				case eMode.M_VOLTAGE_DECAY:
					btnTrace1.ForeColor = m_frmMTDR.m_clsGraph.VDETrace1Color;
					break;
			}
		}

		/// <summary>
		/// Maps the focused row to a trace number from the parent's graph control, looked up by the
		/// colour that row stands for in the current mode.
		/// </summary>
		public int iGet_selected_trace(
			)
		{
			int iTrace;

			switch (m_iCtrlFocus)
			{
				case (int)eCtrlList.TRACE1:
					if (Program.s_eMode == eMode.M_TDR)
						iTrace = m_frmMTDR.m_grphCtrl.iGet_trace_for_color(m_frmMTDR.m_clsGraph.TDRTrace1Color);
					else if (Program.s_eMode == eMode.M_ARC)
						iTrace = m_frmMTDR.m_grphCtrl.iGet_trace_for_color(clsGraph.TDRColor);
					else
						iTrace = 0;
					break;
				// Any mode other than TDR, loop off/on included, looks up the arc colour for row
				// 2.
				case (int)eCtrlList.TRACE2:
					if (Program.s_eMode == eMode.M_TDR)
						iTrace = m_frmMTDR.m_grphCtrl.iGet_trace_for_color(m_frmMTDR.m_clsGraph.TDRTrace2Color);
					else
						iTrace = m_frmMTDR.m_grphCtrl.iGet_trace_for_color(clsGraph.ARCColor);
					break;
				// In loop off/on, row 3 returns the fixed trace 1 rather than a colour lookup, and
				// the single-trace modes return 0.
				case (int)eCtrlList.TRACE3:
					if (Program.s_eMode == eMode.M_TDR)
						iTrace = m_frmMTDR.m_grphCtrl.iGet_trace_for_color(m_frmMTDR.m_clsGraph.TDRTrace3Color);
					else if (Program.s_eMode == eMode.M_ARC)
						iTrace = m_frmMTDR.m_grphCtrl.iGet_trace_for_color(clsGraph.DARTColor);
					else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
						iTrace = 1;
					else
						iTrace = 0;
					break;
				// Reset and Back return -1, so with the default Back focus the result is -1.
				default:
					iTrace = -1;
					break;
			}
			return (iTrace);
		}

		/// <summary>
		/// Returns the focused trace button's language text, such as the word for red, or an empty
		/// string for Reset and Back.
		/// </summary>
		public string strGet_color(
			)
		{
			string strColor;

			switch (m_iCtrlFocus)
			{
				case (int)eCtrlList.TRACE1:
					strColor = btnTrace1.Text;
					break;
				case (int)eCtrlList.TRACE2:
					strColor = btnTrace2.Text;
					break;
				case (int)eCtrlList.TRACE3:
					strColor = btnTrace3.Text;
					break;
				default:
					strColor = "";
					break;
			}
			return (strColor);
		}

		public bool bIsReset(
			)
		{
			bool bIs_reset;

			if (m_iCtrlFocus == (int)eCtrlList.RESET)
				bIs_reset = true;
			else
				bIs_reset = false;
			return (bIs_reset);
		}

		/// <summary>
		/// Arc and TDR adjust every trace vertically; in the other modes only row 3, which shows
		/// the horizontal arrow, is horizontal, so Reset and Back also report true.
		/// </summary>
		public bool bIsVert()
		{
			bool bIs_vert;

			if ((Program.s_eMode == eMode.M_ARC) ||
				(Program.s_eMode == eMode.M_TDR))
				bIs_vert = true;
			else if (m_iCtrlFocus == (int)eCtrlList.TRACE3)
				bIs_vert = false;
			else
				bIs_vert = true;
			return (bIs_vert);
		}

		/// <summary>
		/// Stores each shown trace's colour in its button's Tag, using the same colours that
		/// vSetup_traces applies.
		/// </summary>
		private void vSet_foreground_colors(
			)
		{
			switch (Program.s_eMode)
			{
				case eMode.M_ARC:
					btnTrace1.Tag = new clsDisplay.structTag(clsGraph.TDRColor);
					btnTrace2.Tag = new clsDisplay.structTag(clsGraph.ARCColor);
					btnTrace3.Tag = new clsDisplay.structTag(clsGraph.DARTColor);
					break;

				case eMode.M_TDR:
					btnTrace1.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.TDRTrace1Color);
					btnTrace2.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.TDRTrace2Color);
					btnTrace3.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.TDRTrace3Color);
					break;

				case eMode.M_CURRENT_IMPULSE:
					btnTrace1.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.CIMTrace1Color);
					break;

				case eMode.M_LOOP_OFF_ON:
					btnTrace1.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.LpOffOnTrace1Color);
					btnTrace2.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.LpOffOnTrace2Color);
					btnTrace3.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.LpOffOnTrace2Color);
					break;

				case eMode.M_VOLTAGE_DECAY:
				// Voltage decay and any unlisted mode tag only the first trace button.
				default:
					btnTrace1.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.VDETrace1Color);
					break;
			}
		}
			
		private void vSet_form_text()
		{
			// Arc and TDR label the rows blue, red, and black or green, all with vertical arrows;
			// the other modes label them blue, red, red and give row 3 a horizontal arrow.
			if ((Program.s_eMode == eMode.M_ARC) ||
				(Program.s_eMode == eMode.M_TDR))
			{
				btnTrace1.Text = Program.s_clsLang.strGet_text(eLanguageID.Blue);
				btnTrace2.Text = Program.s_clsLang.strGet_text(eLanguageID.Red);
				if (Program.s_eMode == eMode.M_ARC)
					btnTrace3.Text = Program.s_clsLang.strGet_text(eLanguageID.Black);
				else
					btnTrace3.Text = Program.s_clsLang.strGet_text(eLanguageID.Green);

				pbxVH1.Image = m_imgArrowVert;
				pbxVH2.Image = m_imgArrowVert;
				pbxVH3.Image = m_imgArrowVert;
			}
			else
			{
				btnTrace1.Text = Program.s_clsLang.strGet_text(eLanguageID.Blue);
				btnTrace2.Text = Program.s_clsLang.strGet_text(eLanguageID.Red);
				btnTrace3.Text = Program.s_clsLang.strGet_text(eLanguageID.Red);
				pbxVH1.Image = m_imgArrowVert;
				pbxVH2.Image = m_imgArrowVert;
				pbxVH3.Image = m_imgArrowHoriz;
			}
			btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);
			btnReset.Text = Program.s_clsLang.strGet_text(eLanguageID.Reset);
		}

		/// <summary>
		/// Enter on any row just closes the form; the selection stays in m_iCtrlFocus for the
		/// getters.
		/// </summary>
		private void vProcess_button_press(
			bool bSpinKnobPress
			)
		{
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
			this.btnBack = new Button();
			this.btnTrace1 = new Button();
			this.btnTrace2 = new Button();
			this.btnTrace3 = new Button();
			this.btnReset = new Button();
			this.pbxVH1 = new PictureBox();
			this.pbxVH2 = new PictureBox();
			this.pbxVH3 = new PictureBox();
			this.SuspendLayout();
			// 
			// btnBack
			// 
			this.btnBack.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnBack.Location = new Point(10, 145);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new Size(114, 30);
			this.btnBack.TabIndex = 21;
			this.btnBack.TabStop = false;
			this.btnBack.Text = "back";
			// 
			// btnTrace1
			// 
			this.btnTrace1.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnTrace1.Location = new Point(10, 7);
			this.btnTrace1.Name = "btnTrace1";
			this.btnTrace1.Size = new Size(114, 30);
			this.btnTrace1.TabIndex = 22;
			this.btnTrace1.TabStop = false;
			this.btnTrace1.Text = "blue";
			// 
			// btnTrace2
			// 
			this.btnTrace2.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnTrace2.Location = new Point(10, 41);
			this.btnTrace2.Name = "btnTrace2";
			this.btnTrace2.Size = new Size(114, 30);
			this.btnTrace2.TabIndex = 23;
			this.btnTrace2.TabStop = false;
			this.btnTrace2.Text = "red";
			// 
			// btnTrace3
			// 
			this.btnTrace3.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnTrace3.Location = new Point(10, 75);
			this.btnTrace3.Name = "btnTrace3";
			this.btnTrace3.Size = new Size(114, 30);
			this.btnTrace3.TabIndex = 25;
			this.btnTrace3.TabStop = false;
			this.btnTrace3.Text = "black";
			// 
			// btnReset
			// 
			this.btnReset.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnReset.Location = new Point(10, 110);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new Size(114, 30);
			this.btnReset.TabIndex = 26;
			this.btnReset.TabStop = false;
			this.btnReset.Text = "reset";
			// 
			// pbxVH1
			// 
			this.pbxVH1.Location = new Point(127, 10);
			this.pbxVH1.Name = "pbxVH1";
			this.pbxVH1.Size = new Size(44, 22);
			// 
			// pbxVH2
			// 
			this.pbxVH2.Location = new Point(127, 44);
			this.pbxVH2.Name = "pbxVH2";
			this.pbxVH2.Size = new Size(44, 22);
			// 
			// pbxVH3
			// 
			this.pbxVH3.Location = new Point(127, 79);
			this.pbxVH3.Name = "pbxVH3";
			this.pbxVH3.Size = new Size(44, 22);
			// 
			// frmPosition
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = SystemColors.ControlDark;
			this.ClientSize = new Size(181, 181);
			this.ControlBox = false;
			this.Controls.Add(this.pbxVH3);
			this.Controls.Add(this.pbxVH2);
			this.Controls.Add(this.pbxVH1);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnTrace3);
			this.Controls.Add(this.btnTrace2);
			this.Controls.Add(this.btnTrace1);
			this.Controls.Add(this.btnBack);
			this.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			this.FormBorderStyle = FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPosition";
			this.Load += new EventHandler(this.frmPosition_Load);
			this.KeyDown += new KeyEventHandler(this.frmVPos_KeyDown);
			this.ResumeLayout(false);
		}
	}
}
