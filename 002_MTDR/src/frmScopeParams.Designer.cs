namespace MTDR
{
    partial class frmScopeParams
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.TextBox txtParam;
        private System.Windows.Forms.Label lblParam;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtParam = new System.Windows.Forms.TextBox();
            this.lblParam = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtParam
            // 
            this.txtParam.BackColor = System.Drawing.SystemColors.Control;
            this.txtParam.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtParam.Location = new System.Drawing.Point(146, 12);
            this.txtParam.Name = "txtParam";
            this.txtParam.Size = new System.Drawing.Size(112, 29);
            this.txtParam.TabIndex = 5;
            this.txtParam.TabStop = false;
            this.txtParam.Text = "textBox1";
            // 
            // lblParam
            // 
            this.lblParam.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblParam.Location = new System.Drawing.Point(9, 13);
            this.lblParam.Name = "lblParam";
            this.lblParam.Size = new System.Drawing.Size(126, 25);
            this.lblParam.Text = "Pulse Width";
            // 
            // frmScopeParams
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(267, 49);
            this.ControlBox = false;
            this.Controls.Add(this.txtParam);
            this.Controls.Add(this.lblParam);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmScopeParams";
            this.Load += new System.EventHandler(this.frmScopeParams_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmScopeParams_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
