using System;
using System.Windows.Forms;

namespace MTDR
{
    /// <summary>
    /// Holds the shared services and path constants, and shows the modal message boxes for the
    /// whole application.
    /// </summary>
    static class Program
    {
        #region Class const members

        /// <summary>
        ///     Our application root folder.
        /// </summary>
        public const string c_strRoot = @"\hard disk\Applications\";

        /// <summary>
        ///     Our application folder.
        /// </summary>
        public const string c_strMTDRDir = @"\hard disk\Applications\MTDR\";

        /// <summary>
        ///     Our application data collecting folder.
        /// </summary>
        public const string c_strDataPath = @"\hard disk\Applications\MTDR\Data\";

        /// <summary>
        ///     Application update program.
        /// </summary>
        public const string c_strMTDRUpdatePgm = @"MTDRUpdate.exe";

        /// <summary>
        ///     Application update file.
        /// </summary>
        public const string c_strMTDRUpdateFile = @"MTDRUpdateFile.txt";

        /// <summary>
        ///     Language text files folder.
        /// </summary>
        public const string c_strLangFileDir = @"Language";

        /// <summary>
        ///     Test instruments:
        ///             MTDR100 and MTDR300 Time domain reflectometer.
        /// </summary>
        public const string c_strMTDR100 = "MTDR100";
        /// <summary>
        /// Instrument model names compared as plain strings, so spelling and case must match
        /// exactly.
        /// </summary>
        public const string c_strMTDR300 = "MTDR300";

        #endregion // Class const members

        #region Class members

        /// <summary>
        ///     Configuration data.
        /// </summary>
        public static clsConfig s_clsCfg;

        /// <summary>
        ///     Utilities.
        /// </summary>
        public static clsUtils s_clsUtils;

        /// <summary>
        ///     Cable matching.
        /// </summary>
        public static clsCableType s_clsCT;

        /// <summary>
        ///     All Display Values.
        /// </summary>
        public static clsData s_clsData;

        /// <summary>
        ///     The USB to instrument.
        /// </summary>
        public static clsUSB s_clsUSB;

        /// <summary>
        ///     Current language for Display Values.
        /// </summary>
        public static clsLanguage s_clsLang;

        /// <summary>
        ///     Application mode.
        /// </summary>
        public static eMode s_eMode;

        #endregion // Class members

        #region Class functions

        /// <summary>
        ///     Application entry.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // The services are created in this order and before the main form runs, so the form
            // can use any of them from its constructor onward.
            s_clsCfg = new clsConfig();
            s_clsLang = new clsLanguage();
            s_clsUtils = new clsUtils();
            s_clsCT = new clsCableType();
            s_clsUSB = new clsUSB();
            // Blocks until the main form closes, which ends the application.
            Application.Run(new frmMTDR());
        } // Main

        /// <summary>
        ///     Show the built-in message box.
        /// </summary>
        /// <param name="strMsg">a message.</param>
        /// <param name="eType">warning, info or error.</param>
        /// <param name="eBtn">button label.</param>
        /// <returns>the other user selection.</returns>
        public static MMsgBox.eResults eShowMsgBox(string strMsg, MMsgBox.eMsgType eType, MMsgBox.eButtons eBtn)
        {
            // The call waits until the user closes the box, so Result holds the user's choice and
            // not a default.
            MMsgBox msg = new MMsgBox(strMsg, eType, eBtn);
            msg.ShowDialog();
            return msg.Result;
        } // eShowMsgBox

        /// <summary>
        ///     Show the built-in message box.
        /// </summary>
        /// <param name="strMsg">a message.</param>
        /// <param name="eType">warning, info or error.</param>
        /// <param name="eBtn">button label.</param>
        /// <param name="eStartBtn">other user interface selection start index.</param>
        /// <returns>the other user selection.</returns>
        public static MMsgBox.eResults eShowMsgBox(string strMsg, MMsgBox.eMsgType eType, MMsgBox.eButtons eBtn, MMsgBox.eResults eStartBtn)
        {
            // Same as the overload above, but the selection starts on eStartBtn instead of the
            // default.
            MMsgBox msg = new MMsgBox(strMsg, eType, eBtn, eStartBtn);
            msg.ShowDialog();
            return msg.Result;
        } // eShowMsgBox

        #endregion // Class functions
    } // Program
} // MTDR
