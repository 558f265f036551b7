/*
 * Starts the updater by creating the shared config and language objects before the main form runs,
 * and exposes them as statics for other forms. eShowMsgBox builds an MMsgBox, shows it modally and
 * returns its Result once it closes.
 */
using System;
using System.Windows.Forms;

namespace MTDRUpdate
{
    static class Program
    {
        public const string c_strRoot = "\\hard disk\\Applications\\" ;
        public const string c_strMTDRDir = "\\hard disk\\Applications\\MTDR\\" ;
        public const string c_strLangFileDir = "Language" ;
        public static clsDisplay s_clsDisplay;
        public static clsLanguage s_clsLang;
        public static clsConfig s_clsCfg;
        [MTAThread]
        static void Main()
        {
            s_clsCfg = new clsConfig();
            // Must exist before any MMsgBox loads, because Load takes its caption and button text
            // from it.
            s_clsLang = new clsLanguage();
            Application.Run(new frmMTDRUpdate());
        }

        public static MMsgBox.eResults eShowMsgBox(string strMsg, MMsgBox.eMsgType eType, MMsgBox.eButtons eBtn)
        {
            MMsgBox clsMsgBox = new MMsgBox(strMsg, eType, eBtn);
            clsMsgBox.ShowDialog();
            return clsMsgBox.Result;
        }

        /// <summary>
        /// Same as the overload above, but lets the caller choose which button starts highlighted.
        /// </summary>
        public static MMsgBox.eResults eShowMsgBox(string strMsg, MMsgBox.eMsgType eType, MMsgBox.eButtons eBtn, MMsgBox.eResults eStartBtn)
        {
            MMsgBox clsMsgBox = new MMsgBox(strMsg, eType, eBtn, eStartBtn);
            clsMsgBox.ShowDialog();
            return clsMsgBox.Result;
        }
    }
}
