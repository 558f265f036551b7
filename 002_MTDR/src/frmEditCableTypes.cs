/*
 * Lets the user browse, add, edit and delete entries in the shared cable type table
 * Program.s_clsCT using only knob keys (left, right, enter). The list box shows two fixed entries,
 * cancel and new cable type, then the table's valid entries, and its selection decides which entry
 * vDisplay_fields copies into the text boxes. KeyDown works in two modes: with m_eNav at
 * NAV_FIELDS the keys move a focus marker over m_ctrlList and Enter acts through
 * vProcess_button_press; otherwise the keys scroll the list or spin the KV and velocity values.
 * Changes reach the in-memory table through vUpdate_ct_list, and the list is rebuilt on the next
 * Paint. When the form closes, edits are written only if the user agrees; otherwise the table is
 * reloaded from storage.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MTDR
{
	/// <summary>
	/// Summary description for frmEditCableTypes.
	/// </summary>
	public class frmEditCableTypes : System.Windows.Forms.Form
	{
        /// <summary>
        /// Controls in focus order, indexed by eCtrlList; filled in Load, so no key or paint
        /// handler may run before Load.
        /// </summary>
        private System.Windows.Forms.Control[] m_ctrlList;

        /// <summary>
        /// The order here is both the array index into m_ctrlList and the order iNext_field and
        /// iPrev_field walk; LAST is the element count, not a control.
        /// </summary>
        private enum eCtrlList
        {
            CABLE_TYPE_LIST, INSULATION, KV, SIZE, VELOCITY, DELETE, BACK, LAST
        };

        /// <summary>
        /// Index into m_ctrlList of the control holding the focus marker.
        /// </summary>
        private int m_iCtrlFocus;

        /// <summary>
        /// Velocity as shown, in the configured units, not in percent; the spin handler changes
        /// this value and writes it to txtVelocity.
        /// </summary>
        private float m_fVelocity;
        /// <summary>
        /// Holds 100 percent converted into the configured velocity units in Load, and caps the
        /// spin in vProcess_velocity.
        /// </summary>
        private float m_fMaxVelocity; //Max Velocity depends upon unit conversion

        /// <summary>
        /// Count of fixed entries at the top of the list box, so table index = list index - 2; for
        /// example list index 5 is table entry 3.
        /// </summary>
        public const ushort c_uNonCableTypes = 2;
        /// <summary>
        /// The cancel entry; pressing Enter on it closes the form.
        /// </summary>
        private const int c_iNoSelectionLstBoxIndex = 0;
        private const int c_iNewCableTypeLstBoxIndex = 1;
        
        /// <summary>
        /// Caps the KV spin, and the same 100 also serves as the percent ceiling for velocity in
        /// Load and bValidate_cable_type.
        /// </summary>
        private const float c_fMaxKV = 100.0f;

        /// <summary>
        /// Step multiplier from iGet_spin_change_2, fetched again on every spin key.
        /// </summary>
        private int m_iSpinChange;

        /// <summary>
        /// KV value being spun; vDisplay_fields loads it only when a valid cable type is selected,
        /// so otherwise it keeps its last value.
        /// </summary>
        private float m_fKV;

        /// <summary>
        /// List selection that Paint restores after rebuilding the list; update it whenever the
        /// selection changes, or a refill jumps back.
        /// </summary>
        private int m_iListboxIndex;
        /// <summary>
        /// Starts false, so the first Paint fills the list; setting it false asks the next Paint to
        /// rebuild the list from the table.
        /// </summary>
        private bool m_bListBoxFilledIn;

        /// <summary>
        /// (-1,-1) means no position was given through ptLocation, and Load then centres the form.
        /// </summary>
        private System.Drawing.Point m_ptForm = new Point(-1,-1);

        /// <summary>
        /// True while the in-memory table holds edits not yet written; Closing uses it to ask about
        /// saving, and a delete checks it before writing.
        /// </summary>
        private bool m_bTableChanged;

        /// <summary>
        /// NO_CHANGE only commits a pending new cable type; EDIT also updates the selected entry;
        /// DELETE removes it.
        /// </summary>
        private enum eChangeType
        {
            NO_CHANGE, DELETE, EDIT
        };

        /// <summary>
        /// Owner form, used only to format each cable type as list text in Paint.
        /// </summary>
        frmCableTypes m_frmCT;

        /// <summary>
        /// NAV_FIELDS: left and right move between controls. NAV_NONE: keys go to the focused
        /// control (list scroll or value spin).
        /// </summary>
        private eNavigate m_eNav = eNavigate.NAV_FIELDS;

        private clsCableType.CABLE_TYPE m_ctSelected = new clsCableType.CABLE_TYPE();
        /// <summary>
        /// Set when the new cable type entry is chosen; the next vUpdate_ct_list with insulation
        /// and velocity filled in adds the entry and clears the flag.
        /// </summary>
        private bool m_bAddCableType = false;

        /// <summary>
        /// Field texts as last loaded or committed; the spin handlers compare against them to
        /// decide whether the table changed.
        /// </summary>
        private string m_strInsulationDesc = "";
        private string m_strKV = "";
        private string m_strVelocity = "";
        private string m_strSize = "";

        
        /// <summary>
        /// Lets the list-mode branch in Paint run only once per form instance.
        /// </summary>
        private bool m_bFirstTime = true;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.TextBox txtVelocity;
        private System.Windows.Forms.TextBox txtSize;
        private System.Windows.Forms.TextBox txtKV;
        private System.Windows.Forms.TextBox txtInsulation;
        private System.Windows.Forms.Label lblVelocity;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.Label lblKV;
        private System.Windows.Forms.Label lblInsulation;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ListBox lstCableTypes;
        private System.Windows.Forms.Button btnBack;

        public System.Drawing.Point ptLocation { set { m_ptForm = value; } }

        public frmEditCableTypes(frmCableTypes frmCT)
		{
            m_frmCT = frmCT;
			InitializeComponent();
		}

        /// <summary>
        /// Runs once before the form is shown: it sets localized texts, builds m_ctrlList in
        /// eCtrlList order, puts the focus on the list and positions the form.
        /// </summary>
        private void frmEditCableTypes_Load(object sender, System.EventArgs e)
        {
            vSet_form_text();

            // Nothing is selected yet, so the selected record is marked invalid until
            // vDisplay_fields loads one.
            Program.s_clsCT.vSet_valid(ref m_ctSelected, false);

            m_ctrlList = new Control[(int)eCtrlList.LAST];
            m_ctrlList[(int)eCtrlList.CABLE_TYPE_LIST] = lstCableTypes;
            m_ctrlList[(int)eCtrlList.INSULATION] = txtInsulation;
            m_ctrlList[(int)eCtrlList.KV] = txtKV;
            m_ctrlList[(int)eCtrlList.SIZE] = txtSize;
            m_ctrlList[(int)eCtrlList.VELOCITY] = txtVelocity;
            m_ctrlList[(int)eCtrlList.DELETE] = btnDelete;
            m_ctrlList[(int)eCtrlList.BACK] = btnBack;
            
            m_iCtrlFocus = (int)eCtrlList.CABLE_TYPE_LIST;
            frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

            lblSize.Tag = new clsDisplay.structTag(clsDisplay.eTagType.CTRL_TYPE_LABEL); ;
            lblKV.Tag = new clsDisplay.structTag(clsDisplay.eTagType.CTRL_TYPE_LABEL); 

            // The velocity cap starts as 100 percent; other units need a conversion, which also
            // depends on the VP2 setting.
            m_fMaxVelocity = c_fMaxKV;
            if (Program.s_clsCfg.VelocityUnits != clsConfig.eVelUnits.PERCENT)
            {
                m_fMaxVelocity = Program.s_clsUtils.fConvert_velocity(m_fMaxVelocity, clsConfig.eVelUnits.PERCENT, Program.s_clsCfg.VelocityUnits, Program.s_clsCfg.VP2);
            }

            // Both coordinates must be -1 to count as unset, so a caller can place the form at any
            // real point, even one with a single -1.
            if (m_ptForm.Y == -1 && m_ptForm.X == -1)
            {
                m_ptForm = frmMTDR.s_clsDisplay.ptCalc_center_screen(this);
            }
            this.Top = m_ptForm.Y;
            this.Left = m_ptForm.X;

            this.Invalidate();
        }

        /// <summary>
        /// Close goes through here from the cancel entry and from Back; the close is not cancelled
        /// in either branch, even if the write fails.
        /// </summary>
        private void frmEditCableTypes_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_bTableChanged == true)
            {
                // Yes writes the whole in-memory table through vSave_table.
                if (Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.ChangeNotSaved), MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO) == MMsgBox.eResults.YES)
                {
                    vSave_table();
                }
                else
                {
                    // No reloads the table from storage, which drops the unsaved in-memory edits
                    // so other users of Program.s_clsCT do not see them.
                    if (Program.s_clsCT.eRead() != eErrors.ERR_NONE)
                    { Program.eShowMsgBox(Program.s_clsCT.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK); }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list when asked, then draws the focus marker; the list is rebuilt inside
        /// Paint because formatting the entries needs e.Graphics.
        /// </summary>
        private void frmEditCableTypes_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            clsCableType.CABLE_TYPE ct; 
            int i;
            Pen penSel;
            
            // Taken before Clear, which resets the list box selection.
            int iCurListIndex = m_iListboxIndex; //remember selection
            
            //after a deletion, list needs to be refilled
            if (m_bListBoxFilledIn == false)
            {
                lstCableTypes.Items.Clear();

                m_bListBoxFilledIn = true;
                //space for no CT index - this is used for deletion
                lstCableTypes.Items.Add("[" + Program.s_clsLang.strGet_text(eLanguageID.Cancel) + "]");
                // These two entries take list indexes 0 and 1, matching c_iNoSelectionLstBoxIndex
                // and c_iNewCableTypeLstBoxIndex.
                lstCableTypes.Items.Add("[" + Program.s_clsLang.strGet_text(eLanguageID.NewCableType) + "]");

                // The table has no count here: it is read from index 0 until the first entry whose
                // bValid is false.
                for (i = 0; ; i++)
                {
                    ct = Program.s_clsCT.ctGet_CableType(i);

                    if (ct.bValid == false)
                        break;

                    lstCableTypes.Items.Add(m_frmCT.strFormat_cable_type(ct, e.Graphics));
                }
                //restore selection
                lstCableTypes.SelectedIndex = iCurListIndex;
                // Only a real cable type is loaded into the fields; the cancel and new entries
                // keep what the fields already show.
                if (iCurListIndex >= c_uNonCableTypes)
                {
                    vDisplay_fields();
                }
            }

            // The yellow marker is drawn only around the list; the other controls show focus
            // through vSet_focus.
            if (m_iCtrlFocus == (int)eCtrlList.CABLE_TYPE_LIST)
            {
                if (m_eNav == eNavigate.NAV_FIELDS)
                {
                    penSel = new Pen(Color.Yellow, 4);
                    // A 4-pixel pen around a box 2 pixels outside the list: at (11,8) and 520x186
                    // it is drawn from (9,6) with size 524x190.
                    e.Graphics.DrawRectangle(penSel, lstCableTypes.Left - 2, lstCableTypes.Top - 2, (lstCableTypes.Right - lstCableTypes.Left) + 4, (lstCableTypes.Bottom - lstCableTypes.Top) + 4);
                    penSel.Dispose();
                }
                else
                {
                    // Runs on the first paint after the list enters scroll mode: selection goes to
                    // the cancel entry and the list focus is set again. m_iListboxIndex is not
                    // changed here.
                    if (m_bFirstTime == true) //VgaKludge
                    {
                        m_bFirstTime = false;

                        m_eNav = eNavigate.NAV_NONE;
                        lstCableTypes.SelectedIndex = c_iNoSelectionLstBoxIndex;
                        frmMTDR.s_clsDisplay.vReSet_focus(m_ctrlList[m_iCtrlFocus]);
                    }
                }
            }
        }

        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
        /// to move the input focus between the controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        /// <summary>
        /// Every key is marked handled, so none falls through to default handling. Field navigation
        /// comes first; otherwise the key goes to the list or to the value being spun.
        /// </summary>
        private void frmEditCableTypes_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            Keys key;
            int iChange;

            key = e.KeyCode;
            e.Handled = true;

            if (m_eNav == eNavigate.NAV_FIELDS)
            {//navigation between fields
                // Left moves to the next field and right to the previous one, the opposite of how
                // they change values in the spin handlers.
                if (frmMTDR.s_clsDisplay.bIsLeft(key) == true)
                {
                    m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                    // Moving onto the list, Delete or Back first calls vUpdate_ct_list with
                    // NO_CHANGE, which adds a pending new cable type when insulation and velocity
                    // are filled in; the repaint comes from that call only when the list changes.
                    if ((m_iCtrlFocus == (int)eCtrlList.CABLE_TYPE_LIST)
                        || (m_iCtrlFocus == (int)eCtrlList.DELETE)
                        || (m_iCtrlFocus == (int)eCtrlList.BACK))
                    {
                        vUpdate_ct_list(frmEditCableTypes.eChangeType.NO_CHANGE);
                    }
                    else
                    {
                        this.Invalidate();
                    }
                }
                else if (frmMTDR.s_clsDisplay.bIsRight(key) == true)
                {
                    m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                    if ((m_iCtrlFocus == (int)eCtrlList.CABLE_TYPE_LIST) 
                        || (m_iCtrlFocus == (int)eCtrlList.DELETE)
                        || (m_iCtrlFocus == (int)eCtrlList.BACK))
                    {
                        vUpdate_ct_list(frmEditCableTypes.eChangeType.NO_CHANGE);
                    }
                    else
                    {
                        this.Invalidate();
                    }
                }
                else if (frmMTDR.s_clsDisplay.bIsEnter(key) == true)
                {
                    vProcess_button_press();
                }
            }
            else if (m_iCtrlFocus == (int)eCtrlList.CABLE_TYPE_LIST)
            {//listbox
                // In list mode left moves down and right moves up, stopping at the last entry and
                // at the cancel entry. Each step reloads the fields and records the index for
                // Paint.
                if (frmMTDR.s_clsDisplay.bIsLeft(key) == true)
                {//next
                    if (lstCableTypes.SelectedIndex < lstCableTypes.Items.Count - 1)
                    {
                        lstCableTypes.SelectedIndex += 1;
                        m_iListboxIndex = lstCableTypes.SelectedIndex;
                        vDisplay_fields();
                    }
                }
                else if (frmMTDR.s_clsDisplay.bIsRight(key) == true)
                {//back
                    if (lstCableTypes.SelectedIndex > c_iNoSelectionLstBoxIndex)
                    {
                        lstCableTypes.SelectedIndex -= 1;
                        m_iListboxIndex = lstCableTypes.SelectedIndex;
                        vDisplay_fields();
                    }
                }
                else if (frmMTDR.s_clsDisplay.bIsEnter(key) == true)
                {
                    // Enter leaves list mode in every case; on an existing cable type it only
                    // returns to field navigation with the focus still on the list.
                    m_eNav = eNavigate.NAV_FIELDS;
                    m_bAddCableType = false;
                    if (lstCableTypes.SelectedIndex == c_iNoSelectionLstBoxIndex)
                    {
                        this.Close();
                    }
                    else if (lstCableTypes.SelectedIndex == c_iNewCableTypeLstBoxIndex)
                    {
                        m_bAddCableType = true;
                        //set new default velocity
                        if (lstCableTypes.SelectedIndex == c_iNewCableTypeLstBoxIndex)
                        {
                            // A new entry starts at 55 percent, shown in the configured units with
                            // one decimal.
                            m_fVelocity = 55.0f; 
                            if (Program.s_clsCfg.VelocityUnits != clsConfig.eVelUnits.PERCENT)
                            {
                                m_fVelocity = Program.s_clsUtils.fConvert_velocity(m_fVelocity, clsConfig.eVelUnits.PERCENT, Program.s_clsCfg.VelocityUnits, Program.s_clsCfg.VP2);
                            }
                            txtVelocity.Text = m_fVelocity.ToString("N1");
                        }
                        // Focus jumps to insulation so the user fills in the new entry; it is
                        // added once insulation and velocity both have text.
                        m_iCtrlFocus = (int)eCtrlList.INSULATION;
                        frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
                        this.Invalidate();
                    }
                }
            }
            else
            {
                // Only KV and velocity ever enter NAV_NONE through vProcess_button_press, so the
                // other cases do nothing.
                switch (m_iCtrlFocus)
                {
                    case (int)eCtrlList.INSULATION:
                        break;
                    case (int)eCtrlList.KV:
                        vProcess_KV(key);
                        break;
                    case (int)eCtrlList.SIZE:
                        break;
                    case (int)eCtrlList.VELOCITY:
                        vProcess_velocity(key);
                        break;
                    default:
                        break;
                }
            }
        }
    
        /// <summary>
        /// Clears the fields and the selected record, then loads the selected table entry if the
        /// selection is a real cable type, and snapshots the field texts for change checks.
        /// </summary>
        private void vDisplay_fields()
        {
            Program.s_clsCT.vSet_valid(ref m_ctSelected, false);
            txtInsulation.Text = "";
            txtKV.Text = "";
            txtSize.Text = "";
            txtVelocity.Text = "";

            if (lstCableTypes.SelectedIndex >= c_uNonCableTypes)
            {
                // List index 4, for example, reads table entry 2.
                m_ctSelected = Program.s_clsCT.ctGet_CableType(lstCableTypes.SelectedIndex - c_uNonCableTypes);
                if (m_ctSelected.bValid == true)
                {
                    txtInsulation.Text = m_ctSelected.strInsulation;
                    // A KV equal to zero within bFloat_equal's tolerance is shown as blank.
                    if (Program.s_clsUtils.bFloat_equal(0.0f, m_ctSelected.fKV, 1) == true)
                    { txtKV.Text = ""; }
                    else
                    { txtKV.Text = m_ctSelected.fKV.ToString("N1"); }
                    m_fKV = m_ctSelected.fKV;
                    txtSize.Text = m_ctSelected.strSize;
                    // The table stores velocity in percent; it is converted to the configured
                    // units for display and for the spin value.
                    m_fVelocity = Program.s_clsUtils.fConvert_velocity(m_ctSelected.fVelocity, clsConfig.eVelUnits.PERCENT, Program.s_clsCfg.VelocityUnits, Program.s_clsCfg.VP2);
                    txtVelocity.Text = m_fVelocity.ToString("N1");
                }
            }
            m_strInsulationDesc = txtInsulation.Text;
            m_strKV = txtKV.Text;
            m_strSize = txtSize.Text;
            m_strVelocity = txtVelocity.Text;
        }

        /// <summary>
        /// Opens the on-screen keyboard seeded with the control's text; the text is replaced and
        /// the table marked changed only when the keyboard reports acceptance with different text.
        /// </summary>
        private void vShow_keyboard(Control ctrl)
        {
            clsKeyboard keyboard = new clsKeyboard();

            keyboard.StartText = ctrl.Text;
            if (keyboard.bShow_keyboard(clsKeyboard.eKeyboardUse.CABLE_TYPE) == true)
            {
                if (keyboard.EnteredText != ctrl.Text)
                {
                    m_bTableChanged = true;
                }
                ctrl.Text = keyboard.EnteredText;
            }
        }

        /// <summary>
        /// Checks the field texts and shows the first error found in one message box: empty
        /// insulation or velocity, then velocity outside 0 to 100 percent (both ends excluded)
        /// after conversion, then KV.
        /// </summary>
        private bool bValidate_cable_type()
        {
            bool bValid = true;
            string strErrMsg = "";
            float fVelocity;

            if (txtInsulation.Text == "" || txtVelocity.Text == "")
            {
                strErrMsg = Program.s_clsLang.strGet_text(eLanguageID.FieldsEmpty);
            }
            if (strErrMsg == "")
            {
                //convert velocity to floating point
                try
                {
                    // A parse failure throws and is reported as an incorrect velocity by the catch
                    // below.
                    fVelocity = Program.s_clsUtils.fConvert_to_single(txtVelocity.Text);
                    fVelocity = Program.s_clsUtils.fConvert_velocity(fVelocity, Program.s_clsCfg.VelocityUnits, clsConfig.eVelUnits.PERCENT, Program.s_clsCfg.VP2);
                    if (fVelocity <= 0.0f)
                    {
                        strErrMsg = Program.s_clsLang.strGet_text(eLanguageID.VelocityTooSmall);
                    }
                    else if (fVelocity >= c_fMaxKV)
                    {
                        strErrMsg = Program.s_clsLang.strGet_text(eLanguageID.VelocityTooLarge);
                    }
                }
                catch (Exception)
                {
                    strErrMsg = Program.s_clsLang.strGet_text(eLanguageID.VelocityNotCorrect);
                }
                if (strErrMsg == "")
                {
                    if (bValidate_kv(txtKV.Text) == false)
                    {
                        strErrMsg = Program.s_clsLang.strGet_text(eLanguageID.KVNotCorrect);
                    }
                }
            }

            if (strErrMsg != "")
            {
                bValid = false;
                Program.eShowMsgBox(strErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
            }
            else
            {
                bValid = true;
            }

            return (bValid);
        }

        /// <summary>
        /// True only when the text parses to a number greater than zero; any exception from parsing
        /// counts as invalid.
        /// </summary>
        public bool bValidate_kv(string strKV)
        {
            bool bValid = true;
            float fKV;

            try
            {
                fKV = Program.s_clsUtils.fConvert_to_single(strKV);
                if (fKV <= 0.0f)
                {
                    bValid = false;
                }
                else
                {
                    bValid = true;
                }
            }
            catch (Exception)
            {
                bValid = false;
            }

            return (bValid);
        }

        /// <summary>
        /// Writes the whole table; m_bTableChanged is cleared only when the write succeeds, so a
        /// failed write is offered again on close.
        /// </summary>
        private void vSave_table()
        {
            if (Program.s_clsCT.eWrite() != eErrors.ERR_NONE)
            { 
                Program.eShowMsgBox(Program.s_clsCT.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
            }
            else
            {
                m_bTableChanged = false;
            }
        }

        /// <summary>
        /// Applies a change to the in-memory table and sets m_iListboxIndex to the affected entry,
        /// so the Paint refill selects it again.
        /// </summary>
        private void vUpdate_ct_list(frmEditCableTypes.eChangeType eCT)
        {
            bool bSuccess = true;

            // A delete needs no field text, but an add or edit needs both insulation and velocity
            // text; otherwise nothing happens.
            if (eCT == frmEditCableTypes.eChangeType.DELETE || (txtInsulation.Text != "" && txtVelocity.Text != ""))
            {
                string strVp;
                float fVp;

                // Negative when the cancel or new entry is selected, which leads to the add
                // branch.
                int iCTIndex = lstCableTypes.SelectedIndex - c_uNonCableTypes;

                if (iCTIndex >= 0)
                {
                    if (eCT == eChangeType.DELETE)
                    {//delete an existing cable type
                        if ((bSuccess = Program.s_clsCT.bDelete(iCTIndex)) == true)
                        {
                            // A delete is written to storage at once, unlike edits, which are only
                            // written when the form closes and the user agrees to save. With edits
                            // waiting the delete waits with them, since the table is written whole.
                            if (m_bTableChanged == false)
                            {
                                vSave_table();
                            }
                            m_bListBoxFilledIn = false;
                            // Moves the selection up one; deleting the first cable type at index 2
                            // leaves the new entry at index 1 selected.
                            lstCableTypes.SelectedIndex = lstCableTypes.SelectedIndex - 1;
                            m_iListboxIndex = lstCableTypes.SelectedIndex;
                        }
                    }
                    else if (eCT == eChangeType.EDIT)
                    {//edit an existing cable type
                        // The table stores percent; in other units the value is converted, and
                        // strVp holds the percent text that is used to find the entry again after
                        // sorting.
                        fVp = Program.s_clsUtils.fConvert_to_single(txtVelocity.Text);
                        if (Program.s_clsCfg.VelocityUnits != clsConfig.eVelUnits.PERCENT)
                        {
                            fVp = Program.s_clsUtils.fConvert_to_single(txtVelocity.Text);
                            fVp = Program.s_clsUtils.fConvert_velocity(fVp, Program.s_clsCfg.VelocityUnits, clsConfig.eVelUnits.PERCENT, Program.s_clsCfg.VP2);
                            strVp = fVp.ToString("N1");
                        }
                        else
                        {
                            strVp = txtVelocity.Text;
                        }
                        bSuccess = Program.s_clsCT.bChange(iCTIndex, txtInsulation.Text, txtKV.Text, txtSize.Text, fVp);
                        if (bSuccess == true)
                        {
                            //refresh list box
                            m_bListBoxFilledIn = false;
                            // Sorting can move the entry, so its index is looked up again by its
                            // field values before the refill.
                            Program.s_clsCT.vSort();
                            iCTIndex = Program.s_clsCT.iGet_ct_index(txtInsulation.Text, txtKV.Text, txtSize.Text, strVp);
                            m_iListboxIndex = iCTIndex + c_uNonCableTypes;
                        }
                    }
                }
                else if (m_bAddCableType == true)
                {
                    // Cleared first, so a failed add is not retried on the next commit.
                    m_bAddCableType = false;

                    fVp = Program.s_clsUtils.fConvert_to_single(txtVelocity.Text);
                    if (Program.s_clsCfg.VelocityUnits != clsConfig.eVelUnits.PERCENT)
                    {
                        fVp = Program.s_clsUtils.fConvert_velocity(fVp, Program.s_clsCfg.VelocityUnits, clsConfig.eVelUnits.PERCENT, Program.s_clsCfg.VP2);
                    }
                    if ((bSuccess = Program.s_clsCT.bAdd(txtInsulation.Text, txtKV.Text, txtSize.Text, fVp)) == true)
                    {
                        strVp = fVp.ToString("N1");
                        m_bListBoxFilledIn = false;
                        Program.s_clsCT.vSort();
                        iCTIndex = Program.s_clsCT.iGet_ct_index(txtInsulation.Text, txtKV.Text, txtSize.Text, strVp);
                        m_iListboxIndex = iCTIndex + c_uNonCableTypes;
                    }
                }

                
                // On failure the table's own error message is shown; on success a changed list is
                // repainted, which rebuilds it.
                if (bSuccess == false)
                {
                    Program.eShowMsgBox(Program.s_clsCT.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                }
                else if (m_bListBoxFilledIn == false)
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Sets the localized texts; the velocity label names Vp or Vp2 from the VP2 setting and
        /// adds the unit in brackets, e.g. a label followed by (percent text).
        /// </summary>
        private void vSet_form_text()
        {
            lblInsulation.Text = Program.s_clsLang.strGet_text(eLanguageID.Insulation);
            lblKV.Text = Program.s_clsLang.strGet_text(eLanguageID.KV);
            lblSize.Text = Program.s_clsLang.strGet_text(eLanguageID.Size);
            btnDelete.Text = Program.s_clsLang.strGet_text(eLanguageID.Delete);
            btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);

            // Any unit other than percent or ft per microsecond is labelled as metres per
            // microsecond.
            if (Program.s_clsCfg.VP2 == false)
            {
                lblVelocity.Text = Program.s_clsLang.strGet_text(eLanguageID.Vp);
            }
            else
            {
                lblVelocity.Text = Program.s_clsLang.strGet_text(eLanguageID.Vp2);
            }
            lblVelocity.Text += " (";
            if (Program.s_clsCfg.VelocityUnits == clsConfig.eVelUnits.PERCENT)
            {
                lblVelocity.Text += Program.s_clsLang.strGet_text(eLanguageID.Percent);
            }
            else if  (Program.s_clsCfg.VelocityUnits == clsConfig.eVelUnits.FTPERUS)
            {
                lblVelocity.Text += Program.s_clsLang.strGet_text(eLanguageID.FtperUSec);
            }
            else
            {
                lblVelocity.Text += Program.s_clsLang.strGet_text(eLanguageID.MPerUSec);
            }
            lblVelocity.Text += ")";
        }

        /// <summary>
        /// Enter in field mode: buttons act at once, insulation and size open the keyboard and
        /// commit, and the list, KV and velocity switch to NAV_NONE so that later keys go to them.
        /// </summary>
        private void vProcess_button_press()
        {
            switch (m_iCtrlFocus)
            {
                case (int)eCtrlList.DELETE:
                    // Delete acts only on a real cable type and asks first, with No as the default
                    // answer.
                    if (lstCableTypes.SelectedIndex >= c_uNonCableTypes)
                    {
                        clsCableType.CABLE_TYPE ct = Program.s_clsCT.ctGet_CableType(lstCableTypes.SelectedIndex - c_uNonCableTypes);
                        string strMsg = Program.s_clsLang.strGet_text(eLanguageID.SureToDelete) + "\n" + Program.s_clsCT.strCable_type(ct) + "?";
                        if (Program.eShowMsgBox(strMsg, MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO, MMsgBox.eResults.NO) == MMsgBox.eResults.YES)
                        {
                            vUpdate_ct_list(frmEditCableTypes.eChangeType.DELETE);
                        }
                    }
                    break;
                case (int)eCtrlList.INSULATION:
                    vShow_keyboard(m_ctrlList[m_iCtrlFocus]);
                    vUpdate_ct_list(frmEditCableTypes.eChangeType.EDIT);
                    break;
                case (int)eCtrlList.BACK:
                    this.Close();
                    break;
                case (int)eCtrlList.CABLE_TYPE_LIST:
                    m_eNav = eNavigate.NAV_NONE;
                    frmMTDR.s_clsDisplay.vReSet_focus(m_ctrlList[m_iCtrlFocus]);
                    this.Invalidate();
                    break;
                case (int)eCtrlList.KV:
                    m_eNav = eNavigate.NAV_NONE;
                    // vSet_active marks the field as being edited; the spin keys then go to
                    // vProcess_KV until Enter.
                    frmMTDR.s_clsDisplay.vSet_active(m_ctrlList[m_iCtrlFocus]);
                    break;
                case (int)eCtrlList.SIZE:
                    vShow_keyboard(m_ctrlList[m_iCtrlFocus]);
                    vUpdate_ct_list(frmEditCableTypes.eChangeType.EDIT);
                    break;
                case (int)eCtrlList.VELOCITY:
                    m_eNav = eNavigate.NAV_NONE;
                    frmMTDR.s_clsDisplay.vSet_active(m_ctrlList[m_iCtrlFocus]);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Left lowers and right raises KV by 0.1 times the spin step, clamped to 0..100: with a
        /// step of 5, 0.3 minus 0.5 becomes 0.0. Enter commits and returns to field navigation.
        /// </summary>
        private void vProcess_KV(Keys keyData)
        {
            m_iSpinChange = Program.s_clsUtils.iGet_spin_change_2(clsUtils.eSpinChange.SP_FAST); 

            if (frmMTDR.s_clsDisplay.bIsLeft(keyData))
            {
                m_fKV -= (0.1f * m_iSpinChange);
                if (m_fKV < 0.0f)
                {
                    m_fKV = 0.0f;
                }
                txtKV.Text = m_fKV.ToString("N1");
            }
            else if (frmMTDR.s_clsDisplay.bIsRight(keyData) == true)
            {
                m_fKV += (0.1f * m_iSpinChange);
                if (m_fKV > c_fMaxKV)
                {
                    m_fKV = c_fMaxKV;
                }
                txtKV.Text = m_fKV.ToString("N1");
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter(keyData) == true)
            {
                m_eNav = eNavigate.NAV_FIELDS;
                // The text is compared with the last committed text, so spinning away and back to
                // the same value does not mark the table changed.
                if (m_strKV != txtKV.Text)
                {
                    m_strKV = txtKV.Text;
                    m_bTableChanged = true;
                }
                vUpdate_ct_list(frmEditCableTypes.eChangeType.EDIT);
                // Restores the normal focus marker on the KV field, which is still the focused
                // control.
                frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Same as vProcess_KV, but the value is clamped to 0..m_fMaxVelocity in the configured
        /// units, and vUpdate_ct_list converts it to percent when it commits.
        /// </summary>
        private void vProcess_velocity(Keys keyData)
        {
            m_iSpinChange = Program.s_clsUtils.iGet_spin_change_2(clsUtils.eSpinChange.SP_FAST); 

            if (frmMTDR.s_clsDisplay.bIsLeft(keyData))
            {
                m_fVelocity -= (0.1f * m_iSpinChange);
                if (m_fVelocity < 0.0f)
                {
                    m_fVelocity = 0.0f;
                }
                txtVelocity.Text = m_fVelocity.ToString("N1");
            }
            else if (frmMTDR.s_clsDisplay.bIsRight(keyData) == true)
            {
                m_fVelocity += (0.1f * m_iSpinChange);
                if (m_fVelocity > m_fMaxVelocity)
                {
                    m_fVelocity = m_fMaxVelocity;
                }
                txtVelocity.Text = m_fVelocity.ToString("N1");
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter(keyData) == true)
            {
                m_eNav = eNavigate.NAV_FIELDS;
                if (m_strVelocity != txtVelocity.Text)
                {
                    m_strVelocity = txtVelocity.Text;
                    m_bTableChanged = true;
                }
                vUpdate_ct_list(frmEditCableTypes.eChangeType.EDIT);
                frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Releases the designer component container before the base form is disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.txtVelocity = new System.Windows.Forms.TextBox();
            this.txtSize = new System.Windows.Forms.TextBox();
            this.txtKV = new System.Windows.Forms.TextBox();
            this.txtInsulation = new System.Windows.Forms.TextBox();
            this.lblVelocity = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.lblKV = new System.Windows.Forms.Label();
            this.lblInsulation = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.lstCableTypes = new System.Windows.Forms.ListBox();
            this.btnBack = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtVelocity
            // 
            this.txtVelocity.BackColor = System.Drawing.Color.Silver;
            this.txtVelocity.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtVelocity.Location = new System.Drawing.Point(249, 300);
            this.txtVelocity.Name = "txtVelocity";
            this.txtVelocity.Size = new System.Drawing.Size(65, 29);
            this.txtVelocity.TabIndex = 40;
            this.txtVelocity.TabStop = false;
            // 
            // txtSize
            // 
            this.txtSize.BackColor = System.Drawing.SystemColors.Control;
            this.txtSize.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtSize.Location = new System.Drawing.Point(249, 268);
            this.txtSize.Name = "txtSize";
            this.txtSize.Size = new System.Drawing.Size(118, 29);
            this.txtSize.TabIndex = 39;
            this.txtSize.TabStop = false;
            // 
            // txtKV
            // 
            this.txtKV.BackColor = System.Drawing.SystemColors.Control;
            this.txtKV.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtKV.Location = new System.Drawing.Point(249, 236);
            this.txtKV.Name = "txtKV";
            this.txtKV.Size = new System.Drawing.Size(65, 29);
            this.txtKV.TabIndex = 38;
            this.txtKV.TabStop = false;
            // 
            // txtInsulation
            // 
            this.txtInsulation.BackColor = System.Drawing.SystemColors.Control;
            this.txtInsulation.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtInsulation.Location = new System.Drawing.Point(249, 204);
            this.txtInsulation.Name = "txtInsulation";
            this.txtInsulation.Size = new System.Drawing.Size(176, 29);
            this.txtInsulation.TabIndex = 37;
            this.txtInsulation.TabStop = false;
            // 
            // lblVelocity
            // 
            this.lblVelocity.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblVelocity.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblVelocity.Location = new System.Drawing.Point(117, 300);
            this.lblVelocity.Name = "lblVelocity";
            this.lblVelocity.Size = new System.Drawing.Size(128, 26);
            this.lblVelocity.Text = "velocity";
            // 
            // lblSize
            // 
            this.lblSize.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblSize.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblSize.Location = new System.Drawing.Point(117, 269);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(128, 26);
            this.lblSize.Text = "size";
            // 
            // lblKV
            // 
            this.lblKV.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblKV.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblKV.Location = new System.Drawing.Point(117, 236);
            this.lblKV.Name = "lblKV";
            this.lblKV.Size = new System.Drawing.Size(128, 26);
            this.lblKV.Text = "kv";
            // 
            // lblInsulation
            // 
            this.lblInsulation.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblInsulation.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblInsulation.Location = new System.Drawing.Point(117, 205);
            this.lblInsulation.Name = "lblInsulation";
            this.lblInsulation.Size = new System.Drawing.Size(128, 26);
            this.lblInsulation.Text = "insulation";
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnDelete.Location = new System.Drawing.Point(175, 333);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(192, 30);
            this.btnDelete.TabIndex = 35;
            this.btnDelete.TabStop = false;
            this.btnDelete.Text = "delete";
            // 
            // lstCableTypes
            // 
            this.lstCableTypes.BackColor = System.Drawing.SystemColors.Control;
            this.lstCableTypes.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lstCableTypes.Location = new System.Drawing.Point(11, 8);
            this.lstCableTypes.Name = "lstCableTypes";
            this.lstCableTypes.Size = new System.Drawing.Size(520, 186);
            this.lstCableTypes.TabIndex = 33;
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnBack.Location = new System.Drawing.Point(175, 367);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(192, 30);
            this.btnBack.TabIndex = 46;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "back";
            // 
            // frmEditCableTypes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(543, 403);
            this.ControlBox = false;
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.txtVelocity);
            this.Controls.Add(this.txtSize);
            this.Controls.Add(this.txtKV);
            this.Controls.Add(this.txtInsulation);
            this.Controls.Add(this.lblVelocity);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.lblKV);
            this.Controls.Add(this.lblInsulation);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.lstCableTypes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditCableTypes";
            this.Text = "frmEditCableTypes";
            this.Load += new System.EventHandler(this.frmEditCableTypes_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmEditCableTypes_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEditCableTypes_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmEditCableTypes_KeyDown);
            this.ResumeLayout(false);
        }
		#endregion
	}
}
