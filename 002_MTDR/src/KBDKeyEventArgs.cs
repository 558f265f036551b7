using System;

namespace MTDR
{
    /// <summary>
    ///     Handle keyboard input.
    /// </summary>
    public class KBDKeyEventArgs : EventArgs
    {
        #region Class Members

        /// <summary>
        ///     Target of keyboard commands.
        /// </summary>
        public readonly string m_strSts;

        #endregion // Class Members

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="strSts">target of key strokes.</param>
        public KBDKeyEventArgs(string strSts)
        {
            // Keeps the target string given by the raiser; the field is readonly, so it cannot
            // change after construction.
            m_strSts = strSts;
        }
    } // KBDKeyEventArgs
}
