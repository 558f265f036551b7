/*
 * Shows a small borderless busy indicator centred on a caller-supplied rectangle. On Load it
 * places itself and starts a 500 ms timer; each tick redraws the label as a row of zero to four "|
 * " marks. The caller closes it after calling vStop to halt the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MTDR
{
    public partial class frmWait : Form
    {
        Rectangle m_rectParent;
        int m_iDots;
        string[] m_straText = { "|", "/", "-", "\\" };

        public frmWait(Rectangle rectParent)
        {
            InitializeComponent();
            m_rectParent = rectParent;
        }

		private void frmAnalyzeMsg_Load(object sender, EventArgs e)
		{
            m_iDots = 0;
            timer1.Enabled = true;
            Point pt = ptCalc_center_screen(this);
            this.Top = pt.Y;
            this.Left = pt.X;

            this.Invalidate();
		}

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The count cycles 1, 2, 3, 4, 0: the fifth tick wraps back to an empty label.
            if (++m_iDots > 4)
            {
                m_iDots = 0;
            }
            lblMsg.Text = "";
            for (int i = 0; i < m_iDots; i++)
            {
                lblMsg.Text += "| ";
            }
            this.Invalidate();
        }

        /// <summary>
        /// Centres frm inside m_rectParent by offsetting half the leftover space from its corner; a
        /// 640x480 rectangle at (0,0) with a 97x26 form gives (271, 227).
        /// </summary>
        public Point ptCalc_center_screen(Form frm)
        {
            Point ptRet = new Point();
            ptRet.X = (m_rectParent.Width - frm.Width) / 2;
            ptRet.X += m_rectParent.Left;
            ptRet.Y = (m_rectParent.Height - frm.Height) / 2;
            ptRet.Y += m_rectParent.Top;
            return ptRet;
        }
        public void vStop()
        {
            timer1.Enabled = false;
        }
    }
}
