/**
 * \file frmServiceMenu.Designer.cs
 * \brief Define elements of the service menu form
 */

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace MTDR
{
    public partial class frmServiceMenu : Form
    {
        private IContainer components;
        private CheckBox chkInvertVoltDecay;
        private CheckBox chkInvertSP;
        private CheckBox chkInvertTDR;
        private CheckBox chkCIVDSameInputs;
        private CheckBox chkCIVDSepInputs;
        private Label lblCIVD;
        private Label lblNetAddr;
        private Label lblAvailDiskSpace;
        private Label lblTotalDiskSpace;
        private Panel panel1;
        private Button btnBack;
        private Button btnExitPgm;
        private TextBox txtARCPlusDefault;
        private Label lblARCPlusDefault;

        private TextBox txtPhaseSel;
        private TextBox txtTDR1Ph3Ph;
        private CheckBox chkIndependentTDRTraces;
        private CheckBox chkIndependentARCTDRModes;

        /**
         * \brief Clean up any resources being used
         *
         * \param disposing [in] true if managed resources should be disposed
         */
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

#region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.chkInvertVoltDecay = new System.Windows.Forms.CheckBox();
            this.chkInvertSP = new System.Windows.Forms.CheckBox();
            this.chkInvertTDR = new System.Windows.Forms.CheckBox();
            this.chkCIVDSameInputs = new System.Windows.Forms.CheckBox();
            this.chkCIVDSepInputs = new System.Windows.Forms.CheckBox();
            this.lblCIVD = new System.Windows.Forms.Label();
            this.lblNetAddr = new System.Windows.Forms.Label();
            this.lblAvailDiskSpace = new System.Windows.Forms.Label();
            this.lblTotalDiskSpace = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnExitPgm = new System.Windows.Forms.Button();
            this.txtARCPlusDefault = new System.Windows.Forms.TextBox();
            this.lblARCPlusDefault = new System.Windows.Forms.Label();
            this.txtPhaseSel = new System.Windows.Forms.TextBox();
            this.txtTDR1Ph3Ph = new System.Windows.Forms.TextBox();
            this.chkIndependentTDRTraces = new System.Windows.Forms.CheckBox();
            this.chkIndependentARCTDRModes = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkInvertVoltDecay
            // 
            this.chkInvertVoltDecay.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkInvertVoltDecay.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkInvertVoltDecay.Location = new System.Drawing.Point(57, 254);
            this.chkInvertVoltDecay.Name = "chkInvertVoltDecay";
            this.chkInvertVoltDecay.Size = new System.Drawing.Size(375, 30);
            this.chkInvertVoltDecay.TabIndex = 108;
            this.chkInvertVoltDecay.Text = "invert voltage decay";
            // 
            // chkInvertSP
            // 
            this.chkInvertSP.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkInvertSP.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkInvertSP.Location = new System.Drawing.Point(57, 218);
            this.chkInvertSP.Name = "chkInvertSP";
            this.chkInvertSP.Size = new System.Drawing.Size(375, 30);
            this.chkInvertSP.TabIndex = 107;
            this.chkInvertSP.Text = "invert surge pulse";
            // 
            // chkInvertTDR
            // 
            this.chkInvertTDR.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkInvertTDR.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkInvertTDR.Location = new System.Drawing.Point(57, 182);
            this.chkInvertTDR.Name = "chkInvertTDR";
            this.chkInvertTDR.Size = new System.Drawing.Size(375, 30);
            this.chkInvertTDR.TabIndex = 106;
            this.chkInvertTDR.Text = "invert tdr";
            // 
            // chkCIVDSameInputs
            // 
            this.chkCIVDSameInputs.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkCIVDSameInputs.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkCIVDSameInputs.Location = new System.Drawing.Point(251, 145);
            this.chkCIVDSameInputs.Name = "chkCIVDSameInputs";
            this.chkCIVDSameInputs.Size = new System.Drawing.Size(225, 30);
            this.chkCIVDSameInputs.TabIndex = 105;
            this.chkCIVDSameInputs.Text = "same input";
            // 
            // chkCIVDSepInputs
            // 
            this.chkCIVDSepInputs.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkCIVDSepInputs.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkCIVDSepInputs.Location = new System.Drawing.Point(13, 145);
            this.chkCIVDSepInputs.Name = "chkCIVDSepInputs";
            this.chkCIVDSepInputs.Size = new System.Drawing.Size(225, 30);
            this.chkCIVDSepInputs.TabIndex = 104;
            this.chkCIVDSepInputs.Text = "separate inputs";
            // 
            // lblCIVD
            // 
            this.lblCIVD.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblCIVD.Location = new System.Drawing.Point(9, 112);
            this.lblCIVD.Name = "lblCIVD";
            this.lblCIVD.Size = new System.Drawing.Size(472, 26);
            this.lblCIVD.Text = "current impulse/voltage decay";
            this.lblCIVD.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblNetAddr
            // 
            this.lblNetAddr.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblNetAddr.Location = new System.Drawing.Point(12, 8);
            this.lblNetAddr.Name = "lblNetAddr";
            this.lblNetAddr.Size = new System.Drawing.Size(469, 26);
            this.lblNetAddr.Text = "network address";
            // 
            // lblAvailDiskSpace
            // 
            this.lblAvailDiskSpace.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblAvailDiskSpace.Location = new System.Drawing.Point(12, 39);
            this.lblAvailDiskSpace.Name = "lblAvailDiskSpace";
            this.lblAvailDiskSpace.Size = new System.Drawing.Size(469, 26);
            this.lblAvailDiskSpace.Text = "available disk space";
            // 
            // lblTotalDiskSpace
            // 
            this.lblTotalDiskSpace.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblTotalDiskSpace.Location = new System.Drawing.Point(12, 67);
            this.lblTotalDiskSpace.Name = "lblTotalDiskSpace";
            this.lblTotalDiskSpace.Size = new System.Drawing.Size(469, 26);
            this.lblTotalDiskSpace.Text = "total disk space";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel1.Location = new System.Drawing.Point(7, 100);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(474, 5);
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnBack.Location = new System.Drawing.Point(247, 467);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(224, 30);
            this.btnBack.TabIndex = 110;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "back";
            // 
            // btnExitPgm
            // 
            this.btnExitPgm.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnExitPgm.Location = new System.Drawing.Point(17, 467);
            this.btnExitPgm.Name = "btnExitPgm";
            this.btnExitPgm.Size = new System.Drawing.Size(224, 30);
            this.btnExitPgm.TabIndex = 116;
            this.btnExitPgm.TabStop = false;
            this.btnExitPgm.Text = "exit into windows";
            // 
            // txtARCPlusDefault
            // 
            this.txtARCPlusDefault.BackColor = System.Drawing.SystemColors.Control;
            this.txtARCPlusDefault.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtARCPlusDefault.Location = new System.Drawing.Point(318, 293);
            this.txtARCPlusDefault.Name = "txtARCPlusDefault";
            this.txtARCPlusDefault.Size = new System.Drawing.Size(46, 29);
            this.txtARCPlusDefault.TabIndex = 124;
            this.txtARCPlusDefault.TabStop = false;
            this.txtARCPlusDefault.Text = "textBox1";
            // 
            // lblARCPlusDefault
            // 
            this.lblARCPlusDefault.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblARCPlusDefault.Location = new System.Drawing.Point(109, 294);
            this.lblARCPlusDefault.Name = "lblARCPlusDefault";
            this.lblARCPlusDefault.Size = new System.Drawing.Size(205, 25);
            this.lblARCPlusDefault.Text = "arc plus default";
            this.lblARCPlusDefault.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtPhaseSel
            // 
            this.txtPhaseSel.BackColor = System.Drawing.SystemColors.Control;
            this.txtPhaseSel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtPhaseSel.Location = new System.Drawing.Point(195, 359);
            this.txtPhaseSel.Name = "txtPhaseSel";
            this.txtPhaseSel.Size = new System.Drawing.Size(98, 29);
            this.txtPhaseSel.TabIndex = 134;
            this.txtPhaseSel.TabStop = false;
            this.txtPhaseSel.Text = "phase a";
            // 
            // txtTDR1Ph3Ph
            // 
            this.txtTDR1Ph3Ph.BackColor = System.Drawing.SystemColors.Control;
            this.txtTDR1Ph3Ph.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtTDR1Ph3Ph.Location = new System.Drawing.Point(195, 325);
            this.txtTDR1Ph3Ph.Name = "txtTDR1Ph3Ph";
            this.txtTDR1Ph3Ph.Size = new System.Drawing.Size(98, 29);
            this.txtTDR1Ph3Ph.TabIndex = 141;
            this.txtTDR1Ph3Ph.TabStop = false;
            this.txtTDR1Ph3Ph.Text = "tdr 1ph";
            // 
            // chkIndependentTDRTraces
            // 
            this.chkIndependentTDRTraces.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkIndependentTDRTraces.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkIndependentTDRTraces.Location = new System.Drawing.Point(57, 430);
            this.chkIndependentTDRTraces.Name = "chkIndependentTDRTraces";
            this.chkIndependentTDRTraces.Size = new System.Drawing.Size(375, 30);
            this.chkIndependentTDRTraces.TabIndex = 149;
            this.chkIndependentTDRTraces.Text = "independent TDR traces";
            // 
            // chkIndependentARCTDRModes
            // 
            this.chkIndependentARCTDRModes.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkIndependentARCTDRModes.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkIndependentARCTDRModes.Location = new System.Drawing.Point(57, 394);
            this.chkIndependentARCTDRModes.Name = "chkIndependentARCTDRModes";
            this.chkIndependentARCTDRModes.Size = new System.Drawing.Size(375, 30);
            this.chkIndependentARCTDRModes.TabIndex = 148;
            this.chkIndependentARCTDRModes.Text = "independent ARC/TDR modes";
            // 
            // frmServiceMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(488, 505);
            this.ControlBox = false;
            this.Controls.Add(this.chkIndependentTDRTraces);
            this.Controls.Add(this.chkIndependentARCTDRModes);
            this.Controls.Add(this.txtTDR1Ph3Ph);
            this.Controls.Add(this.txtPhaseSel);
            this.Controls.Add(this.txtARCPlusDefault);
            this.Controls.Add(this.lblARCPlusDefault);
            this.Controls.Add(this.btnExitPgm);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblTotalDiskSpace);
            this.Controls.Add(this.lblAvailDiskSpace);
            this.Controls.Add(this.lblNetAddr);
            this.Controls.Add(this.chkInvertVoltDecay);
            this.Controls.Add(this.chkInvertSP);
            this.Controls.Add(this.chkInvertTDR);
            this.Controls.Add(this.chkCIVDSameInputs);
            this.Controls.Add(this.chkCIVDSepInputs);
            this.Controls.Add(this.lblCIVD);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmServiceMenu";
            this.Text = "phase a";
            this.Load += new System.EventHandler(this.frmServiceMenu_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmServiceMenu_KeyDown);
            this.ResumeLayout(false);

        }
#endregion
    }
}
