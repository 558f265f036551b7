/*
 * Lays out the job-information form: a four-row grid of title and info text boxes above Save and
 * Cancel buttons, on a borderless window with no control box that previews keys. The eCtrlList
 * enum fixes each control's slot in the focus array that frmJobInfo_Load builds.
 * InitializeComponent wires the Load and KeyDown handlers that drive the form. Dispose releases
 * the component container before handing off to the base form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MTDR {
   partial class frmJobInfo {
      #region private member variables
      //constants
      private enum eCtrlList {
         /// <summary>
         /// Values double as indexes into m_ctrlList: INFO1 is 0 through CANCEL at 9. This order,
         /// not the on-screen layout, is the array order the field-navigation helpers receive.
         /// </summary>
         INFO1,
         TITLE1,
         INFO2,
         TITLE2,
         INFO3,
         TITLE3,
         INFO4,
         TITLE4,
         /// <summary>
         /// SAVE and CANCEL are matched by value in frmJobInfo_KeyDown; any other index counts as a
         /// text field and opens the on-screen keyboard there.
         /// </summary>
         SAVE,
         CANCEL,
         /// <summary>
         /// Must stay last so its value (10) equals the number of controls; it sizes m_ctrlList and
         /// is passed as the count to the navigation helpers.
         /// </summary>
         LAST
      }

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose ( bool disposing ) {
         // Only managed child components are released here, and only when disposing is true;
         // base.Dispose runs on both paths so the form's own resources and child controls are
         // released.
         if ( disposing && ( components != null )) {
            components.Dispose();
         }
         base.Dispose ( disposing );
      }
      #region Windows Form Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent () {
         this.mainMenu1 = new System.Windows.Forms.MainMenu();
         this.txtTitle1 = new System.Windows.Forms.TextBox();
         this.txtTitle2 = new System.Windows.Forms.TextBox();
         this.txtTitle3 = new System.Windows.Forms.TextBox();
         this.txtTitle4 = new System.Windows.Forms.TextBox();
         this.txtInfo1 = new System.Windows.Forms.TextBox();
         this.txtInfo2 = new System.Windows.Forms.TextBox();
         this.txtInfo3 = new System.Windows.Forms.TextBox();
         this.txtInfo4 = new System.Windows.Forms.TextBox();
         this.btnSave = new System.Windows.Forms.Button();
         this.btnCancel = new System.Windows.Forms.Button();
         // Pairs with ResumeLayout at the end, so layout is not recalculated after each property
         // below is set.
         this.SuspendLayout();
         // 
         // txtTitle1
         // 
         this.txtTitle1.BackColor = System.Drawing.SystemColors.Control;
         // Title boxes form a left column at x 7, 213 wide. Each row sits 35 pixels below the last
         // (4, 39, 74, 109): a 29-pixel box plus a 6-pixel gap.
         this.txtTitle1.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         this.txtTitle1.Location = new System.Drawing.Point ( 7, 4 );
         this.txtTitle1.Name = "txtTitle1";
         this.txtTitle1.Size = new System.Drawing.Size ( 213, 29 );
         this.txtTitle1.TabIndex = 3;
         // TabStop is off on every control, so the Tab key never moves focus here; focus moves
         // only through m_ctrlList in the KeyDown handler.
         this.txtTitle1.TabStop = false;
         // Placeholder caption; vSet_form_text overwrites every title and info box with stored job
         // data when the form loads.
         this.txtTitle1.Text = "transformer id";
         // 
         // txtTitle2
         // 
         this.txtTitle2.BackColor = System.Drawing.SystemColors.Control;
         this.txtTitle2.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         this.txtTitle2.Location = new System.Drawing.Point ( 7, 39 );
         this.txtTitle2.Name = "txtTitle2";
         this.txtTitle2.Size = new System.Drawing.Size ( 213, 29 );
         this.txtTitle2.TabIndex = 4;
         this.txtTitle2.TabStop = false;
         this.txtTitle2.Text = "location";
         // 
         // txtTitle3
         // 
         this.txtTitle3.BackColor = System.Drawing.SystemColors.Control;
         this.txtTitle3.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         this.txtTitle3.Location = new System.Drawing.Point ( 7, 74 );
         this.txtTitle3.Name = "txtTitle3";
         this.txtTitle3.Size = new System.Drawing.Size ( 213, 29 );
         this.txtTitle3.TabIndex = 5;
         this.txtTitle3.TabStop = false;
         this.txtTitle3.Text = "job number";
         // 
         // txtTitle4
         // 
         this.txtTitle4.BackColor = System.Drawing.SystemColors.Control;
         this.txtTitle4.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         this.txtTitle4.Location = new System.Drawing.Point ( 7, 109 );
         this.txtTitle4.Name = "txtTitle4";
         this.txtTitle4.Size = new System.Drawing.Size ( 213, 29 );
         this.txtTitle4.TabIndex = 6;
         this.txtTitle4.TabStop = false;
         this.txtTitle4.Text = "cable id";
         // 
         // txtInfo1
         // 
         this.txtInfo1.BackColor = System.Drawing.SystemColors.Control;
         this.txtInfo1.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         // Info boxes form the right column from x 226, 315 wide and ending at x 541, on the same
         // rows as their titles.
         this.txtInfo1.Location = new System.Drawing.Point ( 226, 4 );
         this.txtInfo1.Name = "txtInfo1";
         this.txtInfo1.Size = new System.Drawing.Size ( 315, 29 );
         this.txtInfo1.TabIndex = 7;
         this.txtInfo1.TabStop = false;
         // 
         // txtInfo2
         // 
         this.txtInfo2.BackColor = System.Drawing.SystemColors.Control;
         this.txtInfo2.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         this.txtInfo2.Location = new System.Drawing.Point ( 226, 39 );
         this.txtInfo2.Name = "txtInfo2";
         this.txtInfo2.Size = new System.Drawing.Size ( 315, 29 );
         this.txtInfo2.TabIndex = 8;
         this.txtInfo2.TabStop = false;
         // 
         // txtInfo3
         // 
         this.txtInfo3.BackColor = System.Drawing.SystemColors.Control;
         this.txtInfo3.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         this.txtInfo3.Location = new System.Drawing.Point ( 226, 74 );
         this.txtInfo3.Name = "txtInfo3";
         this.txtInfo3.Size = new System.Drawing.Size ( 315, 29 );
         this.txtInfo3.TabIndex = 9;
         this.txtInfo3.TabStop = false;
         // 
         // txtInfo4
         // 
         this.txtInfo4.BackColor = System.Drawing.SystemColors.Control;
         this.txtInfo4.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         this.txtInfo4.Location = new System.Drawing.Point ( 226, 109 );
         this.txtInfo4.Name = "txtInfo4";
         this.txtInfo4.Size = new System.Drawing.Size ( 315, 29 );
         this.txtInfo4.TabIndex = 10;
         this.txtInfo4.TabStop = false;
         // 
         // btnSave
         // 
         this.btnSave.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         // Buttons share one row at y 144, six pixels below the last text row (109 + 29 = 138).
         // Save spans x 130 to 268 and Cancel 280 to 418; both captions are replaced with
         // localized text at load.
         this.btnSave.Location = new System.Drawing.Point ( 130, 144 );
         this.btnSave.Name = "btnSave";
         this.btnSave.Size = new System.Drawing.Size ( 138, 30 );
         this.btnSave.TabIndex = 11;
         this.btnSave.TabStop = false;
         this.btnSave.Text = "save";
         // 
         // btnCancel
         // 
         this.btnCancel.Font = new System.Drawing.Font ( "Tahoma", 14F, System.Drawing.FontStyle.Bold );
         this.btnCancel.Location = new System.Drawing.Point ( 280, 144 );
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.Size = new System.Drawing.Size ( 138, 30 );
         this.btnCancel.TabIndex = 12;
         this.btnCancel.TabStop = false;
         this.btnCancel.Text = "cancel";
         // 
         // frmJobInfo
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF ( 96F, 96F );
         // The pixel positions above are for 96 DPI and are scaled to the screen's DPI.
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.BackColor = System.Drawing.SystemColors.ControlDark;
         // The client area fits the grid: 541 plus a 7-pixel margin gives 548 wide, and 144 + 30 +
         // 7 gives 181 high.
         this.ClientSize = new System.Drawing.Size ( 548, 181 );
         // With no control box and no border the window has no close button or title bar, so
         // closing is left to the Save and Cancel paths in the KeyDown handler.
         this.ControlBox = false;
         this.Controls.Add ( this.btnCancel );
         this.Controls.Add ( this.btnSave );
         this.Controls.Add ( this.txtInfo4 );
         this.Controls.Add ( this.txtInfo3 );
         this.Controls.Add ( this.txtInfo2 );
         this.Controls.Add ( this.txtInfo1 );
         this.Controls.Add ( this.txtTitle4 );
         this.Controls.Add ( this.txtTitle3 );
         this.Controls.Add ( this.txtTitle2 );
         this.Controls.Add ( this.txtTitle1 );
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
         // KeyPreview makes the form's KeyDown run before the focused control sees the key, which
         // the focus-array navigation relies on.
         this.KeyPreview = true;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "frmJobInfo";
         // Load builds m_ctrlList and fills the boxes, so it has to run before any KeyDown
         // handling indexes the array.
         this.Load += new System.EventHandler ( this.frmJobInfo_Load );
         this.KeyDown += new System.Windows.Forms.KeyEventHandler ( this.frmJobInfo_KeyDown );
         this.ResumeLayout ( false );
      }

      #endregion

      private MainMenu mainMenu1;

      /// <summary>
      /// Each title box and info box on the same row form a pair, mapped to one job-data row index
      /// from 1 to 4.
      /// </summary>
      private TextBox txtTitle1;
      private TextBox txtTitle2;
      private TextBox txtTitle3;
      private TextBox txtTitle4;
      private TextBox txtInfo1;
      private TextBox txtInfo2;
      private TextBox txtInfo3;
      private TextBox txtInfo4;

      private Button btnSave;
      private Button btnCancel;


      #endregion
   }
}
