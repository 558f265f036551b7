/*
 * Shows four job-information rows as editable title/value pairs and writes them back to the shared
 * data in Program.s_clsData. Load fills the control array in eCtrlList order and focuses Cancel.
 * It copies each row into both the text boxes and the snapshot fields, then positions the form
 * from the point given through ptLocation. KeyDown moves focus through that array, opens an
 * on-screen keyboard for text fields and saves on Save. On Cancel it compares the boxes with the
 * snapshot and offers to save before closing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MTDR
{
    /// <summary>
    /// form used to display and edit the job information
    /// </summary>
   public partial class frmJobInfo : Form {
      #region public member functions
      /// <summary>
      /// class construcctor
      /// </summary>
      /// <param name="frm"></param>
      public frmJobInfo ( frmMTDR frm ) {
         // Controls must exist before anything touches them; no data is loaded here, that happens
         // in Load.
         InitializeComponent();

         m_frmMTDR = frm;
      }

      /// <summary>set the form window location</summary>
      public Point ptLocation {
         // Set-only and read once in Load, so it must be set before the form is shown. Left at the
         // default (0, 0), Load gives Top a negative value and the form starts above the screen.
         set { m_ptForm = value; }
      }            
      #endregion
      #region private member variables
      private Point m_ptForm;
      /// <summary>
      /// Indexed by eCtrlList values; stays null until Load runs.
      /// </summary>
      private Control [] m_ctrlList;
      /// <summary>
      /// Index into m_ctrlList of the control with focus; the Enter branch in KeyDown switches on
      /// it.
      /// </summary>
      private int m_iCtrlFocus;
      /// <summary>
      /// Gates all key handling in KeyDown: while it is true, every key is marked handled with no
      /// navigation or action.
      /// </summary>
      private bool m_bEnteringText;
      private frmMTDR m_frmMTDR;

      // to check values when done
      private string m_strInfo1 = "";
      /// <summary>
      /// These hold the values loaded at start, so Cancel can tell whether any title or info box
      /// was edited.
      /// </summary>
      private string m_strInfo2 = "";
      private string m_strInfo3 = "";
      private string m_strInfo4 = "";
      private string m_strTitle1 = "";
      private string m_strTitle2 = "";
      private string m_strTitle3 = "";
      private string m_strTitle4 = "";
      #endregion
      #region private routines
      /// <summary>
      /// function run when the form is being loaded
      /// </summary>
      private void frmJobInfo_Load ( object sender, EventArgs e ) {
         //define the order the controls will be tabbed thru
         m_ctrlList         = new Control [ (int)eCtrlList.LAST ];
         // Each control goes into the slot of its eCtrlList value, not in the order these lines
         // are listed.
         m_ctrlList [ (int)eCtrlList.TITLE1 ] = txtTitle1;
         m_ctrlList [ (int)eCtrlList.TITLE2 ] = txtTitle2;
         m_ctrlList [ (int)eCtrlList.TITLE3 ] = txtTitle3;
         m_ctrlList [ (int)eCtrlList.TITLE4 ] = txtTitle4;
         m_ctrlList [ (int)eCtrlList.INFO1  ] = txtInfo1;
         m_ctrlList [ (int)eCtrlList.INFO2  ] = txtInfo2;
         m_ctrlList [ (int)eCtrlList.INFO3  ] = txtInfo3;
         m_ctrlList [ (int)eCtrlList.INFO4  ] = txtInfo4;
         m_ctrlList [ (int)eCtrlList.SAVE   ] = btnSave;
         m_ctrlList [ (int)eCtrlList.CANCEL ] = btnCancel;

         // Focus starts on Cancel, so pressing Enter right away closes the form without changes
         // and without a prompt.
         m_iCtrlFocus = (int)eCtrlList.CANCEL;
         frmMTDR.s_clsDisplay.vSet_focus ( m_ctrlList [ m_iCtrlFocus ] );

         // Also fills the change-detection snapshot, which must happen before any KeyDown
         // comparison.
         vSet_form_text();

         //set the position
         Top  = m_ptForm.Y -
                Size.Height -
               (Size.Height - ClientSize.Height );
         // Top puts the form's bottom edge above the point. For example, with Y 400, Size.Height
         // 181 and no border difference, Top is 400 - 181 - 0 = 219. Left starts at X and shifts
         // right by the border width.
         Left = m_ptForm.X +
               (Size.Width - ClientSize.Width );

         Invalidate();
      }

      /// <summary>
      /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
      /// to move the input focus between the controls.
      /// </summary>
      protected override bool ProcessDialogKey(Keys keyData) {
         // Returning false and skipping the base version leaves these keys for the KeyDown handler
         // instead of dialog focus handling.
         return false;
      }

      /// <summary>
      /// function run when key pressed 
      /// </summary>
      private void frmJobInfo_KeyDown ( object sender, KeyEventArgs e ) {
         Keys eKeyCode = e.KeyCode;
         
         // Every key is marked handled, whether or not it is acted on below.
         e.Handled = true;
         if ( !m_bEnteringText ) {
            //handle any shifting between controls
            if ( frmMTDR.s_clsDisplay.bIsLeft ( eKeyCode )) {
               // Left goes through iNext_field and Right through iPrev_field; each gets the array,
               // the current index and LAST, and returns the new focus index.
               m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field ( m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST );
            }
            else if ( frmMTDR.s_clsDisplay.bIsRight ( eKeyCode )) {
               m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field ( m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST );
            }
            else if ( frmMTDR.s_clsDisplay.bIsEnter ( eKeyCode )) {
               switch ( (eCtrlList)m_iCtrlFocus ) {
                  case eCtrlList.SAVE:
                     // Save writes all four rows before closing, with no comparison against the
                     // snapshot.
                     vSave_changes();
                     Close();
                     break;

                  case eCtrlList.CANCEL:
                     // Any difference from the loaded snapshot counts as a change. For example, if
                     // only txtInfo3 went from "A" to "AB", the prompt appears.
                     if (( txtInfo1.Text  != m_strInfo1 ) ||
                        ( txtInfo2.Text  != m_strInfo2 ) ||
                        ( txtInfo3.Text  != m_strInfo3 ) ||
                        ( txtInfo4.Text  != m_strInfo4 ) ||
                        ( txtTitle1.Text != m_strTitle1 ) ||
                        ( txtTitle2.Text != m_strTitle2 ) ||
                        ( txtTitle3.Text != m_strTitle3 ) ||
                        ( txtTitle4.Text != m_strTitle4 ) ) {
                        //changes made, prompt to save changes
                        if ( Program.eShowMsgBox ( 
                               Program.s_clsLang.strGet_text ( eLanguageID.JobInfoChangedSave ), 
                               MMsgBox.eMsgType.CONFIRM, 
                               MMsgBox.eButtons.YES_NO ) == MMsgBox.eResults.YES ) { 
                           // Only a YES result saves; any other result still reaches Close below,
                           // and the edits are not written.
                           vSave_changes();
                        }
                     }
                     Close();
                     break;

                  // Any title or info box opens the on-screen keyboard for that control.
                  default:
                     //entering text
                     vShow_keyboard ( m_ctrlList [ m_iCtrlFocus ] );
                     break;
               }
            }
         }
      }

      /// <summary>function to handle a show_key event from the keyboard</summary>
      public void vShow_key ( object obj, KBDKeyEventArgs e ) {
         // Lowercasing lets "Backspace" or "BACKSPACE" match. "<" also counts as backspace, so
         // that character is never appended.
         if (( e.m_strSts.ToLower() == "backspace" ) ||
             ( e.m_strSts == "<" )) {
            // Edits the control at m_iCtrlFocus, so this relies on Load having filled m_ctrlList.
            m_ctrlList [ m_iCtrlFocus ].Text =
               frmKeyboard.strBackSpace ( m_ctrlList [ m_iCtrlFocus ].Text );
         }
         else 
            m_ctrlList [ m_iCtrlFocus ].Text += e.m_strSts;
      }

      /// <summary>function to show the keyboard</summary>
      private void vShow_keyboard ( Control ctrl ) {
         clsKeyboard clsKb = new clsKeyboard();

         // The text is replaced only when the keyboard reports success; otherwise the control
         // keeps its old text.
         if ( clsKb.bShow_keyboard ( clsKeyboard.eKeyboardUse.FILE ))
            ctrl.Text = clsKb.EnteredText;
      }

      /// <summary>
      /// function to set the form text
      /// </summary>
      private void vSet_form_text() {
         // Button captions come from the language table and replace the placeholder captions.
         btnCancel.Text = Program.s_clsLang.strGet_text ( eLanguageID.Cancel );
         btnSave.Text   = Program.s_clsLang.strGet_text ( eLanguageID.Save );
         // Row indexes 1 to 4 match those vSave_changes writes; each out value fills both the
         // snapshot field and its box.
         Program.s_clsData.vGet_job_info ( 1, out m_strTitle1, out m_strInfo1 );
         txtTitle1.Text = m_strTitle1;
         txtInfo1.Text  = m_strInfo1;
      
         Program.s_clsData.vGet_job_info ( 2, out m_strTitle2, out m_strInfo2 );
         txtTitle2.Text = m_strTitle2;
         txtInfo2.Text  = m_strInfo2;
      
         Program.s_clsData.vGet_job_info ( 3, out m_strTitle3, out m_strInfo3 );
         txtTitle3.Text = m_strTitle3;
         txtInfo3.Text  = m_strInfo3;

         Program.s_clsData.vGet_job_info ( 4, out m_strTitle4, out m_strInfo4 );
         txtTitle4.Text = m_strTitle4;
         txtInfo4.Text  = m_strInfo4;
      }

      /// <summary>
      /// Writes every row with the current box text, changed or not, using the same 1-to-4 indexes
      /// that vSet_form_text reads.
      /// </summary>
      private void vSave_changes() {
         // save the changes to the data structure
         Program.s_clsData.vSet_job_info ( 1, txtTitle1.Text, txtInfo1.Text );
         Program.s_clsData.vSet_job_info ( 2, txtTitle2.Text, txtInfo2.Text );
         Program.s_clsData.vSet_job_info ( 3, txtTitle3.Text, txtInfo3.Text );
         Program.s_clsData.vSet_job_info ( 4, txtTitle4.Text, txtInfo4.Text );
      }
      #endregion
   }
}
