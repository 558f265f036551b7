/*
 * Shows a knob-driven pop-up menu where the user picks which of up to three traces are shown and
 * which one is active, and stores those choices in the parent frmMTDR. On load it reads
 * Program.s_eMode, hides the third trace row in loop off/on mode, sets language texts and trace
 * colours, and copies the parent's per-mode show flags into the checkboxes. Knob turns move an
 * index through m_ctrlList, whose slots are fixed by eCtrlList, and Enter acts on the focused
 * control through vProcess_button_press. Choosing a trace, or Back with at least one trace shown,
 * writes the show flags back with vUpdate_traces and closes the form. The caller must set
 * ptLocation before the form loads, because Load uses it to place the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace MTDR
{
    /// <summary>
    ///     Select or show traces.
    /// </summary>
    public class frmTDRTraces : Form
    {
        #region Class const members

        /// <summary>
        ///     For ordering m_ctrlList elements.
        /// </summary>
        private enum eCtrlList
        {
            /// <summary>
            /// Each member is an index into m_ctrlList, so this order is the order the knob walks
            /// through the controls; a new control needs a member placed before LAST.
            /// </summary>
            SHOW_TRACE_1,
            SHOW_TRACE_2,
            SHOW_TRACE_3,
            SELECT_TRACE_1,
            SELECT_TRACE_2,
            SELECT_TRACE_3,
            BACK,
            /// <summary>
            /// Not a control but the count (7 here): it sizes m_ctrlList and is passed as the bound
            /// to iNext_field and iPrev_field.
            /// </summary>
            LAST
        }; // eCtrlList

        #endregion // Class const members

        #region Class members

        /// <summary>
        ///     Setup form location, because resolution size may vary.
        /// </summary>
        private Point m_ptForm;

        /// <summary>
        ///     Our controls.
        /// </summary>
        private Control[] m_ctrlList;

        /// <summary>
        ///     Index for current control.
        /// </summary>
        private int m_iCtrlFocus;

        /// <summary>
        ///     We need parents' information to work.
        /// </summary>
        private frmMTDR m_frmMTDR;

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button btnSelectTrace2;
        private System.Windows.Forms.Button btnSelectTrace1;
        private System.Windows.Forms.Button btnSelectTrace3;
        private System.Windows.Forms.CheckBox chkShowTrace3;
        private System.Windows.Forms.CheckBox chkShowTrace2;
        private System.Windows.Forms.CheckBox chkShowTrace1;
        private System.Windows.Forms.Button btnBack;

        /// <summary>
        ///     Reference point used to place the form when it loads.
        /// </summary>
        public Point ptLocation
        {
            // Write-only; frmTDRTraceSelect_Load reads m_ptForm to place the form, so a value set
            // after loading has no effect.
            set
            {
                m_ptForm = value;
            }
        } // ptLocation

        #endregion // Class members

        /// <summary>
        ///     Constructor.
        /// </summary>
        public frmTDRTraces(frmMTDR frmParent)
        {
            // The controls exist once this returns, but the parent is stored only afterwards, and
            // Load reads m_frmMTDR, so frmParent must not be null.
            InitializeComponent();
            m_frmMTDR = frmParent;
        } // frmTDRTraceSelect

        /// <summary>
        ///     Setup controls.
        /// </summary>
        /// <param name="sender">caller.</param>
        /// <param name="e">event data.</param>
        private void frmTDRTraceSelect_Load(object sender, EventArgs e)
        {
            // Texts are set before any layout change, and they depend on the mode just as the code
            // below does.
            vSet_form_text();

            // Loop off/on mode has only two traces, so the third checkbox and select button are
            // hidden and disabled, and the rows below are shifted up into the freed space.
            if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
            {
                chkShowTrace3.Hide();
                chkShowTrace3.Enabled = false;
                btnSelectTrace3.Hide();
                btnSelectTrace3.Enabled = false;

                // move the remaining buttons up
                btnBack.Location = btnSelectTrace2.Location;
                // The chain must run bottom-up because each line reads a location before it is
                // overwritten; at designer sizes Back goes from y 216 to 147, select 2 from 147 to
                // 113, and select 1 from 113 to 78, the slot of the hidden checkbox.
                btnSelectTrace2.Location = btnSelectTrace1.Location;
                btnSelectTrace1.Location = chkShowTrace3.Location;
                // Uses the moved positions: two rows of 30 plus twice the gap between select 2
                // (top 113) and select 1 (bottom 78 + 30 = 108), that is 60 + 2 * 5 = 70 pixels
                // less height at designer sizes.
                this.Height -= (btnBack.Height * 2 + (btnSelectTrace2.Top - btnSelectTrace1.Bottom) * 2);
            }

            // The third-trace slots are filled in every mode, even in loop off/on mode where those
            // controls were just hidden and disabled.
            m_ctrlList = new Control[(int)eCtrlList.LAST];
            m_ctrlList[(int)eCtrlList.SHOW_TRACE_1] = chkShowTrace1;
            m_ctrlList[(int)eCtrlList.SHOW_TRACE_2] = chkShowTrace2;
            m_ctrlList[(int)eCtrlList.SHOW_TRACE_3] = chkShowTrace3;
            m_ctrlList[(int)eCtrlList.SELECT_TRACE_1] = btnSelectTrace1;
            m_ctrlList[(int)eCtrlList.SELECT_TRACE_2] = btnSelectTrace2;
            m_ctrlList[(int)eCtrlList.SELECT_TRACE_3] = btnSelectTrace3;
            m_ctrlList[(int)eCtrlList.BACK] = btnBack;

            // Each row takes the colour of its trace in the parent's graph, so the menu matches
            // the plot.
            chkShowTrace1.ForeColor = m_frmMTDR.m_clsGraph.TDRTrace1Color;
            chkShowTrace2.ForeColor = m_frmMTDR.m_clsGraph.TDRTrace2Color;
            chkShowTrace3.ForeColor = m_frmMTDR.m_clsGraph.TDRTrace3Color;
            btnSelectTrace1.ForeColor = m_frmMTDR.m_clsGraph.TDRTrace1Color;
            btnSelectTrace2.ForeColor = m_frmMTDR.m_clsGraph.TDRTrace2Color;
            btnSelectTrace3.ForeColor = m_frmMTDR.m_clsGraph.TDRTrace3Color;

            // Every control gets its own structTag built from the same trace colour as its
            // ForeColor.
            chkShowTrace1.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.TDRTrace1Color);
            chkShowTrace2.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.TDRTrace2Color);
            chkShowTrace3.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.TDRTrace3Color);
            btnSelectTrace1.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.TDRTrace1Color);
            btnSelectTrace2.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.TDRTrace2Color);
            btnSelectTrace3.Tag = new clsDisplay.structTag(m_frmMTDR.m_clsGraph.TDRTrace3Color);

            bool b1;
            bool b2;
            bool b3;

            // Initial check states come from the parent's array for the current mode; loop off/on
            // keeps only two flags, so the third is forced off.
            if (Program.s_eMode == eMode.M_TDR)
            {
                b1 = m_frmMTDR.m_bTDRTraceNum[0];
                b2 = m_frmMTDR.m_bTDRTraceNum[1];
                b3 = m_frmMTDR.m_bTDRTraceNum[2];
            }
            else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
            {
                b1 = m_frmMTDR.m_bLpOffOnTraceNum[0];
                b2 = m_frmMTDR.m_bLpOffOnTraceNum[1];
                b3 = false;
            }
            else
            {
                // In any other mode nothing starts checked, so Back shows an error until at least
                // one trace is checked.
                b1 = false;
                b2 = false;
                b3 = false;
            }

            chkShowTrace1.Checked = b1;
            chkShowTrace2.Checked = b2;
            chkShowTrace3.Checked = b3;

            // A select button is disabled whenever its trace is not shown; vProcess_button_press
            // keeps the same pairing when a checkbox is toggled.
            if (!chkShowTrace1.Checked)
            {
                frmMTDR.s_clsDisplay.vSet_disabled(btnSelectTrace1);
            }

            if (!chkShowTrace2.Checked)
            {
                frmMTDR.s_clsDisplay.vSet_disabled(btnSelectTrace2);
            }

            if (!chkShowTrace3.Checked)
            {
                frmMTDR.s_clsDisplay.vSet_disabled(btnSelectTrace3);
            }

            // Focus starts on Back, so an immediate Enter keeps the loaded selection if any trace
            // is shown.
            m_iCtrlFocus = (int)eCtrlList.BACK;
            frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

            // The form's bottom sits above m_ptForm.Y, less the border height (Size minus
            // ClientSize); for example, with Y 300, a height of 183 and no border, Top is 300 -
            // 183 = 117.
            this.Top = m_ptForm.Y - this.Size.Height - (this.Size.Height - this.ClientSize.Height);
            // The left edge is moved right of m_ptForm.X by the horizontal border width, which is
            // zero when Size equals ClientSize.
            this.Left = m_ptForm.X + (this.Size.Width - this.ClientSize.Width);

            // Forces a repaint after the row moves and colour changes.
            this.Invalidate();
        } // frmTDRTraceSelect_Load

        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
        /// to move the input focus between the controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        /// <summary>
        ///     Spin knob movement or enter.
        /// </summary>
        /// <param name="sender">caller.</param>
        /// <param name="e">key data.</param>
        private void frmTDRTraceSelect_KeyDown(object sender, KeyEventArgs e)
        {
            // Marked handled so the focused control does not also act on the key; every effect of
            // a key press comes from the code below.
            e.Handled = true;
            Keys key = e.KeyCode;

            // Left steps to the next field in eCtrlList order and Right steps to the previous one;
            // the helpers get the array, the current index and the count.
            if (frmMTDR.s_clsDisplay.bIsLeft(key))
            {
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsRight(key))
            {
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter(key))
            {
                // Passing true makes a focused checkbox toggle its state rather than only
                // resynchronise its select button.
                vProcess_button_press(true);
            }
        } // frmTDRTraceSelect_KeyDown

        /// <summary>
        ///     Store the shown traces selection in the parent form.
        /// </summary>
        private void vUpdate_traces()
        {
            // Only TDR and loop off/on modes keep show flags; loop off/on stores two of them, and
            // any other mode stores nothing.
            if (Program.s_eMode == eMode.M_TDR)
            {
                m_frmMTDR.m_bTDRTraceNum[0] = chkShowTrace1.Checked;
                m_frmMTDR.m_bTDRTraceNum[1] = chkShowTrace2.Checked;
                m_frmMTDR.m_bTDRTraceNum[2] = chkShowTrace3.Checked;
            }
            else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
            {
                m_frmMTDR.m_bLpOffOnTraceNum[0] = chkShowTrace1.Checked;
                m_frmMTDR.m_bLpOffOnTraceNum[1] = chkShowTrace2.Checked;
            }
        } // vUpdate_traces

        /// <summary>
        ///     Setup multi languaged text.
        /// </summary>
        private void vSet_form_text()
        {
            string strSel;
            string strShow;
            string strSpace;

            // TDR labels read as the text followed by " L1", " L2" or " L3"; other modes use a
            // plain space, as in the text followed by " 1".
            if (Program.s_eMode == eMode.M_TDR)
            {
                strSel = Program.s_clsLang.strGet_text(eLanguageID.Select);
                strShow = Program.s_clsLang.strGet_text(eLanguageID.Show);
                strSpace = " L";
            }
            else
            {
                strSel = Program.s_clsLang.strGet_text(eLanguageID.SelectTrace);
                strShow = Program.s_clsLang.strGet_text(eLanguageID.ShowTrace);
                strSpace = " ";
            }

            btnSelectTrace1.Text = strSel + strSpace + "1";
            btnSelectTrace2.Text = strSel + strSpace + "2";
            btnSelectTrace3.Text = strSel + strSpace + "3";
            chkShowTrace1.Text = strShow + strSpace + "1";
            chkShowTrace2.Text = strShow + strSpace + "2";
            chkShowTrace3.Text = strShow + strSpace + "3";

            btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);
        }

        /// <summary>
        ///     Act on the focused control.
        /// </summary>
        /// <param name="bSpinKnobPress">spin konb push ?.</param>
        private void vProcess_button_press(bool bSpinKnobPress)
        {
            // Acts on the control at m_iCtrlFocus; an index with no case does nothing.
            switch (m_iCtrlFocus)
            {
                // Each select case records the chosen index as the active trace for the mode and
                // as s_clsData.CurrentCurve, then saves the show flags and closes; modes without
                // an active-trace field set only CurrentCurve.
                case (int)eCtrlList.SELECT_TRACE_1:
                    if (Program.s_eMode == eMode.M_TDR)
                    {
                        m_frmMTDR.m_iTDRActiveTrace = 0;
                        Program.s_clsData.CurrentCurve = 0;
                    }
                    else if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
                    {
                        Program.s_clsData.CurrentCurve = 0;
                    }
                    else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
                    {
                        m_frmMTDR.m_iLpOffOnActiveTrace = 0;
                        Program.s_clsData.CurrentCurve = 0; // at least there is a current trace
                    }
                    else
                    {
                        Program.s_clsData.CurrentCurve = 0; // at least there is a current trace
                    }

                    vUpdate_traces();
                    this.Close();
                    break;

                // Same as trace 1 with index 1, but a mode matching none of the three branches
                // changes nothing before the flags are saved and the form closes.
                case (int)eCtrlList.SELECT_TRACE_2:
                    if (Program.s_eMode == eMode.M_TDR)
                    {
                        m_frmMTDR.m_iTDRActiveTrace = 1;
                        Program.s_clsData.CurrentCurve = 1;
                    }
                    else if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
                    {
                        Program.s_clsData.CurrentCurve = 1;
                    }
                    else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
                    {
                        m_frmMTDR.m_iLpOffOnActiveTrace = 1;
                        Program.s_clsData.CurrentCurve = 1;
                    }

                    vUpdate_traces();
                    this.Close();
                    break;

                // Unlike the first two cases, this one sets m_iTDRActiveTrace and CurrentCurve to
                // 2 without checking the mode.
                case (int)eCtrlList.SELECT_TRACE_3:
                    m_frmMTDR.m_iTDRActiveTrace = 2;
                    Program.s_clsData.CurrentCurve = 2;
                    vUpdate_traces();
                    this.Close();
                    break;

                // With bSpinKnobPress true the checkbox flips; the select button's enabled state
                // then follows the checkbox either way.
                case (int)eCtrlList.SHOW_TRACE_1:
                    if (bSpinKnobPress)
                    {
                        if (chkShowTrace1.Checked)
                        {
                            chkShowTrace1.Checked = false;
                        }
                        else
                        {
                            chkShowTrace1.Checked = true;
                        }
                    }

                    if (chkShowTrace1.Checked)
                    {
                        frmMTDR.s_clsDisplay.vSet_enabled(btnSelectTrace1);
                    }
                    else
                    {
                        frmMTDR.s_clsDisplay.vSet_disabled(btnSelectTrace1);
                    }
                    break;

                // Same toggle as trace 1, paired with btnSelectTrace2.
                case (int)eCtrlList.SHOW_TRACE_2:
                    if (bSpinKnobPress)
                    {
                        if (chkShowTrace2.Checked)
                        {
                            chkShowTrace2.Checked = false;
                        }
                        else
                        {
                            chkShowTrace2.Checked = true;
                        }
                    }

                    if (chkShowTrace2.Checked)
                    {
                        frmMTDR.s_clsDisplay.vSet_enabled(btnSelectTrace2);
                    }
                    else
                    {
                        frmMTDR.s_clsDisplay.vSet_disabled(btnSelectTrace2);
                    }
                    break;

                // Same toggle as trace 1, paired with btnSelectTrace3.
                case (int)eCtrlList.SHOW_TRACE_3:
                    if (bSpinKnobPress)
                    {
                        if (chkShowTrace3.Checked)
                        {
                            chkShowTrace3.Checked = false;
                        }
                        else
                        {
                            chkShowTrace3.Checked = true;
                        }
                    }

                    if (chkShowTrace3.Checked)
                    {
                        frmMTDR.s_clsDisplay.vSet_enabled(btnSelectTrace3);
                    }
                    else
                    {
                        frmMTDR.s_clsDisplay.vSet_disabled(btnSelectTrace3);
                    }
                    break;

                // Back needs at least one shown trace: if all three are unchecked, an error box
                // appears and the form stays open, so the parent's flags stay unchanged.
                case (int)eCtrlList.BACK:
                    if (!chkShowTrace1.Checked && !chkShowTrace2.Checked && !chkShowTrace3.Checked)
                    {
                        Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.PleaseSelectTrace), MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                    }
                    else
                    {
                        vUpdate_traces();
                        this.Close();
                    }
                    break;

                default:
                    break;
            }
            return;
        } // vProcess_button_press

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose; the base class
            // releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        } // Dispose

        /// <summary>
        ///     Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.btnSelectTrace2 = new System.Windows.Forms.Button();
            this.btnSelectTrace1 = new System.Windows.Forms.Button();
            this.btnSelectTrace3 = new System.Windows.Forms.Button();
            this.chkShowTrace3 = new System.Windows.Forms.CheckBox();
            this.chkShowTrace2 = new System.Windows.Forms.CheckBox();
            this.chkShowTrace1 = new System.Windows.Forms.CheckBox();
            this.btnBack = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSelectTrace2
            // 
            this.btnSelectTrace2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnSelectTrace2.Location = new System.Drawing.Point(8, 147);
            this.btnSelectTrace2.Name = "btnSelectTrace2";
            this.btnSelectTrace2.Size = new System.Drawing.Size(233, 30);
            this.btnSelectTrace2.TabIndex = 25;
            this.btnSelectTrace2.TabStop = false;
            this.btnSelectTrace2.Text = "select trace 2";
            // 
            // btnSelectTrace1
            // 
            this.btnSelectTrace1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnSelectTrace1.Location = new System.Drawing.Point(8, 113);
            this.btnSelectTrace1.Name = "btnSelectTrace1";
            this.btnSelectTrace1.Size = new System.Drawing.Size(233, 30);
            this.btnSelectTrace1.TabIndex = 26;
            this.btnSelectTrace1.TabStop = false;
            this.btnSelectTrace1.Text = "select trace 1";
            // 
            // btnSelectTrace3
            // 
            this.btnSelectTrace3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnSelectTrace3.Location = new System.Drawing.Point(8, 182);
            this.btnSelectTrace3.Name = "btnSelectTrace3";
            this.btnSelectTrace3.Size = new System.Drawing.Size(233, 30);
            this.btnSelectTrace3.TabIndex = 27;
            this.btnSelectTrace3.TabStop = false;
            this.btnSelectTrace3.Text = "select trace 3";
            // 
            // chkShowTrace3
            // 
            this.chkShowTrace3.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkShowTrace3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkShowTrace3.Location = new System.Drawing.Point(8, 78);
            this.chkShowTrace3.Name = "chkShowTrace3";
            this.chkShowTrace3.Size = new System.Drawing.Size(233, 30);
            this.chkShowTrace3.TabIndex = 111;
            this.chkShowTrace3.Text = "show trace 3";
            // 
            // chkShowTrace2
            // 
            this.chkShowTrace2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkShowTrace2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkShowTrace2.Location = new System.Drawing.Point(8, 42);
            this.chkShowTrace2.Name = "chkShowTrace2";
            this.chkShowTrace2.Size = new System.Drawing.Size(233, 30);
            this.chkShowTrace2.TabIndex = 110;
            this.chkShowTrace2.Text = "show trace 2";
            // 
            // chkShowTrace1
            // 
            this.chkShowTrace1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkShowTrace1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkShowTrace1.Location = new System.Drawing.Point(8, 6);
            this.chkShowTrace1.Name = "chkShowTrace1";
            this.chkShowTrace1.Size = new System.Drawing.Size(233, 30);
            this.chkShowTrace1.TabIndex = 109;
            this.chkShowTrace1.Text = "show Trace 1";
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnBack.Location = new System.Drawing.Point(8, 216);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(233, 30);
            this.btnBack.TabIndex = 112;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "back";
            // 
            // frmTDRTraces
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(248, 253);
            this.ControlBox = false;
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.chkShowTrace3);
            this.Controls.Add(this.chkShowTrace2);
            this.Controls.Add(this.chkShowTrace1);
            this.Controls.Add(this.btnSelectTrace3);
            this.Controls.Add(this.btnSelectTrace1);
            this.Controls.Add(this.btnSelectTrace2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTDRTraces";
            this.Load += new System.EventHandler(this.frmTDRTraceSelect_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmTDRTraceSelect_KeyDown);
            this.ResumeLayout(false);
        } // InitializeComponent
    }
}
