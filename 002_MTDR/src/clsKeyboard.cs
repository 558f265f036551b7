/*
 * Shows an on-screen keyboard dialog picked by the current language, centres it on the screen,
 * seeds it with StartText and keeps what the user typed. Set StartText before calling
 * bShow_keyboard and read EnteredText after it; the start text stays on the instance for later
 * calls.
 */
namespace MTDR
{
    public class clsKeyboard
    {
        public enum eKeyboardUse
        {
            NONE,
            FILE,
            CABLE_TYPE,
        }

        #region Private Members
        /// <summary>
        /// Starts empty so a keyboard shown before StartText is ever set gets an empty string, not
        /// null.
        /// </summary>
        private string m_strStartText = "";
        /// <summary>
        /// Null until bShow_keyboard has run once; after that it holds the form's EnteredText even
        /// when the user cancelled.
        /// </summary>
        private string m_strEnteredText;
        #endregion

        #region Properties

        //**********************************************************************
        public string StartText
        {
            set { m_strStartText = value; }
        }

        //**********************************************************************
        public string EnteredText
        {
            get { return m_strEnteredText; }
        }
        #endregion

        #region Constructor
        //**********************************************************************
        public clsKeyboard()
        {
        }
        #endregion

        #region Public Methods

        //**********************************************************************
        public bool bShow_keyboard(eKeyboardUse eKbUse)
        {
            bool bCancel;
            bool bOK;

            // Only the exact tag ru-RU selects the Russian layout; every other language value gets
            // the default form.
            if (Program.s_clsLang.Language == "ru-RU")
            {
                frmKeyboard_ru_RU frmKb = new frmKeyboard_ru_RU(eKbUse);

                // The position is computed from the form instance before ShowDialog so the dialog
                // opens already centred.
                frmKb.ptLocation = frmMTDR.s_clsDisplay.ptCalc_center_screen(frmKb);

                frmKb.StartText = m_strStartText;
                frmKb.ShowDialog();

                // Cancel and EnteredText are read after ShowDialog returns, so they describe the
                // closed dialog.
                bCancel = frmKb.Cancel;
                m_strEnteredText = frmKb.EnteredText;
            }
            else
            {
                frmKeyboard frmKb = new frmKeyboard(eKbUse);

                frmKb.ptLocation = frmMTDR.s_clsDisplay.ptCalc_center_screen(frmKb);

                frmKb.StartText = m_strStartText;
                frmKb.ShowDialog();

                bCancel = frmKb.Cancel;
                m_strEnteredText = frmKb.EnteredText;
            }

            // The result is true only when the dialog was not cancelled.
            if (bCancel)
            {
                bOK = false;
            }
            else
            {
                bOK = true;
            }
            return bOK;
        }

        #endregion
    }
}
