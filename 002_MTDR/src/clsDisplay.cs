using System.Drawing;
using System.Windows.Forms;

using MTDR;

namespace MTDR
{
	public class clsDisplay
	{
        public enum eTagType : ulong
        {
            NONE                      = 0x0000000000000000,
            CTRL_TYPE_LABEL           = 0x0000000000000004,
            /// <summary>
            /// The top bit marks a disabled control, so it can be combined with the type bits.
            /// </summary>
            DISABLED                  = 0x8000000000000000,
            BACK_COLOR                = 0x0000000000000008
        }

        public struct structTag
        {
            public eTagType eType;
            public Color clrForeGround;
            public Color clrBackColor;

            /// <summary>
            /// The single colour goes to the back colour only for BACK_COLOR and to the foreground
            /// for every other type; the other colour stays Color.Empty.
            /// </summary>
            public structTag(eTagType eT, Color clrColor)
            {
                this.eType = eT;
                this.clrForeGround = Color.Empty;
                this.clrBackColor = Color.Empty;
                if (this.eType == eTagType.BACK_COLOR)
                    this.clrBackColor = clrColor;
                else
                    this.clrForeGround = clrColor;
            }

            public structTag(eTagType eT)
            {
                this.eType = eT;
                this.clrForeGround = Color.Empty;
                this.clrBackColor = Color.Empty;
            }

            public structTag(Color clrFore)
            {
                this.eType = eTagType.NONE;
                this.clrForeGround = clrFore;
                this.clrBackColor = Color.Empty;
            }

            public structTag(eTagType eT, Color clrBack, Color clrFore)
            {
                this.eType = eT;
                this.clrForeGround = Color.Empty;
                this.clrBackColor = Color.Empty;
                this.clrBackColor = clrBack;
                this.clrForeGround = clrFore;
            }
        }

        // Colors
        Color m_clrFocusBackColor = Color.Yellow;
        Color m_clrFocusForeColor = Color.Black;
        Color m_clrActiveBackColor = Color.Black;
        Color m_clrActiveForeColor = Color.White;

        Color		m_clrBackColor;
        Font		m_fontEnabled;		// Font to define when an entry is enabled
		int 		m_iScreenWidth;
		int			m_iScreenHeight;
		Rectangle	m_rectScreenBounds;
        Color       m_clrBackColorToSet;

        public Color BackColor 
		{
			get
			{
				return m_clrBackColor;
			}
			set
			{
				m_clrBackColor = value;
			}
		}
		public Color FocusBackColor
		{
			get
			{
				return m_clrFocusBackColor;
			}
		}
		public Color FocusForeColor
		{
			get
			{
				return m_clrFocusForeColor;
			}
		}
		public Color ActiveBackColor
		{
			get
			{
				return m_clrActiveBackColor;
			}
		}
		public Color ActiveForeColor
		{
			get
			{
				return m_clrActiveForeColor;
			}
		}
		public Font EnabledFont
		{
			get
			{
				return m_fontEnabled;
			}
			set
			{
				m_fontEnabled = value;
			}
		}

		public int ScreenWidth 
		{
			get
			{
				return m_iScreenWidth;
			}
			set
			{
				m_iScreenWidth = value;
			}
		}

		public int ScreenHeight 
		{
			get
			{
				return m_iScreenHeight;
			}
			set
			{
				m_iScreenHeight = value;
			}
		}

		public Rectangle ScreenBounds 
		{
			get
			{
				return m_rectScreenBounds;
			}
			set
			{
				m_rectScreenBounds = value;
			}
		}



		public bool bIsRight( Keys keyCode) 
		{
			if( keyCode == Keys.Right)
				return true;
			else 
				return false;
		}

		public bool bIsLeft( Keys keyCode) 
		{
			if( keyCode == Keys.Left)
				return true;
			else 
				return false;
		}

		public bool bIsEnter( Keys keyCode) 
		{
			if( keyCode == Keys.Return)
				return true;
			else 
				return false;
		}


		public void vSet_focus( Control ctrl) 
		{
			// Set to focus screen 
			// This function can have a switch statement for different Control types
            ctrl.BackColor = m_clrFocusBackColor;
            m_clrBackColorToSet = m_clrFocusBackColor;
            ctrl.ForeColor = m_clrFocusForeColor;
            vSet_ctrl_by_tag(ctrl, true);
		}

		public bool bHave_focus( Control ctrl)
		{
            // Compares the current colours only. A tagged control whose tag colour replaced the
            // focus fore colour does not match.
            if (ctrl.BackColor == m_clrFocusBackColor && ctrl.ForeColor == m_clrFocusForeColor)
				return true;
			else 
				return false;
		}

        public void vReSet_focus(Control ctrl)
        {
            ctrl.BackColor = m_clrBackColor;
            m_clrBackColorToSet = m_clrBackColor;
            ctrl.ForeColor = Color.Black;
            vSet_ctrl_by_tag(ctrl, false);
        }

        public void vSet_active(Control ctrl)
        {
            ctrl.BackColor = m_clrActiveBackColor;
            m_clrBackColorToSet = m_clrActiveBackColor;
            ctrl.ForeColor = m_clrActiveForeColor;
            vSet_ctrl_by_tag(ctrl, false);
        }

        public bool bActive(Control ctrl)
        {
            if (ctrl.BackColor == m_clrActiveBackColor &&
                ctrl.ForeColor == m_clrActiveForeColor)
                return true;
            else
                return false;
        }

        public void vSet_enabled(Control ctrl)
        {
            // Set to focus screen 
            // This function can have a switch statement for different Control types
            ctrl.Enabled = true;
            // The font is taken from EnabledFont rather than restored from the smaller one set on
            // disabling.
            ctrl.Font = m_fontEnabled;
            m_clrBackColorToSet = m_clrBackColor;
            if (ctrl.Tag != null)
            {
                // Need to clear disabled bit in the Tag field type too
                ctrl.Tag = new structTag(((structTag)ctrl.Tag).eType & ~eTagType.DISABLED,
                    ((structTag)ctrl.Tag).clrBackColor, ((structTag)ctrl.Tag).clrForeGround);
                vSet_ctrl_by_tag(ctrl, false);
            }
        }

        public void vSet_disabled(Control ctrl)
        {
            // Set to disabled screen 
            // This function can have a switch statement for different Control types
            if ((ctrl.Tag != null) &&
                (((structTag)ctrl.Tag).eType & eTagType.CTRL_TYPE_LABEL) != 0)
            {
                // Allow labels to write forced for all text screens with read-only fields
                if (((ulong)((structTag)ctrl.Tag).eType & 0x8000000000000000) != 0)
                    return;
            }
            else if (!ctrl.Enabled)
            {
                return;
            }
            // Each pass shrinks the font by 2 points, so the early returns above are what stop a
            // control shrinking again on repeated calls.
            ctrl.Font = new Font(ctrl.Font.Name, ctrl.Font.Size - 2, FontStyle.Regular);
            m_clrBackColorToSet = Color.LightGray;
            vSet_ctrl_by_tag(ctrl, false);
            if (ctrl.Tag != null)
            {
                // Only a tag type exactly equal to CTRL_TYPE_LABEL stays enabled and is shown in
                // black text; any other tagged control is disabled.
                if (((structTag)ctrl.Tag).eType != eTagType.CTRL_TYPE_LABEL)
                {
                    ctrl.Enabled = false;
                }
                else
                {
                    ctrl.ForeColor = Color.Black;
                }
                // Need to add disabled bit in the Tag field type too
                ctrl.Tag = new structTag(((structTag)ctrl.Tag).eType | 
                    eTagType.DISABLED, ((structTag)ctrl.Tag).clrBackColor, ((structTag)ctrl.Tag).clrForeGround);
            }
            else
            {
                ctrl.Enabled = false;
            }
        }

		public int iNext_field( Control [] ctrlList, int iFieldID, int iLastID) 
		{
			// Move to next enabled entry; if none - return to start field
			// iFieldID is index to this control; iLastID limits to the last enabled button
			int i_return_id = iFieldID;
			// iLastID is exclusive. If no enabled control follows, the selection does not change
			// and the start index is returned.
			while( ++iFieldID < iLastID) 
			{
                if (!ctrlList[iFieldID].Enabled)
					continue;
				else 
				{
					vChange_button_selection( ctrlList[i_return_id], ctrlList[iFieldID]);
					i_return_id = iFieldID;
					break;
				}
			}
			return i_return_id;
		}

		public int iNext_field_wrap( Control [] ctrlList, int iFieldID, int iLastID) 
		{
			// Move to next enabled entry; if none - return to start field
			// iFieldID is index to this control; iLastID limits to the last enabled button
			int i_return_id = iFieldID;
            vReSet_focus(ctrlList[iFieldID]);
			// Wrap around to first ID
            do
            {
                    // Wraps from iLastID back to 0. If the start control is the only enabled one,
                    // the loop comes back to it and it is selected again.
                    if (++iFieldID >= iLastID)
                            iFieldID = 0;
            }
            while( !ctrlList[iFieldID].Enabled);
            vChange_button_selection(ctrlList[i_return_id], ctrlList[iFieldID]);
			return iFieldID;
		}

		public int iPrev_field( Control [] ctrlList, int iFieldID, int iLastID) 
		{
			// Move to previous enabled entry; if none - return to start field
			// iFieldID is index to this control; iLastID limits to the first enabled button
			int i_return_id = iFieldID;
			// Stops at index 0; iLastID is not used here. If nothing earlier is enabled, the start
			// index is returned.
			while( --iFieldID >= 0) 
			{
                if (!ctrlList[iFieldID].Enabled)
					continue;
				else 
				{
					vChange_button_selection( ctrlList[i_return_id], ctrlList[iFieldID]);
					i_return_id = iFieldID;
					break;
				}
			}
			return i_return_id;
		}

		public int iPrev_field_wrap( Control [] ctrlList, int iFieldID, int iLastID) 
		{
			// Move to previous enabled entry; if none - return to last field
			// iFieldID is index to this control; iLastID limits to the first enabled button
			int i_return_id = iFieldID;
            vReSet_focus(ctrlList[iFieldID]);
            do
            {
                    // Wraps from index 0 to iLastID - 1.
                    if (--iFieldID < 0)
                            iFieldID = iLastID - 1;
            }
            while( !ctrlList[iFieldID].Enabled);
            vChange_button_selection(ctrlList[i_return_id], ctrlList[iFieldID]);
			return iFieldID;
		}

		public Point ptCalc_form_top_left(Control ctrl, Form frmThis, Form frm)
		{
			Point pt = new Point();
			bool b_flush_left = false;
			// Adds the caller's title bar and border height and takes away the control's own
			// border, so the new form's top sits level with the control on screen, raised by 2
			// pixels.
			pt.Y = ctrl.Bounds.Top + frmThis.Top + 
				(frmThis.Size.Height - frmThis.ClientSize.Height) - 
				(ctrl.Size.Height - ctrl.ClientSize.Height) - 2;
			if( frm.Width > ctrl.Width) 
			{
				// Centres the new form over the control. For example, form width 200, control
				// width 100, control left 30 gives 30 - 50 = -20, which is clamped to 0.
				pt.X = ctrl.Left - ((frm.Width - ctrl.Width) / 2);
				if( pt.X < 0) 
				{
					pt.X = 0;
					b_flush_left = true;
				}
			}
			else 
			{
				pt.X = ctrl.Left;
			}
			// X is offset to the frame or page
			if( frmThis.Width < m_iScreenWidth)
			{ 
				pt.X += frmThis.Left;
				b_flush_left = false;
			}
			// Keeps the right edge inside the screen bounds. A form clamped to 0 on a full-width
			// page goes back to the control's left edge.
			if( pt.X + frm.Width > m_iScreenWidth + m_rectScreenBounds.Left) 
				pt.X = m_iScreenWidth + m_rectScreenBounds.Left - frm.Width;
			else 
				if (b_flush_left)
				pt.X = ctrl.Left;
			// X is offset to the frame or page
			if( frmThis.Width >= m_iScreenWidth)
				pt.X += frmThis.Left;
			return pt;
		}

		public Point ptCalc_form_center_left(Control ctrl, Form frmThis, Form frmNew)
		{
			Point pt = new Point();
			pt.Y = ctrl.Bounds.Top + frmThis.Location.Y - (frmNew.Height / 2);
			// Puts the new form 5 pixels to the left of frmThis; the result can be negative when
			// frmThis is near the left edge.
			pt.X = frmThis.Location.X - frmNew.Width - 5;
			return pt;
		}

		public Point ptCalc_center_screen(Form frm)
		{
			Point pt = new Point();
			// Center horizontally
			pt.X = (m_iScreenWidth - frm.Width) / 2; 
			pt.X += m_rectScreenBounds.Left;
			// Center vertically
			pt.Y = (m_iScreenHeight - frm.Height) / 2; 
			pt.Y += m_rectScreenBounds.Top;
			return pt;
		}


        /// <summary>
        /// Applies the colours staged in m_clrBackColorToSet, so every caller must set that field
        /// first. For tagged controls the tag's foreground colour replaces whatever fore colour the
        /// caller just set. Labels keep their own back colour, but only when the tag type is
        /// exactly CTRL_TYPE_LABEL; a label type combined with other bits is recoloured.
        /// </summary>
        private void vSet_ctrl_by_tag(Control ctrl, bool bFocus)
        {
            // Look at type 
            if (ctrl.Tag != null)
            {
                if(((structTag)ctrl.Tag).eType != eTagType.CTRL_TYPE_LABEL)
                    ctrl.BackColor = m_clrBackColorToSet;
                ctrl.ForeColor = ((structTag)ctrl.Tag).clrForeGround;
            }
        }

        public void vChange_button_selection(Control ctrlCurrentButton, Control ctrlNextButton) 
        {
            // Unclick current button
            if (ctrlCurrentButton.Tag != null)
            {
                // The stored back colour is restored only for BACK_COLOR tags; everything else
                // goes back to BackColor.
                if (((structTag)ctrlCurrentButton.Tag).eType == eTagType.BACK_COLOR)
                    ctrlCurrentButton.BackColor = ((structTag)ctrlCurrentButton.Tag).clrBackColor;
                else
                    ctrlCurrentButton.BackColor = m_clrBackColor;
            }
            else
                ctrlCurrentButton.BackColor = m_clrBackColor;

            // Hilite new button
            vSet_focus(ctrlNextButton);
        }
    }
}
