/*
 * Shows a small borderless panel of four buttons that lets a left/right/Enter key set zoom and pan
 * on the parent form's graph. KeyDown routes each key by mode: in zoom mode left and right grow or
 * shrink the zoom window around the right cursor, in pan mode they slide it, and otherwise they
 * move the focus between buttons, while Enter acts on the focused button. The resize and move
 * methods edit ZoomLeft and ZoomRight on the parent's m_grphCtrlWrld and then ask it and
 * m_clsGraph to redraw. Key steps pile up in public fields that each method takes and zeroes when
 * it starts. Busy flags stop a method from running again while Application.DoEvents is dispatching
 * further keys.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MTDR
{
  public class frmZoomPan : System.Windows.Forms.Form
  {
    //========================================================
    // frmZoomPan
    //
    // Description:
    //    This dialog box handles when the zoom/pan feature
    //    is active.  It has two different modes.  One to
    //    control zooming and one for panning.
    //========================================================

    #region Member_Variables

    private const int c_iMinZoomArea = 50;    // minimum number of data points between the zoom marks

    /// <summary>
    /// Key that started the current pan move; vMove_pan_win tests it with bIsLeft and bIsRight to
    /// pick the direction.
    /// </summary>
    public System.Windows.Forms.Keys m_keySpinKnob = System.Windows.Forms.Keys.Return;

    private System.Drawing.Point m_ptForm;
    /// <summary>
    /// Buttons indexed by eCtrlList, filled in Load; the focus helpers walk this array and
    /// vProcess_button_press switches on the same indexes.
    /// </summary>
    private System.Windows.Forms.Control[] m_ctrlList;

    /// <summary>
    /// Order here is the array order in m_ctrlList, and LAST is used as its length and as the bound
    /// for iNext_field and iPrev_field.
    /// </summary>
    private enum eCtrlList
    {
      ZOOM,
      PAN,
      CLEAR,
      BACK,

      LAST
    };
    /// <summary>
    /// Index in m_ctrlList of the button that Enter will act on.
    /// </summary>
    private int m_iCtrlFocus;

    private frmMTDR m_frmMTDR;

    private long m_lSpinBtnClickTime;

    /// <summary>
    /// Mode flags changed by vProcess_button_press, which clears one whenever it sets the other;
    /// with neither set, left and right keys move the focus.
    /// </summary>
    public Boolean m_bZooming;
    public Boolean m_bPanning;
    /// <summary>
    /// Busy flag for vMove_pan_win; while it is true KeyDown only adds to m_iPanWinSpinChange, and
    /// that amount is used by the next move.
    /// </summary>
    public Boolean m_bMovingPanWin;
    /// <summary>
    /// Pending pan step; KeyDown adds to it and vMove_pan_win takes it and resets it to 0.
    /// </summary>
    public int m_iPanWinSpinChange;
    /// <summary>
    /// Busy flag for vShrink_zoom and vExpand_zoom; a call made while it is set does nothing, and
    /// its step stays in m_iZoomChange for a later call.
    /// </summary>
    public Boolean m_bSizingZoomWin;
    /// <summary>
    /// Pending zoom step; added by KeyDown and taken and zeroed at the start of each resize.
    /// </summary>
    public int m_iZoomChange;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button btnZoom;
    private System.Windows.Forms.Button btnPan;
    private System.Windows.Forms.Button btnUnZoom;
    private System.Windows.Forms.Button btnBack;
    private System.Windows.Forms.Timer tmrMovePanWin;

    #endregion Member_Variables


    #region Properties

    //--------------------------------------------------------
    // ptLocation
    //
    // Description:
    //    Sets the point the form is positioned near.
    //--------------------------------------------------------
    public System.Drawing.Point ptLocation
    {
      set
      {
        // Only stored here; Load reads it to place the form, so it must be set before the form is
        // shown or the form is placed from (0,0).
        m_ptForm = value;
      }
    }

    #endregion Properties


    #region Constructor/Destructor

    //--------------------------------------------------------
    // frmZoomPan()
    //
    // Description:
    //    This is the constructor for this dialog.
    //--------------------------------------------------------
    public frmZoomPan(
      frmMTDR frmParent)
    {
      InitializeComponent();

      // Every zoom, pan and button action reads and changes the graph through this parent
      // reference.
      m_frmMTDR = frmParent;

    } // end of frmZoomPan()



    //--------------------------------------------------------
    // Dispose()
    //
    // Description:
    //    Cleans up any resources being used.
    //--------------------------------------------------------
    protected override void Dispose(
      bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);

    } // end of Dispose()

    #endregion Constructor/Destructor


    #region Form_Load

    //--------------------------------------------------------
    // frmZoomPan_Load()
    //
    // Description:
    //    This method is the form's OnLoad method.
    //--------------------------------------------------------
    private void frmZoomPan_Load(
      object sender,
      EventArgs e)
    {
      // Swaps the designer button texts for the texts from the language table.
      vSet_form_text();

      /////////////////////////////////
      // build control list
      /////////////////////////////////
      m_ctrlList = new System.Windows.Forms.Control[(int)eCtrlList.LAST];
      m_ctrlList[(int)eCtrlList.ZOOM] = btnZoom;
      m_ctrlList[(int)eCtrlList.PAN] = btnPan;
      m_ctrlList[(int)eCtrlList.CLEAR] = btnUnZoom;
      m_ctrlList[(int)eCtrlList.BACK] = btnBack;
      // Focus starts on Back, so an Enter right away closes the panel.
      m_iCtrlFocus = (int)eCtrlList.BACK;

      frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

      // With no zoom active there is nothing to pan or clear, so those buttons stay disabled until
      // Zoom is pressed, which enables them.
      if (!m_frmMTDR.Zoom)
      {
        frmMTDR.s_clsDisplay.vSet_disabled(btnPan);
        frmMTDR.s_clsDisplay.vSet_disabled(btnUnZoom);
      }

      // this unsets the focus color and sets the back color for these controls to control color
      frmMTDR.s_clsDisplay.vReSet_focus(btnPan);
      frmMTDR.s_clsDisplay.vReSet_focus(btnZoom);

      //////////////////////////////
      // position form near clicked point
      // funny looking Y value is to get rid of the title bar size
      /////////////////////////////
      this.Top = m_ptForm.Y - this.Size.Height - (this.Size.Height - this.ClientSize.Height);
      // Puts the left edge to the right of the point by the width of the form frame.
      this.Left = m_ptForm.X + (this.Size.Width - this.ClientSize.Width);

      this.Invalidate();

    } // end of frmZoomPan_Load()

    #endregion Form_Load


    #region Keyboard_Handling

    /// <summary>
    /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
    /// to move the input focus between the controls.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      return false;
    }

    //--------------------------------------------------------
    // frmZoomPan_KeyDown()
    //
    // Description:
    //    This method is the form's OnKeyDown method.
    //--------------------------------------------------------
    private void frmZoomPan_KeyDown(
      object sender,
      KeyEventArgs e)
    {
      // Every key is marked handled, including keys that none of the branches below use.
      e.Handled = true;
      Keys key = e.KeyCode;

      // Left grows the zoom window in zoom mode, adds to the pan step in pan mode, and moves to
      // the next button otherwise.
      if (frmMTDR.s_clsDisplay.bIsLeft(key))
      {
        if (m_bZooming)
        {
          m_iZoomChange += this.iGet_spin_change_cursor();
          this.vExpand_zoom(true, false);
        }
        else if (m_bPanning)
        {
          m_iPanWinSpinChange += this.iGet_spin_change_cursor();
          // A move that is already running is not restarted; the added step is used by the next
          // move.
          if (!m_bMovingPanWin)
          {
            m_keySpinKnob = key;
            this.vMove_pan_win();
          }
        }
        else
        {
          m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
        }
      }
      else if (frmMTDR.s_clsDisplay.bIsRight(key))
      {
        // Right mirrors left: it shrinks the zoom window in zoom mode and goes to the previous
        // button when no mode is active.
        if (m_bZooming)
        {
          m_iZoomChange += this.iGet_spin_change_cursor();
          this.vShrink_zoom(true, false);
        }
        else if (m_bPanning)
        {
          m_iPanWinSpinChange += this.iGet_spin_change_cursor();
          if (!m_bMovingPanWin)
          {
            m_keySpinKnob = key;
            this.vMove_pan_win();
          }
        }
        else
        {
          m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, (int)eCtrlList.LAST);
        }
      }
      else if (frmMTDR.s_clsDisplay.bIsEnter(key))
      {
        // Enter acts on whichever button m_iCtrlFocus points at.
        this.vProcess_button_press(true);
      }

    } // end of frmZoomPan_KeyDown()

    #endregion Keyboard_Handling

    
    #region Build_Form

    //--------------------------------------------------------
    // InitializeComponent()
    //
    // Description:
    //    This builds the controls on the form.
    //--------------------------------------------------------
    private void InitializeComponent()
    {
      this.btnZoom = new System.Windows.Forms.Button();
      this.btnPan = new System.Windows.Forms.Button();
      this.btnUnZoom = new System.Windows.Forms.Button();
      this.btnBack = new System.Windows.Forms.Button();
      this.tmrMovePanWin = new System.Windows.Forms.Timer();
      this.SuspendLayout();
      // 
      // btnZoom
      // 
      this.btnZoom.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
      this.btnZoom.Location = new System.Drawing.Point(6, 5);
      this.btnZoom.Name = "btnZoom";
      this.btnZoom.Size = new System.Drawing.Size(106, 30);
      this.btnZoom.TabIndex = 2;
      this.btnZoom.TabStop = false;
      this.btnZoom.Text = "zoom";
      // 
      // btnPan
      // 
      this.btnPan.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
      this.btnPan.Location = new System.Drawing.Point(6, 39);
      this.btnPan.Name = "btnPan";
      this.btnPan.Size = new System.Drawing.Size(106, 30);
      this.btnPan.TabIndex = 3;
      this.btnPan.TabStop = false;
      this.btnPan.Text = "pan";
      // 
      // btnUnZoom
      // 
      this.btnUnZoom.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
      this.btnUnZoom.Location = new System.Drawing.Point(6, 73);
      this.btnUnZoom.Name = "btnUnZoom";
      this.btnUnZoom.Size = new System.Drawing.Size(106, 30);
      this.btnUnZoom.TabIndex = 4;
      this.btnUnZoom.TabStop = false;
      this.btnUnZoom.Text = "clear";
      // 
      // btnBack
      // 
      this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
      this.btnBack.Location = new System.Drawing.Point(6, 107);
      this.btnBack.Name = "btnBack";
      this.btnBack.Size = new System.Drawing.Size(106, 30);
      this.btnBack.TabIndex = 5;
      this.btnBack.TabStop = false;
      this.btnBack.Text = "back";
      // 
      // tmrMovePanWin
      // 
      this.tmrMovePanWin.Interval = 10;
      this.tmrMovePanWin.Tick += new System.EventHandler(this.tmrMovePanWin_Tick);
      // 
      // frmZoomPan
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.SystemColors.ControlDark;
      this.ClientSize = new System.Drawing.Size(118, 141);
      this.ControlBox = false;
      this.Controls.Add(this.btnBack);
      this.Controls.Add(this.btnUnZoom);
      this.Controls.Add(this.btnPan);
      this.Controls.Add(this.btnZoom);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmZoomPan";
      this.Text = "frmZoomPan";
      this.Load += new System.EventHandler(this.frmZoomPan_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmZoomPan_KeyDown);
      this.ResumeLayout(false);

    } // end of InitializeComponent()



    //--------------------------------------------------------
    // vSet_form_text()
    //
    // Description:
    //    This sets the text for the form.
    //--------------------------------------------------------
    private void vSet_form_text()
    {
      /////////////////////////////////
      // menu buttons
      /////////////////////////////////
      this.btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);
      this.btnZoom.Text = Program.s_clsLang.strGet_text(eLanguageID.Zoom);
      this.btnPan.Text = Program.s_clsLang.strGet_text(eLanguageID.Pan);
      this.btnUnZoom.Text = Program.s_clsLang.strGet_text(eLanguageID.Unzoom);

    } // end of vSet_form_text()

    #endregion Build_Form

    #region UPDATE_ZOOM

    //--------------------------------------------------------
    // vShrink_zoom()
    //
    // Description:
    //    This method shrinks the zoom area by the amount
    //    that m_iZoomChange is set to.
    //--------------------------------------------------------
    public void vShrink_zoom(
      Boolean bFromKeyboard,
      Boolean bLeftSide)
    {
      int iTempLeft;
      int iTempRight;
      int iTotal;
      int iZoomChange2;

      int iLeftChange = 0, iRightChange = 0;

      // Guard against re-entry, since Application.DoEvents below can dispatch another KeyDown that
      // calls back into this method.
      if (!m_bSizingZoomWin)
      {
        m_bSizingZoomWin = true;
        /////////////////////////////////
        // convert screen change to data change
        /////////////////////////////////
        iZoomChange2 = m_iZoomChange;
        // The step is taken and cleared up front, so steps that arrive during the redraw start a
        // fresh total.
        m_iZoomChange = 0;

        if (bFromKeyboard)
        {
          // no matter what the change shouldn't be > 1/8 of total data points

          if (iZoomChange2 > m_frmMTDR.m_grphCtrlWrld.MaxDataPoints / 8)
          {
            // Caps one keyboard step; for example, with MaxDataPoints 1000 the step can be at most
            // 125.
            iZoomChange2 = m_frmMTDR.m_grphCtrlWrld.MaxDataPoints / 8;
          }

          ///////////////////////////
          // any spin change if this is the case
          // it can't go smaller
          ///////////////////////////
          iTempLeft = m_frmMTDR.m_grphCtrlWrld.RightCurPos - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
          iTempRight = m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.RightCurPos;
          iTotal = iTempLeft + iTempRight;

          if (iTotal <= c_iMinZoomArea)
          {
            iZoomChange2 = 0;
          }
          else if (iTotal - (iZoomChange2 * 2) < c_iMinZoomArea)
          {
            // A keyboard step can take points from both sides, so it is cut so that twice the step
            // still leaves the minimum; for example, width 150 and step 60 give (150 - 50) / 2 =
            // 50.
            iZoomChange2 = (iTotal - c_iMinZoomArea) / 2;
          }

          if (iZoomChange2 > 0)
          {
            // Cursor inside the window: the longer side shrinks by the step, and the shorter side
            // shrinks only enough to match; for example, left 40, right 100 and step 70 give a
            // right change of 70 and a left change of 10, so both sides become 30.
            if (m_frmMTDR.m_grphCtrlWrld.ZoomRight > m_frmMTDR.m_grphCtrlWrld.RightCurPos && m_frmMTDR.m_grphCtrlWrld.RightCurPos > m_frmMTDR.m_grphCtrlWrld.ZoomLeft)
            {
              if (iTempLeft == iTempRight)
              {
                iLeftChange = iZoomChange2;
                iRightChange = iZoomChange2;
              }
              else if (iTempRight > iTempLeft)
              {
                iRightChange = iZoomChange2;
                if (iTempLeft > iTempRight - iRightChange)
                {
                  iLeftChange = iTempLeft - (iTempRight - iRightChange);
                }
              }
              else
              {
                iLeftChange = iZoomChange2;
                if (iTempRight > iTempLeft - iLeftChange)
                {
                  iRightChange = iTempRight - (iTempLeft - iLeftChange);
                }
              }
            }
            else if (m_frmMTDR.m_grphCtrlWrld.RightCurPos >= m_frmMTDR.m_grphCtrlWrld.ZoomRight)
            {
              iLeftChange = iZoomChange2;
              iRightChange = 0;
            }
            else if (m_frmMTDR.m_grphCtrlWrld.RightCurPos <= m_frmMTDR.m_grphCtrlWrld.ZoomLeft)
            {
              iLeftChange = 0;
              iRightChange = iZoomChange2;
            }
            m_frmMTDR.m_grphCtrlWrld.ZoomLeft += iLeftChange;
            m_frmMTDR.m_grphCtrlWrld.ZoomRight -= iRightChange;
            m_frmMTDR.m_grphCtrlWrld.Redraw();
          }
        }
        else  // mouse change is asking for it
        {
          ///////////////////////////
          // any mouse change will do if this is the case
          ///////////////////////////
          iTempLeft = m_frmMTDR.m_grphCtrlWrld.RightCurPos - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
          iTempRight = m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.RightCurPos;
          iTotal = iTempLeft + iTempRight;

          if (iTotal <= c_iMinZoomArea)
          {
            iZoomChange2 = 0;
          }
          else if (iTotal - iZoomChange2 < c_iMinZoomArea)
          {
            iZoomChange2 = iTotal - c_iMinZoomArea;
          }

          if (iZoomChange2 != 0)
          {
            if (bLeftSide)
            {
              iLeftChange = iZoomChange2;
              m_frmMTDR.m_grphCtrlWrld.ZoomLeft += iLeftChange;
            }
            else
            {
              iRightChange = iZoomChange2;
              m_frmMTDR.m_grphCtrlWrld.ZoomRight += iRightChange;
            }
            m_frmMTDR.m_grphCtrlWrld.Redraw();
          }
        }

        // Lets queued window messages run before the graph draws the change; the busy flag keeps
        // key events handled here from nesting.
        Application.DoEvents();
        // The changes are passed negated, as bDraw_zoom receives negative amounts for a shrink and
        // positive amounts for an expand.
        m_frmMTDR.m_clsGraph.bDraw_zoom(-iLeftChange, -iRightChange);
        // Cleared only after drawing, so later key steps wait for this resize to finish.
        m_bSizingZoomWin = false;
      }

    } // end of vShrink_zoom()



    //--------------------------------------------------------
    // vExpand_zoom()
    //
    // Description:
    //    This method expands the zoom area by the amount
    //    that m_iZoomChange is set to.
    //--------------------------------------------------------
    public void vExpand_zoom(
      Boolean bFromKeyboard,
      Boolean bLeftSide)
    {
      if (!m_bSizingZoomWin)
      {
        m_bSizingZoomWin = true;
        int iTempLeft;
        int iTempRight;

        int iLeftChange;
        int iRightChange;
        // Taken and cleared even when no change is made below, so a step made while the window
        // already covers all data is dropped.
        int iZoomChange2 = m_iZoomChange;
        m_iZoomChange = 0;

        if (bFromKeyboard)
        {
          // no matter what the change shouldn't be > 1/8 of total data points
          if (iZoomChange2 > m_frmMTDR.m_grphCtrlWrld.MaxDataPoints / 8)
          {
            iZoomChange2 = m_frmMTDR.m_grphCtrlWrld.MaxDataPoints / 8;
          }

          ///////////////////////////
          // any spin change if this is the case
          // it can't go smaller
          ///////////////////////////
          if ((m_frmMTDR.m_grphCtrlWrld.ZoomLeft > 0) || (m_frmMTDR.m_grphCtrlWrld.ZoomRight < m_frmMTDR.m_grphCtrlWrld.MaxDataPoints - 1))
          {
            iLeftChange = 0;
            iRightChange = 0;

            iTempLeft = m_frmMTDR.m_grphCtrlWrld.RightCurPos - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
            iTempRight = m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.RightCurPos;

            // Cursor inside the window: the shorter side grows by the step and the longer side
            // grows only enough to match; for example, left 40, right 100, step 70 and ZoomLeft
            // 200 give a left change of 70 and a right change of 10, so both sides become 110.
            if (m_frmMTDR.m_grphCtrlWrld.ZoomRight > m_frmMTDR.m_grphCtrlWrld.RightCurPos && m_frmMTDR.m_grphCtrlWrld.RightCurPos > m_frmMTDR.m_grphCtrlWrld.ZoomLeft)
            {
              if (iTempLeft == iTempRight)
              {
                iLeftChange = iZoomChange2;
                iRightChange = iZoomChange2;
              }
              else if (iTempRight > iTempLeft)
              {
                // When the left edge would pass 0, the left change is cut to ZoomLeft. For
                // example, with ZoomLeft 10 and a step of 30, the left change is 10.
                if (m_frmMTDR.m_grphCtrlWrld.ZoomLeft - iZoomChange2 < 0)
                {
                  iLeftChange = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                  iRightChange = iZoomChange2;
                }
                else
                {
                  iLeftChange = iZoomChange2;
                  if (iTempRight < iTempLeft + iLeftChange)
                  {
                      iRightChange = iTempLeft + iLeftChange - iTempRight;
                  }
                }
              }
              else
              {
                iRightChange = iZoomChange2;

                if (iTempLeft < iTempRight + iRightChange)
                {
                  iLeftChange = iTempRight + iRightChange - iTempLeft;
                }
              }
            }
            else if (m_frmMTDR.m_grphCtrlWrld.RightCurPos >= m_frmMTDR.m_grphCtrlWrld.ZoomRight)
            {
              iLeftChange = 0;
              iRightChange = iZoomChange2;
            }
            else if (m_frmMTDR.m_grphCtrlWrld.RightCurPos <= m_frmMTDR.m_grphCtrlWrld.ZoomLeft)
            {
              iLeftChange = iZoomChange2;
              iRightChange = 0;
            }

            // When the right edge would reach MaxDataPoints it stops there, and the left edge
            // takes the full step if room allows; for example, Max 1000, ZoomRight 990, step 30
            // and ZoomLeft 100 give a right change of 10 and a left change of 30.
            if (m_frmMTDR.m_grphCtrlWrld.ZoomRight + iRightChange >= m_frmMTDR.m_grphCtrlWrld.MaxDataPoints)
            {
              iRightChange = m_frmMTDR.m_grphCtrlWrld.MaxDataPoints - m_frmMTDR.m_grphCtrlWrld.ZoomRight;
              if (iLeftChange < iZoomChange2)
              {
                if (m_frmMTDR.m_grphCtrlWrld.ZoomLeft - iZoomChange2 >= 0)
                {
                  iLeftChange = iZoomChange2;
                }
                else
                {
                  iLeftChange = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                }
              }
            }

            /////////////////////////////////
            // do the change from the keyboard
            /////////////////////////////////
            m_frmMTDR.m_grphCtrlWrld.ZoomLeft -= iLeftChange;
            m_frmMTDR.m_grphCtrlWrld.ZoomRight += iRightChange;

            // If the left edge went below 0, it is set to 0 and the left change is cut by the
            // overshoot, so bDraw_zoom gets the real amount; ZoomLeft 10 with a change of 30 gives
            // a change of 10.
            if (m_frmMTDR.m_grphCtrlWrld.ZoomLeft < 0)
            {
              iLeftChange = iLeftChange + m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
              m_frmMTDR.m_grphCtrlWrld.ZoomLeft = 0;
            }

            m_frmMTDR.m_grphCtrlWrld.Redraw();

            m_frmMTDR.m_clsGraph.bDraw_zoom(iLeftChange, iRightChange);
          }
        }
        else  // mouse change is asking for it
        {
          iTempLeft = m_frmMTDR.m_grphCtrlWrld.RightCurPos - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
          iTempRight = m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.RightCurPos;

          // Mouse path: the step is added to one edge, with the left edge kept at 0 or above and
          // the right edge cut when it would reach MaxDataPoints.
          if (bLeftSide)
          {
            if (m_frmMTDR.m_grphCtrlWrld.ZoomLeft + iZoomChange2 < 0)
            {
              iZoomChange2 = -m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
            }
            m_frmMTDR.m_grphCtrlWrld.ZoomLeft += iZoomChange2;
          }
          else
          {
            if (m_frmMTDR.m_grphCtrlWrld.ZoomRight + iZoomChange2 >= m_frmMTDR.m_grphCtrlWrld.MaxDataPoints)
            {
              iZoomChange2 = m_frmMTDR.m_grphCtrlWrld.MaxDataPoints - m_frmMTDR.m_grphCtrlWrld.ZoomRight;
            }
            m_frmMTDR.m_grphCtrlWrld.ZoomRight += iZoomChange2;
          }
          m_frmMTDR.m_grphCtrlWrld.Redraw();

          // The same amount is passed for both sides, whichever edge was moved.
          m_frmMTDR.m_clsGraph.bDraw_zoom(iZoomChange2, iZoomChange2);
        }

        m_bSizingZoomWin = false;
      }

    } // end of vExpand_zoom()


    #endregion UPDATE_ZOOM


    #region CONSUME_TIME

    //--------------------------------------------------------
    // tmrMovePanWin_Tick()
    //
    // Description:
    //    This method is the tick event handler for the timer.
    //--------------------------------------------------------
    private void tmrMovePanWin_Tick(
      object sender,
      EventArgs e)
    {
    } // end of tmrMovePanWin_Tick()





    //--------------------------------------------------------
    // vMove_pan_win()
    //
    // Description:
    //    This method moves the PAN window as far as
    //    m_iPanWinSpinChange says.
    //--------------------------------------------------------
    public void vMove_pan_win()
    {
      // Re-entry guard, for the same reason as in vShrink_zoom: DoEvents below can deliver more
      // key presses.
      if (!m_bMovingPanWin)
      {
        m_bMovingPanWin = true;

        int iTempLeft, iTempRight;
        int iWinChange = m_iPanWinSpinChange;   // the amount to change zoom win
        m_iPanWinSpinChange = 0;    // clear spin change

        //////////////////////////////////
        // save where the PAN window currently is
        //////////////////////////////////
        iTempLeft = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
        iTempRight = m_frmMTDR.m_grphCtrlWrld.ZoomRight;

        if(frmMTDR.s_clsDisplay.bIsLeft(m_keySpinKnob))
        {
          // Moving left stops at 0; with ZoomLeft 5 and a step of 20 the window moves 5. Both
          // edges move by the same amount, so the width stays the same.
          if (m_frmMTDR.m_grphCtrlWrld.ZoomLeft - iWinChange < 0)
          {
            iWinChange = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;  // so it stops where left edge == 0
          }
          if (iWinChange > 0)
          {
            m_frmMTDR.m_grphCtrlWrld.ZoomLeft -= iWinChange;
            m_frmMTDR.m_grphCtrlWrld.ZoomRight -= iWinChange;
            // Positive amounts tell bDraw_zoom that the window moved left; the right branch passes
            // negative amounts.
            m_frmMTDR.m_clsGraph.bDraw_zoom(iWinChange, iWinChange);
          }
        }
        else if(frmMTDR.s_clsDisplay.bIsRight(m_keySpinKnob))
        {
          // Moving right stops with the right edge on MaxDataPoints - 1; with Max 1000, ZoomRight
          // 990 and a step of 20 the window moves 9.
          if (m_frmMTDR.m_grphCtrlWrld.ZoomRight + iWinChange >= m_frmMTDR.m_grphCtrlWrld.MaxDataPoints - 1)
          {
            iWinChange = m_frmMTDR.m_grphCtrlWrld.MaxDataPoints - m_frmMTDR.m_grphCtrlWrld.ZoomRight - 1;  // so it stops where right edge == max
          }
          if (iWinChange > 0)
          {
            m_frmMTDR.m_grphCtrlWrld.ZoomLeft += iWinChange;
            m_frmMTDR.m_grphCtrlWrld.ZoomRight += iWinChange;
            m_frmMTDR.m_clsGraph.bDraw_zoom(-iWinChange, -iWinChange);
          }
        }

        ///////////////////////////////////////
        // clear out where the PAN window was previously
        ///////////////////////////////////////
        Application.DoEvents();
        m_frmMTDR.m_grphCtrlWrld.vDraw_zoom_region(iTempLeft, iTempRight);

        Application.DoEvents();
        // Then the region at the new edges is drawn, with messages pumped between steps.
        m_frmMTDR.m_grphCtrlWrld.vDraw_zoom_region(m_frmMTDR.m_grphCtrlWrld.ZoomLeft, m_frmMTDR.m_grphCtrlWrld.ZoomRight);
        Application.DoEvents();

        // The cursor label is drawn again only when the graph has flagged that it needs it.
        if (m_frmMTDR.m_grphCtrlWrld.m_bRedrawCursorLabel)
        {
          m_frmMTDR.m_grphCtrlWrld.vDraw_right_cursor_label_region();
        }

        m_bMovingPanWin = false;
      }
    } // end of vMove_pan_win()

    #endregion CONSUME_TIME


    #region Utility_Functions

    //--------------------------------------------------------
    // iGet_spin_change_cursor()
    //
    // Description:
    //    This method gets how much to change the cursor
    //    based on the current speed.
    //--------------------------------------------------------
    public int iGet_spin_change_cursor()
    {
      int iReturnValue;

      // The step size comes from the shared utility object; KeyDown adds it once for each key
      // press.
      iReturnValue = Program.s_clsUtils.iGet_spin_change_cursor();

      return (iReturnValue);

    } // end of iGet_spin_change_cursor()

    #endregion Utility_Functions


    #region Button_Handlers

    //--------------------------------------------------------
    // vProcess_button_press()
    //
    // Description:
    //    This method is the button press handler.
    //--------------------------------------------------------
    private void vProcess_button_press(
      Boolean bSpinKnobPress)
    {
      // Acts on the focused button, not on the key, which is why KeyDown passes only a flag.
      switch (m_iCtrlFocus)
      {
        case (int)eCtrlList.ZOOM:
          // First press enters zoom mode, turning the parent's zoom on if it was off and enabling
          // Pan and Clear; a second press leaves the mode but keeps the zoom.
          if (!m_bZooming)
          {
            if (!m_frmMTDR.Zoom)
            {
              m_frmMTDR.vZoom(true);
              frmMTDR.s_clsDisplay.vSet_enabled(btnPan);
              frmMTDR.s_clsDisplay.vSet_enabled(btnUnZoom);
            }
            m_bZooming = true;
            m_bPanning = false;
            frmMTDR.s_clsDisplay.vSet_active(btnZoom);
            // Ticks are 100 ns each, so dividing by 10,000 stores the time in milliseconds.
            m_lSpinBtnClickTime = DateTime.Now.Ticks / (10 * 1000);
          }
          else
          {
            m_bZooming = false;
            frmMTDR.s_clsDisplay.vSet_focus(btnZoom);
          }
          break;

        case (int)eCtrlList.PAN:
          if (!m_bPanning)
          {
            m_bPanning = true;
            m_bZooming = false;
            // The 10 ms timer runs only while pan mode is on.
            this.tmrMovePanWin.Enabled = true;
            frmMTDR.s_clsDisplay.vSet_active(btnPan);
            m_lSpinBtnClickTime = DateTime.Now.Ticks / (10 * 1000);
          }
          else
          {
            m_bPanning = false;
            this.tmrMovePanWin.Enabled = false;
            frmMTDR.s_clsDisplay.vSet_focus(btnPan);
          }
          break;

        case (int)eCtrlList.CLEAR:
          // Clear always turns off the parent's zoom and closes the panel, whatever the window
          // size.
          m_frmMTDR.vZoom(false);
          this.Close();
          break;

        case (int)eCtrlList.BACK:
          if (m_frmMTDR.Zoom)
          {
            // Back clears the zoom only when the window covers the full data range. Otherwise the
            // zoom stays in place after the panel closes. The last data point is MaxDataPoints - 1,
            // where zoom-in and a one-point expand put the right edge.
            if (m_frmMTDR.m_grphCtrlWrld.ZoomLeft == 0 && m_frmMTDR.m_grphCtrlWrld.ZoomRight >= m_frmMTDR.m_grphCtrlWrld.MaxDataPoints - 1)
            {
              m_frmMTDR.vZoom(false);
            }
          }
          this.Close();
          break;

      } // end of switch()
    } // end of vProcess_button_press()


    #endregion Button_Handlers
  } // end of class frmZoomPan
} // end of namespace
