/*
 * Holds key tests for Right, Left and Return, and moves a yellow-with-black-text highlight along
 * an array of controls by index for forms worked with arrow keys.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MTDRUpdate
{
    public class clsDisplay
    {
        private Color m_clrFocusBackColor = Color.Yellow;
        private Color m_clrFocusForeColor = Color.Black;
        private Color m_clrActiveBackColor = Color.Black;
        private Color m_clrActiveForeColor = Color.White;
        private Color m_clrBackColor;
        private Color m_clrBackColorToSet;
        /// <summary>
        /// The back colour given to a control when the highlight leaves it. It stays Color.Empty
        /// unless it is set.
        /// </summary>
        public Color BackColor
        {
            get { return m_clrBackColor; }
            set { m_clrBackColor = value; }
        }
        public bool bIsRight(Keys keyCode)
        {
            bool bState;
            if (keyCode == Keys.Right)
                bState = true;
            else
                bState = false;
            return bState;
        }
        public bool bIsLeft(Keys keyCode)
        {
            bool bState;
            if (keyCode == Keys.Left)
                bState = true;
            else
                bState = false;
            return bState;
        }
        public bool bIsEnter(Keys keyCode)
        {
            bool bState;
            if (keyCode == Keys.Return)
                bState = true;
            else
                bState = false;
            return bState;
        }
        /// <summary>
        /// Only recolours the control and never moves keyboard focus.
        /// </summary>
        public void vSet_focus(Control ctrl)
        {
            m_clrBackColorToSet = m_clrFocusBackColor;
            ctrl.BackColor = m_clrFocusBackColor;
            ctrl.ForeColor = m_clrFocusForeColor;
        }
        /// <summary>
        /// Scans forward from iFieldID to the first enabled control below iLastID, restores the old
        /// control's back colour and highlights the new one. It returns the new index, or iFieldID
        /// if none is found. For example, with two buttons and the second disabled, starting at 0:
        /// index 1 is skipped, 2 ends the loop, and 0 is returned.
        /// </summary>
        public int iNext_field(Control[] ctrlList, int iFieldID, int iLastID)
        {
            int iRetVal = iFieldID;
            while (++iFieldID < iLastID)
            {
                if (ctrlList[iFieldID].Enabled == false)
                    continue;
                ctrlList[iRetVal].BackColor = m_clrBackColor;
                vSet_focus(ctrlList[iFieldID]);
                iRetVal = iFieldID;
                break;
            }
            return iRetVal;
        }
        /// <summary>
        /// Works like iNext_field but scans backwards, stopping before index -1.
        /// </summary>
        public int iPrev_field(Control[] ctrlList, int iFieldID, int iLastID)
        {
            int iRetVal = iFieldID;
            while (--iFieldID >= 0)
            {
                if (ctrlList[iFieldID].Enabled == false)
                    continue;
                ctrlList[iRetVal].BackColor = m_clrBackColor;
                vSet_focus(ctrlList[iFieldID]);
                iRetVal = iFieldID;
                break;
            }
            return iRetVal;
        }
    }
}
