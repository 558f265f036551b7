namespace MTDR
{
    public partial class frmMTDR : System.Windows.Forms.Form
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_grphCtrl = new GraphCtrl.GraphCtrl();
            this.m_grphCtrlWrld = new GraphCtrl.GraphCtrl();
            this.lblCableType = new System.Windows.Forms.Label();
            this.lblVp = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblRange = new System.Windows.Forms.Label();
            this.lblPulseWidth = new System.Windows.Forms.Label();
            this.lblGain = new System.Windows.Forms.Label();
            this.lblVelocity = new System.Windows.Forms.Label();
            this.lblTraceNum = new System.Windows.Forms.Label();
            this.lblARCTraceNum = new System.Windows.Forms.Label();
            this.btnRange = new System.Windows.Forms.Button();
            this.btnPulseWidth = new System.Windows.Forms.Button();
            this.btnGain = new System.Windows.Forms.Button();
            this.btnVelocity = new System.Windows.Forms.Button();
            this.btnLeftCursor = new System.Windows.Forms.Button();
            this.btnRightCursor = new System.Windows.Forms.Button();
            this.btnARCTrace = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnMode = new System.Windows.Forms.Button();
            this.btnTraces = new System.Windows.Forms.Button();
            this.btnPosition = new System.Windows.Forms.Button();
            this.btnZoom = new System.Windows.Forms.Button();
            this.btnFile = new System.Windows.Forms.Button();
            this.btnSetup = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_grphCtrl
            // 
            this.m_grphCtrl.Location = new System.Drawing.Point(2, 2);
            this.m_grphCtrl.Name = "m_grphCtrl";
            this.m_grphCtrl.Size = new System.Drawing.Size(1020, 560);
            this.m_grphCtrl.TabIndex = 0;
            this.m_grphCtrl.TabStop = false;
            // 
            // m_grphCtrlWrld
            // 
            this.m_grphCtrlWrld.Location = new System.Drawing.Point(2, 2);
            this.m_grphCtrlWrld.Name = "m_grphCtrlWrld";
            this.m_grphCtrlWrld.Size = new System.Drawing.Size(1020, 180);
            this.m_grphCtrlWrld.TabIndex = 1;
            this.m_grphCtrlWrld.TabStop = false;
            this.m_grphCtrlWrld.Visible = false;
            // 
            // lblCableType
            // 
            this.lblCableType.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblCableType.Location = new System.Drawing.Point(6, 566);
            this.lblCableType.Name = "lblCableType";
            this.lblCableType.Size = new System.Drawing.Size(429, 30);
            this.lblCableType.Text = "cable type";
            // 
            // lblVp
            // 
            this.lblVp.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblVp.Location = new System.Drawing.Point(441, 566);
            this.lblVp.Name = "lblVp";
            this.lblVp.Size = new System.Drawing.Size(139, 30);
            this.lblVp.Text = "vp";
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblStatus.ForeColor = System.Drawing.Color.Red;
            this.lblStatus.Location = new System.Drawing.Point(586, 566);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(432, 30);
            this.lblStatus.Text = "";
            // 
            // lblRange
            // 
            this.lblRange.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblRange.Location = new System.Drawing.Point(6, 600);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(139, 30);
            this.lblRange.Text = "range";
            // 
            // lblPulseWidth
            // 
            this.lblPulseWidth.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblPulseWidth.Location = new System.Drawing.Point(151, 600);
            this.lblPulseWidth.Name = "lblPulseWidth";
            this.lblPulseWidth.Size = new System.Drawing.Size(139, 30);
            this.lblPulseWidth.Text = "pulse width";
            // 
            // lblGain
            // 
            this.lblGain.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblGain.Location = new System.Drawing.Point(296, 600);
            this.lblGain.Name = "lblGain";
            this.lblGain.Size = new System.Drawing.Size(139, 30);
            this.lblGain.Text = "gain";
            // 
            // lblVelocity
            // 
            this.lblVelocity.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblVelocity.Location = new System.Drawing.Point(441, 600);
            this.lblVelocity.Name = "lblVelocity";
            this.lblVelocity.Size = new System.Drawing.Size(139, 30);
            this.lblVelocity.Text = "velocity";
            // 
            // lblTraceNum
            // 
            this.lblTraceNum.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblTraceNum.Location = new System.Drawing.Point(876, 600);
            this.lblTraceNum.Name = "lblTraceNum";
            this.lblTraceNum.Size = new System.Drawing.Size(142, 30);
            this.lblTraceNum.Text = "trace #";
            // 
            // lblARCTraceNum
            // 
            this.lblARCTraceNum.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblARCTraceNum.Location = new System.Drawing.Point(876, 600);
            this.lblARCTraceNum.Name = "lblARCTraceNum";
            this.lblARCTraceNum.Size = new System.Drawing.Size(142, 30);
            this.lblARCTraceNum.Text = "";
            // 
            // btnRange
            // 
            this.btnRange.BackColor = System.Drawing.SystemColors.Control;
            this.btnRange.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnRange.Location = new System.Drawing.Point(6, 640);
            this.btnRange.Name = "btnRange";
            this.btnRange.Size = new System.Drawing.Size(139, 40);
            this.btnRange.TabIndex = 2;
            this.btnRange.TabStop = false;
            this.btnRange.Text = "range";
            // 
            // btnPulseWidth
            // 
            this.btnPulseWidth.BackColor = System.Drawing.SystemColors.Control;
            this.btnPulseWidth.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnPulseWidth.Location = new System.Drawing.Point(151, 640);
            this.btnPulseWidth.Name = "btnPulseWidth";
            this.btnPulseWidth.Size = new System.Drawing.Size(139, 40);
            this.btnPulseWidth.TabIndex = 3;
            this.btnPulseWidth.TabStop = false;
            this.btnPulseWidth.Text = "pulse width";
            // 
            // btnGain
            // 
            this.btnGain.BackColor = System.Drawing.SystemColors.Control;
            this.btnGain.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnGain.Location = new System.Drawing.Point(296, 640);
            this.btnGain.Name = "btnGain";
            this.btnGain.Size = new System.Drawing.Size(139, 40);
            this.btnGain.TabIndex = 4;
            this.btnGain.TabStop = false;
            this.btnGain.Text = "gain";
            // 
            // btnVelocity
            // 
            this.btnVelocity.BackColor = System.Drawing.SystemColors.Control;
            this.btnVelocity.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnVelocity.Location = new System.Drawing.Point(441, 640);
            this.btnVelocity.Name = "btnVelocity";
            this.btnVelocity.Size = new System.Drawing.Size(139, 40);
            this.btnVelocity.TabIndex = 5;
            this.btnVelocity.TabStop = false;
            this.btnVelocity.Text = "velocity";
            // 
            // btnLeftCursor
            // 
            this.btnLeftCursor.BackColor = System.Drawing.SystemColors.Control;
            this.btnLeftCursor.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnLeftCursor.Location = new System.Drawing.Point(586, 640);
            this.btnLeftCursor.Name = "btnLeftCursor";
            this.btnLeftCursor.Size = new System.Drawing.Size(139, 40);
            this.btnLeftCursor.TabIndex = 6;
            this.btnLeftCursor.TabStop = false;
            this.btnLeftCursor.Text = "left";
            // 
            // btnRightCursor
            // 
            this.btnRightCursor.BackColor = System.Drawing.SystemColors.Control;
            this.btnRightCursor.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnRightCursor.Location = new System.Drawing.Point(731, 640);
            this.btnRightCursor.Name = "btnRightCursor";
            this.btnRightCursor.Size = new System.Drawing.Size(139, 40);
            this.btnRightCursor.TabIndex = 7;
            this.btnRightCursor.TabStop = false;
            this.btnRightCursor.Text = "right";
            // 
            // btnARCTrace
            // 
            this.btnARCTrace.BackColor = System.Drawing.SystemColors.Control;
            this.btnARCTrace.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnARCTrace.Location = new System.Drawing.Point(876, 640);
            this.btnARCTrace.Name = "btnARCTrace";
            this.btnARCTrace.Size = new System.Drawing.Size(139, 40);
            this.btnARCTrace.TabIndex = 8;
            this.btnARCTrace.TabStop = false;
            this.btnARCTrace.Text = "trace #";
            // 
            // btnTest
            // 
            this.btnTest.BackColor = System.Drawing.SystemColors.Control;
            this.btnTest.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnTest.Location = new System.Drawing.Point(6, 700);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(139, 40);
            this.btnTest.TabIndex = 9;
            this.btnTest.TabStop = false;
            this.btnTest.Text = "test";
            // 
            // btnMode
            // 
            this.btnMode.BackColor = System.Drawing.SystemColors.Control;
            this.btnMode.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnMode.Location = new System.Drawing.Point(151, 700);
            this.btnMode.Name = "btnMode";
            this.btnMode.Size = new System.Drawing.Size(139, 40);
            this.btnMode.TabIndex = 10;
            this.btnMode.TabStop = false;
            this.btnMode.Text = "mode";
            // 
            // btnTraces
            // 
            this.btnTraces.BackColor = System.Drawing.SystemColors.Control;
            this.btnTraces.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnTraces.Location = new System.Drawing.Point(296, 700);
            this.btnTraces.Name = "btnTraces";
            this.btnTraces.Size = new System.Drawing.Size(139, 40);
            this.btnTraces.TabIndex = 11;
            this.btnTraces.TabStop = false;
            this.btnTraces.Text = "traces";
            // 
            // btnPosition
            // 
            this.btnPosition.BackColor = System.Drawing.SystemColors.Control;
            this.btnPosition.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnPosition.Location = new System.Drawing.Point(441, 700);
            this.btnPosition.Name = "btnPosition";
            this.btnPosition.Size = new System.Drawing.Size(139, 40);
            this.btnPosition.TabIndex = 12;
            this.btnPosition.TabStop = false;
            this.btnPosition.Text = "position";
            // 
            // btnZoom
            // 
            this.btnZoom.BackColor = System.Drawing.SystemColors.Control;
            this.btnZoom.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnZoom.Location = new System.Drawing.Point(586, 700);
            this.btnZoom.Name = "btnZoom";
            this.btnZoom.Size = new System.Drawing.Size(139, 40);
            this.btnZoom.TabIndex = 13;
            this.btnZoom.TabStop = false;
            this.btnZoom.Text = "zoom";
            // 
            // btnFile
            // 
            this.btnFile.BackColor = System.Drawing.SystemColors.Control;
            this.btnFile.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnFile.Location = new System.Drawing.Point(731, 700);
            this.btnFile.Name = "btnFile";
            this.btnFile.Size = new System.Drawing.Size(139, 40);
            this.btnFile.TabIndex = 14;
            this.btnFile.TabStop = false;
            this.btnFile.Text = "file";
            // 
            // btnSetup
            // 
            this.btnSetup.BackColor = System.Drawing.SystemColors.Control;
            this.btnSetup.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnSetup.Location = new System.Drawing.Point(876, 700);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(139, 40);
            this.btnSetup.TabIndex = 15;
            this.btnSetup.TabStop = false;
            this.btnSetup.Text = "setup";
            // 
            // frmMTDR
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.ControlBox = false;
            this.Controls.Add(this.btnSetup);
            this.Controls.Add(this.btnFile);
            this.Controls.Add(this.btnZoom);
            this.Controls.Add(this.btnPosition);
            this.Controls.Add(this.btnTraces);
            this.Controls.Add(this.btnMode);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnARCTrace);
            this.Controls.Add(this.btnRightCursor);
            this.Controls.Add(this.btnLeftCursor);
            this.Controls.Add(this.btnVelocity);
            this.Controls.Add(this.btnGain);
            this.Controls.Add(this.btnPulseWidth);
            this.Controls.Add(this.btnRange);
            this.Controls.Add(this.lblARCTraceNum);
            this.Controls.Add(this.lblTraceNum);
            this.Controls.Add(this.lblVelocity);
            this.Controls.Add(this.lblGain);
            this.Controls.Add(this.lblPulseWidth);
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblVp);
            this.Controls.Add(this.lblCableType);
            this.Controls.Add(this.m_grphCtrlWrld);
            this.Controls.Add(this.m_grphCtrl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMTDR";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MTDR";
            this.Load += new System.EventHandler(this.frmMTDR_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMTDR_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMTDR_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Main graph; shows the zoomed detail while zoomed.
        /// </summary>
        public GraphCtrl.GraphCtrl m_grphCtrl;
        /// <summary>
        /// Overview graph with the zoom window; visible only while zoomed.
        /// </summary>
        public GraphCtrl.GraphCtrl m_grphCtrlWrld;
        private System.Windows.Forms.Label lblCableType;
        private System.Windows.Forms.Label lblVp;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblRange;
        private System.Windows.Forms.Label lblPulseWidth;
        private System.Windows.Forms.Label lblGain;
        private System.Windows.Forms.Label lblVelocity;
        private System.Windows.Forms.Label lblTraceNum;
        private System.Windows.Forms.Label lblARCTraceNum;
        private System.Windows.Forms.Button btnRange;
        private System.Windows.Forms.Button btnPulseWidth;
        private System.Windows.Forms.Button btnGain;
        private System.Windows.Forms.Button btnVelocity;
        private System.Windows.Forms.Button btnLeftCursor;
        private System.Windows.Forms.Button btnRightCursor;
        private System.Windows.Forms.Button btnARCTrace;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnMode;
        private System.Windows.Forms.Button btnTraces;
        private System.Windows.Forms.Button btnPosition;
        private System.Windows.Forms.Button btnZoom;
        private System.Windows.Forms.Button btnFile;
        private System.Windows.Forms.Button btnSetup;
    }
}
