/*
 * A modal message box worked only from the keyboard. The caller passes the text, a message type
 * and a button set. Load fills the caption and button labels from the language table and
 * highlights the starting button. Left and Right move the highlight through clsDisplay, and Enter
 * turns the highlighted button into a result and closes the form. The caller reads Result after
 * ShowDialog returns.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MTDRUpdate
{
    public partial class MMsgBox : Form
    {
        /// <summary>
        /// These are indexes into m_ctrlList, and LAST is the count, so the array has two slots.
        /// </summary>
        private enum eCtrlList
        {
            BUTTON1=0,
            BUTTON2,
            LAST
        };

        public enum eMsgType
        {
            INFO = 0,
            WARNING,
            ERROR,
            CONFIRM,
        }
        public enum eButtons
        {
            OK=0,
            OK_CANCEL,
            YES_NO,
        }
        public enum eResults
        {
            OK=0,
            CANCEL,
            YES,
            NO,
        }

        Point m_ptForm = new Point(-1, -1);
        string m_strMsg = "";
        Control[] m_ctrlList;
        /// <summary>
        /// Holds the index of the highlighted button in m_ctrlList and stays in step with the
        /// colours clsDisplay applies.
        /// </summary>
        int m_iCtrlFocus;
        eMsgType m_eMsgType;
        eButtons m_eButtons;
        /// <summary>
        /// Stays OK, the enum's zero value, until Enter sets it.
        /// </summary>
        eResults m_eResult;
        /// <summary>
        /// Only the four-argument constructor sets this, so after the three-argument one it is OK
        /// and the first button starts highlighted.
        /// </summary>
        eResults m_eStartBtn;

        public Point ptLocation
        {
            set {m_ptForm = value;}
        }
        public eResults Result
        {
            get { return m_eResult; }
        }

        public MMsgBox(string strMsg, eMsgType eType, eButtons eBtn)
        {
            InitializeComponent();
            m_strMsg = strMsg;
            m_eMsgType = eType;
            m_eButtons = eBtn;
        }

        public MMsgBox(string strMsg, eMsgType eType, eButtons eBtn,eResults eStartBtn)
        {
            InitializeComponent();
            m_strMsg = strMsg;
            m_eMsgType = eType;
            m_eButtons = eBtn;
            m_eStartBtn = eStartBtn;
        }
        
        private void MMsgBox_Load(object sender, System.EventArgs e)
        {
            // The order of the slots must match eCtrlList so that the indexes handed to clsDisplay
            // select the right button.
            m_ctrlList = new System.Windows.Forms.Control[(int)eCtrlList.LAST];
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

            // OK hides and disables the second button so arrow navigation skips it, then centres
            // the first. OK_CANCEL falls through to default.
            switch (m_eButtons)
            {
                case eButtons.OK:
                    btn2.Hide();
                    btn2.Enabled = false;
                    btn1.Left = (this.Width - btn1.Width) / 2;
                    btn1.Text = Program.s_clsLang.strGet_text(eLanguageID.Ok);
                    break;
                case eButtons.YES_NO:
                    btn1.Text = Program.s_clsLang.strGet_text(eLanguageID.Yes);
                    btn2.Text = Program.s_clsLang.strGet_text(eLanguageID.No);
                    break;
                default:
                    btn1.Text = Program.s_clsLang.strGet_text(eLanguageID.Ok);
                    btn2.Text = Program.s_clsLang.strGet_text(eLanguageID.Cancel);
                    break;
            }
            // OK or YES starts the highlight on the first button, and CANCEL or NO starts it on
            // the second.
            if ((m_eStartBtn == eResults.OK) || (m_eStartBtn == eResults.YES))
                m_iCtrlFocus = (int)eCtrlList.BUTTON1;
            else
                m_iCtrlFocus = (int)eCtrlList.BUTTON2;
            Program.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
        }

        private void MMsgBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key is marked handled, so only this handler reacts to it. KeyPreview in the
            // designer lets the form see keys before its buttons.
            e.Handled = true;
            Keys keyCode = e.KeyCode;
            if (Program.s_clsDisplay.bIsRight(keyCode))
                m_iCtrlFocus = Program.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            else if (Program.s_clsDisplay.bIsLeft(keyCode))
                m_iCtrlFocus = Program.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            else if (Program.s_clsDisplay.bIsEnter(keyCode))
            {
                // The first button yields OK for the OK and OK_CANCEL sets and YES for YES_NO. The
                // second yields CANCEL for OK_CANCEL and NO otherwise.
                if (m_iCtrlFocus == (int)eCtrlList.BUTTON1)
                {
                    if ((m_eButtons == eButtons.OK) || (m_eButtons == eButtons.OK_CANCEL))
                        m_eResult = eResults.OK;
                    else
                        m_eResult = eResults.YES;
                }
                else
                {
                    if (m_eButtons == eButtons.OK_CANCEL)
                        m_eResult = eResults.CANCEL;
                    else
                        m_eResult = eResults.NO;
                }
                // Closing ends ShowDialog in Program.eShowMsgBox, which then reads Result.
                Close();
            }
            return;
        }

        private void MMsgBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen blackPen = new Pen(Color.Red, 4);
            // Draws a 4-pixel frame inset 4 pixels from the edges of the borderless form.
            e.Graphics.DrawRectangle(blackPen, 4, 4, this.Width - 8, this.Height - 8);
            blackPen.Dispose();
        }
    }
}
