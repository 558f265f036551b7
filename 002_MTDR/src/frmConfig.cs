/*
 * Runs a knob-driven settings screen that edits the shared config (`Program.s_clsCfg`) and tells
 * the main form which settings changed. Left, Right and Enter arrive through `frmConfig_KeyDown`.
 * In field mode they move the focus along `m_ctrlList` or "press" the focused item. After a press
 * on a text field, they step that field's value instead. Most settings are written to the config
 * as soon as they change, and the main form is redrawn at once. Pressing Back compares the edited
 * values with those captured in `frmConfig_Load`, sets the public changed flags, saves the config
 * with `eWrite` and closes.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace MTDR
{
   /// <summary>
   /// Callers set `ptLocation` before showing the form, because `frmConfig_Load` reads it. They
   /// read the changed flags and `DoUpdate` after the form closes.
   /// </summary>
   public class frmConfig : System.Windows.Forms.Form {
      private System.ComponentModel.IContainer components;
      /// <summary>
      /// Each value's position doubles as an index into `m_ctrlList`, so the order here is the
      /// order in which the knob walks the fields. `LAST` is not a control; it is the array length
      /// and the count passed to the field-stepping helpers.
      /// </summary>
      private enum eCtrlList {
         LANGUAGE = 0,
         VELOCITY_UNITS,
         DISTANCE_UNITS,
         DATE_TIME,
         VP2,
         INTERNATIONAL_KEYBRD,
         USE_FIXED_RANGES,
         AUTO_RANGE_STARTUP,
         UPDATE,
         BACK,
         LAST
      }

      /// <summary>
      /// Anchor point for placement. `frmConfig_Load` puts the form above it, so it stays at (0,0)
      /// unless `ptLocation` is set first.
      /// </summary>
      private Point         m_ptForm;
      private Control[]     m_ctrlList                 = null;
      /// <summary>
      /// Index into `m_ctrlList` of the control that has the knob focus; it starts on `BACK`.
      /// </summary>
      private int           m_iCtrlFocus               = 0;
      /// <summary>
      /// Position of the current language in the language list. It is filled by the `out` argument
      /// at load and stepped by `vProcess_language`.
      /// </summary>
      private int           m_iLangIndex               = 0;
      private bool          m_bLangChanged             = false;
      private clsConfig.eVelUnits m_eVelocityUnits     = clsConfig.eVelUnits.PERCENT;
      /// <summary>
      /// The `...Orig` fields hold the values read at load, so that Back can tell whether a setting
      /// differs even after it has been written to the config along the way.
      /// </summary>
      private clsConfig.eVelUnits m_eVelocityUnitsOrig = clsConfig.eVelUnits.PERCENT;
      private bool          m_bVelUnitsChanged         = false;
      private bool          m_bVP2Changed              = false;
      private bool          m_bVP2Orig                 = false;
      private clsConfig.eDistanceUnits m_eDistanceUnits = clsConfig.eDistanceUnits.FEET;
      private clsConfig.eDistanceUnits m_eDistanceUnitsOrig = clsConfig.eDistanceUnits.FEET;
      private bool          m_bDistUnitsChanged        = false;
      private bool          m_bUseFixedRangesChanged   = false;
      private bool          m_bUseFixedRangesOrig      = false;
      /// <summary>
      /// True only when the user confirmed the update and `bUpdate` succeeded; the form then closes
      /// right away.
      /// </summary>
      private bool          m_bDoSoftwareUpdate        = false;
      private frmMTDR m_frmMTDR;

      private Button btnDateTime;
      private TextBox txtDistanceUnits;
      private TextBox txtVelocityUnits;
      private Label lblVelocityUnits;
      private Label lblDistanceUnits;
      private TextBox txtLanguage;
      private Label lblLanguage;
      private CheckBox chkVP2;
      private Button btnUpdate;
      private Button btnBack;
      private CheckBox chkFixedRanges;
      private CheckBox chkInternationalKeybrd;
      private CheckBox chkAutoRangeStartup;
      /// <summary>
      /// `NAV_FIELDS` makes the knob move between controls. `NAV_NONE`, set after pressing a text
      /// field, sends the knob to that field's value stepper until Enter is pressed.
      /// </summary>
      private eNavigate m_eNav                 = eNavigate.NAV_FIELDS;
      private string         m_strCulture      = "";
      private string         m_strLanguage     = "";
      /// <summary>
      /// Starts true and is only refreshed when the international keyboard item is pressed, not at
      /// load.
      /// </summary>
      private bool           m_bUseInternationalKeybrd = true;

      public Point ptLocation {
         set { m_ptForm = value; }
      }

      public bool DoUpdate {
         get { return m_bDoSoftwareUpdate; }
      }

      /// <summary>
      /// The changed flags are set only in the Back branch of `vProcess_button_press`; before Back
      /// they keep their false defaults.
      /// </summary>
      public bool DistUnitsChanged {
         get { return m_bDistUnitsChanged; }
      }

      public bool VelUnitsChanged {
         get { return m_bVelUnitsChanged; }
      }

      public bool VP2Changed {
         get { return m_bVP2Changed; }
      }

      public bool LanguageChanged {
         get { return m_bLangChanged; }
      }

      public bool UseFixedRangesChanged {
         get { return m_bUseFixedRangesChanged; }
      }

      public bool UseInternationalKeybd {
         get { return m_bUseInternationalKeybrd; }
      }

      /// <summary>
      /// The main form reference is used to redraw velocity, range and cursor while settings are
      /// edited.
      /// </summary>
      public frmConfig(frmMTDR frmMain) {
         InitializeComponent();
         m_frmMTDR = frmMain;
      }

      /// <summary>
      /// Fills every field from the config, captures the original values, builds the control list
      /// that the knob navigates, and places the form. Labels are set first so the unit texts use
      /// the current language.
      /// </summary>
      private void frmConfig_Load(object sender, EventArgs e) {
         vSet_form_text();

         m_strCulture = Program.s_clsCfg.Language;

         // Gives the display name for the stored culture and, through `out`, its index, so that
         // language stepping starts from the current language.
         m_strLanguage = Program.s_clsLang.strGet_language_for_culture(m_strCulture, out m_iLangIndex);

         vDisplay_language();

         m_eVelocityUnits = Program.s_clsCfg.VelocityUnits;
         m_eVelocityUnitsOrig = m_eVelocityUnits;
         vDisplay_velocity_units();

         m_eDistanceUnits = Program.s_clsCfg.DistanceUnits;
         m_eDistanceUnitsOrig = m_eDistanceUnits;
         vDisplay_distance_units();

         m_bVP2Orig = Program.s_clsCfg.VP2;

         chkVP2.Checked = Program.s_clsCfg.VP2;
         // Percent velocity units disable the VP2 option; `vProcess_velocity_units` keeps this
         // rule whenever the units change.
         if (m_eVelocityUnits == clsConfig.eVelUnits.PERCENT) {
            frmMTDR.s_clsDisplay.vSet_disabled(chkVP2);
         }

         chkFixedRanges.Checked             = Program.s_clsCfg.UseFixedRanges;
         m_bUseFixedRangesOrig              = Program.s_clsCfg.UseFixedRanges;
         chkInternationalKeybrd.Checked     = Program.s_clsCfg.UseInternationalKeybrd;
         chkAutoRangeStartup.Checked        = Program.s_clsCfg.AutoRangeStartup;

         // Entries must match the `eCtrlList` order, because the list is indexed by those values
         // and `m_iCtrlFocus` is an index into it.
         m_ctrlList                         = new Control[(int)eCtrlList.LAST];

         m_ctrlList[(int)eCtrlList.LANGUAGE]              = txtLanguage;
         m_ctrlList[(int)eCtrlList.VELOCITY_UNITS]        = txtVelocityUnits;
         m_ctrlList[(int)eCtrlList.DISTANCE_UNITS]        = txtDistanceUnits;
         m_ctrlList[(int)eCtrlList.DATE_TIME]             = btnDateTime;
         m_ctrlList[(int)eCtrlList.VP2]                   = chkVP2;
         m_ctrlList[(int)eCtrlList.INTERNATIONAL_KEYBRD]  = chkInternationalKeybrd;
         m_ctrlList[(int)eCtrlList.USE_FIXED_RANGES]      = chkFixedRanges;
         m_ctrlList[(int)eCtrlList.AUTO_RANGE_STARTUP]    = chkAutoRangeStartup;
         m_ctrlList[(int)eCtrlList.UPDATE]                = btnUpdate;
         m_ctrlList[(int)eCtrlList.BACK]                  = btnBack;

         // desired set focus
         m_iCtrlFocus   = (int)eCtrlList.BACK;
         frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

         // Adjust form postion so it does not show a border.
         // Also need to take into account the border, which is
         // .Size.Height - .ClientSize.Height (Bottom)
         // .Size.Width - .ClientSize.Width   (Right)
         // the form has top Left set to 0,0
         Top  = m_ptForm.Y - this.Size.Height - (this.Size.Height - this.ClientSize.Height);
         // The form's bottom edge sits above `m_ptForm.Y` by one border height, and its left edge
         // is indented by the border width. For example, with `Size` 332x365 and `ClientSize`
         // 326x359 the borders are 6 pixels, so a point (0,400) gives Top 400-365-6 = 29 and Left
         // 6.
         Left = m_ptForm.X + (this.Size.Width - this.ClientSize.Width);

         this.Invalidate();
      }

      /// <summary>
      /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
      /// to move the input focus between the controls.
      /// </summary>
      protected override bool ProcessDialogKey(Keys keyData) {
         // Returning false without calling the base stops arrows and Enter from being consumed as
         // dialog navigation. With `KeyPreview` set, they reach `frmConfig_KeyDown` instead.
         return false;
      }

      private void frmConfig_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
         // Marks every key as handled so the focused text box or button never acts on it itself;
         // this form does all the reacting.
         e.Handled = true;

         switch (m_eNav) {
         case eNavigate.NAV_FIELDS:
            if (frmMTDR.s_clsDisplay.bIsLeft(e.KeyCode)) {
               // Left goes to the next field and Right to the previous one. The helpers return the
               // new focus index within `LAST` entries.
               m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int) eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsRight(e.KeyCode)) {
               m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int) eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter(e.KeyCode)) {
               vProcess_button_press(true);
            }
            break;
         // Reached only in `NAV_NONE`, which is set just for the three text fields. For any other
         // focus index, the key is ignored.
         default:
            switch ((eCtrlList)m_iCtrlFocus) {
            case eCtrlList.LANGUAGE:
               vProcess_language(e.KeyCode);
               break;
            case eCtrlList.VELOCITY_UNITS:
               vProcess_velocity_units(e.KeyCode);
               break;
            case eCtrlList.DISTANCE_UNITS:
               vProcess_distance_units(e.KeyCode);
               break;
            }
            break;
         }
      }

      /// <summary>
      /// Steps through the language list and skips cultures that `bIs_culture_supported` rejects.
      /// Enter returns the knob to field navigation and leaves the culture unchanged.
      /// </summary>
      private void vProcess_language(Keys keyData) {
         int iLangIndexOrig = m_iLangIndex;
         bool bSearchDir_Up = false;

         // decrement index = next language
         if (frmMTDR.s_clsDisplay.bIsLeft(keyData)) {
            // Both directions stop at the ends of the list. A press at either end changes nothing,
            // so the search loop below is skipped.
            if (m_iLangIndex < Program.s_clsLang.NumLanguages-1) {
               m_iLangIndex++;
            }
            bSearchDir_Up = false;
         }
         // increment index = prev language
         else if (frmMTDR.s_clsDisplay.bIsRight(keyData)) {
            if (m_iLangIndex > 0) {
               m_iLangIndex--;
            }
            bSearchDir_Up = true;
         }
         // exit setup
         else if (frmMTDR.s_clsDisplay.bIsEnter(keyData)) {
            m_eNav = eNavigate.NAV_FIELDS;
            frmMTDR.s_clsDisplay.vSet_focus(txtLanguage);
         }

         // The search keeps moving in the direction of the key and turns around at either end of
         // the list. Example with 5 languages: from index 3, Left goes to 4; if 4 is unsupported,
         // the direction flips at the top, 4 is tested again, and the loop falls back to 3.
         if (iLangIndexOrig != m_iLangIndex) {
            while (true) {
               m_strCulture = Program.s_clsLang.strGet_culture_for_language(m_iLangIndex);
               if (Program.s_clsLang.bIs_culture_supported(m_strCulture)) {
                  break;
               }
               else {
                  // search up and then down once we get up to the top index
                  // need to assure we find a language
                  if (bSearchDir_Up == false) {
                     if (m_iLangIndex < (Program.s_clsLang.NumLanguages-1)) {
                        m_iLangIndex++;
                     }
                     else {
                        bSearchDir_Up = true;
                     }
                  }
                  else {
                     if (m_iLangIndex > 0) {
                        m_iLangIndex--;
                     }
                     else {
                        bSearchDir_Up = false;
                     }
                  }
               }
            }
         }
         // Runs on every key, so the text always shows the name of `m_strCulture`, whether or not
         // it changed.
         vDisplay_language();
      }

      private void vDisplay_language() {
         txtLanguage.Text = Program.s_clsLang.strGet_language_for_culture(m_strCulture);
      }

      /// <summary>
      /// Moves between `PERCENT` and `MPERUS` in enum order. The choice is written to the config at
      /// once so the main form redraws in the new units, even if Back is never pressed.
      /// </summary>
      private void vProcess_velocity_units(Keys keyData) {
         // decrement = % -> fps -> mps
         if (frmMTDR.s_clsDisplay.bIsLeft(keyData)) {
            if (m_eVelocityUnits < clsConfig.eVelUnits.MPERUS) {
               ++m_eVelocityUnits;
            }
         }
         else if (frmMTDR.s_clsDisplay.bIsRight(keyData)) {
            if (m_eVelocityUnits > clsConfig.eVelUnits.PERCENT) {
               --m_eVelocityUnits;
            }
         }
         else if (frmMTDR.s_clsDisplay.bIsEnter(keyData)) {
            m_eNav = eNavigate.NAV_FIELDS;
            frmMTDR.s_clsDisplay.vSet_focus(txtVelocityUnits);
         }

         // Recomputed on every key, including Enter, so VP2 is available only for velocity-based
         // units.
         if(m_eVelocityUnits == clsConfig.eVelUnits.PERCENT) {
            frmMTDR.s_clsDisplay.vSet_disabled(chkVP2);
         }
         else {
            frmMTDR.s_clsDisplay.vSet_enabled(chkVP2);
         }
         vDisplay_velocity_units();

         // set the config value so it will be up to date
         // with changes made
         Program.s_clsCfg.VelocityUnits = m_eVelocityUnits;

         // update the traffic display
         m_frmMTDR.vDisplay_vp();
         // Redraws the velocity readout with the current measured value in the units just stored.
         m_frmMTDR.vUpdate_velocity(Program.s_clsData.Velocity);
      }

      private void vDisplay_velocity_units() {
         switch (m_eVelocityUnits) {
         case clsConfig.eVelUnits.PERCENT:
            txtVelocityUnits.Text = Program.s_clsLang.strGet_text(eLanguageID.Percent);
            break;
         case clsConfig.eVelUnits.FTPERUS:
            txtVelocityUnits.Text = Program.s_clsLang.strGet_text(eLanguageID.FtperUSec);
            break;
         case clsConfig.eVelUnits.MPERUS:
            txtVelocityUnits.Text = Program.s_clsLang.strGet_text(eLanguageID.MPerUSec);
            break;
         }
      }

      /// <summary>
      /// Works like `vProcess_velocity_units`, but between `FEET` and `METERS`, and it refreshes
      /// the range display and the right cursor instead of the velocity.
      /// </summary>
      private void vProcess_distance_units(Keys keyData) {
         // decrement = ft -> m
         if (frmMTDR.s_clsDisplay.bIsLeft(keyData)) {
            if (m_eDistanceUnits < clsConfig.eDistanceUnits.METERS) {
               ++m_eDistanceUnits;
            }
         }
         else if (frmMTDR.s_clsDisplay.bIsRight(keyData)) {
            if (m_eDistanceUnits > clsConfig.eDistanceUnits.FEET) {
               --m_eDistanceUnits;
            }
         }
         else if (frmMTDR.s_clsDisplay.bIsEnter(keyData)) {
            m_eNav = eNavigate.NAV_FIELDS;
            frmMTDR.s_clsDisplay.vSet_focus(txtDistanceUnits);
         }
         vDisplay_distance_units();

         // set the config value so it will be up to date
         // with changes made
         Program.s_clsCfg.DistanceUnits = m_eDistanceUnits;

         // update the traffic display
         m_frmMTDR.vUpdate_range(Program.s_clsData.RangeIndex, false);
         // The cursor is redrawn after the range update so it matches the new distance units.
         m_frmMTDR.m_clsGraph.vDraw_right_cursor(false, m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);
         // Lets pending paint messages run so the main form shows the change while this form keeps
         // the focus.
         System.Windows.Forms.Application.DoEvents();
      }

      /// <summary>
      /// Any value other than `FEET` or `METERS` leaves the text as it was.
      /// </summary>
      private void vDisplay_distance_units() {
         switch (m_eDistanceUnits) {
         case clsConfig.eDistanceUnits.FEET:
            txtDistanceUnits.Text = Program.s_clsLang.strGet_text(eLanguageID.Feet);
            break;
         case clsConfig.eDistanceUnits.METERS:
            txtDistanceUnits.Text = Program.s_clsLang.strGet_text(eLanguageID.Meters);
            break;
         }
      }

      /// <summary>
      /// Loads every label and button caption from the language tables. It is also called again
      /// after the VP2 toggle.
      /// </summary>
      private void vSet_form_text() {
         lblLanguage.Text            = Program.s_clsLang.strGet_text(eLanguageID.Language);
         lblDistanceUnits.Text       = Program.s_clsLang.strGet_text(eLanguageID.DistanceUnits);
         lblVelocityUnits.Text       = Program.s_clsLang.strGet_text(eLanguageID.VelocityUnits);
         btnBack.Text                = Program.s_clsLang.strGet_text(eLanguageID.Back);
         btnDateTime.Text            = Program.s_clsLang.strGet_text(eLanguageID.DateTime);
         chkVP2.Text                 = Program.s_clsLang.strGet_text(eLanguageID.Vp2);
         btnUpdate.Text              = Program.s_clsLang.strGet_text(eLanguageID.Update);
         chkFixedRanges.Text         = Program.s_clsLang.strGet_text(eLanguageID.FixedRanges);
         chkInternationalKeybrd.Text = Program.s_clsLang.strGet_text(eLanguageID.InternationalKeybrd);
         chkAutoRangeStartup.Text    = Program.s_clsLang.strGet_text(eLanguageID.AutoRangeStartup);
      }

      /// <summary>
      /// Acts on the control under the knob focus. `bSpinKnobPress` true means the checkboxes are
      /// flipped here; with false, each checkbox keeps its current state and that state is taken as
      /// the new value.
      /// </summary>
      private void vProcess_button_press(bool bSpinKnobPress) {
         MMsgBox.eResults res;
         frmDateTime  frmDT;
         eErrors eRet;
         int iCtrlPushed = m_iCtrlFocus;

         switch ((eCtrlList)iCtrlPushed) {
         case eCtrlList.UPDATE:
            StringBuilder strb = new StringBuilder();
            strb.Append(Program.s_clsLang.strGet_text(eLanguageID.AboutToChgSw));
            strb.Append("\n");
            strb.Append(Program.s_clsLang.strGet_text(eLanguageID.SureToDoThis));
            strb.Append("\n");
            strb.Append(Program.s_clsLang.strGet_text(eLanguageID.YesToUpdate));
            strb.Append("\n");
            strb.Append(Program.s_clsLang.strGet_text(eLanguageID.NoToCancelUpdate));

            // The confirm box defaults to No, so only an explicit Yes starts the update.
            res = Program.eShowMsgBox(strb.ToString(), MMsgBox.eMsgType.CONFIRM, MMsgBox.eButtons.YES_NO, MMsgBox.eResults.NO);
            if (res == MMsgBox.eResults.YES){
               // do the update now
               m_bDoSoftwareUpdate = Program.s_clsUtils.bUpdate(true);
               if (m_bDoSoftwareUpdate) {
                  this.Close();
               }
            }
            break;
         case eCtrlList.BACK:
            // The language flag compares the stored value with the edited one before that value
            // is written back. Units and fixed ranges are changed in the config straight away on
            // each step, so like VP2 they compare against the values captured at load.
            if (Program.s_clsCfg.Language != m_strCulture ) {
               m_bLangChanged = true;
            }
            Program.s_clsCfg.Language = m_strCulture;

            // Unlike the other flags, the velocity flag is reset to false when the units end up
            // back at their loaded value.
            if (m_eVelocityUnitsOrig != m_eVelocityUnits) {
               m_bVelUnitsChanged = true;
            }
            else {
               m_bVelUnitsChanged = false;
            }
            Program.s_clsCfg.VelocityUnits = m_eVelocityUnits;

            // The config VP2 value has already been toggled by the VP2 item, so it is compared
            // with the value captured at load before the checkbox state is written back.
            if (Program.s_clsCfg.VP2 != m_bVP2Orig) {
               m_bVP2Changed = true;
            }
            else {
               m_bVP2Changed = false;
            }

            if (m_eDistanceUnitsOrig != m_eDistanceUnits) {
               m_bDistUnitsChanged = true;
            }
            else {
               m_bDistUnitsChanged = false;
            }

            if (m_bUseFixedRangesOrig != chkFixedRanges.Checked) {
               m_bUseFixedRangesChanged = true;
            }
            else {
               m_bUseFixedRangesChanged = false;
            }

            // Values are stored even when unchanged, so the write below saves everything edited on
            // this form, including keyboard and auto-range settings that were stored when toggled.
            Program.s_clsCfg.DistanceUnits = m_eDistanceUnits;
            Program.s_clsCfg.VP2 = chkVP2.Checked;
            Program.s_clsCfg.UseFixedRanges = chkFixedRanges.Checked;

            // A failed write shows the config's error text but the form still closes, so the
            // changed flags are reported anyway.
            eRet = Program.s_clsCfg.eWrite();
            if (eRet != eErrors.ERR_NONE) {
               Program.eShowMsgBox(Program.s_clsCfg.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
            }
            Close();
            break;
         case eCtrlList.LANGUAGE:
         case eCtrlList.VELOCITY_UNITS:
         case eCtrlList.DISTANCE_UNITS:
            // Passes the knob to the value stepper for this text field until Enter in that stepper
            // sets `NAV_FIELDS` again.
            m_eNav = eNavigate.NAV_NONE;
            frmMTDR.s_clsDisplay.vSet_active(m_ctrlList[m_iCtrlFocus]);
            break;
         case eCtrlList.DATE_TIME:
            frmDT = new frmDateTime();
            // The date/time dialog is placed next to the focused button and shown modally; it is
            // disposed as soon as it returns.
            frmDT.ptLocation = frmMTDR.s_clsDisplay.ptCalc_form_top_left(m_ctrlList[m_iCtrlFocus], this, frmDT);
            frmDT.ShowDialog();
            frmDT.Dispose();
            break;
         case eCtrlList.VP2:
            // The config value is toggled, not the checkbox. The checkbox follows only for a knob
            // press, and the main velocity readout is redrawn with the new setting.
            if(Program.s_clsCfg.VP2) {
               Program.s_clsCfg.VP2 = false;
            }
            else {
               Program.s_clsCfg.VP2 = true;
            }
            if (bSpinKnobPress) {
               chkVP2.Checked = Program.s_clsCfg.VP2;
            }
            vSet_form_text();
            m_frmMTDR.vDisplay_velocity();
            break;
         case eCtrlList.INTERNATIONAL_KEYBRD:
            if (bSpinKnobPress) {
               if (chkInternationalKeybrd.Checked == false) {
                  chkInternationalKeybrd.Checked = true;
               }
               else {
                  chkInternationalKeybrd.Checked = false;
               }
            }
            // Both the config and the local copy read by `UseInternationalKeybd` take the checkbox
            // state, so they agree after each press.
            Program.s_clsCfg.UseInternationalKeybrd = chkInternationalKeybrd.Checked;
            m_bUseInternationalKeybrd = chkInternationalKeybrd.Checked;
            break;
         case eCtrlList.USE_FIXED_RANGES:
            if (bSpinKnobPress) {
               if (chkFixedRanges.Checked == false) {
                  chkFixedRanges.Checked = true;
               }
               else {
                  chkFixedRanges.Checked = false;
               }
            }
            Program.s_clsCfg.UseFixedRanges = chkFixedRanges.Checked;
            // Fixed ranges take effect on the main display straight away by redrawing the current
            // range index.
            m_frmMTDR.vUpdate_range(Program.s_clsData.RangeIndex, false);
            break;
         case eCtrlList.AUTO_RANGE_STARTUP:
            if (bSpinKnobPress) {
               if (chkAutoRangeStartup.Checked == false) {
                  chkAutoRangeStartup.Checked = true;
               }
               else {
                  chkAutoRangeStartup.Checked = false;
               }
            }
            // Stored in the config only, with no changed flag and no redraw; it is saved when Back
            // calls `eWrite`.
            Program.s_clsCfg.AutoRangeStartup = chkAutoRangeStartup.Checked;
            break;
         }
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Releases designer components, then lets the base form dispose its controls.
      /// </summary>
      protected override void Dispose( bool disposing ) {
         if( disposing ) {
            if (components != null) {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      /// <summary>
      /// Builds the borderless fixed layout. Text boxes and buttons have `TabStop` off, and
      /// `KeyPreview` is on so the form's `KeyDown` sees every key before the controls do. The Load
      /// and `KeyDown` handlers are attached here.
      /// </summary>
      private void InitializeComponent() {
         this.btnDateTime = new System.Windows.Forms.Button();
         this.txtDistanceUnits = new System.Windows.Forms.TextBox();
         this.txtVelocityUnits = new System.Windows.Forms.TextBox();
         this.lblVelocityUnits = new System.Windows.Forms.Label();
         this.lblDistanceUnits = new System.Windows.Forms.Label();
         this.txtLanguage = new System.Windows.Forms.TextBox();
         this.lblLanguage = new System.Windows.Forms.Label();
         this.chkVP2 = new System.Windows.Forms.CheckBox();
         this.btnUpdate = new System.Windows.Forms.Button();
         this.btnBack = new System.Windows.Forms.Button();
         this.chkFixedRanges = new System.Windows.Forms.CheckBox();
         this.chkInternationalKeybrd = new System.Windows.Forms.CheckBox();
         this.chkAutoRangeStartup = new System.Windows.Forms.CheckBox();
         this.SuspendLayout();
         // 
         // btnDateTime
         // 
         this.btnDateTime.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.btnDateTime.Location = new System.Drawing.Point(8, 109);
         this.btnDateTime.Name = "btnDateTime";
         this.btnDateTime.Size = new System.Drawing.Size(310, 29);
         this.btnDateTime.TabIndex = 85;
         this.btnDateTime.TabStop = false;
         this.btnDateTime.Text = "date/time";
         // 
         // txtDistanceUnits
         // 
         this.txtDistanceUnits.BackColor = System.Drawing.SystemColors.Control;
         this.txtDistanceUnits.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.txtDistanceUnits.Location = new System.Drawing.Point(181, 74);
         this.txtDistanceUnits.Name = "txtDistanceUnits";
         this.txtDistanceUnits.Size = new System.Drawing.Size(137, 29);
         this.txtDistanceUnits.TabIndex = 84;
         this.txtDistanceUnits.TabStop = false;
         this.txtDistanceUnits.Text = "textBox2";
         // 
         // txtVelocityUnits
         // 
         this.txtVelocityUnits.BackColor = System.Drawing.SystemColors.Control;
         this.txtVelocityUnits.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.txtVelocityUnits.Location = new System.Drawing.Point(181, 40);
         this.txtVelocityUnits.Name = "txtVelocityUnits";
         this.txtVelocityUnits.Size = new System.Drawing.Size(137, 29);
         this.txtVelocityUnits.TabIndex = 82;
         this.txtVelocityUnits.TabStop = false;
         this.txtVelocityUnits.Text = "textBox1";
         // 
         // lblVelocityUnits
         // 
         this.lblVelocityUnits.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.lblVelocityUnits.Location = new System.Drawing.Point(9, 43);
         this.lblVelocityUnits.Name = "lblVelocityUnits";
         this.lblVelocityUnits.Size = new System.Drawing.Size(167, 26);
         this.lblVelocityUnits.Text = "velocity units";
         // 
         // lblDistanceUnits
         // 
         this.lblDistanceUnits.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.lblDistanceUnits.Location = new System.Drawing.Point(9, 77);
         this.lblDistanceUnits.Name = "lblDistanceUnits";
         this.lblDistanceUnits.Size = new System.Drawing.Size(167, 26);
         this.lblDistanceUnits.Text = "distance units";
         // 
         // txtLanguage
         // 
         this.txtLanguage.BackColor = System.Drawing.SystemColors.Control;
         this.txtLanguage.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.txtLanguage.Location = new System.Drawing.Point(181, 7);
         this.txtLanguage.Name = "txtLanguage";
         this.txtLanguage.Size = new System.Drawing.Size(137, 29);
         this.txtLanguage.TabIndex = 80;
         this.txtLanguage.TabStop = false;
         this.txtLanguage.Text = "textBox1";
         // 
         // lblLanguage
         // 
         this.lblLanguage.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.lblLanguage.Location = new System.Drawing.Point(9, 8);
         this.lblLanguage.Name = "lblLanguage";
         this.lblLanguage.Size = new System.Drawing.Size(167, 26);
         this.lblLanguage.Text = "language";
         // 
         // chkVP2
         // 
         this.chkVP2.BackColor = System.Drawing.SystemColors.ActiveBorder;
         this.chkVP2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.chkVP2.Location = new System.Drawing.Point(8, 144);
         this.chkVP2.Name = "chkVP2";
         this.chkVP2.Size = new System.Drawing.Size(310, 29);
         this.chkVP2.TabIndex = 89;
         this.chkVP2.Text = "vp/2";
         // 
         // btnUpdate
         // 
         this.btnUpdate.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.btnUpdate.Location = new System.Drawing.Point(8, 287);
         this.btnUpdate.Name = "btnUpdate";
         this.btnUpdate.Size = new System.Drawing.Size(310, 30);
         this.btnUpdate.TabIndex = 90;
         this.btnUpdate.TabStop = false;
         this.btnUpdate.Text = "Update";
         // 
         // btnBack
         // 
         this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.btnBack.Location = new System.Drawing.Point(8, 321);
         this.btnBack.Name = "btnBack";
         this.btnBack.Size = new System.Drawing.Size(310, 30);
         this.btnBack.TabIndex = 91;
         this.btnBack.TabStop = false;
         this.btnBack.Text = "back";
         // 
         // chkFixedRanges
         // 
         this.chkFixedRanges.BackColor = System.Drawing.SystemColors.ActiveBorder;
         this.chkFixedRanges.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.chkFixedRanges.Location = new System.Drawing.Point(9, 215);
         this.chkFixedRanges.Name = "chkFixedRanges";
         this.chkFixedRanges.Size = new System.Drawing.Size(310, 30);
         this.chkFixedRanges.TabIndex = 107;
         this.chkFixedRanges.Text = "use fixed ranges";
         // 
         // chkInternationalKeybrd
         // 
         this.chkInternationalKeybrd.BackColor = System.Drawing.SystemColors.ActiveBorder;
         this.chkInternationalKeybrd.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.chkInternationalKeybrd.Location = new System.Drawing.Point(8, 179);
         this.chkInternationalKeybrd.Name = "chkInternationalKeybrd";
         this.chkInternationalKeybrd.Size = new System.Drawing.Size(310, 30);
         this.chkInternationalKeybrd.TabIndex = 111;
         this.chkInternationalKeybrd.Text = "international keyboard";
         // 
         // chkAutoRangeStartup
         // 
         this.chkAutoRangeStartup.BackColor = System.Drawing.SystemColors.ActiveBorder;
         this.chkAutoRangeStartup.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
         this.chkAutoRangeStartup.Location = new System.Drawing.Point(8, 251);
         this.chkAutoRangeStartup.Name = "chkAutoRangeStartup";
         this.chkAutoRangeStartup.Size = new System.Drawing.Size(310, 30);
         this.chkAutoRangeStartup.TabIndex = 115;
         this.chkAutoRangeStartup.Text = "auto range on startup";
         // 
         // frmConfig
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.BackColor = System.Drawing.SystemColors.ControlDark;
         this.ClientSize = new System.Drawing.Size(326, 359);
         this.ControlBox = false;
         this.Controls.Add(this.chkAutoRangeStartup);
         this.Controls.Add(this.chkInternationalKeybrd);
         this.Controls.Add(this.chkFixedRanges);
         this.Controls.Add(this.btnBack);
         this.Controls.Add(this.btnUpdate);
         this.Controls.Add(this.chkVP2);
         this.Controls.Add(this.btnDateTime);
         this.Controls.Add(this.txtDistanceUnits);
         this.Controls.Add(this.txtVelocityUnits);
         this.Controls.Add(this.lblVelocityUnits);
         this.Controls.Add(this.lblDistanceUnits);
         this.Controls.Add(this.txtLanguage);
         this.Controls.Add(this.lblLanguage);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
         this.KeyPreview = true;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "frmConfig";
         this.Load += new System.EventHandler(this.frmConfig_Load);
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmConfig_KeyDown);
         this.ResumeLayout(false);

      }
      #endregion
   }

}
