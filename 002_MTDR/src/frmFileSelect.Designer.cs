namespace MTDR
{
    partial class frmFileSelect
    {
        System.ComponentModel.IContainer components;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.lstFiles = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lstFiles
            // 
            this.lstFiles.BackColor = System.Drawing.Color.Silver;
            this.lstFiles.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lstFiles.Location = new System.Drawing.Point(8, 5);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new System.Drawing.Size(307, 232);
            this.lstFiles.TabIndex = 0;
            // 
            // frmFileSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(322, 246);
            this.ControlBox = false;
            this.Controls.Add(this.lstFiles);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFileSelect";
            this.Load += new System.EventHandler(this.frmFileSelect_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmFileSelect_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
