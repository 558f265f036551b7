using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MTDR
{
    /// <summary>
    /// Main screen of the instrument: the main and overview graphs, the value labels and a two-row
    /// button bar driven by the knob (Left, Right, Enter). It owns the hardware, the graph helper
    /// and the analysis, opens every first-level dialog and runs the Test/Arm captures.
    /// </summary>
    public partial class frmMTDR : System.Windows.Forms.Form
    {

        #region nested types

        /// <summary>
        /// Parameter a frmScopeParams pop-up edits.
        /// </summary>
        public enum eScopeParameter
        {
            SP_RANGE,
            SP_PULSEWIDTH,
            SP_GAIN,
            SP_VELOCITY
        } //end of eScopeParameter

        /// <summary>
        /// Buttons in knob order: row 1 then row 2; LAST is the count, not a control.
        /// </summary>
        private enum eCtrlList
        {
            RANGE,
            PULSE_WIDTH,
            GAIN,
            VELOCITY,
            LEFT_CURSOR,
            RIGHT_CURSOR,
            ARC_TRACE,
            TEST,
            MODE,
            TRACES,
            POSITION,
            ZOOM,
            FILE,
            SETUP,
            LAST
        } //end of eCtrlList

        #endregion nested types


        #region public storage

        /// <summary>
        /// Display helper shared by every form; created and configured by this form's constructor
        /// before any dialog or message box loads.
        /// </summary>
        public static clsDisplay s_clsDisplay;

        /// <summary>
        /// Cancel flag of a triggered capture: false before each eAcquire_ARC, true on Disarm and
        /// when the form closes.
        /// </summary>
        public static bool s_bCancel;

        /// <summary>
        /// While true every key is ignored. Nothing sets it.
        /// </summary>
        public static bool s_bPoweringDown = false;

        /// <summary>
        /// Graph helper; null until the constructor creates it (clsData relies on that).
        /// </summary>
        public clsGraph m_clsGraph;

        /// <summary>
        /// ARC analysis (good traces, DART, cable end).
        /// </summary>
        public clsAnalysis m_clsAnl;

        /// <summary>
        /// The only hardware instance.
        /// </summary>
        public clsHardware m_clsHw;

        /// <summary>
        /// Current cable type; may be invalid. Only vSet_cable_type assigns it.
        /// </summary>
        public clsCableType.CABLE_TYPE m_ct;

        /// <summary>
        /// Shown TDR traces L1..L3; length 3 is part of the file format.
        /// </summary>
        public bool[] m_bTDRTraceNum = { true, false, false };

        /// <summary>
        /// Shown loop traces (loop off, loop on); length 2 is part of the file format.
        /// </summary>
        public bool[] m_bLpOffOnTraceNum = { true, false };

        /// <summary>
        /// Active TDR trace 0..2 (written as Int32 in files).
        /// </summary>
        public int m_iTDRActiveTrace;

        /// <summary>
        /// Active loop trace: 0 loop off, 1 loop on.
        /// </summary>
        public int m_iLpOffOnActiveTrace;

        #endregion public storage


        #region private storage

        private eNavigate m_eNav = eNavigate.NAV_FIELDS;
        private Control[] m_ctrlList;
        private int m_iCtrlFocus;

        private bool m_bZoom = false;
        private float m_fDistBetween2Points;

        /// <summary>
        /// Graph curve moved by the knob in NAV_TRACE, or -1 when NAV_TRACE steps ARC frames.
        /// </summary>
        private int m_iMoveCurve = -1;
        /// <summary>
        /// True when the curve in m_iMoveCurve moves up/down, false when it moves sideways.
        /// </summary>
        private bool m_bMoveVert = true;

        #endregion private storage


        #region constructors

        /// <summary>
        /// Runs the start sequence: display helper, configuration (model selection on first
        /// start), language, data, graphs, analysis, hardware, defaults and the first screen
        /// values. Each step needs the ones before it.
        /// </summary>
        public frmMTDR()
        {
            InitializeComponent();
            // The list is indexed by eCtrlList, so the enum order is the knob order.
            m_ctrlList = new Control[(int)eCtrlList.LAST];
            m_ctrlList[(int)eCtrlList.RANGE]        = btnRange;
            m_ctrlList[(int)eCtrlList.PULSE_WIDTH]  = btnPulseWidth;
            m_ctrlList[(int)eCtrlList.GAIN]         = btnGain;
            m_ctrlList[(int)eCtrlList.VELOCITY]     = btnVelocity;
            m_ctrlList[(int)eCtrlList.LEFT_CURSOR]  = btnLeftCursor;
            m_ctrlList[(int)eCtrlList.RIGHT_CURSOR] = btnRightCursor;
            m_ctrlList[(int)eCtrlList.ARC_TRACE]    = btnARCTrace;
            m_ctrlList[(int)eCtrlList.TEST]         = btnTest;
            m_ctrlList[(int)eCtrlList.MODE]         = btnMode;
            m_ctrlList[(int)eCtrlList.TRACES]       = btnTraces;
            m_ctrlList[(int)eCtrlList.POSITION]     = btnPosition;
            m_ctrlList[(int)eCtrlList.ZOOM]         = btnZoom;
            m_ctrlList[(int)eCtrlList.FILE]         = btnFile;
            m_ctrlList[(int)eCtrlList.SETUP]        = btnSetup;
            m_iCtrlFocus = (int)eCtrlList.TEST;

            // Every Load handler and message box reads the display helper, so it is set up before
            // anything can show a form. The screen is 1024x768.
            s_clsDisplay = new clsDisplay();
            s_clsDisplay.BackColor = btnTest.BackColor;
            s_clsDisplay.EnabledFont = new Font("Tahoma", 14F, FontStyle.Bold);
            s_clsDisplay.ScreenWidth = 1024;
            s_clsDisplay.ScreenHeight = 768;
            s_clsDisplay.ScreenBounds = new Rectangle(0, 0, 1024, 768);

            // No configuration file (first start): the model selection writes one before it
            // closes, then it is read again. If that fails too the defaults stay in use.
            if (Program.s_clsCfg.eRead() != eErrors.ERR_NONE)
            {
                frmSelectModel frm = new frmSelectModel(this);
                frm.ptLocation = s_clsDisplay.ptCalc_center_screen(frm);
                frm.ShowDialog();
                if (Program.s_clsCfg.eRead() != eErrors.ERR_NONE)
                {
                    Program.eShowMsgBox(Program.s_clsCfg.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                }
            }

            // Texts are needed by clsData's field initialisers, clsGraph and every form text.
            Program.s_clsLang.vRead_lang_file(Program.s_clsCfg.Language);
            Program.s_eMode = Program.s_clsCfg.StartMode;

            // clsData is created while m_clsGraph is still null, so it uses its own default Y
            // offsets.
            Program.s_clsData = new clsData(this);

            m_clsGraph = new clsGraph(this);
            m_clsGraph.vSet_up_graph(m_grphCtrl);
            m_clsGraph.vSet_up_graph(m_grphCtrlWrld);
            // The nested GraphCtrl enum is the one vInit_annotations takes.
            m_grphCtrl.vInit_annotations(GraphCtrl.GraphCtrl.eAnnotationSize.LARGE);
            m_grphCtrlWrld.vInit_annotations(GraphCtrl.GraphCtrl.eAnnotationSize.SMALL);

            m_clsAnl = new clsAnalysis();

            // Configures the card and runs one discarded capture; a missing card library throws
            // here and ends the process.
            m_clsHw = new clsHardware(Program.s_eMode);

            Program.s_clsData.vLoad_default_config();
            vEnsure_trace_shown();
            if (Program.s_eMode == eMode.M_TDR)
            {
                Program.s_clsData.CurrentCurve = (ushort)m_iTDRActiveTrace;
            }

            // The configured velocity is in percent and is the starting velocity.
            vUpdate_velocity(Program.s_clsCfg.Velocity);
            vSet_cable_type(Program.s_clsCfg.DefCableType);

            // Entering auto range forces auto pulse width.
            if (Program.s_clsCfg.AutoRangeStartup &&
                ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR)))
            {
                Program.s_clsData.AutoRange = true;
                Program.s_clsData.AutoPulseWidth = true;
            }

            // GraphCtrl stores this flag only; the knob handling below checks the configuration.
            m_grphCtrl.CanMoveLeftCursor = !Program.s_clsCfg.CursorOffsetActiveActual;
            m_grphCtrlWrld.CanMoveLeftCursor = !Program.s_clsCfg.CursorOffsetActiveActual;

            vUpdate_range_hw(Program.s_clsData.RangeIndex, false);
            // Sizes every buffer to the current FrameSize, marks all modes live and calls back
            // vDisplay_mode, vUpdate_gain, vUpdate_pulsewidth and vUpdate_range_hw.
            Program.s_clsData.vClear_all_data();
            vSet_mode_hardware();
            vSet_form_text();
            vSet_text_for_mode();
            vDisplay_velocity();
            vDisplay_vp();
            vDisplay_cable_type();
            vDisplay_tdr_trace_num((Program.s_eMode == eMode.M_TDR) ? 0u : 1u);
            vEnable_btns_file_live_modes(Program.s_clsData.LiveData);
        }

        #endregion constructors


        #region public properties

        /// <summary>
        /// Zoom state; only vZoom changes it.
        /// </summary>
        public bool Zoom
        {
            get { return m_bZoom; }
        }

        /// <summary>
        /// Distance of one data-point step in the current distance unit; recomputed with
        /// fCalc_dist_2pnts whenever range, clock, velocity or units change.
        /// </summary>
        public float DistBetween2Points
        {
            get { return m_fDistBetween2Points; }
            set { m_fDistBetween2Points = value; }
        }

        #endregion public properties


        #region public methods

        /// <summary>
        /// Distance per data point: sample time (Clock, divided by ClockMult outside ARC/TDR)
        /// times the one-way velocity in distance units per microsecond.
        /// </summary>
        public float fCalc_dist_2pnts()
        {
            float fTime;
            float fVelocity;

            if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
            {
                fTime = Program.s_clsData.Clock;
            }
            else
            {
                fTime = Program.s_clsData.Clock / Program.s_clsData.ClockMult;
            }
            // Same conversion as clsUtils.fCalc_range_pct: speed of light in units per
            // microsecond times the velocity percent, halved for the round trip.
            if (Program.s_clsCfg.DistanceUnits == clsConfig.eDistanceUnits.METERS)
            {
                fVelocity = 299.79245f * (Program.s_clsData.Velocity / 100) / 2;
            }
            else
            {
                fVelocity = 983.57104f * (Program.s_clsData.Velocity / 100) / 2;
            }
            return fTime * fVelocity;
        }

        /// <summary>
        /// Turns zoom on or off: on shows the overview graph above a shrunk main graph and zooms
        /// in; off restores the full main graph with the unzoomed data.
        /// </summary>
        public void vZoom(bool bZoom)
        {
            if (bZoom == m_bZoom)
            {
                return;
            }
            if (bZoom)
            {
                m_clsGraph.vCopy_graph(m_grphCtrl, m_grphCtrlWrld);
                m_bZoom = true;
                vSet_zoom_layout(true);
                // With no zoom points yet this is the zoom-in initialisation; fewer than 2
                // points refuses the zoom.
                if (!m_clsGraph.bDraw_zoom(0, 0))
                {
                    m_bZoom = false;
                    m_clsGraph.vDraw_unzoomed();
                    vSet_zoom_layout(false);
                }
            }
            else
            {
                m_bZoom = false;
                // Since vCopy_graph the overview shares the main graph's offset and colour
                // arrays; it gets its own before vDraw_unzoomed clears it.
                m_grphCtrlWrld.YOffset = new int[GraphCtrl.GraphCtrl.MAXCURVES];
                m_grphCtrlWrld.TraceColors = new Color[GraphCtrl.GraphCtrl.MAXCURVES];
                m_clsGraph.vDraw_unzoomed();
                vSet_zoom_layout(false);
                // vDraw_unzoomed reloads all three TDR traces, shown or not.
                vRedraw_mode_data();
            }
        }

        /// <summary>
        /// Range step with the card: data, card range, auto pulse width, point distance and
        /// label. The caller has set the clock; index 100 (auto range) is ignored. No drawing.
        /// </summary>
        public void vUpdate_range_hw(ushort uIndex, bool b)
        {
            if (uIndex == clsData.c_iAutoRangeIndex)
            {
                return;
            }
            // Sets RangeIndex, NumFrames, FrameSize, the range values and, with auto pulse
            // width, the pulse width index.
            Program.s_clsData.vSet_range(uIndex);
            m_clsHw.eSetHwRange(uIndex, Program.s_eMode);
            if (((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR)) &&
                Program.s_clsData.AutoPulseWidth)
            {
                m_clsHw.eSetPulsewidth(Program.s_clsData.PulseWidthIndex);
                vDisplay_pulse_width();
            }
            DistBetween2Points = fCalc_dist_2pnts();
            vDisplay_range();
        }

        /// <summary>
        /// Range step without the card (file load, configuration): data, working buffers of the
        /// single-frame modes, point distance and label. Index 100 is ignored; the caller
        /// redraws.
        /// </summary>
        public void vUpdate_range(ushort uIndex, bool b)
        {
            if (uIndex == clsData.c_iAutoRangeIndex)
            {
                return;
            }
            Program.s_clsData.vSet_range(uIndex);
            if ((Program.s_eMode == eMode.M_CURRENT_IMPULSE) || (Program.s_eMode == eMode.M_VOLTAGE_DECAY))
            {
                Program.s_clsData.vCreate_working_data_buffer(Program.s_eMode, 0, uIndex);
            }
            else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
            {
                for (int i = 0; i < m_bLpOffOnTraceNum.Length; i++)
                {
                    if (m_bLpOffOnTraceNum[i])
                    {
                        Program.s_clsData.vCreate_working_data_buffer(Program.s_eMode, i, uIndex);
                    }
                }
            }
            DistBetween2Points = fCalc_dist_2pnts();
            vDisplay_range();
        }

        /// <summary>
        /// Applies a gain index to the data (per trace in independent TDR) and the card at once.
        /// </summary>
        public void vUpdate_gain(ushort uIndex, bool b)
        {
            Program.s_clsData.GainIndex = uIndex;
            m_clsHw.eSetGain(uIndex);
            vDisplay_gain();
        }

        /// <summary>
        /// Applies a pulse width index to the data and the card; the label is always refreshed.
        /// </summary>
        public void vUpdate_pulsewidth(ushort uIndex, bool b)
        {
            Program.s_clsData.PulseWidthIndex = uIndex;
            m_clsHw.eSetPulsewidth(uIndex);
            vDisplay_pulse_width();
        }

        /// <summary>
        /// Sets the velocity (in percent) and refreshes what depends on it. The cable type is
        /// left alone: callers that change it call vSet_cable_type afterwards.
        /// </summary>
        public void vUpdate_velocity(float fVelocityPercent)
        {
            Program.s_clsData.Velocity = fVelocityPercent;
            DistBetween2Points = fCalc_dist_2pnts();
            vDisplay_velocity();
            vDisplay_range();
            // The right cursor label shows a distance, so it follows the velocity.
            m_clsGraph.vDraw_right_cursor(false, m_grphCtrl, m_grphCtrlWrld);
        }

        /// <summary>
        /// Stores the current cable type (valid or not) and shows it.
        /// </summary>
        public void vSet_cable_type(clsCableType.CABLE_TYPE ct)
        {
            m_ct = ct;
            vDisplay_cable_type();
        }

        /// <summary>
        /// Shows the cable type only while it is valid and its velocity is the current one, so a
        /// manual velocity step hides it and stepping back shows it again.
        /// </summary>
        public void vDisplay_cable_type()
        {
            if (Program.s_clsCT.bIs_valid(m_ct) &&
                Program.s_clsUtils.bFloat_equal(m_ct.fVelocity, Program.s_clsData.Velocity, 1))
            {
                lblCableType.Text = Program.s_clsCT.strCable_type(m_ct);
            }
            else
            {
                lblCableType.Text = "";
            }
        }

        /// <summary>
        /// Shows the gain with one decimal.
        /// </summary>
        public void vDisplay_gain()
        {
            lblGain.Text = Program.s_clsData.fGain(Program.s_clsData.GainIndex).ToString("N1");
        }

        /// <summary>
        /// Shows the pulse width, or Auto with auto pulse width.
        /// </summary>
        public void vDisplay_pulse_width()
        {
            if (Program.s_clsData.AutoPulseWidth)
            {
                lblPulseWidth.Text = Program.s_clsLang.strGet_text(eLanguageID.Auto);
            }
            else
            {
                lblPulseWidth.Text = Program.s_clsData.strPulseWidth(Program.s_clsData.PulseWidthIndex);
            }
        }

        /// <summary>
        /// Shows the range as the range pop-up does: Auto, the fixed-range table value, or the
        /// range calculated from the trace or sample count.
        /// </summary>
        public void vDisplay_range()
        {
            if (Program.s_clsData.AutoRange)
            {
                lblRange.Text = Program.s_clsLang.strGet_text(eLanguageID.Auto);
                return;
            }

            ushort uIndex = Program.s_clsData.RangeIndex;
            float fRange;
            string strUnits;
            if (!Program.s_clsCfg.UseFixedRanges)
            {
                // ARC and TDR size the range from the trace count, the other modes from the
                // sample count.
                if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
                {
                    fRange = Program.s_clsUtils.fCalc_range_pct(Program.s_clsData.uNum_traces_for_range(uIndex),
                        Program.s_clsData.Clock, Program.s_eMode);
                }
                else
                {
                    fRange = Program.s_clsUtils.fCalc_range_pct(Program.s_clsData.iNum_SPVD_samples(uIndex),
                        Program.s_clsData.Clock, Program.s_eMode);
                }
                strUnits = Program.s_clsCfg.strDistanceUnits();
            }
            else if (Program.s_clsCfg.DistanceUnits == clsConfig.eDistanceUnits.FEET)
            {
                fRange = (float)Program.s_clsData.m_uFixedRangesFeet[uIndex];
                strUnits = Program.s_clsCfg.strDistanceUnits();
            }
            else
            {
                fRange = (float)Program.s_clsData.m_uFixedRangesMeters[uIndex];
                // Metric ranges from 1000 m up are shown in km.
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
            lblRange.Text = Program.s_clsUtils.strRange(fRange, strUnits);
        }

        /// <summary>
        /// Shows the velocity in the configured units with one decimal.
        /// </summary>
        public void vDisplay_velocity()
        {
            lblVelocity.Text = Program.s_clsUtils.fConvert_velocity(Program.s_clsData.Velocity,
                clsConfig.eVelUnits.PERCENT, Program.s_clsCfg.VelocityUnits, Program.s_clsCfg.VP2).ToString("N1") +
                " " + Program.s_clsCfg.strVelocityUnits();
        }

        /// <summary>
        /// Shows "Vp/2" when VP2 is set and the units are not percent, else "Vp".
        /// </summary>
        public void vDisplay_vp()
        {
            // VP2 has no meaning in percent.
            if (Program.s_clsCfg.VP2 && (Program.s_clsCfg.VelocityUnits != clsConfig.eVelUnits.PERCENT))
            {
                lblVp.Text = Program.s_clsLang.strGet_text(eLanguageID.Vp2);
            }
            else
            {
                lblVp.Text = Program.s_clsLang.strGet_text(eLanguageID.Vp);
            }
        }

        /// <summary>
        /// Puts the mode (and file name, date and time when a file is loaded) into both graph
        /// titles.
        /// </summary>
        public void vDisplay_mode()
        {
            m_grphCtrl.GraphTitle = m_clsGraph.strFmt_graph_title(Program.s_eMode, Program.s_clsData.FileName);
            m_grphCtrlWrld.GraphTitle = m_grphCtrl.GraphTitle;
            m_grphCtrl.Redraw();
            m_grphCtrlWrld.Redraw();
        }

        /// <summary>
        /// Shows the trace number: 0 means the active TDR trace (1-based), any other value is
        /// shown as it is.
        /// </summary>
        public void vDisplay_tdr_trace_num(uint u)
        {
            uint uNum = (u == 0) ? (uint)(m_iTDRActiveTrace + 1) : u;
            lblTraceNum.Text = Program.s_clsLang.strGet_text(eLanguageID.TraceNum) + " " + uNum;
        }

        /// <summary>
        /// Shows the 1-based ARC frame number.
        /// </summary>
        public void vDisplay_arc_trace_num(uint uTraceNumber)
        {
            lblARCTraceNum.Text = Program.s_clsLang.strGet_text(eLanguageID.TraceNum) + " " + uTraceNumber;
        }

        /// <summary>
        /// Colours the Test button with the colour of the curve the next capture fills. The
        /// BACK_COLOR tag makes the display helper restore that colour when focus leaves.
        /// </summary>
        public void vSet_Test_btn_color()
        {
            Color clr;

            switch (Program.s_eMode)
            {
                case eMode.M_ARC:
                    clr = clsGraph.ARCColor;
                    break;
                case eMode.M_TDR:
                    if (Program.s_clsData.CurrentCurve == 1)
                    {
                        clr = m_clsGraph.TDRTrace2Color;
                    }
                    else if (Program.s_clsData.CurrentCurve == 2)
                    {
                        clr = m_clsGraph.TDRTrace3Color;
                    }
                    else
                    {
                        clr = m_clsGraph.TDRTrace1Color;
                    }
                    break;
                case eMode.M_CURRENT_IMPULSE:
                    clr = m_clsGraph.CIMTrace1Color;
                    break;
                case eMode.M_VOLTAGE_DECAY:
                    clr = m_clsGraph.VDETrace1Color;
                    break;
                default:
                    clr = (m_iLpOffOnActiveTrace == 1) ? m_clsGraph.LpOffOnTrace2Color : m_clsGraph.LpOffOnTrace1Color;
                    break;
            }
            btnTest.BackColor = clr;
            btnTest.ForeColor = Color.White;
            btnTest.Tag = new clsDisplay.structTag(clsDisplay.eTagType.BACK_COLOR, clr, Color.White);
            // The new colour replaced the focus colour; a focused Test button shows focus again.
            if ((m_ctrlList[m_iCtrlFocus] == btnTest) && (m_eNav == eNavigate.NAV_FIELDS) && btnTest.Enabled)
            {
                s_clsDisplay.vSet_focus(btnTest);
            }
        }

        /// <summary>
        /// Mode-dependent texts and visibility: Test or Arm, ARC trace number and button in ARC
        /// only, Traces in TDR and loop only, Pulse Width in ARC and TDR only.
        /// </summary>
        public void vSet_text_for_mode()
        {
            bool bARC = (Program.s_eMode == eMode.M_ARC);
            bool bTDR = (Program.s_eMode == eMode.M_TDR);
            bool bLoop = (Program.s_eMode == eMode.M_LOOP_OFF_ON);

            if (bTDR)
            {
                btnTest.Text = Program.s_clsLang.strGet_text(eLanguageID.Test);
            }
            else if (m_eNav == eNavigate.NAV_ARM)
            {
                btnTest.Text = Program.s_clsLang.strGet_text(eLanguageID.Disarm);
            }
            else
            {
                btnTest.Text = Program.s_clsLang.strGet_text(eLanguageID.Arm);
            }
            lblARCTraceNum.Visible = bARC;
            lblTraceNum.Visible = !bARC;
            btnARCTrace.Visible = bARC;
            vSet_btn_enabled(btnARCTrace, bARC);
            vSet_btn_enabled(btnTraces, bTDR || bLoop);
            // Pulse width is stored only for ARC and TDR; loaded file data keeps it disabled too.
            vSet_btn_enabled(btnPulseWidth, (bARC || bTDR) && Program.s_clsData.LiveData);
            vMove_focus_off_disabled();
        }

        /// <summary>
        /// Puts the card into the state of the current mode: mode, input, pulse width (ARC/TDR),
        /// range and gain.
        /// </summary>
        public void vSet_mode_hardware()
        {
            clsHardware.eInput eInp;

            m_clsHw.Mode = Program.s_eMode;
            switch (Program.s_eMode)
            {
                case eMode.M_ARC:
                case eMode.M_TDR:
                    eInp = clsHardware.eInput.INP_ARC;
                    break;
                case eMode.M_VOLTAGE_DECAY:
                    // Some units take voltage decay on the surge pulse input.
                    eInp = Program.s_clsCfg.CIVDSameInputs ? clsHardware.eInput.INP_SURGE_PULSE : clsHardware.eInput.INP_VOLTAGE_DECAY;
                    break;
                default:
                    eInp = clsHardware.eInput.INP_SURGE_PULSE;
                    break;
            }
            m_clsHw.eSetInput(eInp, false);
            if ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR))
            {
                m_clsHw.eSetPulsewidth(Program.s_clsData.PulseWidthIndex);
            }
            m_clsHw.eSetHwRange(Program.s_clsData.RangeIndex, Program.s_eMode);
            m_clsHw.eSetGain(Program.s_clsData.GainIndex);
        }

        /// <summary>
        /// Live data enables capture and the acquisition settings; loaded file data disables them
        /// until Clear Data.
        /// </summary>
        public void vEnable_btns_file_live_modes(bool bLive)
        {
            vSet_btn_enabled(btnTest, bLive);
            vSet_btn_enabled(btnRange, bLive);
            vSet_btn_enabled(btnGain, bLive);
            vSet_btn_enabled(btnPulseWidth, bLive &&
                ((Program.s_eMode == eMode.M_ARC) || (Program.s_eMode == eMode.M_TDR)));
            vMove_focus_off_disabled();
            // Enabling and disabling give the Test button the plain colours.
            vSet_Test_btn_color();
        }

        /// <summary>
        /// ARC only: analyses the ARC frames (good traces, DART) behind a wait window. The caller
        /// sets the ARC frame.
        /// </summary>
        public void vAnalyze_data()
        {
            if (Program.s_eMode != eMode.M_ARC)
            {
                return;
            }
            // The form that has the keys now (this one or the dialog that asked for the analysis)
            // gets them back when the wait window closes: without a window manager Mono gives the
            // input focus to no window and every later key is lost.
            Form frmFocus = this;
            foreach (Form frmOpen in Application.OpenForms)
            {
                if (frmOpen.ContainsFocus)
                {
                    frmFocus = frmOpen;
                }
            }
            frmWait frm = new frmWait(s_clsDisplay.ScreenBounds);
            frm.Show();
            Application.DoEvents();
            // Makes the analysis pump messages while it waits, so the wait window paints.
            m_clsAnl.m_bDisplayWaitForAnalyzing = true;
            m_clsAnl.vAnalyze_signal();
            m_clsAnl.m_bDisplayWaitForAnalyzing = false;
            frm.vStop();
            frm.Close();
            frmFocus.Focus();
        }

        /// <summary>
        /// TDR: captures the active trace; ARC: captures the reference (trace 0). Other modes do
        /// nothing. With auto range the range is searched first.
        /// </summary>
        public void vNew_TDR()
        {
            int i;
            int iEnd;
            bool bFound = false;

            if (Program.s_eMode == eMode.M_TDR)
            {
                i = m_iTDRActiveTrace;
                Program.s_clsData.CurrentCurve = (ushort)i;
            }
            else if (Program.s_eMode == eMode.M_ARC)
            {
                i = 0;
            }
            else
            {
                return;
            }
            m_eNav = eNavigate.NAV_TEST;

            if (Program.s_clsData.AutoRange)
            {
                // The first range from 0 up at which the cable end is found is kept.
                for (ushort r = 0; r <= clsData.c_uMaxRangeIndex; r++)
                {
                    Program.s_clsData.vSet_clock(r, Program.s_eMode);
                    vUpdate_range_hw(r, false);
                    vCapture_TDR(i);
                    if (m_clsAnl.bFind_cable_end(Program.s_clsData.fTDRAvg(i), out iEnd))
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    Program.s_clsData.vSet_clock(clsData.c_uRangeIndexNoCableEnd, Program.s_eMode);
                    vUpdate_range_hw(clsData.c_uRangeIndexNoCableEnd, false);
                    vCapture_TDR(i);
                }
            }
            else
            {
                vCapture_TDR(i);
            }

            GraphCtrl.GraphCtrl grph = grphGet_draw_graph();
            if (Program.s_eMode == eMode.M_ARC)
            {
                Program.s_clsData.m_bHaveARCTDR = true;
                m_clsGraph.vDraw_TDR(grph, 0);
            }
            else
            {
                if (i == 0)
                {
                    Program.s_clsData.m_bHaveTDR1 = true;
                }
                else if (i == 1)
                {
                    Program.s_clsData.m_bHaveTDR2 = true;
                }
                else
                {
                    Program.s_clsData.m_bHaveTDR3 = true;
                }
                for (int k = 0; k < m_bTDRTraceNum.Length; k++)
                {
                    if (m_bTDRTraceNum[k] && bHave_TDR(k))
                    {
                        m_clsGraph.vDraw_TDR(grph, k);
                    }
                }
                vDisplay_tdr_trace_num(0u);
            }
            m_eNav = eNavigate.NAV_FIELDS;
        }

        /// <summary>
        /// Empties all three TDR traces (sized to the current FrameSize) and their curves.
        /// </summary>
        public void vInit_all_TDR_traces()
        {
            Program.s_clsData.vInit_tdr_data(-1, eMode.M_TDR);
            m_grphCtrl.ClearCurve(clsGraph.c_iTDRCurve1);
            m_grphCtrl.ClearCurve(clsGraph.c_iTDRCurve2);
            m_grphCtrl.ClearCurve(clsGraph.c_iTDRCurve3);
            m_grphCtrlWrld.ClearCurve(clsGraph.c_iTDRCurve1);
            m_grphCtrlWrld.ClearCurve(clsGraph.c_iTDRCurve2);
            m_grphCtrlWrld.ClearCurve(clsGraph.c_iTDRCurve3);
            m_grphCtrl.Redraw();
            m_grphCtrlWrld.Redraw();
        }

        /// <summary>
        /// Empties the ARC frames, DART and the ARC curves.
        /// </summary>
        public void vClear_ARC()
        {
            Program.s_clsData.vInit_arc_data();
            Program.s_clsData.HaveDARTData = false;
            m_clsGraph.vClear_arc_data();
            m_grphCtrl.ClearCurve(clsGraph.c_iDARTCurve);
            m_grphCtrlWrld.ClearCurve(clsGraph.c_iDARTCurve);
            lblARCTraceNum.Text = "";
            m_grphCtrl.Redraw();
            m_grphCtrlWrld.Redraw();
        }

        #endregion public methods


        #region event handlers

        private void frmMTDR_Load(object sender, EventArgs e)
        {
            Top = 0;
            Left = 0;
            m_eNav = eNavigate.NAV_FIELDS;
            m_iCtrlFocus = (int)eCtrlList.TEST;
            s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
            // The instrument has no mouse.
            Cursor.Hide();
            Invalidate();
        }

        private void frmMTDR_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key is handled here; the graphs never take keys.
            e.Handled = true;
            Keys k = e.KeyCode;
            if (s_bPoweringDown)
            {
                return;
            }

            switch (m_eNav)
            {
                case eNavigate.NAV_FIELDS:
                    if (s_clsDisplay.bIsLeft(k))
                    {
                        m_iCtrlFocus = s_clsDisplay.iNext_field_wrap(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                    }
                    else if (s_clsDisplay.bIsRight(k))
                    {
                        m_iCtrlFocus = s_clsDisplay.iPrev_field_wrap(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                    }
                    else if (s_clsDisplay.bIsEnter(k))
                    {
                        vProcess_button_press(true);
                    }
                    break;

                case eNavigate.NAV_LEFT_CURSOR:
                    if (s_clsDisplay.bIsLeft(k))
                    {
                        m_clsGraph.vDec_left_cursor(Program.s_clsUtils.iGet_spin_change_cursor());
                    }
                    else if (s_clsDisplay.bIsRight(k))
                    {
                        m_clsGraph.vInc_left_cursor(Program.s_clsUtils.iGet_spin_change_cursor());
                    }
                    else if (s_clsDisplay.bIsEnter(k))
                    {
                        vBack_to_fields();
                    }
                    break;

                case eNavigate.NAV_RIGHT_CURSOR:
                    if (s_clsDisplay.bIsLeft(k))
                    {
                        m_clsGraph.vDec_right_cursor(Program.s_clsUtils.iGet_spin_change_cursor());
                    }
                    else if (s_clsDisplay.bIsRight(k))
                    {
                        m_clsGraph.vInc_right_cursor(Program.s_clsUtils.iGet_spin_change_cursor());
                    }
                    else if (s_clsDisplay.bIsEnter(k))
                    {
                        vBack_to_fields();
                    }
                    break;

                case eNavigate.NAV_TRACE:
                    if (m_iMoveCurve < 0)
                    {
                        vStep_arc_frame(k);
                    }
                    else
                    {
                        vMove_curve(k);
                    }
                    break;

                case eNavigate.NAV_ARM:
                    // Enter is Disarm: the capture loop polls the flag.
                    if (s_clsDisplay.bIsEnter(k))
                    {
                        s_bCancel = true;
                    }
                    break;

                default:
                    // NAV_TEST: nothing may start during a TDR capture.
                    break;
            }
        }

        private void frmMTDR_Closing(object sender, CancelEventArgs e)
        {
            // Ends an armed wait. Nothing is saved on exit.
            s_bCancel = true;
        }

        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them to
        /// move the input focus between the buttons and to click the focused one.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        #endregion event handlers


        #region private methods

        /// <summary>
        /// Sets every button text from the language table; Test/Arm is set by
        /// vSet_text_for_mode.
        /// </summary>
        private void vSet_form_text()
        {
            btnRange.Text = Program.s_clsLang.strGet_text(eLanguageID.Range);
            btnPulseWidth.Text = Program.s_clsLang.strGet_text(eLanguageID.Pulse_Width);
            btnGain.Text = Program.s_clsLang.strGet_text(eLanguageID.Gain);
            btnVelocity.Text = Program.s_clsLang.strGet_text(eLanguageID.Velocity);
            btnLeftCursor.Text = Program.s_clsLang.strGet_text(eLanguageID.Left);
            btnRightCursor.Text = Program.s_clsLang.strGet_text(eLanguageID.Right);
            btnARCTrace.Text = Program.s_clsLang.strGet_text(eLanguageID.TraceNum);
            btnTest.Text = Program.s_clsLang.strGet_text(eLanguageID.Test);
            btnMode.Text = Program.s_clsLang.strGet_text(eLanguageID.Mode);
            btnTraces.Text = Program.s_clsLang.strGet_text(eLanguageID.Traces);
            btnPosition.Text = Program.s_clsLang.strGet_text(eLanguageID.Position);
            btnZoom.Text = Program.s_clsLang.strGet_text(eLanguageID.Zoom);
            btnFile.Text = Program.s_clsLang.strGet_text(eLanguageID.File);
            btnSetup.Text = Program.s_clsLang.strGet_text(eLanguageID.Setup);
            lblStatus.Text = "";
        }

        /// <summary>
        /// Acts on Enter in NAV_FIELDS: opens the dialog of the focused button or enters the knob
        /// state it owns. Pop-ups open above the button (ptCalc_anchor).
        /// </summary>
        private void vProcess_button_press(bool bSpinKnobPress)
        {
            switch (m_iCtrlFocus)
            {
                case (int)eCtrlList.RANGE:
                    vShow_scope_params(eScopeParameter.SP_RANGE);
                    break;
                case (int)eCtrlList.PULSE_WIDTH:
                    vShow_scope_params(eScopeParameter.SP_PULSEWIDTH);
                    break;
                case (int)eCtrlList.GAIN:
                    vShow_scope_params(eScopeParameter.SP_GAIN);
                    break;
                case (int)eCtrlList.VELOCITY:
                    vShow_scope_params(eScopeParameter.SP_VELOCITY);
                    break;

                case (int)eCtrlList.LEFT_CURSOR:
                    // The left cursor stays where it is while the cursor offset is active.
                    if (!Program.s_clsCfg.CursorOffsetActive)
                    {
                        m_grphCtrl.CursorSel = 0;
                        m_grphCtrlWrld.CursorSel = 0;
                        m_eNav = eNavigate.NAV_LEFT_CURSOR;
                        s_clsDisplay.vSet_active(btnLeftCursor);
                    }
                    break;
                case (int)eCtrlList.RIGHT_CURSOR:
                    m_grphCtrl.CursorSel = 1;
                    m_grphCtrlWrld.CursorSel = 1;
                    m_eNav = eNavigate.NAV_RIGHT_CURSOR;
                    s_clsDisplay.vSet_active(btnRightCursor);
                    break;

                case (int)eCtrlList.ARC_TRACE:
                    // Frames can be stepped only once an ARC capture exists.
                    if (Program.s_clsData.m_bHaveARC)
                    {
                        m_iMoveCurve = -1;
                        m_eNav = eNavigate.NAV_TRACE;
                        s_clsDisplay.vSet_active(btnARCTrace);
                    }
                    break;

                case (int)eCtrlList.TEST:
                    vTest_arm();
                    break;

                case (int)eCtrlList.MODE:
                    frmMode frmM = new frmMode();
                    frmM.ptLocation = ptCalc_anchor(frmM);
                    frmM.Mode = Program.s_eMode;
                    frmM.ShowDialog();
                    if (frmM.Mode != Program.s_eMode)
                    {
                        vChange_mode(frmM.Mode);
                    }
                    break;

                case (int)eCtrlList.TRACES:
                    vShow_traces();
                    break;

                case (int)eCtrlList.POSITION:
                    vShow_position();
                    break;

                case (int)eCtrlList.ZOOM:
                    // The dialog switches zoom and draws the zoomed graph itself.
                    frmZoomPan frmZ = new frmZoomPan(this);
                    frmZ.ptLocation = ptCalc_anchor(frmZ);
                    frmZ.ShowDialog();
                    break;

                case (int)eCtrlList.FILE:
                    vShow_file();
                    break;

                case (int)eCtrlList.SETUP:
                    vShow_setup();
                    break;

                default:
                    break;
            }
            // Without a window manager Mono gives the input focus back to no window when a dialog
            // closes, and the knob keys would be lost.
            if (!IsDisposed && Visible)
            {
                Focus();
            }
        }

        /// <summary>
        /// Anchor of a pop-up opened from the focused button: the button's top-left corner on the
        /// screen. The pop-up puts its bottom edge at the anchor and its left edge at the anchor
        /// X, so near the right edge the anchor moves left until the pop-up fits on the screen.
        /// </summary>
        private Point ptCalc_anchor(Form frm)
        {
            Control ctrl = m_ctrlList[m_iCtrlFocus];
            Point pt = new Point(Left + ctrl.Left, Top + ctrl.Top);

            if (pt.X + frm.Width > Left + ClientSize.Width)
            {
                pt.X = Left + ClientSize.Width - frm.Width;
            }
            return pt;
        }

        /// <summary>
        /// Opens the range, pulse width, gain or velocity pop-up; every step is applied through
        /// the vUpdate_ callbacks while it is open.
        /// </summary>
        private void vShow_scope_params(eScopeParameter eParam)
        {
            frmScopeParams frm = new frmScopeParams(this, eParam);
            frm.ptLocation = ptCalc_anchor(frm);
            // Index 100 marks auto range for the pop-up only.
            frm.RangeIndex = Program.s_clsData.AutoRange ? (ushort)clsData.c_iAutoRangeIndex : Program.s_clsData.RangeIndex;
            frm.GainIndex = Program.s_clsData.GainIndex;
            frm.PulseWidthIndex = Program.s_clsData.PulseWidthIndex;
            // The property takes percent.
            frm.Velocity = Program.s_clsData.Velocity;
            frm.ShowDialog();
        }

        /// <summary>
        /// Opens the shown-traces dialog and redraws with the traces and active trace it chose.
        /// </summary>
        private void vShow_traces()
        {
            frmTDRTraces frm = new frmTDRTraces(this);
            frm.ptLocation = ptCalc_anchor(frm);
            frm.ShowDialog();
            vRedraw_mode_data();
            vSet_Test_btn_color();
            // Gain and pulse width can be per trace.
            vDisplay_gain();
            vDisplay_pulse_width();
            vDisplay_tdr_trace_num((Program.s_eMode == eMode.M_TDR) ? 0u : 1u);
            if ((Program.s_eMode == eMode.M_TDR) && !m_bTDRTraceNum[m_iTDRActiveTrace])
            {
                Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.ActTDRTraceNotDisplayed),
                    MMsgBox.eMsgType.INFO, MMsgBox.eButtons.OK);
            }
        }

        /// <summary>
        /// Opens the position dialog: Reset puts all curves back to their start offsets; a chosen
        /// trace is then moved with the knob (NAV_TRACE).
        /// </summary>
        private void vShow_position()
        {
            frmPosition frm = new frmPosition(this);
            frm.ptLocation = ptCalc_anchor(frm);
            frm.ShowDialog();
            int iTrace = frm.iGet_selected_trace();
            if (frm.bIsReset())
            {
                Program.s_clsData.vSave_mode_params();
                Program.s_clsData.vSet_init_y_offsets(Program.s_eMode);
                Program.s_clsData.vReset_x_offsets(Program.s_eMode);
                // Reloads the reset offsets into the graph.
                Program.s_clsData.vSet_mode_params(Program.s_eMode, Program.s_eMode);
                m_grphCtrl.vSet_x_offset(1, 0);
                vRedraw_mode_data();
            }
            else if (iTrace >= 0)
            {
                m_iMoveCurve = iTrace;
                m_bMoveVert = frm.bIsVert();
                lblStatus.Text = frm.strGet_color();
                m_eNav = eNavigate.NAV_TRACE;
                s_clsDisplay.vSet_active(btnPosition);
            }
        }

        /// <summary>
        /// Opens the file dialog; a Save named SERVICE_MENU opens the service menu, whose Exit
        /// closes the program.
        /// </summary>
        private void vShow_file()
        {
            frmFile frm = new frmFile(this);
            frm.ptLocation = ptCalc_anchor(frm);
            frm.ShowDialog();
            if (frm.m_bStartServiceMenu)
            {
                frmServiceMenu frmS = new frmServiceMenu(this);
                frmS.ptLocation = ptCalc_anchor(frmS);
                frmS.ShowDialog();
                if (frmS.m_bExitPgm)
                {
                    // Application.Run returns and the program ends.
                    Close();
                }
            }
        }

        /// <summary>
        /// Opens the setup menu and then, when chosen there, the configuration or the defaults.
        /// </summary>
        private void vShow_setup()
        {
            frmPreferences frm = new frmPreferences(this);
            frm.ptLocation = ptCalc_anchor(frm);
            frm.ShowDialog();
            if (frm.m_bShowConfig)
            {
                vShow_config();
            }
            if (frm.m_bShowDefaults)
            {
                vShow_defaults();
            }
        }

        /// <summary>
        /// Opens the configuration and refreshes what it may have changed: language, units,
        /// velocity display and range.
        /// </summary>
        private void vShow_config()
        {
            frmConfig frm = new frmConfig(this);
            frm.ptLocation = ptCalc_anchor(frm);
            frm.ShowDialog();
            if (frm.DoUpdate)
            {
                // The updater is already running and restarts the program.
                Close();
                return;
            }
            if (frm.LanguageChanged)
            {
                Program.s_clsLang.vRead_lang_file(Program.s_clsCfg.Language);
                vSet_form_text();
                vSet_text_for_mode();
                vDisplay_mode();
                vDisplay_gain();
                vDisplay_pulse_width();
                vDisplay_cable_type();
                vDisplay_tdr_trace_num((Program.s_eMode == eMode.M_TDR) ? 0u : 1u);
                if ((Program.s_eMode == eMode.M_ARC) && Program.s_clsData.m_bHaveARC)
                {
                    vDisplay_arc_trace_num(m_clsGraph.ARCFrame + 1);
                }
            }
            // Units, velocity display and range are refreshed after every visit.
            vDisplay_vp();
            vDisplay_velocity();
            DistBetween2Points = fCalc_dist_2pnts();
            vDisplay_range();
            m_clsGraph.vDraw_right_cursor(false, m_grphCtrl, m_grphCtrlWrld);
        }

        /// <summary>
        /// Opens the defaults menu; after Load Defaults the mode's stored settings are applied to
        /// the data, the card and the screen.
        /// </summary>
        private void vShow_defaults()
        {
            frmDefaults frm = new frmDefaults(this);
            frm.ptLocation = ptCalc_anchor(frm);
            frm.ShowDialog();
            if (!frm.DefaultsLoaded)
            {
                return;
            }
            ushort uOldRange = Program.s_clsData.RangeIndex;
            Program.s_clsData.vLoad_default_config();
            vEnsure_trace_shown();
            // Captures taken at another range no longer fit.
            if (Program.s_clsData.RangeIndex != uOldRange)
            {
                if (Program.s_eMode == eMode.M_TDR)
                {
                    vInit_all_TDR_traces();
                }
                else if (Program.s_eMode == eMode.M_ARC)
                {
                    vClear_ARC();
                }
            }
            vUpdate_range_hw(Program.s_clsData.RangeIndex, false);
            if ((Program.s_eMode != eMode.M_ARC) && (Program.s_eMode != eMode.M_TDR))
            {
                vUpdate_range(Program.s_clsData.RangeIndex, false);
            }
            vUpdate_gain(Program.s_clsData.GainIndex, false);
            vUpdate_pulsewidth(Program.s_clsData.PulseWidthIndex, false);
            vSet_Test_btn_color();
            vRedraw_mode_data();
        }

        /// <summary>
        /// Test (TDR) captures the active trace; Arm (other modes) waits for a triggered capture
        /// that Enter (Disarm) cancels.
        /// </summary>
        private void vTest_arm()
        {
            if (Program.s_eMode == eMode.M_TDR)
            {
                vNew_TDR();
            }
            else if (Program.s_eMode == eMode.M_ARC)
            {
                vArm_ARC();
            }
            else
            {
                vArm_surge();
            }
        }

        /// <summary>
        /// ARC Arm: fresh reference, then the triggered capture of the ARC frames, analysis and
        /// the first good frame drawn.
        /// </summary>
        private void vArm_ARC()
        {
            vClear_ARC();
            vNew_TDR();

            vSet_armed(true);
            m_clsHw.eAcquire_ARC(Program.s_clsData.ARCData, Program.s_clsData.NumFrames, Program.s_clsData.FrameSize);
            vSet_armed(false);
            // Disarmed: nothing was read.
            if (s_bCancel)
            {
                return;
            }

            Program.s_clsData.m_bHaveARC = true;
            vAnalyze_data();
            m_clsGraph.ARCFrame = m_clsAnl.m_uGoodARCTraces[0];
            // Loads the frame, adds DART when shown and updates the frame number label.
            m_clsGraph.eDraw_ARC(grphGet_draw_graph(), m_clsAnl.m_uGoodARCTraces[0], clsGraph.c_iARCCurve);
        }

        /// <summary>
        /// CIM, VDE and loop Arm: one triggered frame into the mode's buffer, then the working
        /// buffer and the curve.
        /// </summary>
        private void vArm_surge()
        {
            short[] iarrBuf;
            int t = 0;

            vSet_armed(true);
            vSet_mode_hardware();
            if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
            {
                iarrBuf = Program.s_clsData.CIMData;
            }
            else if (Program.s_eMode == eMode.M_VOLTAGE_DECAY)
            {
                iarrBuf = Program.s_clsData.VDEData;
            }
            else
            {
                t = m_iLpOffOnActiveTrace;
                iarrBuf = (t == 0) ? Program.s_clsData.LpOffOnData : Program.s_clsData.LpOffOnData2;
            }
            m_clsHw.eAcquire_ARC(iarrBuf, Program.s_clsData.NumFrames, Program.s_clsData.FrameSize);
            vSet_armed(false);
            // Disarmed: the buffer is unchanged.
            if (s_bCancel)
            {
                return;
            }

            // Range 11 is captured at half rate and doubled into the working buffer.
            Program.s_clsData.vCreate_working_data_buffer(Program.s_eMode, t, Program.s_clsData.RangeIndex);
            GraphCtrl.GraphCtrl grph = grphGet_draw_graph();
            if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
            {
                Program.s_clsData.m_bHaveCIM = true;
                m_clsGraph.eDraw_CIM_VDE(grph, 0, 0);
            }
            else if (Program.s_eMode == eMode.M_VOLTAGE_DECAY)
            {
                Program.s_clsData.m_bHaveVDE = true;
                m_clsGraph.eDraw_CIM_VDE(grph, 0, 0);
            }
            else
            {
                if (t == 0)
                {
                    Program.s_clsData.m_bHaveLpOffOn = true;
                }
                else
                {
                    Program.s_clsData.m_bHaveLpOffOn2 = true;
                }
                for (int k = 0; k < m_bLpOffOnTraceNum.Length; k++)
                {
                    if (m_bLpOffOnTraceNum[k] && bHave_LpOffOn(k))
                    {
                        m_clsGraph.eDraw_LpOffOn(grph, 0, k);
                    }
                }
            }
            vDisplay_tdr_trace_num(1u);
        }

        /// <summary>
        /// Enters (true) or leaves (false) the armed state: knob state, Arm/Disarm text and the
        /// ARMED status. Entering clears the cancel flag.
        /// </summary>
        private void vSet_armed(bool bArmed)
        {
            if (bArmed)
            {
                s_bCancel = false;
                m_eNav = eNavigate.NAV_ARM;
                btnTest.Text = Program.s_clsLang.strGet_text(eLanguageID.Disarm);
                lblStatus.Text = Program.s_clsLang.strGet_text(eLanguageID.ARMED);
                // Shows the new texts before the wait starts.
                Application.DoEvents();
            }
            else
            {
                m_eNav = eNavigate.NAV_FIELDS;
                btnTest.Text = Program.s_clsLang.strGet_text(eLanguageID.Arm);
                lblStatus.Text = "";
            }
        }

        /// <summary>
        /// One TDR capture of trace i with the card in the current mode's state: frames to
        /// average, acquisition and averaging.
        /// </summary>
        private void vCapture_TDR(int i)
        {
            vSet_mode_hardware();
            Program.s_clsData.vSet_num_frames_TDR(Program.s_clsData.RangeIndex, false);
            // In ARC mode this is the ARC-TDR reference buffer.
            m_clsHw.eAcquire_TDR(Program.s_clsData.iTDRData(i), Program.s_clsData.NumFrames, Program.s_clsData.FrameSize);
            Program.s_clsData.vAvg_tdr(i);
        }

        /// <summary>
        /// Switches the measurement mode: saves the old mode's settings, restores the new one's,
        /// sets the card and redraws the new mode's data.
        /// </summary>
        private void vChange_mode(eMode eNew)
        {
            vZoom(false);

            Program.s_clsData.vSave_mode_params();
            // Cleared before the restore: ClearData zeroes the graph's Y offsets.
            m_grphCtrl.ClearData();
            eMode ePrev = Program.s_eMode;
            Program.s_eMode = eNew;
            // Restores offsets, cursors, per-mode values and the cursor-offset state.
            Program.s_clsData.vSet_mode_params(ePrev, eNew);

            // Auto range exists only in ARC and TDR.
            if ((eNew != eMode.M_ARC) && (eNew != eMode.M_TDR))
            {
                Program.s_clsData.AutoRange = false;
            }
            if (eNew == eMode.M_TDR)
            {
                Program.s_clsData.CurrentCurve = (ushort)m_iTDRActiveTrace;
            }
            else if (eNew == eMode.M_LOOP_OFF_ON)
            {
                Program.s_clsData.CurrentCurve = (ushort)m_iLpOffOnActiveTrace;
            }

            // A mode not used yet has frame size 0 until this runs.
            Program.s_clsData.vSet_clock(Program.s_clsData.RangeIndex, eNew);
            vUpdate_range_hw(Program.s_clsData.RangeIndex, false);

            m_grphCtrl.GraphUpperRightText = "";

            vSet_mode_hardware();
            vSet_text_for_mode();
            vDisplay_mode();
            vDisplay_gain();
            vDisplay_pulse_width();
            vDisplay_range();
            vDisplay_velocity();
            vDisplay_vp();
            vDisplay_cable_type();
            vDisplay_tdr_trace_num((eNew == eMode.M_TDR) ? 0u : 1u);
            vEnable_btns_file_live_modes(Program.s_clsData.LiveData);

            vRedraw_mode_data();
        }

        /// <summary>
        /// Clears the current mode's curves on the graph in use and draws every curve of the mode
        /// that has data.
        /// </summary>
        private void vRedraw_mode_data()
        {
            GraphCtrl.GraphCtrl grph = grphGet_draw_graph();
            int k;

            switch (Program.s_eMode)
            {
                case eMode.M_ARC:
                    for (k = 0; k < clsGraph.c_iARCNumTraces; k++)
                    {
                        grph.ClearCurve(k);
                    }
                    if (Program.s_clsData.m_bHaveARCTDR)
                    {
                        m_clsGraph.vDraw_TDR(grph, 0);
                    }
                    if (Program.s_clsData.m_bHaveARC)
                    {
                        m_clsGraph.eDraw_ARC(grph, m_clsGraph.ARCFrame, clsGraph.c_iARCCurve);
                    }
                    break;
                case eMode.M_TDR:
                    for (k = 0; k < clsGraph.c_iTDRNumTraces; k++)
                    {
                        grph.ClearCurve(k);
                        if (m_bTDRTraceNum[k] && bHave_TDR(k))
                        {
                            m_clsGraph.vDraw_TDR(grph, k);
                        }
                    }
                    break;
                case eMode.M_CURRENT_IMPULSE:
                    grph.ClearCurve(clsGraph.c_iCIMCurve1);
                    if (Program.s_clsData.m_bHaveCIM)
                    {
                        m_clsGraph.eDraw_CIM_VDE(grph, 0, 0);
                    }
                    break;
                case eMode.M_VOLTAGE_DECAY:
                    grph.ClearCurve(clsGraph.c_iVDECurve1);
                    if (Program.s_clsData.m_bHaveVDE)
                    {
                        m_clsGraph.eDraw_CIM_VDE(grph, 0, 0);
                    }
                    break;
                default:
                    for (k = 0; k < m_bLpOffOnTraceNum.Length; k++)
                    {
                        grph.ClearCurve(k);
                        if (m_bLpOffOnTraceNum[k] && bHave_LpOffOn(k))
                        {
                            m_clsGraph.eDraw_LpOffOn(grph, 0, k);
                        }
                    }
                    break;
            }
            grph.Redraw();
        }

        /// <summary>
        /// Returns the graph new curves are drawn into: the main graph, or while zoomed the
        /// overview graph after the zoomed detail has been refreshed from the data.
        /// </summary>
        private GraphCtrl.GraphCtrl grphGet_draw_graph()
        {
            if (m_bZoom)
            {
                m_clsGraph.bDraw_zoom(0, 0);
                return m_grphCtrlWrld;
            }
            return m_grphCtrl;
        }

        /// <summary>
        /// True when TDR trace k (0..2) holds a capture or loaded data.
        /// </summary>
        private bool bHave_TDR(int k)
        {
            if (k == 0)
            {
                return Program.s_clsData.m_bHaveTDR1;
            }
            else if (k == 1)
            {
                return Program.s_clsData.m_bHaveTDR2;
            }
            return Program.s_clsData.m_bHaveTDR3;
        }

        /// <summary>
        /// True when loop trace k (0 loop off, 1 loop on) holds data.
        /// </summary>
        private bool bHave_LpOffOn(int k)
        {
            return (k == 0) ? Program.s_clsData.m_bHaveLpOffOn : Program.s_clsData.m_bHaveLpOffOn2;
        }

        /// <summary>
        /// Keeps at least one TDR and one loop trace shown: with none shown the active one is.
        /// </summary>
        private void vEnsure_trace_shown()
        {
            if (!m_bTDRTraceNum[0] && !m_bTDRTraceNum[1] && !m_bTDRTraceNum[2])
            {
                m_bTDRTraceNum[m_iTDRActiveTrace] = true;
            }
            if (!m_bLpOffOnTraceNum[0] && !m_bLpOffOnTraceNum[1])
            {
                m_bLpOffOnTraceNum[m_iLpOffOnActiveTrace] = true;
            }
        }

        /// <summary>
        /// Main graph full height with the overview hidden (false), or overview on top and the
        /// main graph below it (true).
        /// </summary>
        private void vSet_zoom_layout(bool bZoomed)
        {
            if (bZoomed)
            {
                m_grphCtrl.Location = new Point(2, 186);
                m_grphCtrl.Size = new Size(1020, 376);
                m_grphCtrlWrld.Visible = true;
            }
            else
            {
                m_grphCtrlWrld.Visible = false;
                m_grphCtrl.Location = new Point(2, 2);
                m_grphCtrl.Size = new Size(1020, 560);
            }
        }

        /// <summary>
        /// Enables or disables a button through the display helper, only when its state changes
        /// (disabling twice would shrink the font twice).
        /// </summary>
        private void vSet_btn_enabled(Control ctrl, bool bEnable)
        {
            // Mono disables the whole form while a dialog is open, and every button then reads
            // Enabled false; the display helper goes by Enabled, so the form is enabled for the
            // moment of the change.
            bool bFormEnabled = Enabled;
            Enabled = true;
            if (bEnable && !ctrl.Enabled)
            {
                s_clsDisplay.vSet_enabled(ctrl);
            }
            else if (!bEnable && ctrl.Enabled)
            {
                s_clsDisplay.vSet_disabled(ctrl);
            }
            Enabled = bFormEnabled;
        }

        /// <summary>
        /// Moves the focus to the next enabled button when the focused one was disabled.
        /// </summary>
        private void vMove_focus_off_disabled()
        {
            // As in vSet_btn_enabled: with a dialog open every button would read disabled.
            bool bFormEnabled = Enabled;
            Enabled = true;
            if (!m_ctrlList[m_iCtrlFocus].Enabled)
            {
                int i = m_iCtrlFocus;
                s_clsDisplay.vReSet_focus(m_ctrlList[i]);
                // Mode, File and Setup are always enabled, so the search ends.
                do
                {
                    if (++i >= (int)eCtrlList.LAST)
                    {
                        i = 0;
                    }
                }
                while (!m_ctrlList[i].Enabled);
                m_iCtrlFocus = i;
                s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
            }
            Enabled = bFormEnabled;
        }

        /// <summary>
        /// Leaves a knob state owned by the focused button and shows the focus on it again.
        /// </summary>
        private void vBack_to_fields()
        {
            m_eNav = eNavigate.NAV_FIELDS;
            s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
        }

        /// <summary>
        /// NAV_TRACE on ARC frames: Left previous, Right next, Enter back to the buttons.
        /// </summary>
        private void vStep_arc_frame(Keys k)
        {
            if (s_clsDisplay.bIsLeft(k))
            {
                m_clsGraph.ePrev_arc_trace();
                vDisplay_arc_trace_num(m_clsGraph.ARCFrame + 1);
            }
            else if (s_clsDisplay.bIsRight(k))
            {
                m_clsGraph.eNext_arc_trace();
                vDisplay_arc_trace_num(m_clsGraph.ARCFrame + 1);
            }
            else if (s_clsDisplay.bIsEnter(k))
            {
                vBack_to_fields();
            }
        }

        /// <summary>
        /// NAV_TRACE on a curve chosen in the position dialog: Left down/left, Right up/right,
        /// Enter stores the offsets and goes back to the buttons.
        /// </summary>
        private void vMove_curve(Keys k)
        {
            // 1, 5 or 25 by knob speed.
            int s = Program.s_clsUtils.iGet_spin_change();

            if (s_clsDisplay.bIsEnter(k))
            {
                Program.s_clsData.vSave_mode_params();
                lblStatus.Text = "";
                vBack_to_fields();
                return;
            }
            if (!s_clsDisplay.bIsLeft(k) && !s_clsDisplay.bIsRight(k))
            {
                return;
            }
            if (m_bMoveVert)
            {
                if (s_clsDisplay.bIsLeft(k))
                {
                    m_grphCtrl.vMove_curve_down(m_iMoveCurve, s);
                    if (m_bZoom)
                    {
                        // While zoomed the overview shares the main graph's Y offsets
                        // (vCopy_graph), so it is only redrawn.
                        m_grphCtrlWrld.Redraw();
                    }
                }
                else
                {
                    m_grphCtrl.vMove_curve_up(m_iMoveCurve, s);
                    if (m_bZoom)
                    {
                        m_grphCtrlWrld.Redraw();
                    }
                }
            }
            else
            {
                // Only the loop-on trace (curve 1) moves sideways; the offset is kept in the data.
                Program.s_clsData.vSet_XOffset(s_clsDisplay.bIsLeft(k) ? -s : s);
                m_grphCtrl.vMove_curve_horiz(1, Program.s_clsData.XOffset);
                if (m_bZoom)
                {
                    m_grphCtrlWrld.vMove_curve_horiz(1, Program.s_clsData.XOffset);
                }
            }
        }

        #endregion private methods

    } //end of frmMTDR
} //end of namespace MTDR
