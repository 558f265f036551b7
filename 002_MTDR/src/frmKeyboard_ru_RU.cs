namespace MTDR
{
    /// <summary>
    /// The on-screen keyboard for ru-RU: Cyrillic letters, plus a switch key to the Latin letters
    /// so that names such as SERVICE_MENU can still be typed. Everything else is frmKeyboard.
    /// </summary>
    public class frmKeyboard_ru_RU : frmKeyboard
    {
        #region Private Members

        private const string c_strCyrillic = "АБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯ";

        #endregion

        #region Constructor

        //**********************************************************************
        public frmKeyboard_ru_RU(clsKeyboard.eKeyboardUse eKbUse)
            : base(eKbUse, c_strCyrillic, c_strLatin)
        {
        }

        #endregion
    }
}
