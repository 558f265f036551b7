/*
 * Shows a knob-driven preferences menu over the main trace display: the knob's Left and Right keys
 * step the focus through a fixed control list, and Enter acts on the focused entry. On load it
 * records five configuration values, disables entries that don't apply in the current mode, and
 * places itself above the point set through ptLocation. Each entry's action changes settings in
 * Program.s_clsCfg and redraws graphs owned by the parent frmMTDR. Back writes the configuration
 * only if one of the recorded values changed. The configuration and defaults entries just set a
 * public flag and close, so the flag can still be read on the closed form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MTDR
{
	public class frmPreferences : System.Windows.Forms.Form
	{
		
		#region nested types
		
		/// <summary>
		/// Index order matches the controls' top-to-bottom layout (configuration at y 7 down to
		/// back at y 322), so stepping the index moves the focus one row at a time. LAST is not a
		/// control; it sizes m_ctrlList and bounds the navigation.
		/// </summary>
		private enum eCtrlList
		{
			CONFIGURATION,
			CABLE_TYPES,
			CLEAR_DATA,
			DEFAULTS,
			SET_CURSOR_OFFSET,
			CURSOR_OFFSET_ACTIVE,
			DART,
			FILTER_ARC_TRACES,
            AUTO_FAULT_LOCATION,
            BACK,
			LAST
			
		} //end of eCtrlList
		
		#endregion nested types
		
		
		#region private storage
		
		private System.Drawing.Point m_ptForm;
		/// <summary>
		/// Filled in Load and indexed by eCtrlList, so the cast m_iCtrlFocus always names the entry
		/// that Enter acts on.
		/// </summary>
		private System.Windows.Forms.Control[] m_ctrlList;
		/// <summary>
		/// Index of the focused entry in m_ctrlList. It starts at BACK, so pressing Enter straight
		/// away just closes the form.
		/// </summary>
		private int m_iCtrlFocus;
		
		private frmMTDR m_frmMTDR;

        /// <summary>
        /// Set just before Close, so it can still be read on the form object after the form closes.
        /// </summary>
        public bool m_bShowConfig;
		public bool m_bShowDefaults;

        /// <summary>
        /// Only NAV_FIELDS is handled in KeyDown, and nothing here changes this value.
        /// </summary>
        private eNavigate m_eNav = eNavigate.NAV_FIELDS;

        /// <summary>
        /// Values taken at load and compared on Back to decide whether the configuration needs
        /// writing.
        /// </summary>
        private bool m_bShowDARTOrig;
        private int m_iLeftCursorOffsetOrig;
        private bool m_bTraceFilterEnableOrig;
        private bool m_bAutoFaultLocOrig;
        private bool m_bCursorOffsetActiveActualOrig;
		
		#endregion private storage
		
		#region constructors
		
		/// <summary>
		/// Keeps the parent so entry actions can reach its graphs, analysis and zoom state.
		/// </summary>
		public frmPreferences(frmMTDR frmParent)
		{
			InitializeComponent();
			m_frmMTDR = frmParent;
		}
		
		#endregion constructors


		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region private fields
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnConfiguration;
		private System.Windows.Forms.Button btnSetCursorOffset;
		private System.Windows.Forms.Button btnClearData;
		private System.Windows.Forms.CheckBox chkDART;
		private System.Windows.Forms.CheckBox chkFilterARCTraces;
		private System.Windows.Forms.CheckBox chkCursorOffsetActive;
		private System.Windows.Forms.Button btnCableTypes;
		private System.Windows.Forms.Button btnDefaults;
        private System.Windows.Forms.CheckBox chkAutoFaultLoc;
		#endregion private fields

		#region private methods
		private void InitializeComponent()
		{
            this.btnBack = new System.Windows.Forms.Button();
            this.btnConfiguration = new System.Windows.Forms.Button();
            this.btnSetCursorOffset = new System.Windows.Forms.Button();
            this.btnClearData = new System.Windows.Forms.Button();
            this.chkDART = new System.Windows.Forms.CheckBox();
            this.chkFilterARCTraces = new System.Windows.Forms.CheckBox();
            this.chkCursorOffsetActive = new System.Windows.Forms.CheckBox();
            this.btnCableTypes = new System.Windows.Forms.Button();
            this.btnDefaults = new System.Windows.Forms.Button();
            this.chkAutoFaultLoc = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Location = new System.Drawing.Point(11, 322);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(265, 30);
            this.btnBack.TabIndex = 14;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "back";
            // 
            // btnConfiguration
            // 
            this.btnConfiguration.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfiguration.Location = new System.Drawing.Point(11, 7);
            this.btnConfiguration.Name = "btnConfiguration";
            this.btnConfiguration.Size = new System.Drawing.Size(265, 30);
            this.btnConfiguration.TabIndex = 75;
            this.btnConfiguration.TabStop = false;
            this.btnConfiguration.Text = "configuration";
            // 
            // btnSetCursorOffset
            // 
            this.btnSetCursorOffset.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetCursorOffset.Location = new System.Drawing.Point(11, 143);
            this.btnSetCursorOffset.Name = "btnSetCursorOffset";
            this.btnSetCursorOffset.Size = new System.Drawing.Size(265, 30);
            this.btnSetCursorOffset.TabIndex = 92;
            this.btnSetCursorOffset.TabStop = false;
            this.btnSetCursorOffset.Text = "set cursor offset";
            // 
            // btnClearData
            // 
            this.btnClearData.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearData.Location = new System.Drawing.Point(11, 75);
            this.btnClearData.Name = "btnClearData";
            this.btnClearData.Size = new System.Drawing.Size(265, 30);
            this.btnClearData.TabIndex = 101;
            this.btnClearData.TabStop = false;
            this.btnClearData.Text = "clear data";
            // 
            // chkDART
            // 
            this.chkDART.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkDART.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDART.Location = new System.Drawing.Point(11, 214);
            this.chkDART.Name = "chkDART";
            this.chkDART.Size = new System.Drawing.Size(265, 30);
            this.chkDART.TabIndex = 109;
            this.chkDART.Text = "dart";
            // 
            // chkFilterARCTraces
            // 
            this.chkFilterARCTraces.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkFilterARCTraces.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkFilterARCTraces.Location = new System.Drawing.Point(11, 250);
            this.chkFilterARCTraces.Name = "chkFilterARCTraces";
            this.chkFilterARCTraces.Size = new System.Drawing.Size(265, 30);
            this.chkFilterARCTraces.TabIndex = 110;
            this.chkFilterARCTraces.Text = "filter arc traces";
            // 
            // chkCursorOffsetActive
            // 
            this.chkCursorOffsetActive.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkCursorOffsetActive.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCursorOffsetActive.Location = new System.Drawing.Point(11, 178);
            this.chkCursorOffsetActive.Name = "chkCursorOffsetActive";
            this.chkCursorOffsetActive.Size = new System.Drawing.Size(265, 30);
            this.chkCursorOffsetActive.TabIndex = 112;
            this.chkCursorOffsetActive.Text = "cursor offset active";
            // 
            // btnCableTypes
            // 
            this.btnCableTypes.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCableTypes.Location = new System.Drawing.Point(11, 41);
            this.btnCableTypes.Name = "btnCableTypes";
            this.btnCableTypes.Size = new System.Drawing.Size(265, 30);
            this.btnCableTypes.TabIndex = 79;
            this.btnCableTypes.TabStop = false;
            this.btnCableTypes.Text = "cable types";
            // 
            // btnDefaults
            // 
            this.btnDefaults.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDefaults.Location = new System.Drawing.Point(11, 109);
            this.btnDefaults.Name = "btnDefaults";
            this.btnDefaults.Size = new System.Drawing.Size(265, 30);
            this.btnDefaults.TabIndex = 113;
            this.btnDefaults.TabStop = false;
            this.btnDefaults.Text = "defaults";
            // 
            // chkAutoFaultLoc
            // 
            this.chkAutoFaultLoc.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkAutoFaultLoc.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAutoFaultLoc.Location = new System.Drawing.Point(11, 286);
            this.chkAutoFaultLoc.Name = "chkAutoFaultLoc";
            this.chkAutoFaultLoc.Size = new System.Drawing.Size(265, 30);
            this.chkAutoFaultLoc.TabIndex = 114;
            this.chkAutoFaultLoc.Text = "auto fault location";
            // 
            // frmPreferences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(287, 359);
            this.ControlBox = false;
            this.Controls.Add(this.chkAutoFaultLoc);
            this.Controls.Add(this.btnDefaults);
            this.Controls.Add(this.chkCursorOffsetActive);
            this.Controls.Add(this.chkFilterARCTraces);
            this.Controls.Add(this.chkDART);
            this.Controls.Add(this.btnClearData);
            this.Controls.Add(this.btnSetCursorOffset);
            this.Controls.Add(this.btnCableTypes);
            this.Controls.Add(this.btnConfiguration);
            this.Controls.Add(this.btnBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPreferences";
            this.Load += new System.EventHandler(this.frmPreferences_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmPreferences_KeyDown);
            this.ResumeLayout(false);

		}
		#endregion private methods
		#endregion
		
		#region public properties
		public System.Drawing.Point ptLocation
		{
			set 
			{
				m_ptForm = value;
			}
		}
		#endregion public properties
		
		#region private methods
		private void frmPreferences_Load(object sender, System.EventArgs e)
		{
			vSet_form_text();
			
			// Array length is (int)LAST, which is 10, one slot per entry. Every slot must be
			// assigned here, because navigation and focus index into it.
			m_ctrlList = new System.Windows.Forms.Control[(int)eCtrlList.LAST];
			m_ctrlList[(int)eCtrlList.CONFIGURATION] = btnConfiguration;
			m_ctrlList[(int)eCtrlList.CABLE_TYPES] = btnCableTypes;
			m_ctrlList[(int)eCtrlList.DART] = chkDART;
			m_ctrlList[(int)eCtrlList.DEFAULTS] = btnDefaults;
			m_ctrlList[(int)eCtrlList.SET_CURSOR_OFFSET] = btnSetCursorOffset;
			m_ctrlList[(int)eCtrlList.FILTER_ARC_TRACES] = chkFilterARCTraces;
			m_ctrlList[(int)eCtrlList.CLEAR_DATA] = btnClearData;
			m_ctrlList[(int)eCtrlList.CURSOR_OFFSET_ACTIVE] = chkCursorOffsetActive;
            m_ctrlList[(int)eCtrlList.AUTO_FAULT_LOCATION] = chkAutoFaultLoc;
            m_ctrlList[(int)eCtrlList.BACK] = btnBack;
			
			// Focus starts on Back, the bottom entry.
			m_iCtrlFocus = (int)eCtrlList.BACK;
			frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);

            // Records the five values that Back later compares with the live configuration.
            m_bShowDARTOrig = Program.s_clsCfg.ShowDART;
            m_iLeftCursorOffsetOrig = Program.s_clsCfg.LeftCursorOffset;
            m_bTraceFilterEnableOrig = Program.s_clsCfg.TraceFilterEnable;
            m_bAutoFaultLocOrig = Program.s_clsCfg.AutoFaultLoc;
            m_bCursorOffsetActiveActualOrig = Program.s_clsCfg.CursorOffsetActiveActual;

            // In these four modes the DART, trace filter and auto fault entries are shown
            // disabled.
            if (Program.s_eMode == eMode.M_CURRENT_IMPULSE || Program.s_eMode == eMode.M_LOOP_OFF_ON ||
                 Program.s_eMode == eMode.M_VOLTAGE_DECAY || Program.s_eMode == eMode.M_TDR)
            {
                frmMTDR.s_clsDisplay.vSet_disabled(chkDART); 
                frmMTDR.s_clsDisplay.vSet_disabled(chkFilterARCTraces);
                frmMTDR.s_clsDisplay.vSet_disabled(chkAutoFaultLoc);
            }//end if

            // Cursor offset entries stay enabled in TDR mode and are disabled only in the other
            // three modes.
            if (Program.s_eMode == eMode.M_CURRENT_IMPULSE || Program.s_eMode == eMode.M_LOOP_OFF_ON ||
                 Program.s_eMode == eMode.M_VOLTAGE_DECAY)
            {
                frmMTDR.s_clsDisplay.vSet_disabled(chkCursorOffsetActive);
                frmMTDR.s_clsDisplay.vSet_disabled(btnSetCursorOffset);
            }//end if

            //Display check box values
            chkDART.Checked = Program.s_clsCfg.ShowDART;
            chkFilterARCTraces.Checked = Program.s_clsCfg.TraceFilterEnable;
			chkCursorOffsetActive.Checked = Program.s_clsCfg.CursorOffsetActiveActual;
            chkAutoFaultLoc.Checked = Program.s_clsCfg.AutoFaultLoc;

            // Places the form's bottom edge above the given point. With a border-free form (Size
            // equal to ClientSize), Y = 400 and height 359 give Top = 41.
            this.Top = m_ptForm.Y - this.Size.Height - (this.Size.Height - this.ClientSize.Height);
			// Shifts right by the border width, which is zero when Size equals ClientSize.
			this.Left = m_ptForm.X + (this.Size.Width - this.ClientSize.Width);
			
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

		private void frmPreferences_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Every key is marked handled, so none falls through to default processing.
			e.Handled = true;
			Keys key = e.KeyCode;
			if(m_eNav == eNavigate.NAV_FIELDS)
			{
				// Left calls iNext_field and Right calls iPrev_field, each wrapping or stopping as
				// the display helper decides within LAST entries.
				if(frmMTDR.s_clsDisplay.bIsLeft(key))
				{
					m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field(m_ctrlList, m_iCtrlFocus, 
						(int)eCtrlList.LAST);
				}//end if
				else if(frmMTDR.s_clsDisplay.bIsRight(key))
				{
					m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field(m_ctrlList, m_iCtrlFocus, 
						(int)eCtrlList.LAST);
				}//end if
				else if(frmMTDR.s_clsDisplay.bIsEnter(key))
				{
					// Passing true makes toggle entries copy the new configuration value back into
					// their check boxes.
					vProcess_button_press(true);
				}//end if
			}//end if
		}
		
		/// <summary>
		/// Replaces the designer captions with text from the language table. It runs before
		/// anything else in Load.
		/// </summary>
		private void vSet_form_text()
		{
			chkDART.Text = Program.s_clsLang.strGet_text(eLanguageID.DART);
			chkFilterARCTraces.Text = Program.s_clsLang.strGet_text(eLanguageID.FilterTraces);
			chkCursorOffsetActive.Text = Program.s_clsLang.strGet_text(eLanguageID.CursorOffsetActive);

			btnBack.Text = Program.s_clsLang.strGet_text(eLanguageID.Back);
			btnCableTypes.Text = Program.s_clsLang.strGet_text(eLanguageID.CableTypes);
			btnSetCursorOffset.Text = Program.s_clsLang.strGet_text(eLanguageID.SetCursorOffset);
			btnConfiguration.Text = Program.s_clsLang.strGet_text(eLanguageID.Configuration);
			btnClearData.Text = Program.s_clsLang.strGet_text(eLanguageID.ClearData);
			btnDefaults.Text = Program.s_clsLang.strGet_text(eLanguageID.Defaults);
            chkAutoFaultLoc.Text = Program.s_clsLang.strGet_text(eLanguageID.AutoFaultLocation);

        }
		
		/// <summary>
		/// Acts on the entry at m_iCtrlFocus. Filter and auto-fault changes set bReanalyze, so the
		/// analysis is rerun once after the switch.
		/// </summary>
		private void vProcess_button_press(bool bSpinKnobPress)
		{
            bool bReanalyze = false;
			switch((eCtrlList)m_iCtrlFocus)
			{
				case eCtrlList.BACK:
                    // The configuration is written only when at least one of the five recorded
                    // values differs, so leaving without changes does no write.
                    if (m_bShowDARTOrig != Program.s_clsCfg.ShowDART || m_iLeftCursorOffsetOrig != Program.s_clsCfg.LeftCursorOffset ||
                        m_bTraceFilterEnableOrig != Program.s_clsCfg.TraceFilterEnable || m_bAutoFaultLocOrig != Program.s_clsCfg.AutoFaultLoc ||
                        m_bCursorOffsetActiveActualOrig != Program.s_clsCfg.CursorOffsetActiveActual)
                    {
                        // A failed write shows the configuration's error text, and the form still
                        // closes below.
                        if (Program.s_clsCfg.eWrite() != eErrors.ERR_NONE)
                        {
                            Program.eShowMsgBox(Program.s_clsCfg.ErrMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
                        }//end if
                    }//end if
					Close();
					break;
				
				case eCtrlList.CONFIGURATION:
					m_bShowConfig = true;
					Close();
					break;
				
				case eCtrlList.CABLE_TYPES:
					// Opened modally, so the check below runs only after the dialog closes.
					// Preferences also closes if a cable type was chosen or defaults were loaded
					// or saved.
					frmCableTypes form;
					form = new frmCableTypes(m_frmMTDR);
					form.ShowDialog();
					if((form.m_bCableTypeSelected) || (form.DefaultLoadedSaved))
					{
						Close();
					}//end if
					form.Dispose();
					break;
				
				// Turning DART off clears it from both graphs. Turning it on recalculates it and
				// draws only on the graph in view, either the zoomed world graph or the main one.
				case eCtrlList.DART:
					if(Program.s_clsCfg.ShowDART)
					{
						Program.s_clsCfg.ShowDART = false;
						m_frmMTDR.m_clsGraph.vClear_DART(m_frmMTDR.m_grphCtrl);
                        m_frmMTDR.m_clsGraph.vClear_DART(m_frmMTDR.m_grphCtrlWrld);
                    }//end if
					else
					{
						Program.s_clsCfg.ShowDART = true;
                        m_frmMTDR.m_clsAnl.vCalc_DART();
                        if (m_frmMTDR.Zoom)
                        {
                            m_frmMTDR.m_clsGraph.vLoad_dart_zoom_data();
                            m_frmMTDR.m_grphCtrlWrld.vSet_y_offset(
                                3, m_frmMTDR.m_grphCtrl.iGet_y_offset(3));
                            m_frmMTDR.m_clsGraph.vDraw_DART(m_frmMTDR.m_grphCtrlWrld);
                        }//end if
                        else
                        {
                            m_frmMTDR.m_clsGraph.vDraw_DART(m_frmMTDR.m_grphCtrl);
                        }//end else
                    }//end else
					m_frmMTDR.m_grphCtrl.Redraw();
					if(bSpinKnobPress)
					{
						chkDART.Checked = Program.s_clsCfg.ShowDART;
					}//end if
					break;
				
				case eCtrlList.SET_CURSOR_OFFSET:
					// The confirm dialog takes NO as its default result, so the offset is saved
					// only on an explicit YES.
					if(Program.eShowMsgBox(Program.s_clsLang.strGet_text(eLanguageID.SureSaveCursorOffset),
						MMsgBox.eMsgType.CONFIRM, 
						(MMsgBox.eButtons.YES_NO), MMsgBox.eResults.NO) == MMsgBox.eResults.YES)
					{
						// Takes the left cursor from whichever graph is in view, the world graph
						// when zoomed.
						if(!m_frmMTDR.Zoom)
						{
							Program.s_clsCfg.LeftCursorOffset = m_frmMTDR.m_grphCtrl.LeftCurPos;
						}//end if
						else
						{
							Program.s_clsCfg.LeftCursorOffset = m_frmMTDR.m_grphCtrlWrld.LeftCurPos;
						}//end else
					}//end if
					break;

                case eCtrlList.FILTER_ARC_TRACES:
					// Turning the filter off also turns auto fault location off, because auto
					// fault location is kept only with the filter enabled.
					if(Program.s_clsCfg.TraceFilterEnable)
					{
						Program.s_clsCfg.TraceFilterEnable = false;
                        Program.s_clsCfg.AutoFaultLoc = false;
                        chkAutoFaultLoc.Checked = false;
                    }//end if
                    else
					{
						Program.s_clsCfg.TraceFilterEnable = true;
                    }//end else
					if(bSpinKnobPress)
					{
						chkFilterARCTraces.Checked = Program.s_clsCfg.TraceFilterEnable;
					}//end if
                    bReanalyze = true;
					break;
                
                case eCtrlList.CLEAR_DATA:
                    // Mode parameters are saved before the data is cleared, so the mode switches
                    // below can restore them.
                    Program.s_clsData.vSave_mode_params();
                    Program.s_clsData.vClear_all_data();
                    
                    m_frmMTDR.m_grphCtrl.ClearData();
                    m_frmMTDR.m_clsGraph.vClear_annotations();
                    int i;
                    // The length of m_mpNow.iY_Offset bounds all four offset arrays, so they are
                    // expected to be at least that long. ARC offsets go to zero and the others go
                    // back to their initial graph values.
                    for (i = 0; i < Program.s_clsData.m_mpNow.iY_Offset.Length; i++)
                    {
                        Program.s_clsData.m_mpARC.iY_Offset[i] = 0;
                        Program.s_clsData.m_mpTDR.iY_Offset[i] = m_frmMTDR.m_clsGraph.m_iInit_TDR_y_offsets[i];                        
                        Program.s_clsData.m_mpCIM.iY_Offset[i] = m_frmMTDR.m_clsGraph.m_iInit_CIM_y_offsets[i];                        
                        Program.s_clsData.m_mpVDE.iY_Offset[i] = m_frmMTDR.m_clsGraph.m_iInit_VDE_y_offsets[i];                        
                    }//end i
                    Program.s_clsData.m_mpCIM.iX_Offset = 0;
					Program.s_clsData.m_mpVDE.iX_Offset = 0;
					eMode eTempMode;
					eTempMode = Program.s_eMode;
					// The mode is switched to TDR so that vAvg_tdr runs with TDR parameters for
					// each trace. The saved mode and its parameters are then restored.
					Program.s_eMode = eMode.M_TDR;
                    Program.s_clsData.vSet_mode_params(eMode.M_TDR, eMode.M_TDR);
                    for (i = 0; i < m_frmMTDR.m_bTDRTraceNum.Length; i++)
                    {
                        Program.s_clsData.vAvg_tdr(i);
                    }//end for
					Program.s_eMode = eTempMode;
                    Program.s_clsData.vSet_mode_params(eTempMode, eTempMode);
                    // When zoomed, the world graph's cursor positions are copied to the main graph
                    // before unzooming, so the cursors keep their places.
                    if (m_frmMTDR.Zoom)
                    {
                        m_frmMTDR.m_grphCtrl.LeftCurPos = m_frmMTDR.m_grphCtrlWrld.LeftCurPos;
                        m_frmMTDR.m_grphCtrl.RightCurPos = m_frmMTDR.m_grphCtrlWrld.RightCurPos;
                        m_frmMTDR.vZoom(false);
                    }//end if                    
                    // In TDR mode only the traces flagged in m_bTDRTraceNum are redrawn. The other
                    // modes redraw their own curves after the ARC data is cleared.
                    if (Program.s_eMode == eMode.M_TDR)
                    {
                        for (i = 0; i < m_frmMTDR.m_bTDRTraceNum.Length; i++)
                        {
                            if (m_frmMTDR.m_bTDRTraceNum[i])
                            {
                                m_frmMTDR.m_clsGraph.vDraw_TDR(m_frmMTDR.m_grphCtrl, i);
                            }//end if
                        }//end for
                    }//end if
					else
					{
						if((int)Program.s_eMode == 0)
						{
							Program.s_clsData.vInit_tdr_data(m_frmMTDR.m_iTDRActiveTrace, Program.s_eMode);
							m_frmMTDR.m_clsGraph.vDraw_TDR(m_frmMTDR.m_grphCtrl, m_frmMTDR.m_iTDRActiveTrace);
						}//end if
						
						m_frmMTDR.m_clsGraph.vClear_arc_data();
                        m_frmMTDR.m_grphCtrl.ClearCurve(3);
                        if ((int)Program.s_eMode == 0)
                        {
                            m_frmMTDR.vAnalyze_data();
                            m_frmMTDR.m_clsGraph.eDraw_ARC(m_frmMTDR.m_grphCtrl, 0, 1);
                        }//end if
                        else if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
						{
							m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrl, 0, 0);
						}//end else if
						else if(Program.s_eMode == eMode.M_LOOP_OFF_ON)
						{
							if (m_frmMTDR.m_bLpOffOnTraceNum[0])
							{
								m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrl, 0, 0);
							}//end if
							if (m_frmMTDR.m_bLpOffOnTraceNum[1])
							{
								m_frmMTDR.m_clsGraph.eDraw_LpOffOn(m_frmMTDR.m_grphCtrl, 0, 1);
							}//end if
						}//end else if
						else
						{
							m_frmMTDR.m_clsGraph.eDraw_CIM_VDE(m_frmMTDR.m_grphCtrl, 0, 0);
						}//end else
					}//end else
					// The parent's file and live mode buttons are enabled again before the form
					// closes.
					m_frmMTDR.vEnable_btns_file_live_modes(true);
					Close();
					break;
                
                case eCtrlList.CURSOR_OFFSET_ACTIVE:
					// Turning the offset on moves the left cursor to the saved offset. If that
					// reaches the right cursor, the right one is pushed just past it: offset 120
					// with right at 100 puts right at 121.
					if(Program.s_clsCfg.CursorOffsetActiveActual)
					{
						Program.s_clsCfg.CursorOffsetActiveActual = false;
					}//end if
					else
					{
						Program.s_clsCfg.CursorOffsetActiveActual = true;
                        if (!m_frmMTDR.Zoom)
                        {
                            m_frmMTDR.m_grphCtrl.LeftCurPos = Program.s_clsCfg.LeftCursorOffset;
                            if (m_frmMTDR.m_grphCtrl.LeftCurPos >= m_frmMTDR.m_grphCtrl.RightCurPos)
                            {
                                m_frmMTDR.m_grphCtrl.RightCurPos = m_frmMTDR.m_grphCtrl.LeftCurPos + 1;
                            }//end if
                            m_frmMTDR.m_clsGraph.vDraw_left_cursor(m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);
                            m_frmMTDR.m_clsGraph.vDraw_right_cursor(true, m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);
						}//end if
						else
						{
							m_frmMTDR.m_grphCtrlWrld.LeftCurPos = Program.s_clsCfg.LeftCursorOffset;
							if(m_frmMTDR.m_grphCtrlWrld.LeftCurPos >= m_frmMTDR.m_grphCtrlWrld.RightCurPos)
							{
								m_frmMTDR.m_grphCtrlWrld.RightCurPos = m_frmMTDR.m_grphCtrlWrld.LeftCurPos + 1;
							}//end if
							m_frmMTDR.m_clsGraph.bDraw_zoom(0, 0);
							m_frmMTDR.m_grphCtrlWrld.Redraw();
						}//end else
					}//end else
					// While the offset is active, the left cursor is locked on both graphs.
					m_frmMTDR.m_grphCtrl.CanMoveLeftCursor = !Program.s_clsCfg.CursorOffsetActiveActual;
					m_frmMTDR.m_grphCtrlWrld.CanMoveLeftCursor = !Program.s_clsCfg.CursorOffsetActiveActual;
					if(bSpinKnobPress)
					{
						chkCursorOffsetActive.Checked = Program.s_clsCfg.CursorOffsetActiveActual;
					}//end if
					// CursorOffsetActive is kept equal to CursorOffsetActiveActual after each
					// toggle.
					Program.s_clsCfg.CursorOffsetActive = Program.s_clsCfg.CursorOffsetActiveActual;
					break;
				
				case eCtrlList.DEFAULTS:
					m_bShowDefaults = true;
					Close();
					break;

                case eCtrlList.AUTO_FAULT_LOCATION:
                    // Turning auto fault location on also forces the trace filter on and ticks its
                    // box, which keeps the same rule as the filter entry.
                    if(Program.s_clsCfg.AutoFaultLoc)
                    {
                        Program.s_clsCfg.AutoFaultLoc = false;
                    }//end if
                    else
                    {
                        Program.s_clsCfg.AutoFaultLoc = true;
                        Program.s_clsCfg.TraceFilterEnable = true;
                        chkFilterARCTraces.Checked = true;
                    }//end else
                    if(bSpinKnobPress)
                    {
                        chkAutoFaultLoc.Checked = Program.s_clsCfg.AutoFaultLoc;
                    }//end if
                    bReanalyze = true;
                    break;

            }//end switch
            // Reanalysis runs only when ARC data is present. It then draws the first entry of
            // m_uGoodARCTraces as the ARC frame on the graph in view.
            if (bReanalyze)
            {
                bReanalyze = false; // 'till next time
                if (Program.s_clsData.m_bHaveARC)
                {
                    m_frmMTDR.vAnalyze_data();
                    uint uFrame = m_frmMTDR.m_clsAnl.m_uGoodARCTraces[0];
                    m_frmMTDR.m_clsGraph.ARCFrame = m_frmMTDR.m_clsAnl.m_uGoodARCTraces[0];
                    if (!m_frmMTDR.Zoom)
                    {
                        m_frmMTDR.m_clsGraph.eDraw_ARC(m_frmMTDR.m_grphCtrl, uFrame, 1);
                    }//end if
                    else
                    {
                        m_frmMTDR.m_clsGraph.bDraw_zoom(0, 0);
                        m_frmMTDR.m_clsGraph.eDraw_ARC(m_frmMTDR.m_grphCtrlWrld, uFrame, 1);
                    }//end else
                }//end if
            }//end if
        }//end vProcess_button_press
		
		#endregion private methods
		
	} //end of frmPreferences
} //end of namespace MTDR
