//disable null safe reference warnings for defensive programming - ex. !? !! ??
#pragma warning disable CS8600
#pragma warning disable CS8601
#pragma warning disable CS8602
#pragma warning disable CS8605
#pragma warning disable CS8618
#pragma warning disable CS8620


using System.Drawing;
using System.Windows.Forms;

namespace MTDRUpdate
{
    public partial class MMsgBox
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblMessage;
        private Button btn1;
        private Button btn2;
        private Label lblCaption;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btn1 = new Button();
            this.btn2 = new Button();
            this.lblCaption = new Label();
            this.SuspendLayout();
            this.lblMessage.BackColor = SystemColors.ControlDark;
            this.lblMessage.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.lblMessage.Location = new Point(9, 48);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(408, 130);
            this.lblMessage.Text = "Message";
            this.lblMessage.TextAlign = ContentAlignment.TopCenter;
            this.btn1.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btn1.Location = new Point(123, 185);
            this.btn1.Name = "btn1";
            this.btn1.Size = new Size(82, 30);
            this.btn1.TabIndex = 4;
            this.btn1.TabStop = false;
            this.btn1.Text = "ok";
            this.btn2.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btn2.Location = new Point(222, 185);
            this.btn2.Name = "btn2";
            this.btn2.Size = new Size(82, 30);
            this.btn2.TabIndex = 6;
            this.btn2.TabStop = false;
            this.btn2.Text = "cancel";
            this.lblCaption.BackColor = SystemColors.ActiveBorder;
            this.lblCaption.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.lblCaption.Location = new Point(9, 9);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(408, 30);
            this.lblCaption.Text = "Caption";
            this.lblCaption.TextAlign = ContentAlignment.TopCenter;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.ControlDark;
            this.ClientSize = new Size(427, 221);
            this.ControlBox = false;
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.lblMessage);
            this.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.FormBorderStyle  = FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MMsgBox";
            this.Text = "MMsgBox";
            this.Load += new System.EventHandler(this.MMsgBox_Load);
            this.Paint += new PaintEventHandler(this.MMsgBox_Paint);
            this.KeyDown += new KeyEventHandler(this.MMsgBox_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
