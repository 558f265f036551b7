/*
 * Runs a borderless dialog for picking one of two models using only direction keys and Enter. Load
 * builds an array of the focusable controls, and KeyDown moves a focus index through that array.
 * Enter on a checkbox toggles it and clears the other one. Enter on OK saves the choice to the
 * shared config and closes the form. Set ptLocation before the form loads, because Load copies it
 * to Top and Left.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MTDR
{
    public class frmSelectModel : Form
    {
        /// <summary>
        /// The values double as indices into m_ctrlList, and LAST equals the count of 3 entries.
        /// </summary>
        enum eCtrlList
        {
            MTDR100 = 0,
            MTDR300 = 1,
            OK,
            LAST
        }

        Point m_ptForm = new Point();
        public Point ptLocation { set { m_ptForm = value; } }

        private Control[] m_ctrlList;
        /// <summary>
        /// Holds the index into m_ctrlList of the control that Enter acts on.
        /// </summary>
        private int m_iCtrlFocus;

        frmMTDR m_frmMTDR;

        private System.ComponentModel.IContainer components = null;
        private Label lblSelectModel;
        private CheckBox chkMTDR100;
        private Button btnOk;
        private CheckBox chkMTDR300;

        public frmSelectModel(frmMTDR frmMain)
        {
            InitializeComponent();

            m_frmMTDR = frmMain;
        }

        private void frmSelectModel_Load(object sender, EventArgs e)
        {
            vSet_form_text();

            // The array must be built before any KeyDown, since every key handler indexes into it.
            m_ctrlList = new Control[(int)eCtrlList.LAST];

            m_ctrlList[(int)eCtrlList.MTDR100] = chkMTDR100;
            m_ctrlList[(int)eCtrlList.MTDR300] = chkMTDR300;
            m_ctrlList[(int)eCtrlList.OK] = btnOk;

            // Focus starts on the MTDR100 box, so the first Enter toggles it.
            m_iCtrlFocus = (int)eCtrlList.MTDR100;
            frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

            // Stays disabled until Enter checks one of the boxes.
            btnOk.Enabled = false;

            this.Top = m_ptForm.Y;
            this.Left = m_ptForm.X;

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

        private void frmSelectModel_KeyDown(object sender, KeyEventArgs e)
        {
            if (frmMTDR.s_clsDisplay.bIsLeft(e.KeyCode))
            {
                // The returned index replaces m_iCtrlFocus, so the next Enter applies to the newly
                // focused control.
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsRight(e.KeyCode))
            {
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter(e.KeyCode))
            {
                switch (m_iCtrlFocus)
                {
                    case (int)eCtrlList.MTDR100:
                        // Checking one box always clears the other, so at most one is checked, and
                        // OK is enabled only when a box has just been checked.
                        if (chkMTDR100.Checked == false)
                        {
                            chkMTDR100.Checked = true;
                            chkMTDR300.Checked = false;
                            btnOk.Enabled = true;
                        }
                        else
                        {
                            chkMTDR100.Checked = false;
                            btnOk.Enabled = false;
                        }
                        break;

                    case (int)eCtrlList.MTDR300:
                        if (chkMTDR300.Checked == false)
                        {
                            chkMTDR300.Checked = true;
                            chkMTDR100.Checked = false;
                            btnOk.Enabled = true;
                        }
                        else
                        {
                            chkMTDR300.Checked = false;
                            btnOk.Enabled = false;
                        }
                        break;


                    case (int)eCtrlList.OK:

                        // MTDR100 stores 1; every other state, including neither box checked,
                        // stores 3.
                        if (chkMTDR100.Checked == true)
                        {
                            Program.s_clsCfg.TDR_1ph_3ph = 1;
                        }
                        else
                        {
                            Program.s_clsCfg.TDR_1ph_3ph = 3;
                        }

                        // The config is written before Close, so the choice persists once the
                        // dialog is gone.
                        Program.s_clsCfg.eWrite();
                        Close();
                        break;
                }
            }
        }

        private void vSet_form_text()
        {
            // These overwrite the designer's default texts with the current language's strings.
            lblSelectModel.Text = Program.s_clsLang.strGet_text(eLanguageID.SelectModel);
            btnOk.Text = Program.s_clsLang.strGet_text(eLanguageID.Ok);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview set to true lets the form's KeyDown see keys even while a child control holds
        /// focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSelectModel = new Label();
            this.chkMTDR100 = new CheckBox();
            this.btnOk = new Button();
            this.chkMTDR300 = new CheckBox();
            this.SuspendLayout();
            //
            // lblSelectModel
            //
            this.lblSelectModel.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.lblSelectModel.Location = new Point(25, 33);
            this.lblSelectModel.Name = "lblSelectModel";
            this.lblSelectModel.Size = new Size(167, 26);
            this.lblSelectModel.Text = "select model";
            //
            // chkMTDR100
            //
            this.chkMTDR100.BackColor = SystemColors.ActiveBorder;
            this.chkMTDR100.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.chkMTDR100.Location = new Point(73, 78);
            this.chkMTDR100.Name = "chkMTDR100";
            this.chkMTDR100.Size = new Size(144, 30);
            this.chkMTDR100.TabIndex = 90;
            this.chkMTDR100.Text = "MTDR100";
            //
            // btnOk
            //
            this.btnOk.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btnOk.Location = new Point(81, 171);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(101, 30);
            this.btnOk.TabIndex = 92;
            this.btnOk.TabStop = false;
            this.btnOk.Text = "Ok";
            //
            // chkMTDR300
            //
            this.chkMTDR300.BackColor = SystemColors.ActiveBorder;
            this.chkMTDR300.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.chkMTDR300.Location = new Point(73, 114);
            this.chkMTDR300.Name = "chkMTDR300";
            this.chkMTDR300.Size = new Size(144, 30);
            this.chkMTDR300.TabIndex = 93;
            this.chkMTDR300.Text = "MTDR300";
            //
            // frmSelectModel
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.ControlDark;
            this.ClientSize = new Size(263, 236);
            this.ControlBox = false;
            this.Controls.Add(this.chkMTDR300);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkMTDR100);
            this.Controls.Add(this.lblSelectModel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectModel";
            this.Load += new EventHandler(this.frmSelectModel_Load);
            this.KeyDown += new KeyEventHandler(this.frmSelectModel_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
