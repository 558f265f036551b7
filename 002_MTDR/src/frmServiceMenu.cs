/**
 * \file frmServiceMenu.cs
 * \brief Implement the service menu form.
 */

using System;
using System.Drawing;
using System.Windows.Forms;
using GraphCtrl;

namespace MTDR
{
    public partial class frmServiceMenu : Form
    {
        /// <summary>
        /// Key-handling mode: NAV_FIELDS makes Left/Right move between the controls in m_ctrlList,
        /// while NAV_RIGHT_CURSOR (set when Enter is pressed on a text field) sends every key to
        /// vChange_field_value until Enter is pressed again.
        /// </summary>
        eNavigate m_enavType = eNavigate.NAV_FIELDS;
        /// <summary>
        /// Set through ptLocation before the form loads; Load uses it as the anchor point and
        /// places the form just above it.
        /// </summary>
        Point m_ptForm;
        /// <summary>
        /// Built in Load and indexed by eCtrlList, so the enum order is also the order in which
        /// Left/Right step through the controls.
        /// </summary>
        Control[] m_ctrlList;
        /// <summary>
        /// Index into m_ctrlList of the control that has focus; vProcess_button_press casts it back
        /// to eCtrlList to decide what Enter does.
        /// </summary>
        int m_iCtrlFocus;
        public bool m_bExitPgm; /**< True = exit the program into Windows. */
        /// <summary>
        /// Parent form, used for its m_clsHw object to read the network address and to get and set
        /// the phase; a null parent makes Load throw when it dereferences it.
        /// </summary>
        frmMTDR m_frmMTDR;

        /// <summary>
        /// Displayed ARC plus default, one higher than the configured value: a stored 0 shows as 1.
        /// Editing never goes below 1, so subtracting one on save never wraps the uint.
        /// </summary>
        uint m_uARCPlusDefault;

        /// <summary>
        /// Index 0..2 into m_straPhaseSel; it is sent to the hardware when phase editing ends with
        /// Enter.
        /// </summary>
        int m_iPhaseSel;
        string[] m_straPhaseSel = new string[3];
        /// <summary>
        /// 0 selects single-phase TDR (config value 1) and 1 selects three-phase TDR (config value
        /// 3); it also indexes m_straTDRPhase.
        /// </summary>
        int m_iTDRPhase;
        string[] m_straTDRPhase = new string[2];
        
        /// <summary>
        /// Each member is an index into m_ctrlList. LAST is not a control; it gives the array
        /// length (12) and the bound passed to the field navigation calls.
        /// </summary>
        enum eCtrlList
        {
            CI_VD_SEP_INPUTS,
            CI_VD_SAME_INPUTS,
            INVERT_TDR,
            INVERT_SURGE_PULSE,
            INVERT_VOLTAGE_DECAY,
            ARC_PLUS_DEFAULT,
            TDR_1PH_3PH,
            PHASE_SEL,   
            INDEPENDENT_ARC_TDR_MODES,
            INDEPENDENT_TDR_TRACES,
            EXIT_PGM,      
            BACK,   
            LAST     
        }

        /**
         * \brief Object constructor
         */
        public frmServiceMenu(frmMTDR frmParent)
        {
            InitializeComponent();
            // Keep the parent for Load and for phase changes.
            m_frmMTDR = frmParent;
        }

        /**
         * \brief Pointer to the upper left corner of the service menu form
         */
        public Point ptLocation
        {
            // Write-only; if never set, the anchor stays at (0,0) and the form is placed above the
            // top of the screen.
            set { m_ptForm = value; }
        }

        /**
         * \brief Form load event
         */
        private void frmServiceMenu_Load(object sender, EventArgs e)
        {
            // Must run first: it resets the label texts that get ": value" appended below, and it
            // fills m_straPhaseSel and m_straTDRPhase before they are indexed.
            vSet_form_text();

            // The two CIVD boxes act as a radio pair: exactly one is checked, chosen from the
            // single CIVDSameInputs flag.
            if (Program.s_clsCfg.CIVDSameInputs)
            {
                chkCIVDSameInputs.Checked = true;
                chkCIVDSepInputs.Checked = false;
            }
            else
            {
                chkCIVDSameInputs.Checked = false;
                chkCIVDSepInputs.Checked = true;
            }
            chkInvertTDR.Checked = Program.s_clsCfg.InvertTDR;
            chkInvertSP.Checked = Program.s_clsCfg.InvertSurgePulse;
            chkInvertVoltDecay.Checked = Program.s_clsCfg.InvertVoltageDecay;


            // Shift by one for display; vProcess_button_press subtracts the one again when BACK
            // saves.
            m_uARCPlusDefault = Program.s_clsCfg.uGet_ARCPlusDefault() + 1;
            txtARCPlusDefault.Text = m_uARCPlusDefault.ToString();

            chkIndependentARCTDRModes.Checked = Program.s_clsCfg.ARCTDRIndependent;
            chkIndependentTDRTraces.Checked = Program.s_clsCfg.TDRIndependent;


            // Array of LAST (12) entries, one per eCtrlList member.
            m_ctrlList = new Control[(int)eCtrlList.LAST];
            m_ctrlList[(int)eCtrlList.CI_VD_SEP_INPUTS] = chkCIVDSepInputs;
            m_ctrlList[(int)eCtrlList.CI_VD_SAME_INPUTS] = chkCIVDSameInputs;
            m_ctrlList[(int)eCtrlList.INVERT_TDR] = chkInvertTDR;
            m_ctrlList[(int)eCtrlList.INVERT_SURGE_PULSE] = chkInvertSP;
            m_ctrlList[(int)eCtrlList.INVERT_VOLTAGE_DECAY] = chkInvertVoltDecay;
            m_ctrlList[(int)eCtrlList.ARC_PLUS_DEFAULT] = txtARCPlusDefault;
            m_ctrlList[(int)eCtrlList.TDR_1PH_3PH] = txtTDR1Ph3Ph;
            m_ctrlList[(int)eCtrlList.PHASE_SEL] = txtPhaseSel;
            m_ctrlList[(int)eCtrlList.INDEPENDENT_ARC_TDR_MODES] = chkIndependentARCTDRModes;
            m_ctrlList[(int)eCtrlList.INDEPENDENT_TDR_TRACES] = chkIndependentTDRTraces;
            m_ctrlList[(int)eCtrlList.EXIT_PGM] = btnExitPgm;
            m_ctrlList[(int)eCtrlList.BACK] = btnBack;


            // Start with focus on BACK, so pressing Enter at once saves the shown settings and
            // closes the form.
            m_iCtrlFocus = (int)eCtrlList.BACK;
            frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);


            
            string strNetAddr = m_frmMTDR.m_clsHw.strNet_addr();

            long lFreeDiskSpace;
            long lTotDiskSpace;
            // If the query fails, both values are shown as 0.
            if (!Program.s_clsUtils.bGet_free_disk_space(out lFreeDiskSpace, out lTotDiskSpace))
            {
                lFreeDiskSpace = 0;
                lTotDiskSpace = 0;
            }

            // Appends to the localized caption set by vSet_form_text, e.g. "network address: "
            // followed by the address string.
            lblNetAddr.Text += ": " + strNetAddr;
            lblAvailDiskSpace.Text += ": " + lFreeDiskSpace;
            lblTotalDiskSpace.Text += ": " + lTotDiskSpace;

            // Hardware phase 0 maps to index 0 and 1 to index 1; any other value, e.g. 5, falls
            // into the last branch and shows as phase C (index 2).
            ushort uiPhase = m_frmMTDR.m_clsHw.uGetPhase();
            if (uiPhase == 0)
            {
                m_iPhaseSel = 0;
            }
            else if (uiPhase == 1)
            {
                m_iPhaseSel = 1;
            }
            else
            {
                m_iPhaseSel = 2;
            }
            // Depends on vSet_form_text having filled the array; otherwise the text would be null.
            txtPhaseSel.Text = m_straPhaseSel[m_iPhaseSel];

            // Only the value 3 means three-phase. In that case the phase selector is disabled,
            // since it applies only to single-phase TDR. Any other stored value is treated as
            // single-phase.
            if (Program.s_clsCfg.TDR_1ph_3ph == 3)
            {
                frmMTDR.s_clsDisplay.vSet_disabled(txtPhaseSel);
                m_iTDRPhase = 1;
                txtTDR1Ph3Ph.Text = m_straTDRPhase[1];
            }
            else
            {
                m_iTDRPhase = 0;
                txtTDR1Ph3Ph.Text = m_straTDRPhase[0];
            }

            // The bottom edge goes to the anchor's Y, also lifted by the non-client height (Size
            // minus ClientSize). Example: with no border and a 505-pixel height, an anchor Y of
            // 600 gives Top = 600 - 505 - 0 = 95.
            Top = m_ptForm.Y - Size.Height - (Size.Height - ClientSize.Height);
            Left = m_ptForm.X + (Size.Width - ClientSize.Width);
            Invalidate();
        }

        /**
         * \brief Process a key press
         * 
         * \param sender [in] pointer to an object that generated the event
         * \param e [in] data describing the event
         */
        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
        /// to move the input focus between the controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        private void frmServiceMenu_KeyDown(object sender, KeyEventArgs e)
        {
            // Mark every key handled so that no further processing acts on it; KeyPreview routes
            // keys here before the focused control sees them.
            e.Handled = true;
            Keys keyData = e.KeyCode;

            if (m_enavType == eNavigate.NAV_FIELDS) // navigating fields
            {
                if (frmMTDR.s_clsDisplay.bIsLeft(keyData))
                {
                    // Left steps forward in eCtrlList order and Right steps backward, the reverse
                    // of what the key names suggest.
                    m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                }
                else if (frmMTDR.s_clsDisplay.bIsRight(keyData))
                {
                    m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                }
                else if (frmMTDR.s_clsDisplay.bIsEnter(keyData))
                {
                    // Enter acts on the focused control as a spin-knob press.
                    vProcess_button_press(true);
                }
            }
            else // changing a field value
            {
                // In edit mode every key, including the Enter that ends editing, goes to the field
                // editor.
                vChange_field_value(keyData);
            }
        }

        /**
         * \brief Configure form text, based on the current language
         */
        void vSet_form_text()
        {
            btnExitPgm.Text = Program.s_clsLang.strGet_text(eLanguageID.ExitPgm);
            btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);
            lblCIVD.Text = Program.s_clsLang.strGet_text(eLanguageID.CI_VD);
            lblAvailDiskSpace.Text = Program.s_clsLang.strGet_text(eLanguageID.AvailDiskSpace);
            lblNetAddr.Text = Program.s_clsLang.strGet_text(eLanguageID.NetAddr);
            lblTotalDiskSpace.Text = Program.s_clsLang.strGet_text(eLanguageID.TotalDiskSpace);
            lblARCPlusDefault.Text = Program.s_clsLang.strGet_text(eLanguageID.ARCPlusDefault);

            chkCIVDSepInputs.Text = Program.s_clsLang.strGet_text(eLanguageID.SeparateInputs);
            chkCIVDSameInputs.Text = Program.s_clsLang.strGet_text(eLanguageID.SameInputs);
            chkInvertTDR.Text = Program.s_clsLang.strGet_text(eLanguageID.InvertTDR);
            chkInvertSP.Text = Program.s_clsLang.strGet_text(eLanguageID.InvertSurgePulse);
            chkInvertVoltDecay.Text = Program.s_clsLang.strGet_text(eLanguageID.InvertVoltageDecay);
            
            // Indices 0..2 match the phase numbers used by uGetPhase and eSetPhase.
            m_straPhaseSel[0] = Program.s_clsLang.strGet_text(eLanguageID.PhaseA);
            m_straPhaseSel[1] = Program.s_clsLang.strGet_text(eLanguageID.PhaseB);
            m_straPhaseSel[2] = Program.s_clsLang.strGet_text(eLanguageID.PhaseC);

            // Index 0 is single-phase and 1 is three-phase, matching m_iTDRPhase.
            m_straTDRPhase[0] = Program.s_clsLang.strGet_text(eLanguageID.TDR1Phase);
            m_straTDRPhase[1] = Program.s_clsLang.strGet_text(eLanguageID.TDR3Phase);

            chkIndependentARCTDRModes.Text = Program.s_clsLang.strGet_text(eLanguageID.IndependentARCTDRModes);
            chkIndependentTDRTraces.Text = Program.s_clsLang.strGet_text(eLanguageID.IndependentTDRTraces);
        }

        /**
         * \brief A command has been given via the click of a button or via the spin knob
         * 
         * \param bSpinKnobPress [in] true = the call is from a spin knob press
         */
        void vProcess_button_press(bool bSpinKnobPress)
        {
            switch ((eCtrlList)m_iCtrlFocus)
            {
                case eCtrlList.BACK:
                    // Edits are only committed to the configuration here. Leaving through EXIT_PGM
                    // writes none of the checkbox, ARC or TDR settings.
                    Program.s_clsCfg.CIVDSameInputs = chkCIVDSameInputs.Checked;
                    Program.s_clsCfg.InvertTDR = chkInvertTDR.Checked;
                    Program.s_clsCfg.InvertSurgePulse = chkInvertSP.Checked;
                    Program.s_clsCfg.InvertVoltageDecay = chkInvertVoltDecay.Checked;

                    Program.s_clsCfg.TDRIndependent = chkIndependentTDRTraces.Checked;
                    Program.s_clsCfg.ARCTDRIndependent = chkIndependentARCTDRModes.Checked;
                    
                    // Undo the display offset; for example, a shown 3 is stored as 2.
                    Program.s_clsCfg.vSet_ARCPlusDefault(m_uARCPlusDefault - 1);

                    // Convert the index back to the configuration's phase count: 0 becomes 1 and 1
                    // becomes 3.
                    if (m_iTDRPhase == 0)
                    {
                        Program.s_clsCfg.TDR_1ph_3ph = 1;
                    }
                    else
                    {
                        Program.s_clsCfg.TDR_1ph_3ph = 3;
                    }

                    // A failed write shows the config's error text, but the form still closes and
                    // the in-memory settings keep the new values.
                    if (Program.s_clsCfg.eWrite() != eErrors.ERR_NONE)
                    {
                        Program.eShowMsgBox(Program.s_clsCfg.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                    }
                    Close();
                    break;

                // Enter on either CIVD box selects it and clears the other; pressing the
                // already-checked box leaves it checked.
                case eCtrlList.CI_VD_SEP_INPUTS:
                    chkCIVDSepInputs.Checked = true;
                    chkCIVDSameInputs.Checked = false;
                    break;

                case eCtrlList.CI_VD_SAME_INPUTS:
                    chkCIVDSameInputs.Checked = true;
                    chkCIVDSepInputs.Checked = false;
                    break;

                case eCtrlList.INVERT_TDR:
                    // Toggles only when the call comes from a spin-knob press; the only caller
                    // shown passes true.
                    if (bSpinKnobPress == true)
                    {
                        if (chkInvertTDR.Checked == false)
                        {
                            chkInvertTDR.Checked = true;
                        }
                        else
                        {
                            chkInvertTDR.Checked = false;
                        }
                    }
                    break;

                case eCtrlList.INVERT_SURGE_PULSE:
                    if (bSpinKnobPress == true)
                    {
                        if (chkInvertSP.Checked == false)
                        {
                            chkInvertSP.Checked = true;
                        }
                        else
                        {
                            chkInvertSP.Checked = false;
                        }
                    }
                    break;

                case eCtrlList.INVERT_VOLTAGE_DECAY:
                    if (bSpinKnobPress == true)
                    {
                        if (chkInvertVoltDecay.Checked == false)
                        {
                            chkInvertVoltDecay.Checked = true;
                        }
                        else
                        {
                            chkInvertVoltDecay.Checked = false;
                        }
                    }
                    break;

                case eCtrlList.EXIT_PGM:
                    // Asks for confirmation first. m_bExitPgm is public so the code that showed
                    // this form can read it after Close.
                    if (Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.SureExitPgm), 
                        MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO) == MMsgBox.eResults.YES)
                    {
                        m_bExitPgm = true;
                        Close();
                    }
                    break;

                case eCtrlList.ARC_PLUS_DEFAULT:
                    // Enter on a text field switches to edit mode. vSet_active marks the box, and
                    // the keys that follow change its value until Enter.
                    frmMTDR.s_clsDisplay.vSet_active(txtARCPlusDefault);
                    m_enavType = eNavigate.NAV_RIGHT_CURSOR;
                    break;

                case eCtrlList.PHASE_SEL:
                    frmMTDR.s_clsDisplay.vSet_active(txtPhaseSel);
                    m_enavType = eNavigate.NAV_RIGHT_CURSOR;
                    break;
                 case eCtrlList.TDR_1PH_3PH:
                    frmMTDR.s_clsDisplay.vSet_active(txtTDR1Ph3Ph);
                    m_enavType = eNavigate.NAV_RIGHT_CURSOR;
                    break;
    

                // Same spin-knob toggle as the invert boxes, with the check reversed.
                case eCtrlList.INDEPENDENT_ARC_TDR_MODES:
                    if (bSpinKnobPress == true)
                    {
                        if (chkIndependentARCTDRModes.Checked == true)
                        {
                            chkIndependentARCTDRModes.Checked = false;
                        }
                        else
                        {
                            chkIndependentARCTDRModes.Checked = true;
                        }
                    }
                    break;

                case eCtrlList.INDEPENDENT_TDR_TRACES:
                    if (bSpinKnobPress == true)
                    {
                        if (chkIndependentTDRTraces.Checked == true)
                        {
                            chkIndependentTDRTraces.Checked = false;
                        }
                        else
                        {
                            chkIndependentTDRTraces.Checked = true;
                        }
                    }
                    break;

            }
        }

        /**
         * \brief Change the current field's value
         * 
         * \param keyData [in] the value of the current key
         */
        void vChange_field_value(Keys keyData)
        {
            // value change done
            if (frmMTDR.s_clsDisplay.bIsEnter(keyData) == true)
            {
                // Enter ends editing and restores the normal focus look on the field that was
                // being edited.
                m_enavType = eNavigate.NAV_FIELDS;

                if (m_iCtrlFocus == (int)eCtrlList.ARC_PLUS_DEFAULT)
                {
                    // The ARC value stays in m_uARCPlusDefault and is saved only when BACK is
                    // pressed.
                    frmMTDR.s_clsDisplay.vSet_focus(txtARCPlusDefault);
                }
                else if (m_iCtrlFocus == (int)eCtrlList.PHASE_SEL)
                {
                    frmMTDR.s_clsDisplay.vSet_focus(txtPhaseSel);

                    // The phase goes straight to the hardware when editing ends, unlike the other
                    // settings, so it takes effect even if the menu is left through EXIT_PGM.
                    if (m_iPhaseSel == 0)
                    {
                        m_frmMTDR.m_clsHw.eSetPhase(0);
                    }
                    else if (m_iPhaseSel == 1)
                    {
                        m_frmMTDR.m_clsHw.eSetPhase(1);
                    }
                    else if (m_iPhaseSel == 2)
                    {
                        m_frmMTDR.m_clsHw.eSetPhase(2);
                    }
                }
                else if (m_iCtrlFocus == (int)eCtrlList.TDR_1PH_3PH)
                {
                    frmMTDR.s_clsDisplay.vSet_focus(txtTDR1Ph3Ph);
                    // Apply the final TDR choice to the phase selector's state.
                    vEnable_disable_phase_sel();
                }
                return;
            }

            // change value
            if (m_iCtrlFocus == (int)eCtrlList.ARC_PLUS_DEFAULT)
            {
                if (frmMTDR.s_clsDisplay.bIsRight(keyData))
                {
                    // Right raises the value by one. Left lowers it but stops at 1, so from 1 it
                    // stays 1, which saves as 0.
                    m_uARCPlusDefault++;
                }
                else if (frmMTDR.s_clsDisplay.bIsLeft(keyData) && m_uARCPlusDefault > 1)
                {
                    m_uARCPlusDefault--;
                }
                // Redraw after every key, including keys that changed nothing.
                txtARCPlusDefault.Text = m_uARCPlusDefault.ToString();
            }
            else if (m_iCtrlFocus == (int)eCtrlList.PHASE_SEL)
            {
                if (frmMTDR.s_clsDisplay.bIsRight(keyData))
                {
                    // Clamp at the last phase (2) with no wrap; further Right presses keep phase
                    // C.
                    if (m_iPhaseSel < m_straPhaseSel.Length - 1)
                    {
                        m_iPhaseSel++;
                    }
                }
                else if (frmMTDR.s_clsDisplay.bIsLeft(keyData) && m_iPhaseSel > 0)
                {
                    m_iPhaseSel--;
                }
                // Only the display and the index change here; the hardware is updated on Enter.
                txtPhaseSel.Text = m_straPhaseSel[m_iPhaseSel];
            }
            else if (m_iCtrlFocus == (int)eCtrlList.TDR_1PH_3PH)
            {
                if (frmMTDR.s_clsDisplay.bIsRight(keyData))
                {
                    // Clamp to 0..1, so Right on three-phase stays three-phase.
                    if (m_iTDRPhase < m_straTDRPhase.Length - 1)
                    {
                        m_iTDRPhase++;
                    }
                }
                else if (frmMTDR.s_clsDisplay.bIsLeft(keyData) && m_iTDRPhase > 0)
                {
                    m_iTDRPhase--;
                }
                txtTDR1Ph3Ph.Text = m_straTDRPhase[m_iTDRPhase];
                // The phase selector follows the TDR choice while it is being spun, not only when
                // editing ends.
                vEnable_disable_phase_sel();
            }
        }
        /**
         * \brief Enable or disable the phase select depending on the TDR selection
         */
        void vEnable_disable_phase_sel()
        {
            // Three-phase TDR disables the phase selector and single-phase enables it, matching
            // the state Load sets from the configuration.
            if (m_iTDRPhase == 0)
            {
                frmMTDR.s_clsDisplay.vSet_enabled(txtPhaseSel);
            }
            else
            {
                frmMTDR.s_clsDisplay.vSet_disabled(txtPhaseSel);
            }
        }
    }
}
