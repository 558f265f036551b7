/*
 * Pop-up editor that lets the knob's left, right and enter keys step one scope setting: range,
 * pulse width, gain or velocity, as chosen by the parameter type given to the constructor. The
 * caller sets the starting index or velocity and the anchor point through the properties before
 * the form loads, because Load shows the current value and places the form from them. Each left or
 * right step changes the local value, writes shared state in Program.s_clsData, pushes the change
 * to the parent frmMTDR and its graph, then refreshes the text box. Enter closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace MTDR
{
    public partial class frmScopeParams : Form
    {
        /// <summary>
        /// Anchor point set by the caller; Load places the form just above it, shifted by the
        /// border width and height.
        /// </summary>
        Point m_ptForm;
        public Point ptLocation
        { set { m_ptForm = value; } }
        /// <summary>
        /// Holds 100 while auto range is selected; both key handlers read that value as the auto
        /// marker rather than as a table index.
        /// </summary>
        ushort m_uiRangeIndex;
        public ushort RangeIndex
        {
            get
            {
                return m_uiRangeIndex;
            }
            set
            {
                m_uiRangeIndex = value;
            }
        }
        /// <summary>
        /// Kept in the configured velocity units; the property converts to and from percent with
        /// VP2, so callers always read and write percent.
        /// </summary>
        float m_fVelocity;
        public float Velocity
        {
            get
            {
                return Program.s_clsUtils.fConvert_velocity(m_fVelocity, Program.s_clsCfg.VelocityUnits,
                    clsConfig.eVelUnits.PERCENT, Program.s_clsCfg.VP2);
            }
            set
            {
                m_fVelocity = Program.s_clsUtils.fConvert_velocity(value, clsConfig.eVelUnits.PERCENT,
                    Program.s_clsCfg.VelocityUnits, Program.s_clsCfg.VP2);
            }
        }
        ushort m_uGainIndex;
        public ushort GainIndex
        {
            get
            {
                return m_uGainIndex;
            }
            set
            {
                m_uGainIndex = value;
            }
        }
        ushort m_uPulseWidthIndex;
        public ushort PulseWidthIndex
        {
            get { return m_uPulseWidthIndex; }
            set
            {
                m_uPulseWidthIndex = value;
            }
        }
        /// <summary>
        /// Read when the form is created, before any key press, so leaving auto range with the
        /// right key can restore the auto pulse-width setting that was in force then.
        /// </summary>
        private bool m_bAutoPulseWidthOrig = Program.s_clsData.AutoPulseWidth;

        frmMTDR m_frmMTDR;
        frmMTDR.eScopeParameter m_eParamType;

        /// <summary>
        /// Upper clamp for velocity steps, in the configured units; Load sets it to the equivalent
        /// of 100 percent.
        /// </summary>
        float m_fMaxVelocity;

        /// <summary>
        /// Set while a left or right step runs; KeyDown drops any key that arrives while it is set.
        /// </summary>
        bool m_bActionInProgress;
        /// <summary>
        /// Step multiplier read again on every key press; velocity moves by 0.1 times this value
        /// per press.
        /// </summary>
        int m_iSpinChange;

        /// <summary>
        /// frmParent receives every change; eParamType fixes which of the four settings this
        /// instance edits for its whole lifetime.
        /// </summary>
        public frmScopeParams(frmMTDR frmParent, frmMTDR.eScopeParameter eParamType)
        {
            InitializeComponent();
            m_frmMTDR = frmParent;
            m_eParamType = eParamType;
        }

        private void frmScopeParams_Load(object sender, EventArgs e)
        {
            // vSet_form_text runs first and sets m_fMaxVelocity to 100 for velocity, but the
            // conversion below overwrites it, so the clamp is 100 percent expressed in the
            // configured units.
            vSet_form_text();
            frmMTDR.s_clsDisplay.vSet_active(txtParam);
            m_bActionInProgress = false;
            m_fMaxVelocity = Program.s_clsUtils.fConvert_velocity(100, clsConfig.eVelUnits.PERCENT,
                Program.s_clsCfg.VelocityUnits, Program.s_clsCfg.VP2);

            // Size minus ClientSize gives the border thickness; e.g. Y 300, Size.Height 55 and
            // ClientSize.Height 49 give Top = 300 - 55 - 6 = 239.
            Top = m_ptForm.Y - Size.Height - (Size.Height - ClientSize.Height);
            Left = m_ptForm.X + (Size.Width - ClientSize.Width);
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

        private void frmScopeParams_KeyDown(object sender, KeyEventArgs e)
        {
            // The key is consumed here on every path, including keys that are ignored.
            e.Handled = true;
            Keys kc = e.KeyCode;
            m_iSpinChange = Program.s_clsUtils.iGet_spin_change_2(clsUtils.eSpinChange.SP_FAST);
            if (!m_bActionInProgress)
            {
                if (frmMTDR.s_clsDisplay.bIsLeft(kc))
                {
                    vProcess_left_key();
                }
                else if (frmMTDR.s_clsDisplay.bIsRight(kc))
                {
                    vProcess_right_key();
                }
                else if (frmMTDR.s_clsDisplay.bIsEnter(kc))
                {
                    // Each step is pushed to the parent as it happens, so closing commits nothing
                    // further.
                    Close();
                }
            }
        }

        /// <summary>
        /// Steps the edited setting down one notch, or enables auto range at the bottom of the
        /// range in ARC or TDR, then updates the parent and redraws its traces.
        /// </summary>
        private void vProcess_left_key()
        {
            m_bActionInProgress = true;
            switch (m_eParamType)
            {
                case frmMTDR.eScopeParameter.SP_RANGE:
                    // Index 0 and the auto marker 100 cannot step down; in ARC or TDR they fall to
                    // the else branch, which turns auto range on.
                    if ((m_uiRangeIndex > 0) && (m_uiRangeIndex != 100))
                    {
                        // Multiplier before the clock change; when a multiplier of 2 or more is
                        // left for an index below 11, the cursors are doubled, the reverse of the
                        // halving in vProcess_right_key (cursor 300 becomes 600).
                        float fOldMultiplier = Program.s_clsData.ClockMult;
                        m_uiRangeIndex--;
                        if ((m_uiRangeIndex >= 0) || (Program.s_eMode == eMode.M_CURRENT_IMPULSE) ||
                            (Program.s_eMode == eMode.M_LOOP_OFF_ON) || (Program.s_eMode == eMode.M_VOLTAGE_DECAY))
                        {
                            Program.s_clsData.vSet_clock(m_uiRangeIndex, Program.s_eMode);
                            if ((fOldMultiplier >= 2) && (m_uiRangeIndex < 11))
                            {
                                m_frmMTDR.m_grphCtrl.LeftCurPos *= 2;
                                m_frmMTDR.m_grphCtrl.RightCurPos *= 2;
                            };
                            // The hardware range is updated before the text box and the traces are
                            // refreshed.
                            m_frmMTDR.vUpdate_range_hw(m_uiRangeIndex, false);
                            vDisplay_range();

                            if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
                            {
                                if (m_frmMTDR.Zoom == true)
                                {
                                    int iRight = 0;
                                    int iLeft = 0;
                                    // Pulls a zoom window that now lies past the shorter frame
                                    // back inside it, keeping its width; e.g. FrameSize 1000,
                                    // ZoomLeft 900, ZoomRight 1200 give iRight 200, width 300,
                                    // ZoomRight 999 and ZoomLeft 699.
                                    if (m_frmMTDR.m_grphCtrlWrld.ZoomRight > Program.s_clsData.FrameSize)
                                    {
                                        iRight = (int)(m_frmMTDR.m_grphCtrlWrld.ZoomRight - Program.s_clsData.FrameSize);
                                        int iWidth = m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                                        m_frmMTDR.m_grphCtrlWrld.ZoomRight = (int)Program.s_clsData.FrameSize - 1;
                                        m_frmMTDR.m_grphCtrlWrld.ZoomLeft = m_frmMTDR.m_grphCtrlWrld.ZoomRight - iWidth;
                                        // If the kept width no longer fits, the left edge is
                                        // pinned at 0 and both offsets become negative; e.g.
                                        // ZoomLeft 100, ZoomRight 1200 give ZoomLeft -101, so
                                        // iLeft is -101 and iRight is -200.
                                        if (m_frmMTDR.m_grphCtrlWrld.ZoomLeft < 0)
                                        {
                                            iLeft = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                                            m_frmMTDR.m_grphCtrlWrld.ZoomLeft = 0;
                                            iRight = -iRight;
                                        }
                                    }
                                    m_frmMTDR.m_clsGraph.bDraw_zoom(iLeft, iRight);
                                }
                                // TDR traces are reinitialised or ARC data cleared so nothing from
                                // the old range is kept, then vNew_TDR is called for the new
                                // range.
                                if (Program.s_eMode == eMode.M_TDR)
                                {
                                    m_frmMTDR.vInit_all_TDR_traces();
                                }
                                else if (Program.s_eMode == eMode.M_ARC)
                                {
                                    m_frmMTDR.vClear_ARC();
                                }
                                m_frmMTDR.vNew_TDR();
                            }
                            else
                            {
                                // In the other modes the parent's range is updated, then the
                                // stored traces are redrawn into the zoom control when zoomed, or
                                // into the normal control.
                                m_frmMTDR.vUpdate_range(m_uiRangeIndex, false);
                                if (m_frmMTDR.Zoom == true)
                                {
                                    int iRight = 0;
                                    int iLeft = 0;
                                    if (m_frmMTDR.m_grphCtrlWrld.ZoomRight > Program.s_clsData.FrameSize)
                                    {
                                        iRight = (int)(m_frmMTDR.m_grphCtrlWrld.ZoomRight - Program.s_clsData.FrameSize);
                                        int iWidth = m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                                        m_frmMTDR.m_grphCtrlWrld.ZoomRight = (int)Program.s_clsData.FrameSize - 1;
                                        m_frmMTDR.m_grphCtrlWrld.ZoomLeft = m_frmMTDR.m_grphCtrlWrld.ZoomRight - iWidth;
                                        if (m_frmMTDR.m_grphCtrlWrld.ZoomLeft < 0)
                                        {
                                            iLeft = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                                            m_frmMTDR.m_grphCtrlWrld.ZoomLeft = 0;
                                            iRight = -iRight;
                                        }
                                    }
                                    m_frmMTDR.m_clsGraph.bDraw_zoom(iLeft, iRight);
                                    if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
                                    {
                                        m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrlWrld, 0, 0);
                                    }
                                    else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
                                    {
                                        // Each of the two loop traces is drawn only when its flag
                                        // is set.
                                        if (m_frmMTDR.m_bLpOffOnTraceNum[0])
                                            m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrlWrld, 0, 0);
                                        if (m_frmMTDR.m_bLpOffOnTraceNum[1])
                                            m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrlWrld, 0, 1);
                                    }
                                    else if (Program.s_eMode == eMode.M_VOLTAGE_DECAY)
                                    {
                                        m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrlWrld, 0, 0);
                                    }
                                }
                                else
                                {
                                    if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
                                    {
                                        m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrl, 0, 0);
                                    }
                                    else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
                                    {
                                        if (m_frmMTDR.m_bLpOffOnTraceNum[0])
                                            m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrl, 0, 0);
                                        if (m_frmMTDR.m_bLpOffOnTraceNum[1])
                                            m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrl, 0, 1);
                                    }
                                    else if (Program.s_eMode == eMode.M_VOLTAGE_DECAY)
                                    {
                                        m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrl, 0, 0);
                                    }
                                }
                            }
                        }
                    }
                    else if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
                    {
                        // Auto is switched on only when it is off, so further left presses at the
                        // bottom change nothing; turning on auto range also turns on auto pulse
                        // width.
                        if (Program.s_clsData.AutoRange == false)
                        {
                            m_uiRangeIndex = 100;
                            Program.s_clsData.AutoRange = true;
                            Program.s_clsData.AutoPulseWidth = true;
                            vDisplay_range();
                            m_frmMTDR.vDisplay_range();
                        }
                    }
                    break;

                case frmMTDR.eScopeParameter.SP_PULSEWIDTH:
                    // At index 0 nothing changes, even while pulse width is in auto.
                    if (m_uPulseWidthIndex > 0)
                    {
                        // Leaving auto does not step down: the local index takes the pulse width
                        // currently in use, so the first press shows that value in manual mode.
                        if (Program.s_clsData.AutoPulseWidth)
                        {
                            Program.s_clsData.AutoPulseWidth = false;
                            // When the local index already matches the one in use, the parent's
                            // pulse-width display is refreshed here, right after auto is turned
                            // off.
                            if (m_uPulseWidthIndex == Program.s_clsData.PulseWidthIndex)
                            {
                                m_frmMTDR.vDisplay_pulse_width();
                            }
                            m_uPulseWidthIndex = Program.s_clsData.PulseWidthIndex;
                        }
                        else
                        {
                            m_uPulseWidthIndex--;
                        }
                        vDisplay_pulse_width();
                        m_frmMTDR.vUpdate_pulsewidth(m_uPulseWidthIndex, true);
                    }
                    break;

                case frmMTDR.eScopeParameter.SP_GAIN:
                    // Gain stops at index 0; a further left press does nothing.
                    if (m_uGainIndex > 0)
                    {
                        m_uGainIndex--;
                        vDisplay_gain();
                        m_frmMTDR.vUpdate_gain(m_uGainIndex, true);
                    }
                    break;

                case frmMTDR.eScopeParameter.SP_VELOCITY:
                    // E.g. a spin change of 10 gives a step of 1.0 unit, so 0.4 falls to -0.6 and
                    // is clamped to 0.
                    m_fVelocity -= 0.1f * m_iSpinChange;
                    if (m_fVelocity < 0)
                    {
                        m_fVelocity = 0;
                    }
                    vDisplay_velocity();
                    // The parent always receives velocity in percent, converted back from the
                    // configured units; the cable type display is refreshed afterwards.
                    m_frmMTDR.vUpdate_velocity(Program.s_clsUtils.fConvert_velocity(
                        m_fVelocity, Program.s_clsCfg.VelocityUnits, clsConfig.eVelUnits.PERCENT,
                        Program.s_clsCfg.VP2));
                    m_frmMTDR.vDisplay_cable_type();
                    break;
            }
            // Cleared on every path so that the next key press is accepted.
            m_bActionInProgress = false;
        }

        /// <summary>
        /// Steps the edited setting up one notch, or leaves auto range, or switches pulse width to
        /// auto at its top, then updates the parent and redraws its traces.
        /// </summary>
        private void vProcess_right_key()
        {
            m_bActionInProgress = true;
            switch (m_eParamType)
            {
                case frmMTDR.eScopeParameter.SP_RANGE:
                    // Steps up to m_uMaxRangeIndex; the auto marker 100 is also accepted, and it
                    // leaves auto mode at index 0.
                    if ((m_uiRangeIndex < Program.s_clsData.m_uMaxRangeIndex) || (m_uiRangeIndex == 100))
                    {
                        if (m_uiRangeIndex == 100)
                        {
                            Program.s_clsData.AutoRange = false;
                            // Restores the auto pulse-width setting captured when the form was
                            // created, undoing the change made when auto range was switched on.
                            Program.s_clsData.AutoPulseWidth = m_bAutoPulseWidthOrig;
                            m_uiRangeIndex = 0;
                        }
                        else
                        {
                            m_uiRangeIndex++;
                        }
                        Program.s_clsData.vSet_clock(m_uiRangeIndex, Program.s_eMode);
                        // Checked after vSet_clock, so it uses the new multiplier: at 2 or more
                        // with an index below 11, the cursors are halved (800 becomes 400).
                        if ((Program.s_clsData.ClockMult >= 2) && (m_uiRangeIndex < 11))
                        {
                            m_frmMTDR.m_grphCtrl.LeftCurPos /= 2;
                            m_frmMTDR.m_grphCtrl.RightCurPos /= 2;
                        };
                        m_frmMTDR.vUpdate_range_hw(m_uiRangeIndex, false);
                        vDisplay_range();

                        if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
                        {
                            if (Program.s_eMode == eMode.M_TDR)
                            {
                                m_frmMTDR.vInit_all_TDR_traces();
                            }
                            else if (Program.s_eMode == eMode.M_ARC)
                            {
                                m_frmMTDR.vClear_ARC();
                            }
                            m_frmMTDR.vNew_TDR();
                        }
                        else
                        {
                            m_frmMTDR.vUpdate_range(m_uiRangeIndex, false);
                            if (m_frmMTDR.Zoom == true)
                            {
                                // The zoom is redrawn with zero offsets; unlike the left key path,
                                // this path does not clamp the zoom window to the frame.
                                m_frmMTDR.m_clsGraph.bDraw_zoom(0, 0);
                                if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
                                {
                                    m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrlWrld, 0, 0);
                                }
                                else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
                                {
                                    if (m_frmMTDR.m_bLpOffOnTraceNum[0])
                                        m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrlWrld, 0, 0);
                                    if (m_frmMTDR.m_bLpOffOnTraceNum[1])
                                        m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrlWrld, 0, 1);
                                }
                                else if (Program.s_eMode == eMode.M_VOLTAGE_DECAY)
                                {
                                    m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrlWrld, 0, 0);
                                }
                            }
                            else
                            {
                                if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
                                {
                                    m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrl, 0, 0);
                                }
                                else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
                                {
                                    if (m_frmMTDR.m_bLpOffOnTraceNum[0])
                                        m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrl, 0, 0);
                                    if (m_frmMTDR.m_bLpOffOnTraceNum[1])
                                        m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrl, 0, 1);
                                }
                                else if (Program.s_eMode == eMode.M_VOLTAGE_DECAY)
                                {
                                    m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrl, 0, 0);
                                }
                            }
                        }
                    }
                    break;

                case frmMTDR.eScopeParameter.SP_PULSEWIDTH:
                    if (m_uPulseWidthIndex < Program.s_clsData.MaxPulseWidthIndex)
                    {
                        // While pulse width is in auto, a press below the maximum does nothing;
                        // only manual mode steps up.
                        if (Program.s_clsData.AutoPulseWidth == false)
                        {
                            Program.s_clsData.AutoPulseWidth = false;
                            m_uPulseWidthIndex++;
                            vDisplay_pulse_width();
                            m_frmMTDR.vUpdate_pulsewidth(m_uPulseWidthIndex, true);
                        }
                    }
                    else
                    {
                        // At or above the maximum, a press switches pulse width to auto and takes
                        // the index chosen for the current range from uGet_pulsewidth_for_range.
                        Program.s_clsData.AutoPulseWidth = true;
                        m_frmMTDR.vDisplay_pulse_width();
                        vDisplay_pulse_width();
                        m_uPulseWidthIndex = Program.s_clsData.uGet_pulsewidth_for_range();
                        m_frmMTDR.vUpdate_pulsewidth(m_uPulseWidthIndex, true);
                    }
                    break;

                case frmMTDR.eScopeParameter.SP_GAIN:
                    // Stops one below MaxGainIndex: with MaxGainIndex 8 the highest index reached
                    // is 7.
                    if (m_uGainIndex < Program.s_clsData.MaxGainIndex - 1)
                    {
                        m_uGainIndex++;
                        vDisplay_gain();
                        m_frmMTDR.vUpdate_gain(m_uGainIndex, true);
                    }
                    break;

                case frmMTDR.eScopeParameter.SP_VELOCITY:
                    // Clamped to m_fMaxVelocity, the 100 percent equivalent set in Load.
                    m_fVelocity += 0.1f * m_iSpinChange;
                    if (m_fVelocity > m_fMaxVelocity)
                    {
                        m_fVelocity = m_fMaxVelocity;
                    }
                    vDisplay_velocity();
                    m_frmMTDR.vUpdate_velocity(Program.s_clsUtils.fConvert_velocity(
                        m_fVelocity, Program.s_clsCfg.VelocityUnits, clsConfig.eVelUnits.PERCENT,
                        Program.s_clsCfg.VP2));
                    m_frmMTDR.vDisplay_cable_type();
                    break;
            }
            m_bActionInProgress = false;
        }

        /// <summary>
        /// Shows the range for the current index in manual mode, or the Auto text while auto range
        /// is on.
        /// </summary>
        private  void vDisplay_range()
        {
            if (Program.s_clsData.AutoRange == false)
            {
                float fRange;
                string strUnits;
                if (Program.s_clsCfg.UseFixedRanges == false)
                {
                    if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
                    {
                        // ARC and TDR compute range from the trace count for the index; the other
                        // modes use the sample count, both at the current clock.
                        fRange = Program.s_clsUtils.fCalc_range_pct(Program.s_clsData.uNum_traces_for_range(
                            m_uiRangeIndex), Program.s_clsData.Clock, Program.s_eMode);
                    }
                    else
                    {
                        fRange = Program.s_clsUtils.fCalc_range_pct(Program.s_clsData.iNum_SPVD_samples(
                            m_uiRangeIndex), Program.s_clsData.Clock, Program.s_eMode);
                    }
                    strUnits = Program.s_clsCfg.strDistanceUnits();
                }
                else // use Fixed Ranges
                {
                    if (Program.s_clsCfg.DistanceUnits == clsConfig.eDistanceUnits.FEET)
                    {
                        // The fixed tables are indexed directly by the range index, so the index
                        // must stay within their length.
                        fRange = (float)Program.s_clsData.m_uFixedRangesFeet[m_uiRangeIndex];
                        strUnits = Program.s_clsCfg.strDistanceUnits();
                    }
                    else
                    {
                        fRange = (float)Program.s_clsData.m_uFixedRangesMeters[m_uiRangeIndex];
                        // Meter ranges of 1000 or more are shown in kilometres: 2500 m is shown as
                        // 2.5 km.
                        if (fRange < 1000)
                        {
                            strUnits = Program.s_clsCfg.strDistanceUnits();
                        }
                        else
                        {
                            fRange /= 1000;
                            strUnits = Program.s_clsLang.strGet_text(eLanguageID.KM);
                        }
                    }
                }
                txtParam.Text = Program.s_clsUtils.strRange(fRange, strUnits);
            }
            else    // auto range
            {
                txtParam.Text = Program.s_clsLang.strGet_text(eLanguageID.Auto);
            }
        }

        private void vDisplay_pulse_width()
        {
            // Manual mode shows the text for the local index; auto mode shows the Auto text
            // whatever the index is.
            if (Program.s_clsData.AutoPulseWidth == false)
                txtParam.Text = Program.s_clsData.strPulseWidth(m_uPulseWidthIndex);
            else
                txtParam.Text = Program.s_clsLang.strGet_text(eLanguageID.Auto);
        }

        private void vDisplay_gain()
        {
            // Gain is shown with one decimal place, taken from the value for the local index.
            txtParam.Text = Program.s_clsData.fGain(m_uGainIndex).ToString("N1");
        }

        private void vDisplay_velocity()
        {
            // Shows the stored value in the configured units, with one decimal place, followed by
            // the unit name.
            txtParam.Text = m_fVelocity.ToString("N1") + " " + Program.s_clsCfg.strVelocityUnits();
        }

        /// <summary>
        /// Sets the label and shows the starting value for the edited setting; an unknown type
        /// blanks the label and leaves the text box as it was.
        /// </summary>
        private void vSet_form_text()
        {
            switch (m_eParamType)
            {
                case frmMTDR.eScopeParameter.SP_GAIN:
                    lblParam.Text = Program.s_clsLang.strGet_text(eLanguageID.Gain);
                    vDisplay_gain();
                    break;

                case frmMTDR.eScopeParameter.SP_PULSEWIDTH:
                    lblParam.Text = Program.s_clsLang.strGet_text(eLanguageID.Pulse_Width);
                    vDisplay_pulse_width();
                    break;

                case frmMTDR.eScopeParameter.SP_RANGE:
                    lblParam.Text = Program.s_clsLang.strGet_text(eLanguageID.Range);
                    vDisplay_range();
                    break;

                case frmMTDR.eScopeParameter.SP_VELOCITY:
                    lblParam.Text = Program.s_clsLang.strGet_text(eLanguageID.Velocity);
                    vDisplay_velocity();
                    // Overwritten by Load right after this method returns.
                    m_fMaxVelocity = 100;
                    break;

                default:
                    lblParam.Text = "";
                    break;
            }
        }
    }
}
