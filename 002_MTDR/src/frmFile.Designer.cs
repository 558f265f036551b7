namespace MTDR {
    partial class frmFile : System.Windows.Forms.Form {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btnSave = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCopyToUSB = new System.Windows.Forms.Button();
            this.btnCopyFromUSB = new System.Windows.Forms.Button();
            this.btnJobInfo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnSave.Location = new System.Drawing.Point(6, 7);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(292, 30);
            this.btnSave.TabIndex = 1;
            this.btnSave.TabStop = false;
            this.btnSave.Text = "save";
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnBack.Location = new System.Drawing.Point(6, 215);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(292, 30);
            this.btnBack.TabIndex = 0;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "back";
            // 
            // btnLoad
            // 
            this.btnLoad.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnLoad.Location = new System.Drawing.Point(6, 42);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(292, 30);
            this.btnLoad.TabIndex = 5;
            this.btnLoad.TabStop = false;
            this.btnLoad.Text = "load";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(6, 250);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(292, 30);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnDelete.Location = new System.Drawing.Point(6, 76);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(292, 30);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.TabStop = false;
            this.btnDelete.Text = "delete";
            // 
            // btnCopyToUSB
            // 
            this.btnCopyToUSB.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnCopyToUSB.Location = new System.Drawing.Point(6, 145);
            this.btnCopyToUSB.Name = "btnCopyToUSB";
            this.btnCopyToUSB.Size = new System.Drawing.Size(292, 30);
            this.btnCopyToUSB.TabIndex = 9;
            this.btnCopyToUSB.TabStop = false;
            this.btnCopyToUSB.Text = "copy to usb";
            // 
            // btnCopyFromUSB
            // 
            this.btnCopyFromUSB.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnCopyFromUSB.Location = new System.Drawing.Point(6, 180);
            this.btnCopyFromUSB.Name = "btnCopyFromUSB";
            this.btnCopyFromUSB.Size = new System.Drawing.Size(292, 30);
            this.btnCopyFromUSB.TabIndex = 10;
            this.btnCopyFromUSB.TabStop = false;
            this.btnCopyFromUSB.Text = "copy from usb";
            // 
            // btnJobInfo
            // 
            this.btnJobInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnJobInfo.Location = new System.Drawing.Point(6, 110);
            this.btnJobInfo.Name = "btnJobInfo";
            this.btnJobInfo.Size = new System.Drawing.Size(292, 30);
            this.btnJobInfo.TabIndex = 14;
            this.btnJobInfo.TabStop = false;
            this.btnJobInfo.Text = "job information";
            // 
            // frmFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(304, 285);
            this.ControlBox = false;
            this.Controls.Add(this.btnJobInfo);
            this.Controls.Add(this.btnCopyFromUSB);
            this.Controls.Add(this.btnCopyToUSB);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFile";
            this.Load += new System.EventHandler(this.frmFile_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFile_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmFile_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnCopyToUSB;
        private System.Windows.Forms.Button btnCopyFromUSB;
        private System.Windows.Forms.Button btnJobInfo;

    }
}
