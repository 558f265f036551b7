/*
 * A Windows Forms dialog, driven by a knob, shows and edits the date format, the time format and
 * the device's local date and time, then saves them. On load it reads the formats from clsConfig
 * and reads the clock into a SYSTEMTIME through GetLocalTime. Knob keys either move the focus
 * along m_ctrlList or, once Enter has made a field active, change that field's value. Back writes
 * the formats to the configuration and calls SetLocalTime only if a date or time field changed,
 * while Cancel just closes. The static helpers read the clock afresh on each call and format it
 * for display and for file names.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MTDR
{
    /// <summary>
    /// Summary description for frmDateTime.
    /// </summary>
    /// 
    public class frmDateTime : System.Windows.Forms.Form
    {
        #region Constants

        /// <summary>
        /// Display strings for the format fields: txtDateFmt shows one of the first two and
        /// txtTimeFmt one of the last two, chosen by m_eDateFmt and m_eTimeFmt.
        /// </summary>
        private const string c_strDateFmtInternational = "DD/MM/YYYY";
        private const string c_strDateFmtUS            = "MM/DD/YYYY";
        private const string c_strTimeFmt24Hr          = "24:00";
        private const string c_strTimeFmt12Hr          = "12:00";

        /// <summary>
        /// Each value is an index into m_ctrlList, and LAST is the array length. Within each row
        /// the entries run right to left by the controls' x positions, for example DATE3 at x 282
        /// comes before DATE1 at x 198, and the buttons come last.
        /// </summary>
        private enum eCtrlList
        {
            DATE_FMT,
            DATE3,
            DATE2,
            DATE1,
            TIME_FMT,
            TIME_AMPM,
            TIME_MIN,
            TIME_HOUR,
            CANCEL,
            BACK,
            LAST,
        }

        /// <summary>
        /// Mirrors the Win32 SYSTEMTIME layout: eight 16-bit fields whose declared order is the
        /// memory order the native GetLocalTime and SetLocalTime calls read and write by reference.
        /// </summary>
        private struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }    

        /// <summary>
        /// NONE is used while the 24-hour format is active. AM and PM are set by vConvert_24_to_12
        /// and by the AM/PM field.
        /// </summary>
        private enum eAmPm
        {
            NONE,
            AM,
            PM
        }

        private enum eIncDec
        {
            INCREMENT,
            DECREMENT,
            LAST,
        }

        #endregion // Constants

        #region Member Variables

        /// <summary>
        /// The point the dialog is placed against in frmDateTime_Load. It must be set through
        /// ptLocation before the form loads, or it stays at (0, 0).
        /// </summary>
        private System.Drawing.Point m_ptForm;

        /// <summary>
        /// Built in frmDateTime_Load and indexed by eCtrlList values, so focus movement and the
        /// KeyDown dispatch both work on these indices.
        /// </summary>
        private System.Windows.Forms.Control[]     m_ctrlList;
        /// <summary>
        /// The eCtrlList index of the focused or active control. It starts at CANCEL.
        /// </summary>
        private int                                m_iCtrlFocus;

        private eDateFmt      m_eDateFmt;
        private eTimeFmt      m_eTimeFmt;
        /// <summary>
        /// In NAV_FIELDS the knob moves the focus between controls. In any other value its keys
        /// edit the control at m_iCtrlFocus until Enter returns to NAV_FIELDS.
        /// </summary>
        private eNavigate     m_eNav = eNavigate.NAV_FIELDS;

        /// <summary>
        /// A copy of the clock taken at load, before any 12-hour conversion, so its hour is always
        /// 0 to 23. vSet_date_time compares against it to decide whether to write the clock.
        /// </summary>
        SYSTEMTIME   m_stStartSystemTime = new SYSTEMTIME();
        /// <summary>
        /// The value being edited. Its hour is 0 to 23 in 24-hour mode and 1 to 12 (with m_eAmPm)
        /// in 12-hour mode, and the day is kept within the month's length.
        /// </summary>
        SYSTEMTIME   m_stSystemTime      = new SYSTEMTIME();
        /// <summary>
        /// Meaningful only while m_eTimeFmt is T12_00. It is paired with the 1 to 12 hour in
        /// m_stSystemTime.
        /// </summary>
        eAmPm        m_eAmPm;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtTimeAmPm;
        private System.Windows.Forms.TextBox txtTimeHr;
        private System.Windows.Forms.TextBox txtTimeSep;
        private System.Windows.Forms.TextBox txtTimeMin;
        private System.Windows.Forms.TextBox txtDate3;
        private System.Windows.Forms.TextBox txtDate1;
        private System.Windows.Forms.TextBox txtDateSep1;
        private System.Windows.Forms.TextBox txtDateSep2;
        private System.Windows.Forms.TextBox txtTimeFmt;
        private System.Windows.Forms.TextBox txtDate2;
        private System.Windows.Forms.TextBox txtDateFmt;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblTimeFormat;
        private System.Windows.Forms.Label lblDateFormat;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnCancel;

#endregion

        #region Properties

        /// <summary>
        /// Write-only. Callers set it before showing the form, because the position is applied only
        /// in frmDateTime_Load.
        /// </summary>
        public System.Drawing.Point ptLocation
        {
            set { m_ptForm = value; }
        }

        #endregion // Properties

        public frmDateTime()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Every text box has TabStop off and most have no border, because focus and highlighting
        /// are handled through s_clsDisplay rather than the tab order. KeyPreview and the Load,
        /// Paint and KeyDown handlers are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtTimeAmPm = new System.Windows.Forms.TextBox();
            this.txtTimeHr = new System.Windows.Forms.TextBox();
            this.txtTimeSep = new System.Windows.Forms.TextBox();
            this.txtTimeMin = new System.Windows.Forms.TextBox();
            this.txtDate3 = new System.Windows.Forms.TextBox();
            this.txtDate1 = new System.Windows.Forms.TextBox();
            this.txtDateSep1 = new System.Windows.Forms.TextBox();
            this.txtDateSep2 = new System.Windows.Forms.TextBox();
            this.txtTimeFmt = new System.Windows.Forms.TextBox();
            this.txtDate2 = new System.Windows.Forms.TextBox();
            this.txtDateFmt = new System.Windows.Forms.TextBox();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblTimeFormat = new System.Windows.Forms.Label();
            this.lblDateFormat = new System.Windows.Forms.Label();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtTimeAmPm
            // 
            this.txtTimeAmPm.BackColor = System.Drawing.SystemColors.Control;
            this.txtTimeAmPm.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTimeAmPm.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtTimeAmPm.Location = new System.Drawing.Point(278, 114);
            this.txtTimeAmPm.Multiline = true;
            this.txtTimeAmPm.Name = "txtTimeAmPm";
            this.txtTimeAmPm.Size = new System.Drawing.Size(41, 28);
            this.txtTimeAmPm.TabIndex = 86;
            this.txtTimeAmPm.TabStop = false;
            this.txtTimeAmPm.Text = " AM";
            // 
            // txtTimeHr
            // 
            this.txtTimeHr.BackColor = System.Drawing.SystemColors.Control;
            this.txtTimeHr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTimeHr.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtTimeHr.Location = new System.Drawing.Point(198, 114);
            this.txtTimeHr.Multiline = true;
            this.txtTimeHr.Name = "txtTimeHr";
            this.txtTimeHr.Size = new System.Drawing.Size(32, 28);
            this.txtTimeHr.TabIndex = 82;
            this.txtTimeHr.TabStop = false;
            this.txtTimeHr.Text = " 00";
            // 
            // txtTimeSep
            // 
            this.txtTimeSep.BackColor = System.Drawing.SystemColors.Control;
            this.txtTimeSep.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTimeSep.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtTimeSep.Location = new System.Drawing.Point(230, 114);
            this.txtTimeSep.Multiline = true;
            this.txtTimeSep.Name = "txtTimeSep";
            this.txtTimeSep.Size = new System.Drawing.Size(14, 28);
            this.txtTimeSep.TabIndex = 83;
            this.txtTimeSep.TabStop = false;
            this.txtTimeSep.Text = ":";
            // 
            // txtTimeMin
            // 
            this.txtTimeMin.BackColor = System.Drawing.SystemColors.Control;
            this.txtTimeMin.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTimeMin.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtTimeMin.Location = new System.Drawing.Point(244, 114);
            this.txtTimeMin.Multiline = true;
            this.txtTimeMin.Name = "txtTimeMin";
            this.txtTimeMin.Size = new System.Drawing.Size(35, 28);
            this.txtTimeMin.TabIndex = 84;
            this.txtTimeMin.TabStop = false;
            this.txtTimeMin.Text = "00";
            // 
            // txtDate3
            // 
            this.txtDate3.BackColor = System.Drawing.SystemColors.Control;
            this.txtDate3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDate3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtDate3.Location = new System.Drawing.Point(282, 46);
            this.txtDate3.Multiline = true;
            this.txtDate3.Name = "txtDate3";
            this.txtDate3.Size = new System.Drawing.Size(53, 28);
            this.txtDate3.TabIndex = 80;
            this.txtDate3.TabStop = false;
            this.txtDate3.Text = "0000";
            // 
            // txtDate1
            // 
            this.txtDate1.BackColor = System.Drawing.SystemColors.Control;
            this.txtDate1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDate1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtDate1.Location = new System.Drawing.Point(198, 46);
            this.txtDate1.Multiline = true;
            this.txtDate1.Name = "txtDate1";
            this.txtDate1.Size = new System.Drawing.Size(29, 28);
            this.txtDate1.TabIndex = 76;
            this.txtDate1.TabStop = false;
            this.txtDate1.Text = "00";
            // 
            // txtDateSep1
            // 
            this.txtDateSep1.BackColor = System.Drawing.SystemColors.Control;
            this.txtDateSep1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDateSep1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtDateSep1.Location = new System.Drawing.Point(227, 46);
            this.txtDateSep1.Multiline = true;
            this.txtDateSep1.Name = "txtDateSep1";
            this.txtDateSep1.Size = new System.Drawing.Size(11, 28);
            this.txtDateSep1.TabIndex = 77;
            this.txtDateSep1.TabStop = false;
            this.txtDateSep1.Text = "/";
            // 
            // txtDateSep2
            // 
            this.txtDateSep2.BackColor = System.Drawing.SystemColors.Control;
            this.txtDateSep2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDateSep2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtDateSep2.Location = new System.Drawing.Point(271, 46);
            this.txtDateSep2.Multiline = true;
            this.txtDateSep2.Name = "txtDateSep2";
            this.txtDateSep2.Size = new System.Drawing.Size(11, 28);
            this.txtDateSep2.TabIndex = 79;
            this.txtDateSep2.TabStop = false;
            this.txtDateSep2.Text = "/";
            // 
            // txtTimeFmt
            // 
            this.txtTimeFmt.BackColor = System.Drawing.SystemColors.Control;
            this.txtTimeFmt.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtTimeFmt.Location = new System.Drawing.Point(197, 80);
            this.txtTimeFmt.Multiline = true;
            this.txtTimeFmt.Name = "txtTimeFmt";
            this.txtTimeFmt.Size = new System.Drawing.Size(86, 28);
            this.txtTimeFmt.TabIndex = 75;
            this.txtTimeFmt.TabStop = false;
            this.txtTimeFmt.Text = "24:00";
            // 
            // txtDate2
            // 
            this.txtDate2.BackColor = System.Drawing.SystemColors.Control;
            this.txtDate2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDate2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtDate2.Location = new System.Drawing.Point(238, 46);
            this.txtDate2.Multiline = true;
            this.txtDate2.Name = "txtDate2";
            this.txtDate2.Size = new System.Drawing.Size(30, 28);
            this.txtDate2.TabIndex = 78;
            this.txtDate2.TabStop = false;
            this.txtDate2.Text = "00";
            // 
            // txtDateFmt
            // 
            this.txtDateFmt.BackColor = System.Drawing.SystemColors.Control;
            this.txtDateFmt.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtDateFmt.Location = new System.Drawing.Point(197, 12);
            this.txtDateFmt.Multiline = true;
            this.txtDateFmt.Name = "txtDateFmt";
            this.txtDateFmt.Size = new System.Drawing.Size(145, 28);
            this.txtDateFmt.TabIndex = 73;
            this.txtDateFmt.TabStop = false;
            this.txtDateFmt.Text = "MM/DD/YYYY";
            // 
            // lblTime
            // 
            this.lblTime.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblTime.Location = new System.Drawing.Point(10, 117);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(183, 20);
            this.lblTime.Text = "time";
            // 
            // lblDate
            // 
            this.lblDate.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblDate.Location = new System.Drawing.Point(10, 49);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(183, 20);
            this.lblDate.Text = "date";
            // 
            // lblTimeFormat
            // 
            this.lblTimeFormat.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblTimeFormat.Location = new System.Drawing.Point(10, 83);
            this.lblTimeFormat.Name = "lblTimeFormat";
            this.lblTimeFormat.Size = new System.Drawing.Size(183, 20);
            this.lblTimeFormat.Text = "time format";
            // 
            // lblDateFormat
            // 
            this.lblDateFormat.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblDateFormat.Location = new System.Drawing.Point(10, 15);
            this.lblDateFormat.Name = "lblDateFormat";
            this.lblDateFormat.Size = new System.Drawing.Size(182, 20);
            this.lblDateFormat.Text = "date format";
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnBack.Location = new System.Drawing.Point(52, 150);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(119, 30);
            this.btnBack.TabIndex = 91;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "back";
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(182, 150);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(119, 30);
            this.btnCancel.TabIndex = 96;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "cancel";
            // 
            // frmDateTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(353, 192);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.txtTimeAmPm);
            this.Controls.Add(this.txtTimeHr);
            this.Controls.Add(this.txtTimeSep);
            this.Controls.Add(this.txtTimeMin);
            this.Controls.Add(this.txtDate3);
            this.Controls.Add(this.txtDate1);
            this.Controls.Add(this.txtDateSep1);
            this.Controls.Add(this.txtDateSep2);
            this.Controls.Add(this.txtTimeFmt);
            this.Controls.Add(this.txtDate2);
            this.Controls.Add(this.txtDateFmt);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblTimeFormat);
            this.Controls.Add(this.lblDateFormat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDateTime";
            this.Load += new System.EventHandler(this.frmDateTime_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmDateTime_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDateTime_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Order matters: the formats are read before anything is displayed, and the clock is
        /// copied to m_stStartSystemTime before the hour is converted to 12-hour form.
        /// </summary>
        private void frmDateTime_Load(object sender, System.EventArgs e)
        {
            vSet_form_text();

            // The dialog edits local copies. clsConfig is updated only when Back is pressed.
            m_eDateFmt = clsConfig.DateFmt;
            m_eTimeFmt = clsConfig.TimeFmt;
            vDisplay_date_fmt();
            vDisplay_time_fmt();

            // Get system date/time.
            GetLocalTime (ref m_stSystemTime);
            // SYSTEMTIME is a struct, so this assignment copies the values. Later edits to
            // m_stSystemTime leave the start time untouched.
            m_stStartSystemTime = m_stSystemTime;
            // vDisplay_time prints wHour as stored, so in 12-hour mode it must first be converted.
            // For example, 15 becomes 3 with PM.
            if (m_eTimeFmt == eTimeFmt.T12_00)
            {
                vConvert_24_to_12();
            }
            else
            {
                // In 24-hour mode the AM/PM box is disabled, and vDisplay_time clears its text.
                m_eAmPm = eAmPm.NONE;
                txtTimeAmPm.Enabled = false;
            }
            vDisplay_date();
            vDisplay_time();

            // Fill in control list.
            m_ctrlList = new Control[(int)eCtrlList.LAST];

            m_ctrlList[(int)eCtrlList.DATE_FMT] = txtDateFmt;
            m_ctrlList[(int)eCtrlList.DATE1]    = txtDate1;
            m_ctrlList[(int)eCtrlList.DATE2]    = txtDate2;
            m_ctrlList[(int)eCtrlList.DATE3]    = txtDate3;

            m_ctrlList[(int)eCtrlList.TIME_FMT] = txtTimeFmt;
            m_ctrlList[(int)eCtrlList.TIME_HOUR] = txtTimeHr;
            m_ctrlList[(int)eCtrlList.TIME_MIN]  = txtTimeMin;
            m_ctrlList[(int)eCtrlList.TIME_AMPM] = txtTimeAmPm;

            m_ctrlList[(int)eCtrlList.BACK]   = btnBack;
            m_ctrlList[(int)eCtrlList.CANCEL] = btnCancel;

            // Focus starts on Cancel, so an immediate Enter closes without changes.
            m_iCtrlFocus = (int)eCtrlList.CANCEL;
            frmMTDR.s_clsDisplay.vSet_focus (m_ctrlList[m_iCtrlFocus]);

            // This puts the form's bottom edge at m_ptForm.Y minus the non-client height. For
            // example, with Y = 400 and Size equal to ClientSize (height 192), Top = 400 - 192 - 0
            // = 208. Left is shifted right by the border width difference.
            Top  = m_ptForm.Y - this.Size.Height - (this.Size.Height - this.ClientSize.Height);
            Left = m_ptForm.X + (this.Size.Width - this.ClientSize.Width);

            this.Invalidate();
        }


        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
        /// to move the input focus between the controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        /// <summary>
        /// Every key is handled by the form itself, since KeyPreview lets it see keys before the
        /// focused text box. Each key goes either to focus movement or to the editor for the active
        /// field, depending on m_eNav.
        /// </summary>
        private void frmDateTime_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Marks every key as handled, including keys the knob does not use.
            e.Handled = true;

            // In field navigation, Left asks for the next field in m_ctrlList order and Right for
            // the previous one. Enter acts on the focused control through vProcess_button_press.
            if (m_eNav == eNavigate.NAV_FIELDS)
            {
                if (frmMTDR.s_clsDisplay.bIsLeft (e.KeyCode))
                { 
                    m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field (m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                }
                else if (frmMTDR.s_clsDisplay.bIsRight (e.KeyCode))
                {
                    m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field (m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
                }
                else if (frmMTDR.s_clsDisplay.bIsEnter (e.KeyCode))
                {
                    vProcess_button_press (true);
                }
            }
            else
            {
                // In edit mode the focused index selects the editor. Buttons fall to default,
                // because pressing one never leaves NAV_FIELDS.
                switch (m_iCtrlFocus)
                {
                    case (int)eCtrlList.DATE_FMT:
                        vProcess_date_fmt  (e.KeyCode);
                        break;
                    case (int)eCtrlList.TIME_FMT:
                        vProcess_time_fmt  (e.KeyCode);
                        break;
                    case (int)eCtrlList.DATE1:
                    case (int)eCtrlList.DATE2:
                    case (int)eCtrlList.DATE3:
                        vProcess_date (e.KeyCode);
                        break;
                    case (int)eCtrlList.TIME_AMPM:
                    case (int)eCtrlList.TIME_MIN:
                    case (int)eCtrlList.TIME_HOUR:
                        vProcess_time (e.KeyCode);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Draws a one-pixel black frame around the date group and another around the time group,
        /// each one pixel outside the text boxes.
        /// </summary>
        private void frmDateTime_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black);

            // The width spans from txtDate1's left edge to txtDate3's right edge, plus 2 so the
            // frame clears both sides.
            e.Graphics.DrawRectangle (pen, txtDate1.Left - 1, txtDate1.Top - 1,
                                      txtDate3.Right - txtDate1.Left + 2, txtDate1.Bottom - txtDate1.Top + 2);

            e.Graphics.DrawRectangle (pen, txtTimeHr.Left - 1, txtTimeHr.Top - 1,
                                      txtTimeAmPm.Right - txtTimeHr.Left + 2, txtTimeHr.Bottom - txtTimeHr.Top + 2);
            pen.Dispose();
        }

#region Private Member Functions

        /// <summary>
        /// Replaces the designer's placeholder label and button captions with text from the
        /// language table.
        /// </summary>
        private void vSet_form_text()
        {
            lblDateFormat.Text = Program.s_clsLang.strGet_text (eLanguageID.DateFormat);
            lblDate.Text       = Program.s_clsLang.strGet_text (eLanguageID.Date);
            lblTime.Text       = Program.s_clsLang.strGet_text (eLanguageID.Time);
            lblTimeFormat.Text = Program.s_clsLang.strGet_text (eLanguageID.TimeFormat);

            btnBack.Text   = Program.s_clsLang.strGet_text (eLanguageID.Back);
            btnCancel.Text = Program.s_clsLang.strGet_text (eLanguageID.Cancel);
        }

        /// <summary>
        /// Called on Enter in field navigation. Buttons act at once, while any other control
        /// switches the dialog into edit mode for that control.
        /// </summary>
        private void vProcess_button_press (bool bSpinKnobPress)
        {
            switch (m_iCtrlFocus)
            {
                // The formats are written to clsConfig and then saved. The clock is still set even
                // if saving the configuration reports an error, and only then does the form close.
                case (int)eCtrlList.BACK:
                    clsConfig.DateFmt = m_eDateFmt;
                    clsConfig.TimeFmt = m_eTimeFmt;
                    if (Program.s_clsCfg.eWrite() != eErrors.ERR_NONE)
                    {
                        Program.eShowMsgBox (Program.s_clsCfg.ErrMsg, MMsgBox.eMsgType.ERROR,  MMsgBox.eButtons.OK);
                    }
                    // This runs before Close, while m_stSystemTime and the format fields still
                    // hold the edited values.
                    vSet_date_time();
                    Close();
                    break;

                case (int)eCtrlList.CANCEL:
                    Close();
                    break;

                // The field stays at m_iCtrlFocus. KeyDown then routes the knob to its editor
                // until Enter sets NAV_FIELDS again.
                default:
                    m_eNav = eNavigate.NAV_NONE;
                    frmMTDR.s_clsDisplay.vSet_active (m_ctrlList[m_iCtrlFocus]);
                    break;
            }
        }

        /// <summary>
        /// Left steps m_eDateFmt up and Right steps it down, stopping at MM_DD_YYYY and DD_MM_YYYY
        /// with no wrap. Enter leaves edit mode with the focus back on the format box.
        /// </summary>
        private void vProcess_date_fmt (Keys keyData)
        {
            eDateFmt ePrevFmt = m_eDateFmt;

            if (frmMTDR.s_clsDisplay.bIsLeft (keyData))
            {
                if (m_eDateFmt < eDateFmt.MM_DD_YYYY)
                {
                    m_eDateFmt++;
                }
            }
            else if (frmMTDR.s_clsDisplay.bIsRight (keyData))
            {
                if (m_eDateFmt > eDateFmt.DD_MM_YYYY)
                {
                    m_eDateFmt--;
                }
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter (keyData))
            {
                m_eNav = eNavigate.NAV_FIELDS;
                frmMTDR.s_clsDisplay.vSet_focus (txtDateFmt);
            }

            // Switching the format swaps which of txtDate1 and txtDate2 shows the month and which
            // the day, so the date is redrawn as well. The m_ctrlList slots themselves do not
            // move.
            if (ePrevFmt != m_eDateFmt)
            {
                vDisplay_date_fmt();
                vDisplay_date();
            }
        }

        private void vDisplay_date_fmt()
        {
            if (m_eDateFmt == eDateFmt.MM_DD_YYYY)
            {
                txtDateFmt.Text = c_strDateFmtUS;
            }
            else if (m_eDateFmt == eDateFmt.DD_MM_YYYY)
            {
                txtDateFmt.Text = c_strDateFmtInternational;
            }
        }

        /// <summary>
        /// Same stepping as the date format, bounded by T24_00 and T12_00. A change also converts
        /// the stored hour, so the time shown stays the same moment.
        /// </summary>
        private void vProcess_time_fmt (Keys keyData)
        {
            eTimeFmt ePrevTimeFmt = m_eTimeFmt;

            if (frmMTDR.s_clsDisplay.bIsLeft (keyData))
            {
                if (m_eTimeFmt < eTimeFmt.T12_00)
                {
                    m_eTimeFmt++;
                }
            }
            else if (frmMTDR.s_clsDisplay.bIsRight (keyData))
            {
                if (m_eTimeFmt > eTimeFmt.T24_00)
                {
                    m_eTimeFmt--;
                }
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter (keyData))
            {
                m_eNav = eNavigate.NAV_FIELDS;
                frmMTDR.s_clsDisplay.vSet_focus (txtTimeFmt);
            }

            // Converting only when the format really changed keeps an unchanged hour from being
            // shifted twice.
            if (ePrevTimeFmt != m_eTimeFmt)
            {
                if (m_eTimeFmt == eTimeFmt.T12_00)
                {
                    vConvert_24_to_12();
                }
                else
                {
                    vConvert_12_to_24();
                }
                vDisplay_time_fmt();
                vDisplay_time();
            }
        }

        /// <summary>
        /// Turns the 1 to 12 hour plus m_eAmPm into 0 to 23. For example, 12 AM becomes 0, 3 PM
        /// becomes 15 and 12 PM stays 12. Any value other than AM, including NONE, takes the PM
        /// branch.
        /// </summary>
        private void vConvert_12_to_24()
        {
            if (m_eAmPm == eAmPm.AM)
            {
                if (m_stSystemTime.wHour == 12)
                {
                    m_stSystemTime.wHour = 0;
                }
            }
            else
            {
                if (m_stSystemTime.wHour != 12)
                {
                    m_stSystemTime.wHour += 12;
                }
            }
        }

        /// <summary>
        /// Turns 0 to 23 into 1 to 12 and sets m_eAmPm. For example, 0 becomes 12 AM, 11 stays 11
        /// AM, 12 stays 12 PM and 15 becomes 3 PM.
        /// </summary>
        private void vConvert_24_to_12()
        {
            if (m_stSystemTime.wHour < 12)
            {
                m_eAmPm = eAmPm.AM;

                if (m_stSystemTime.wHour == 0)
                {
                    m_stSystemTime.wHour = 12;
                }
            }
            else
            {
                if (m_stSystemTime.wHour != 12)
                {
                    m_stSystemTime.wHour -= 12;
                }
                m_eAmPm = eAmPm.PM;
            }
        }

        private void vDisplay_time_fmt()
        {
            if (m_eTimeFmt == eTimeFmt.T12_00)
            {
                txtTimeFmt.Text = c_strTimeFmt12Hr;
            }
            else if (m_eTimeFmt == eTimeFmt.T24_00)
            {
                txtTimeFmt.Text = c_strTimeFmt24Hr;
            }
        }

        /// <summary>
        /// Right raises and Left lowers the focused date part. Whether DATE1 or DATE2 is the month
        /// depends on m_eDateFmt. After any change the day is clamped to the month's length and the
        /// date is redrawn.
        /// </summary>
        private void vProcess_date (Keys keyData)
        {
            // Enter returns to field navigation and skips the clamp and redraw, since no value
            // changed.
            if (frmMTDR.s_clsDisplay.bIsEnter (keyData))
            {
                m_eNav = eNavigate.NAV_FIELDS;
                frmMTDR.s_clsDisplay.vSet_focus (m_ctrlList[m_iCtrlFocus]);
                return;
            }
            else if (frmMTDR.s_clsDisplay.bIsRight (keyData))
            {
                if (m_iCtrlFocus == (int)eCtrlList.DATE1)
                {
                    if (m_eDateFmt == eDateFmt.MM_DD_YYYY)
                    {
                        vChange_month (eIncDec.INCREMENT);
                    }
                    else
                    {
                        vChange_day (eIncDec.INCREMENT);
                    }
                }
                else if (m_iCtrlFocus == (int)eCtrlList.DATE2)
                {
                    if (m_eDateFmt == eDateFmt.MM_DD_YYYY)
                    {
                        vChange_day (eIncDec.INCREMENT);
                    }
                    else
                    {
                        vChange_month (eIncDec.INCREMENT);
                    }
                }
                else if (m_iCtrlFocus == (int)eCtrlList.DATE3)
                {
                    // The year is not clamped; the day is checked against the month length
                    // below, so 29 February in a non-leap year becomes the 28th.
                    m_stSystemTime.wYear++;
                }
            }
            else if (frmMTDR.s_clsDisplay.bIsLeft (keyData))
            {
                if (m_iCtrlFocus == (int)eCtrlList.DATE1)
                {
                    if (m_eDateFmt == eDateFmt.MM_DD_YYYY)
                    {
                        vChange_month (eIncDec.DECREMENT);
                    }
                    else
                    {
                        vChange_day (eIncDec.DECREMENT);
                    }
                }
                else if (m_iCtrlFocus == (int)eCtrlList.DATE2)
                {
                    if (m_eDateFmt == eDateFmt.MM_DD_YYYY)
                    {
                        vChange_day (eIncDec.DECREMENT);
                    }
                    else
                    {
                        vChange_month (eIncDec.DECREMENT);
                    }
                }
                else if (m_iCtrlFocus == (int)eCtrlList.DATE3)
                {
                    m_stSystemTime.wYear--;
                }
            }

            // Needed after a year change, and harmless after a day or month change, because those
            // already keep the day in range.
            ushort wMaxDays = (ushort)DateTime.DaysInMonth (m_stSystemTime.wYear, m_stSystemTime.wMonth);
            if (m_stSystemTime.wDay > wMaxDays)
            {
                m_stSystemTime.wDay = wMaxDays;
            }
            vDisplay_date();
        }

        /// <summary>
        /// The month stops at 1 and 12 with no wrap into another year. The day is then clamped, so
        /// 31 March stepped down becomes 28 or 29 February depending on the year.
        /// </summary>
        private void vChange_month (eIncDec eID)
        {
            if (eID == eIncDec.INCREMENT)
            {
                if (m_stSystemTime.wMonth < 12)
                {
                    m_stSystemTime.wMonth++;
                }
            }
            else
            {
                if (m_stSystemTime.wMonth > 1)
                {
                    m_stSystemTime.wMonth--;
                }
            }

            // Make sure the day number is valid, otherwise decrement day number.
            ushort wMaxDays = (ushort)DateTime.DaysInMonth (m_stSystemTime.wYear, m_stSystemTime.wMonth);
            if ((m_stSystemTime.wDay > wMaxDays))
            {
                m_stSystemTime.wDay = wMaxDays;
            }
        }

        /// <summary>
        /// The day stops at 1 and at the current month's length. It does not roll into the next or
        /// previous month.
        /// </summary>
        private void vChange_day (eIncDec eID)
        {
            ushort wDaysInMonth = (ushort)System.DateTime.DaysInMonth (m_stSystemTime.wYear, m_stSystemTime.wMonth);
            if (eID == eIncDec.INCREMENT)
            {
                if (m_stSystemTime.wDay < wDaysInMonth)
                {
                    m_stSystemTime.wDay++;
                }
            }
            else
            {
                if (m_stSystemTime.wDay > 1)
                {
                    m_stSystemTime.wDay--;
                }
            }
        }

        /// <summary>
        /// The order of the day and month follows m_eDateFmt. Both use a space as the second
        /// strNum_to_2_chars argument, while the time fields use "0".
        /// </summary>
        private void vDisplay_date()
        {
            if (m_eDateFmt == eDateFmt.MM_DD_YYYY)
            {
                txtDate1.Text = Program.s_clsUtils.strNum_to_2_chars (m_stSystemTime.wMonth, " ");
                txtDate2.Text = Program.s_clsUtils.strNum_to_2_chars (m_stSystemTime.wDay, " ");
            }
            else
            {
                txtDate1.Text = Program.s_clsUtils.strNum_to_2_chars (m_stSystemTime.wDay, " ");
                txtDate2.Text = Program.s_clsUtils.strNum_to_2_chars (m_stSystemTime.wMonth, " ");
            }
            txtDate3.Text = m_stSystemTime.wYear.ToString();
        }

        /// <summary>
        /// Returns the hour to 24-hour form if needed, then writes the clock only when month, day,
        /// year, hour or minute differ from the start time. The seconds, milliseconds and day of
        /// week written are those read at load.
        /// </summary>
        private void vSet_date_time()
        {
            // SetLocalTime needs a 24-hour hour, so a 12-hour value is converted back before it
            // is compared with the starting time and written.
            if (m_eTimeFmt == eTimeFmt.T12_00)
            {
                vConvert_12_to_24();
            }

            // Seconds are not compared, so a dialog opened and closed without edits never touches
            // the clock.
            if ((m_stSystemTime.wMonth != m_stStartSystemTime.wMonth) ||
                (m_stSystemTime.wDay != m_stStartSystemTime.wDay) ||
                (m_stSystemTime.wYear != m_stStartSystemTime.wYear) ||
                (m_stSystemTime.wHour != m_stStartSystemTime.wHour) ||
                (m_stSystemTime.wMinute != m_stStartSystemTime.wMinute))
            {
                // SetLocalTime returns zero on failure, and that case shows an error message.
                if (SetLocalTime (ref m_stSystemTime) == 0)
                {
                    Program.eShowMsgBox (Program.s_clsLang.strGet_text (eLanguageID.ErrWriting) + " " +
                                         Program.s_clsLang.strGet_text (eLanguageID.DateTime), MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                }
            }
        }

        /// <summary>
        /// Right raises and Left lowers the focused hour or minute, stopping at the range ends with
        /// no wrap. On the AM/PM field, Right selects PM and Left selects AM.
        /// </summary>
        private void vProcess_time (Keys keyData)
        {
            if (frmMTDR.s_clsDisplay.bIsEnter (keyData))
            {
                m_eNav = eNavigate.NAV_FIELDS;
                frmMTDR.s_clsDisplay.vSet_focus (m_ctrlList[m_iCtrlFocus]);
                return;
            }
            else if (frmMTDR.s_clsDisplay.bIsRight (keyData))
            {
                if (m_iCtrlFocus == (int)eCtrlList.TIME_HOUR)
                {
                    // The 24-hour range is 0 to 23. In 12-hour mode the increment stops at 12 and
                    // the decrement stops at 1, so the hour stays within 1 to 12.
                    if (m_eTimeFmt == eTimeFmt.T24_00)
                    {
                        if (m_stSystemTime.wHour < 23)
                        {
                            m_stSystemTime.wHour++;
                        }
                    }
                    else if (m_stSystemTime.wHour < 12)
                    {
                        m_stSystemTime.wHour++;
                    }
                }
                else if (m_iCtrlFocus == (int)eCtrlList.TIME_MIN)
                {
                    if (m_stSystemTime.wMinute < 59)
                    {
                        m_stSystemTime.wMinute++;
                    }
                }
                else if (m_iCtrlFocus == (int)eCtrlList.TIME_AMPM)
                {
                    // Only m_eAmPm matters here, since vDisplay_time rewrites the AM/PM text from
                    // it straight afterwards. The stored hour is not shifted by twelve.
                    if (m_eAmPm == eAmPm.AM)
                    {
                        m_eAmPm = eAmPm.PM;
                        txtTimeAmPm.Text = "PM";
                    }
                }
            }
            else if (frmMTDR.s_clsDisplay.bIsLeft (keyData))
            {
                if (m_iCtrlFocus == (int)eCtrlList.TIME_HOUR)
                {
                    if (m_eTimeFmt == eTimeFmt.T24_00)
                    {
                        if (m_stSystemTime.wHour > 0)
                        {
                            m_stSystemTime.wHour--;
                        }
                    }
                    else if ((m_stSystemTime.wHour <= 12) && (m_stSystemTime.wHour > 1))
                    {
                        m_stSystemTime.wHour--;
                    }
                }
                else if (m_iCtrlFocus == (int)eCtrlList.TIME_MIN)
                {
                    if (m_stSystemTime.wMinute > 0)
                    {
                        m_stSystemTime.wMinute--;
                    }
                }
                else if (m_iCtrlFocus == (int)eCtrlList.TIME_AMPM)
                {
                    if (m_eAmPm == eAmPm.PM)
                    {
                        m_eAmPm = eAmPm.AM;
                        txtTimeAmPm.Text = "AM";
                    }
                }
            }

            // Redraws the hour, minute and AM/PM after any key, including keys that changed
            // nothing.
            vDisplay_time();
        }

        /// <summary>
        /// Shows wHour exactly as stored, so in 12-hour mode it must already hold the 1 to 12
        /// value. The AM/PM box is enabled and filled only in 12-hour mode.
        /// </summary>
        private void vDisplay_time()
        {
            ushort   wHour = m_stSystemTime.wHour;

            if (m_eTimeFmt == eTimeFmt.T12_00)
            {
                txtTimeAmPm.Enabled = true;

                if (m_eAmPm == eAmPm.PM)
                {
                    txtTimeAmPm.Text = "PM";
                }
                else
                {
                    txtTimeAmPm.Text = "AM";
                }
            }
            else
            {
                txtTimeAmPm.Enabled = false;
                txtTimeAmPm.Text = "";
            }

            // The hour gets a leading space ahead of its two characters, matching the designer's "
            // 00" text.
            txtTimeHr.Text  = " " + Program.s_clsUtils.strNum_to_2_chars (wHour, "0");
            txtTimeMin.Text = Program.s_clsUtils.strNum_to_2_chars (m_stSystemTime.wMinute, "0");
        }

#endregion

        #region Public Member Functions

        /// <summary>
        /// Builds a one-line date and time from a fresh clock read, using the saved formats in
        /// clsConfig rather than any unsaved choice in an open dialog. The date and time are
        /// separated by two spaces, and in 12-hour mode two more spaces and AM or PM follow.
        /// </summary>
        public static string strGet_date_time()
        {
            SYSTEMTIME   stSystemTime = new SYSTEMTIME();
            string       strDate;
            string       strTime = "";

            // Get system date/time.
            GetLocalTime (ref stSystemTime);

            // The year is always appended last after a slash, so only the month and day swap
            // places.
            if (clsConfig.DateFmt == eDateFmt.MM_DD_YYYY)
            {
                strDate = Program.s_clsUtils.strNum_to_2_chars (stSystemTime.wMonth, " ") + "/" + 
                          Program.s_clsUtils.strNum_to_2_chars (stSystemTime.wDay, " ");
            }
            else
            {
                strDate = Program.s_clsUtils.strNum_to_2_chars (stSystemTime.wDay, " ") + "/" + 
                          Program.s_clsUtils.strNum_to_2_chars (stSystemTime.wMonth, " ");
            }
            strDate = strDate + "/" + stSystemTime.wYear.ToString() + "  ";

            // Examples: hour 0 shows as 12 AM, 12 as 12 PM and 14 as 2 PM. In 24-hour mode the
            // hour is shown unchanged.
            ushort   wDisplayTime = stSystemTime.wHour;
            if (clsConfig.TimeFmt == eTimeFmt.T12_00)
            {
                // Hour 12 stays 12 and only hours 13 to 23 drop by twelve. Hour 0 shows as 12,
                // as in the dialog's own conversion, so midnight is "12:xx AM".
                if (stSystemTime.wHour >= 13)
                {
                    wDisplayTime -= 12;
                }
                else if (stSystemTime.wHour == 0)
                {
                    wDisplayTime = 12;
                }

                if (stSystemTime.wHour >= 12)
                {
                    strTime = "PM";
                }
                else
                {
                    strTime = "AM";
                }
            }

            string strDateTime = strDate + Program.s_clsUtils.strNum_to_2_chars (wDisplayTime, "0") + ":" + 
                                 Program.s_clsUtils.strNum_to_2_chars (stSystemTime.wMinute, "0");

            // strTime stays empty in 24-hour mode, so no suffix is added.
            if (strTime != "")
            {
                strDateTime = strDateTime + "  " + strTime;
            }

            return (strDateTime);
        }

        /// <summary>
        /// Always month/day/year with space padding, whatever format clsConfig holds.
        /// </summary>
        public static string strGet_def_date()
        {
            string       strDefaultDate;
            SYSTEMTIME   stSystemTime = new SYSTEMTIME();

            GetLocalTime (ref stSystemTime);

            strDefaultDate = Program.s_clsUtils.strNum_to_2_chars (stSystemTime.wMonth, " ")   + "/" + 
                             Program.s_clsUtils.strNum_to_2_chars (stSystemTime.wDay, " ")     + "/" + 
                             stSystemTime.wYear.ToString();

            return (strDefaultDate);
        }

        /// <summary>
        /// Always a 24-hour hour and minute, both padded with "0", whatever format clsConfig holds.
        /// </summary>
        public static string strGet_def_time()
        {
            string       strDefaultTime;
            SYSTEMTIME   stSystemTime = new SYSTEMTIME();

            GetLocalTime (ref stSystemTime);

            strDefaultTime = Program.s_clsUtils.strNum_to_2_chars (stSystemTime.wHour, "0")  + ":" + 
                             Program.s_clsUtils.strNum_to_2_chars (stSystemTime.wMinute, "0");

            return (strDefaultTime);
        }

        /// <summary>
        /// Builds a date and time stamp with no separators inside each half: six digits of date, an
        /// underscore, then 24-hour hours, minutes and seconds. The order of the day and month
        /// follows clsConfig.
        /// </summary>
        public static string strFmt_file_date_time()
        {
            int          iYear;
            string       strFileDateTime;
            string       strFileDate;
            string       strFileTime;
            SYSTEMTIME   stSystemTime = new SYSTEMTIME();

            // Get system date/time.
            GetLocalTime (ref stSystemTime);

            // Keeps two year digits. For example, 2024 gives 24, and a year such as 2005 gives 5,
            // which the "0" padding then extends.
            iYear = stSystemTime.wYear % 100;

            if (clsConfig.DateFmt == eDateFmt.MM_DD_YYYY)
            {
                strFileDate = Program.s_clsUtils.strNum_to_2_chars(stSystemTime.wMonth, "0") +
                              Program.s_clsUtils.strNum_to_2_chars(stSystemTime.wDay, "0") +
                              Program.s_clsUtils.strNum_to_2_chars(iYear, "0");
            }
            else
            {
                strFileDate = Program.s_clsUtils.strNum_to_2_chars(stSystemTime.wDay, "0") +
                              Program.s_clsUtils.strNum_to_2_chars(stSystemTime.wMonth, "0") +
                              Program.s_clsUtils.strNum_to_2_chars(iYear, "0");
            }

            strFileTime = Program.s_clsUtils.strNum_to_2_chars(stSystemTime.wHour, "0") +
                          Program.s_clsUtils.strNum_to_2_chars(stSystemTime.wMinute, "0") +
                          Program.s_clsUtils.strNum_to_2_chars(stSystemTime.wSecond, "0");

             // Examples   072310_092813, 010182_011543
            strFileDateTime = strFileDate + "_" + strFileTime;

            return (strFileDateTime);
        }

        #region System Time

        /// <summary>
        /// coredll.dll is the Windows CE core system library. This fills the struct with the
        /// current local date and time.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern void GetLocalTime(ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// Sets the local clock from the struct and returns a Win32 BOOL, where zero means failure.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern UInt32 SetLocalTime(ref SYSTEMTIME lpSystemTime);

        #endregion

        #endregion
    }
}
