using GraphCtrl;
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace MTDR
{
    public class clsGraph
    {
        #region Constants
        /// <summary>section-1*C* fifo full wait timeout value</summary>
        private const UInt16 c_uFIFOFullWaitTimeout = 10;
        // graph constants
        // ARC constants
        /// <summary>indicates the ARC TDR trace for the graph</summary>
        public const int c_iARCTDRCurve = 0;
        /// <summary>indicates the latest ARC trace for the graph</summary>
        public const int c_iARCCurve = 1;
        /// <summary>indicates the ARC average curve, if necessary</summary>
        public const int c_iARCAvgCurve = 2;
        /// <summary>indicates the DART curve trace for the graph</summary>
        public const int c_iDARTCurve = 3;
        /// <summary>indicates the total number of ARC traces in the graph</summary>
        public const int c_iARCNumTraces = 4;

        // TDR constants
        /// <summary>indicates TDR curve 1 / markers 1,6,7</summary>
        public const int c_iTDRCurve1 = 0;
        /// <summary>indicates TDR curve 2 / markers 2,3,8</summary>
        public const int c_iTDRCurve2 = 1;
        /// <summary>indicates TDR curve 3 / markers 4,5,9</summary>
        public const int c_iTDRCurve3 = 2;
        /// <summary>indicates total TDR traces in the graph</summary>
        public const int c_iTDRNumTraces = 3;

        // Current Impulse constants
        /// <summary>indicates the CIM current impulse / shut down curve</summary>
        public const int c_iCIMCurve1 = 0;

        // Voltage Decay constants
        /// <summary>indicates the VDE voltage decay</summary>
        public const int c_iVDECurve1 = 0;

        // Loop Off On Constants
        public const int c_iLpOffOnCurve1 = 0;  // before loop application / loop not present
        public const int c_iLpOffOnCurve2 = 1;  // after loop application / loop present

        #endregion
        // static variables

        private static Color s_clrCurveGreen = Color.FromArgb(108, 189, 89);
        public static Color s_clrCurvePosGreen = Color.LightGreen;
        private static Color s_clrTDR = Color.Blue;
        private static Color s_clrARC = Color.Red;
        private static Color s_clrDART = Color.Black;
        private static Color s_clrTDRTrace1 = Color.Blue;
        private static Color s_clrTDRTrace2 = Color.Red;
        private static Color s_clrTDRTrace3 = s_clrCurveGreen;
        private static Color s_clrCIMTrace1 = Color.Blue;
        private static Color s_clrVDETrace1 = Color.Blue;
        private static Color s_clrLpOffOnTrace1 = Color.Blue;
        private static Color s_clrLpOffOnTrace2 = Color.Red;
        private static string s_strTDRColor;
        private static string s_strARCColor;
        private static string s_strARCAvgColor;
        private static string s_strDARTColor;

        // member variables
        private frmMTDR m_frmMTDR;
        private uint m_uTDRFrame;
        private uint m_uARCFrame;   // current graph frame
        public uint m_uFrame;  // current graph frame
        private uint m_uNumTDRFrames;
        private int m_iUnzoomedLeftCursor;
        private int m_iUnzoomedRightCursor;
        private int m_iZoomedStartLeftCursor;
        private int m_iZoomedStartRightCursor;
        private int m_iNumZoomPoints;
        private bool m_bHaveDARTCurve;

        public uint ARCFrame
        {
            get { return m_uARCFrame; }
            set { m_uARCFrame = value; }
        }
        public uint TDRFrame
        {
            get { return m_uTDRFrame; }
            set { m_uTDRFrame = value; }
        }
        public static Color TDRColor
        {
            get { return s_clrTDR; }
        }
        public static Color ARCColor
        {
            get { return s_clrARC; }
        }
        public static Color DARTColor
        {
            get { return s_clrDART; }
        }
        public static string TDRColorText
        {
            get { return s_strTDRColor; }
        }
        public static string ARCColorText
        {
            get { return s_strARCColor; }
        }
        public static string ARCAvgColorText
        {
            get { return s_strARCAvgColor; }
        }
        public static string DARTColorText
        {
            get { return s_strDARTColor; }
        }
        public int UnZoomedLeftCursor
        {
            get { return m_iUnzoomedLeftCursor; }
        }
        public int UnZoomedRightCursor
        {
            get { return m_iUnzoomedRightCursor; }
        }
        public int ZoomedStartLeftCursor
        {
            get { return m_iZoomedStartLeftCursor; }
        }
        public int ZoomedStartRightCursor
        {
            get { return m_iZoomedStartRightCursor; }
        }
        public int NumZoomPoints
        {
            get { return m_iNumZoomPoints; }
            set { m_iNumZoomPoints = value; }
        }

        #region properties

        public Color TDRTrace1Color
        {
            get { return s_clrTDRTrace1; }
        }
        public Color TDRTrace2Color
        {
            get { return s_clrTDRTrace2; }
        }
        public Color TDRTrace3Color
        {
            get { return s_clrTDRTrace3; }
        }
        public Color CIMTrace1Color
        {
            get { return s_clrCIMTrace1; }
        }
        public Color VDETrace1Color
        {
            get { return s_clrVDETrace1; }
        }
        public Color LpOffOnTrace1Color
        {
            get { return s_clrLpOffOnTrace1; }
        }
        public Color LpOffOnTrace2Color
        {
            get { return s_clrLpOffOnTrace2; }
        }

        #endregion

        public int [] m_iInit_ARC_y_offsets = new int[c_iARCNumTraces]; // as applicable to each mode
        public int [] m_iInit_TDR_y_offsets = { 20, 0, -20, 0 }; // as applicable to each mode
        public int[] m_iInit_CIM_y_offsets = new int[4]; // as applicable to each mode
        public int[] m_iInit_VDE_y_offsets = new int[4]; // as applicable to each mode
        public int[] m_iInit_LpOffOn_y_offsets = { 20, 0, 0, 0 };

        /// <summary>
        /// Constructor for the class, initialize. 
        /// the graph control properties
        /// </summary>
        /// <param name="frmParent">Handle to the main MTDR form</param>
        public clsGraph(frmMTDR frmParent)
        {
            m_frmMTDR = frmParent;

            // initialize color strings
            s_strTDRColor = Program.s_clsLang.strGet_text(eLanguageID.Blue);
            s_strARCColor = Program.s_clsLang.strGet_text(eLanguageID.Red);
            s_strARCAvgColor = Program.s_clsLang.strGet_text(eLanguageID.Green);
            s_strDARTColor = Program.s_clsLang.strGet_text(eLanguageID.Black);


        }
        /// <summary>
        /// Initialize graph control properties (centend, max, min)
        /// </summary>
        public void vSet_up_graph(GraphCtrl.GraphCtrl grphCtrl)
        {

            grphCtrl.EnableKeyInput = false; // disable key input, frmMain handles

            // set graph Max and Min
            grphCtrl.GraphMax = 255;
            grphCtrl.GraphMin = -255;

            // set centerline position
            grphCtrl.YCenter = (Int32)((grphCtrl.GraphMax - Math.Abs(grphCtrl.GraphMin)) / 2);

            // initialize y_offsets to 0 in case something doesn't have a useful change
            grphCtrl.vReset_y_offsets();

            // set title font parameters
            grphCtrl.vSet_title_font("Arial", 12, FontStyle.Bold, Color.Black);

            // set the right cursor region font paramaters
            grphCtrl.vSet_right_cursor_font("Arial", 14, FontStyle.Bold, Color.Black);

            // set the cursor positions based on the left cursor offset from config
            // this accounts for the systems own pulse influence
            if (Program.s_clsCfg.LeftCursorOffset <= 0)
            {
                grphCtrl.LeftCurPos = 1;
            }
            else
            {
                grphCtrl.LeftCurPos = Program.s_clsCfg.LeftCursorOffset;
            }

            grphCtrl.RightCurPos = grphCtrl.LeftCurPos + 10;

            return;
        }

        /// <summary>
        /// Copy a source graph to a destination graph and all of it's attributes
        /// </summary>
        /// <param name="grphSrc"></param>
        /// <param name="grphDest"></param>
        public void vCopy_graph(GraphCtrl.GraphCtrl grphSrc, GraphCtrl.GraphCtrl grphDest)
        {
            // copy the cursor positions
            grphDest.LeftCurPos = grphSrc.LeftCurPos;
            grphDest.RightCurPos = grphSrc.RightCurPos;

            // copy cursor labels
            grphDest.RightCursorLabel = grphSrc.RightCursorLabel; //ok

            // copy titles
            grphDest.GraphTitle = grphSrc.GraphTitle; //ok
            grphDest.GraphSubTitle = grphSrc.GraphSubTitle; //ok
            grphDest.GraphSubTitleColor = grphSrc.GraphSubTitleColor; //ok

            grphDest.GraphUpperRightText = grphSrc.GraphUpperRightText; //ok
            grphDest.DisplayLeftCursorLabel = grphSrc.DisplayLeftCursorLabel; //ok

            // load all the curve data already loaded
            float[] farr;
            // Curves are copied by index, so the destination keeps the same curve slots as the
            // source.
            for (int i = 0; i < grphSrc.NumCurves; i++)
            {
                // get the array from the source graph control
                grphSrc.vGet_data(out farr, i);
                // load it into the destination graph control
                grphDest.LoadData(farr, i);
            }

            // copy the y y-_offset values to the destination graph
            grphDest.YOffset = grphSrc.YOffset;
            grphDest.TraceColors = grphSrc.TraceColors;
        }

        /// <summary>
        /// After a graph switch the graph control needs to reinitialize with some loaded data
        /// The left and right cursors need to be reset
        /// The mode property needs to be updated
        /// The data lists need to be cleared
        /// </summary>
		public void vInit_graph()
		{
			m_frmMTDR.m_grphCtrl.ModeSet = (int)eMode.M_ARC;
            m_frmMTDR.m_grphCtrl.ClearData();
		}

        /// <summary>
        /// draw the tdr curve
        /// </summary>
        /// <param name="iTrace">trace index to draw (0 to c_iTDRNumTraces-1) based on how many traces are selected</param>
        public void vDraw_TDR(GraphCtrl.GraphCtrl grphCtrl, int iTrace)
        {
            if (Program.s_clsData.AutoRange == true)
            {
                m_frmMTDR.m_grphCtrl.GraphUpperRightText = Program.s_clsLang.strGet_text(eLanguageID.AutoRanging);
            }

            // get the number of tdr frames
            this.m_uNumTDRFrames = Program.s_clsData.m_mpNow.uNumTDRFrames;

            // initializeto trace 0 by default
            this.m_uTDRFrame = 0;

            // disable the graph refresh
            grphCtrl.RefreshGraph = false;

            // load data onto the graph
            grphCtrl.LoadData(Program.s_clsData.fTDRAvg(iTrace), iGet_TDR_curve_num(iTrace));

            // set the tdr curve to the appropriate color
            grphCtrl.SetColor(iGet_TDR_curve_num(iTrace), clrGet_TDR_color(iTrace));

            // enable refresh
            grphCtrl.RefreshGraph = true;

            // set the right cursor label
            vSet_right_cursor_label(grphCtrl);
            grphCtrl.vDraw_right_cursor_label_region();

            // set the left cursor label
            vSet_left_cursor_label(grphCtrl);
            grphCtrl.vDraw_left_cursor_label_region();

            // if current frame offset exceeds graph control size
            //  set to the default vertical pixel offset for y_offset
            if ((Program.s_eMode == eMode.M_TDR) &&
                (Program.s_clsData.m_mpNow.iY_Offset[iTrace] > (m_frmMTDR.m_grphCtrl.YSize)))
            {
                grphCtrl.vSet_y_offset((int)iTrace, m_iInit_TDR_y_offsets[iTrace]);
            }

            // draw the graph
            grphCtrl.Redraw();
            return;
        }


        /// <summary>
        /// Draw the CIM curve
        /// </summary>
        public eErrors eDraw_CIM_VDE(GraphCtrl.GraphCtrl grphCtrl, uint uFrame, int iCurve)
        {
            eErrors err;

            // read the frame
            err = Program.s_clsData.eReadDataFrame(0, iCurve, iCurve);
            if (eErrors.ERR_NONE == err)
            {
                // load the CIM data
                grphCtrl.LoadData(Program.s_clsData.m_fARCDataFrame, iCurve);

                // overwrite the m_eColor value of grphCtrlMain to make task easier
                if ((iCurve == c_iCIMCurve1) || 
                    (iCurve == c_iVDECurve1))
                {
                    grphCtrl.SetColor(iCurve, s_clrCIMTrace1);
                }

                // set the right cursor label
                vSet_right_cursor_label(grphCtrl);
                grphCtrl.vDraw_right_cursor_label_region();

                // set the left cursor label
                vSet_left_cursor_label(grphCtrl);
                grphCtrl.vDraw_left_cursor_label_region();

                // draw the graph
                grphCtrl.Redraw();
            }

            return err;
        }

        /// <summary>
        /// Draw Db(Lp Off / On Delta) curve
        /// </summary>
        public eErrors eDraw_LpOffOn(GraphCtrl.GraphCtrl grphCtrl, uint uFrame, int iCurve)
        {
            eErrors err;

            // read the frame
            err = Program.s_clsData.eReadDataFrame(0, iCurve, iCurve);
            if (eErrors.ERR_NONE == err)
            {
				if (iCurve == 0)
				{
					vLoad_LpOffOn_data(iCurve, m_frmMTDR.Zoom);	
				}
				else
				{
					vLoad_LpOffOn_data(iCurve, m_frmMTDR.Zoom);
				}

                // overwrite the m_eColor value of grphCtrlMain to make task easier
                if (iCurve == 0)
                {
                        grphCtrl.SetColor(iCurve, s_clrLpOffOnTrace1);
                }
                else
                {
                        grphCtrl.SetColor(iCurve, s_clrLpOffOnTrace2);
                }

                // set the right cursor label
                vSet_right_cursor_label(grphCtrl);
                grphCtrl.vDraw_right_cursor_label_region();

                // set the left cursor label
                vSet_left_cursor_label(grphCtrl);
                grphCtrl.vDraw_left_cursor_label_region();

				if (iCurve == 1)
				{
					grphCtrl.vSet_x_offset(iCurve, Program.s_clsData.XOffset);
				}

                // draw the graph
                grphCtrl.Redraw();
            }

            return err;
        }

        /// <summary>
        /// draw the arc curve
        /// </summary>
        public eErrors eDraw_ARC(GraphCtrl.GraphCtrl grphCtrl, uint uFrame, int iCurve)
        {
            // calculate the frame based on filter settings
            if (Program.s_eMode == eMode.M_ARC)
            {
                this.m_uFrame = uFrame;
                if (Program.s_clsCfg.FilterTraces == false)
                {
                    m_uARCFrame = uFrame;
                }
                else
                {
                    // filtering traces
                    // convert the sequential m_uFrame to a good trace number
                    m_uARCFrame = m_frmMTDR.m_clsAnl.m_uGoodARCTraces[this.m_uFrame];
                }
            }
            else
            {
                m_uARCFrame = 0;
            }

            // tell the ARC group what trace is being displayed
            m_frmMTDR.vDisplay_arc_trace_num(m_uARCFrame + 1);

            // read the frame
            eErrors err = Program.s_clsData.eReadDataFrame(m_uARCFrame, iCurve, 0);
            if (eErrors.ERR_NONE == err)
            {

                // load the ARC data
                grphCtrl.LoadData(Program.s_clsData.m_fARCDataFrame, iCurve);
                if ((Program.s_clsCfg.ShowDART == true) && (Program.s_eMode == eMode.M_ARC)
                    && (Program.s_clsData.m_bHaveARC == true))
                {
                    // DART data is computed on demand the first time it is shown.
                    if (Program.s_clsData.HaveDARTData == false)
                    {
                        m_frmMTDR.m_clsAnl.vCalc_DART();
                    }
                    this.vDraw_DART(grphCtrl);
                }

                // overwrite the color value to make task easier
                grphCtrl.SetColor(iCurve, s_clrARC);

                // set the right cursor label
                vSet_right_cursor_label(grphCtrl);
                grphCtrl.vDraw_right_cursor_label_region();

                // set the left cursor label
                vSet_left_cursor_label(grphCtrl);
                grphCtrl.vDraw_left_cursor_label_region();

                // draw the graph
                grphCtrl.Redraw();
            }

            return err;
        }

        public void vDraw_DART(GraphCtrl.GraphCtrl grphCtrl)
        {
            if ((Program.s_clsCfg.ShowDART == true) && (Program.s_clsData.DARTData != null))
            {
                // create DART trace array buffer
                float[] farrDART = new float[Program.s_clsData.FrameSize];
                int i;

                // start offset for the DART trace in the array
                int iStart = (int)(m_uARCFrame * Program.s_clsData.FrameSize);
                for (i = 0; i < Program.s_clsData.FrameSize; i++)
                {
                    farrDART[i] = Program.s_clsData.DARTData[iStart];
                    iStart++;
                }
                // load it into the appropriate graph curve
                grphCtrl.LoadData(farrDART, c_iDARTCurve);
                // assign color black
                grphCtrl.SetColor(c_iDARTCurve, s_clrDART);
                m_bHaveDARTCurve = true;
            }
        }
        public void vClear_DART(GraphCtrl.GraphCtrl grphCtrl)
        {
            grphCtrl.ClearCurve(c_iDARTCurve);
            grphCtrl.Redraw();
        }


        /// <summary>
        /// Zoom into the data using the cursor values as the range
        /// Zoom is not allowed on narrower than 2 data points
        /// if NumPoints == 0 then this is a zoom in, store the current cursor
        /// values so we can restore them when zooming out
        /// </summary>
        /// <param name="iLeftChange">unused, not applicable value</param>
        /// <param name="iRightChange">unused, not applicable value</param>
        /// <returns>false if zoom failed because range too little (2 is min range)</returns>
        public bool bDraw_zoom(int iLeftChange, int iRightChange)
        {
            // m_iNumZoomPoints of 0 marks the unzoomed state: the cursors are saved and the world
            // graph's zoom range starts as the full data range.
            if (m_iNumZoomPoints == 0)
            {
                // zoom in
                // save the cursor values
                m_iUnzoomedRightCursor = m_frmMTDR.m_grphCtrl.RightCurPos;
                m_iUnzoomedLeftCursor = m_frmMTDR.m_grphCtrl.LeftCurPos;
                // Zoom-in starts from all MaxDataPoints points, counted ZoomRight - ZoomLeft + 1
                // inclusive as in the zoom-out branch below.
                m_iNumZoomPoints = m_frmMTDR.m_grphCtrl.MaxDataPoints;
                m_frmMTDR.m_grphCtrlWrld.ZoomLeft = 0;
                m_frmMTDR.m_grphCtrlWrld.ZoomRight = m_iNumZoomPoints - 1;
            }
            else
            {
                // zoom out
                m_iNumZoomPoints = (m_frmMTDR.m_grphCtrlWrld.ZoomRight - m_frmMTDR.m_grphCtrlWrld.ZoomLeft) + 1;
            }

            // A zoom range below 2 points is refused and false is returned, leaving the graph
            // unchanged.
            if (m_iNumZoomPoints > 1)	// don't zoom on less than 2 points
            {
                m_frmMTDR.m_grphCtrl.ZoomOffset = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;

                // if in arc mode, need to update the DART curve as well
                float[] farr;
                int iNumPntsToCopy;
                if (Program.s_eMode == eMode.M_ARC)
                {
                    farr = new float[m_iNumZoomPoints];
                    // if filtering is enabled then the arc data must be loaded from the previously loaded workign data
                    if ((m_frmMTDR.m_grphCtrlWrld.ZoomLeft + m_iNumZoomPoints) > Program.s_clsData.m_farrARCTDRAvg.Length)
                    {
                        iNumPntsToCopy = Program.s_clsData.m_farrARCTDRAvg.Length - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                    }
                    else
                    {
                        iNumPntsToCopy = m_iNumZoomPoints;
                    }
                    Array.Copy(Program.s_clsData.m_farrARCTDRAvg, m_frmMTDR.m_grphCtrlWrld.ZoomLeft, farr, 0, iNumPntsToCopy);
                    m_frmMTDR.m_grphCtrl.LoadData(farr, c_iARCTDRCurve);

                    // read the frame for the ARC Curve now 
                    Program.s_clsData.eReadDataFrame(m_uARCFrame, c_iARCCurve, 0);

                    //increrase performance by handling floats and arrays immediately
                    vLoad_arc_zoom_data();

                    if (m_bHaveDARTCurve == true)
                    {
                        vLoad_dart_zoom_data();
                    }
                }
                else if (Program.s_eMode == eMode.M_TDR)
                {
                    if (m_frmMTDR.m_bTDRTraceNum[0] == true)
                    {
                        farr = new float[m_iNumZoomPoints];
                        // if filtering is enabled then the arc data must be loaded from the previously loaded workign data
                        if ((m_frmMTDR.m_grphCtrlWrld.ZoomLeft + m_iNumZoomPoints) > Program.s_clsData.m_farrTDRAvg1.Length)
                        {
                            iNumPntsToCopy = Program.s_clsData.m_farrTDRAvg1.Length - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                        }
                        else
                        {
                            iNumPntsToCopy = m_iNumZoomPoints;
                        }
                        Array.Copy(Program.s_clsData.m_farrTDRAvg1, m_frmMTDR.m_grphCtrlWrld.ZoomLeft, farr, 0, iNumPntsToCopy);
                        m_frmMTDR.m_grphCtrl.LoadData(farr, c_iTDRCurve1);
                    }
                    if (m_frmMTDR.m_bTDRTraceNum[1] == true)
                    {
                        farr = new float[m_iNumZoomPoints];
                        // if filtering is enabled then the arc data must be loaded from the previously loaded workign data
                        if ((m_frmMTDR.m_grphCtrlWrld.ZoomLeft + m_iNumZoomPoints) > Program.s_clsData.m_farrTDRAvg2.Length)
                        {
                            iNumPntsToCopy = Program.s_clsData.m_farrTDRAvg2.Length - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                        }
                        else
                        {
                            iNumPntsToCopy = m_iNumZoomPoints;
                        }
                        Array.Copy(Program.s_clsData.m_farrTDRAvg2, m_frmMTDR.m_grphCtrlWrld.ZoomLeft, farr, 0, iNumPntsToCopy);
                        m_frmMTDR.m_grphCtrl.LoadData(farr, c_iTDRCurve2);
                    }
                    if (m_frmMTDR.m_bTDRTraceNum[2] == true)
                    {

                        farr = new float[m_iNumZoomPoints];
                        // if filtering is enabled then the arc data must be loaded from the previously loaded workign data
                        if ((m_frmMTDR.m_grphCtrlWrld.ZoomLeft + m_iNumZoomPoints) > Program.s_clsData.m_farrTDRAvg3.Length)
                        {
                            iNumPntsToCopy = Program.s_clsData.m_farrTDRAvg3.Length - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                        }
                        else
                        {
                            iNumPntsToCopy = m_iNumZoomPoints;
                        }
                        Array.Copy(Program.s_clsData.m_farrTDRAvg3, m_frmMTDR.m_grphCtrlWrld.ZoomLeft, farr, 0, iNumPntsToCopy);
                        m_frmMTDR.m_grphCtrl.LoadData(farr, c_iTDRCurve3);
                    }
                }
                else // current impulse mode CIM
                {
                    farr = new float[m_iNumZoomPoints];
                    if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
                    {
                        if ((m_frmMTDR.m_grphCtrlWrld.ZoomLeft + m_iNumZoomPoints) > Program.s_clsData.CIMWorkingData.Length)
                        {
                            iNumPntsToCopy = Program.s_clsData.CIMWorkingData.Length - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                        }
                        else
                        {
                            iNumPntsToCopy = m_iNumZoomPoints;
                        }
                        Array.Copy(Program.s_clsData.CIMWorkingData, m_frmMTDR.m_grphCtrlWrld.ZoomLeft, farr, 0, iNumPntsToCopy);
                        m_frmMTDR.m_grphCtrl.LoadData(farr, c_iCIMCurve1);
                    }
					else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
					{
						if (m_frmMTDR.m_bLpOffOnTraceNum[0] == true)
						{
							vLoad_LpOffOn_data(0, true);
						}					

						if (m_frmMTDR.m_bLpOffOnTraceNum[1] == true)
						{
							vLoad_LpOffOn_data(1, true);
						}
 					}
                    else  // VDE mode
                    {
                        if ((m_frmMTDR.m_grphCtrlWrld.ZoomLeft + m_iNumZoomPoints) > Program.s_clsData.VDEWorkingData.Length)
                        {
                            iNumPntsToCopy = Program.s_clsData.VDEWorkingData.Length - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
                        }
                        else
                        {
                            iNumPntsToCopy = m_iNumZoomPoints;
                        }
                        Array.Copy(Program.s_clsData.VDEWorkingData, m_frmMTDR.m_grphCtrlWrld.ZoomLeft, farr, 0, iNumPntsToCopy);
                        m_frmMTDR.m_grphCtrl.LoadData(farr, c_iVDECurve1);
                    }
                }

                // set the left and right cursors to the zoom values
                m_frmMTDR.m_grphCtrl.LeftCurPos = m_frmMTDR.m_grphCtrlWrld.LeftCurPos - m_frmMTDR.m_grphCtrl.ZoomOffset;
                m_frmMTDR.m_grphCtrl.RightCurPos = m_frmMTDR.m_grphCtrlWrld.RightCurPos - m_frmMTDR.m_grphCtrl.ZoomOffset;

                // redraw the graph control
                m_frmMTDR.m_grphCtrl.Redraw();

                // DoEvents lets the redraw paint before the cursor regions are drawn over it.
                Application.DoEvents();

                // call this function to determine if the right cursor goes off screen
                vDraw_right_cursor(false, m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);

                // redraw the left cursor
                vDraw_left_cursor(m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);

            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Public function to force a redraw to the main graph control only from the zoomed version
        /// </summary>
        public void vDraw_unzoomed()
        {
            // Resetting the point count to 0 marks the unzoomed state, so the next bDraw_zoom is
            // treated as a zoom-in.
            m_iNumZoomPoints = 0; // needed for other private members
            m_frmMTDR.m_grphCtrl.RightCurPos = m_frmMTDR.m_grphCtrlWrld.RightCurPos;
            m_frmMTDR.m_grphCtrl.LeftCurPos = m_frmMTDR.m_grphCtrlWrld.LeftCurPos;

            m_frmMTDR.m_grphCtrl.ZoomOffset = 0;
            m_frmMTDR.m_grphCtrl.ZoomLeft = 0;
            m_frmMTDR.m_grphCtrl.ZoomRight = 0;
            m_frmMTDR.m_grphCtrlWrld.ZoomLeft = 0;
            m_frmMTDR.m_grphCtrlWrld.ZoomRight = 0;

            // clear the data in the world grph
            m_frmMTDR.m_grphCtrlWrld.ClearData();

            if (Program.s_eMode == eMode.M_ARC)
            {
                m_frmMTDR.m_grphCtrl.LoadData(Program.s_clsData.m_farrARCTDRAvg, c_iARCTDRCurve);
                m_frmMTDR.m_grphCtrl.LoadData(Program.s_clsData.m_fARCDataFrame, c_iARCCurve);
                if (m_bHaveDARTCurve == true)
                {
                    vDraw_DART(m_frmMTDR.m_grphCtrl);
                }
            }
            else if (Program.s_eMode == eMode.M_TDR)
            {
                m_frmMTDR.m_grphCtrl.LoadData(Program.s_clsData.m_farrTDRAvg1, c_iTDRCurve1);
                m_frmMTDR.m_grphCtrl.LoadData(Program.s_clsData.m_farrTDRAvg2, c_iTDRCurve2);
                m_frmMTDR.m_grphCtrl.LoadData(Program.s_clsData.m_farrTDRAvg3, c_iTDRCurve3);
            }
            else 
            {
                float[] farr;
                if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
                {
                    farr = new float[Program.s_clsData.FrameSize];
                    // Only FrameSize points are copied, so the working data must hold at least one
                    // frame.
                    Array.Copy(Program.s_clsData.CIMWorkingData, farr, farr.Length);
                    m_frmMTDR.m_grphCtrl.LoadData(farr, c_iCIMCurve1);
                }
				else if (Program.s_eMode == eMode.M_LOOP_OFF_ON)
				{

					// Redraw the LoffOn curve only if it is already defined
					if (m_frmMTDR.m_bLpOffOnTraceNum[0] == true)
					{
						eDraw_LpOffOn(m_frmMTDR.m_grphCtrl, 0, c_iLpOffOnCurve1);
					}
						
					if (m_frmMTDR.m_bLpOffOnTraceNum[1] == true)
					{
						eDraw_LpOffOn(m_frmMTDR.m_grphCtrl, 0, c_iLpOffOnCurve2);
					}
				}
                else 
                {
                    farr = new float[Program.s_clsData.FrameSize];
                    Array.Copy(Program.s_clsData.VDEWorkingData, farr, farr.Length);
                    m_frmMTDR.m_grphCtrl.LoadData(farr, c_iVDECurve1);
                }
            }

            // call this function to determine if the right cursor goes off screen
            vDraw_right_cursor(false, m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);

            // redraw the left cursor
            vDraw_left_cursor(m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);
        }

		public void vLoad_cim_vde_zoom_data(int iCurve)
		{
			int ii, j;
			int iXOffset = m_frmMTDR.m_grphCtrlWrld.iGet_x_offset(iCurve);

			// Get the values for the offset into the implse array
			int iCurveIX;
			// A positive x offset shifts the curve right; in zoomed view the shift is measured
			// from ZoomLeft and clamped at 0. E.g. offset 300 with ZoomLeft 100 gives 200.
			if (iXOffset > 0)
			{
				iCurveIX = iXOffset - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
				if (iCurveIX < 0)
					iCurveIX = 0;
			}
			else
			{
				iCurveIX = 0;
			}

			// When the curve's shifted start lies past the zoom window's left edge, the copy
			// starts at sample 0 and the graph shifts it right by iCurveIX instead.
			if (iCurveIX > m_frmMTDR.m_grphCtrlWrld.ZoomLeft)
			{
				j = 0;
			}
			else
			{
				// Otherwise the copy starts inside the curve at the zoom window's left edge less
				// the curve's own offset, clamped at 0.
				j = m_frmMTDR.m_grphCtrlWrld.ZoomLeft - iXOffset;
				if (j < 0)
				{
					j = 0;
				}
			}

			int iNumZoomPnts;
			// The zoom width is clipped so the copy never reads past the end of the ARC frame;
			// e.g. a 1000-point frame with j = 950 and 200 zoom points gives 50 points.
			if((Program.s_clsData.m_fARCDataFrame.Length - j) < m_iNumZoomPoints)
			{
				iNumZoomPnts = Program.s_clsData.m_fARCDataFrame.Length - j;
			}
			else
			{
				iNumZoomPnts = m_iNumZoomPoints;
			}

			if (iNumZoomPnts > 1)	// don't zoom on less than 2 points
			{
				if (Program.s_eMode == eMode.M_CURRENT_IMPULSE)
				{
					float[] fWorkingImpl = new float[iNumZoomPnts];
                    // The loop stops at whichever comes first, the zoom width or the end of the
                    // ARC frame, so the buffer of iNumZoomPnts entries is never overrun.
                    for (ii = 0; ii < m_iNumZoomPoints && j < Program.s_clsData.m_fARCDataFrame.Length; ii++, j++)
                    {
                        fWorkingImpl[ii] = Program.s_clsData.CIMWorkingData[j];
                    }
                    // this is for the VDE values and the Shut down valuse
					m_frmMTDR.m_grphCtrl.LoadData(fWorkingImpl, iCurve);
					m_frmMTDR.m_grphCtrl.vSet_x_offset(iCurve, iCurveIX);
				}
				else // VDE mode
				{
					float[] fWorkingImpl = new float[iNumZoomPnts];
                    // this is for the VDE values and the Shut down valuse
                    for (ii = 0; ii < m_iNumZoomPoints && j < Program.s_clsData.m_fARCDataFrame.Length; ii++, j++)
                    {
                        fWorkingImpl[ii] = Program.s_clsData.VDEWorkingData[j];
                    }
                    // this is for the VDE values and the Shut down valuse
                    m_frmMTDR.m_grphCtrl.LoadData(fWorkingImpl, iCurve);
                    m_frmMTDR.m_grphCtrl.vSet_x_offset(iCurve, iCurveIX);
				}
			}
		}



		public void vLoad_LpOffOn_data(int iCurve, bool bZoom)
		{
			int ii, j;

			if (iCurve == 0)  // Loop OFF   before the application of loop		
			{

				j = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;

				if (bZoom == true)
				{
					j = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;

					// Slide the start back so a full zoom window still fits the loop-off frame;
					// e.g. 1000 points, ZoomLeft 950 and 200 zoom points gives j = 800.
					if ((j + m_iNumZoomPoints) > Program.s_clsData.m_fLpOffOnDataFrame1.Length)
					{
						j = Program.s_clsData.m_fLpOffOnDataFrame1.Length - m_iNumZoomPoints;
					}
					if (j < 0)
					{
						j = 0;
					}

					int iNumZoomPnts;
					if ((Program.s_clsData.m_fLpOffOnDataFrame1.Length - j) < m_iNumZoomPoints)
					{
						iNumZoomPnts = Program.s_clsData.m_fLpOffOnDataFrame1.Length - j;
					}
					else
					{
						iNumZoomPnts = m_iNumZoomPoints;
					}

					// do the data for the main screen
					float[] fWorkingLoOnDta = new float[iNumZoomPnts];
					Array.Copy(Program.s_clsData.m_fLpOffOnDataFrame1, j, fWorkingLoOnDta, 0, iNumZoomPnts);
					m_frmMTDR.m_grphCtrl.LoadData(fWorkingLoOnDta, iCurve);

					// do the data for the zoomed in screen
					fWorkingLoOnDta = new float[Program.s_clsData.m_fLpOffOnDataFrame1.Length];
					Array.Copy(Program.s_clsData.m_fLpOffOnDataFrame1, 0, fWorkingLoOnDta, 0, Program.s_clsData.m_fLpOffOnDataFrame1.Length);
					m_frmMTDR.m_grphCtrlWrld.LoadData(fWorkingLoOnDta, iCurve);
				}
				else
				{
					float[] fWorkingLoOnDta = new float[Program.s_clsData.m_fLpOffOnDataFrame1.Length];

					// In the unzoomed path j is ZoomLeft, and the copy is a full frame length, so
					// it only fits when ZoomLeft is 0.
					Array.Copy(Program.s_clsData.m_fLpOffOnDataFrame1, j, fWorkingLoOnDta, 0, Program.s_clsData.m_fLpOffOnDataFrame1.Length);
					m_frmMTDR.m_grphCtrl.LoadData(fWorkingLoOnDta, iCurve);
				}
			}

			else // Loop ON	after the application of loop
			{
				
				if (bZoom == true)
				{
					// For the loop-on curve, XOffset is the shift between the two loop curves; the
					// sign decides whether the data is trimmed at its start or drawn shifted right
					// on the graph.
					int iWorkingXOffset = Program.s_clsData.XOffset;
					int iStartPnt = 0;
					int iNumPnts = m_iNumZoomPoints;

					if (iWorkingXOffset == 0)
					{
						iNumPnts = m_iNumZoomPoints;
						iStartPnt = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
					}
					else
					{
						// A negative offset means the curve starts early: the graph offset is set
						// to 0 and |XOffset| leading samples are skipped. E.g. XOffset -40 with
						// ZoomLeft 100 starts at sample 140.
						if (iWorkingXOffset < 0)
						{
							m_frmMTDR.m_grphCtrl.vSet_x_offset(iCurve, 0);

							if (m_frmMTDR.m_grphCtrlWrld.ZoomLeft == 0)
							{
								iStartPnt = -iWorkingXOffset;
							}
							else
							{
								iStartPnt = -iWorkingXOffset + m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
							}

							iNumPnts = Program.s_clsData.m_fLpOffOnDataFrame2.Length - iStartPnt;

							if (iNumPnts > m_iNumZoomPoints)
							{
								iNumPnts = m_iNumZoomPoints;
							}
						}
						else
						{
							// A positive offset is made relative to the zoom window; once ZoomLeft
							// has passed the shift point it clamps to 0 and the copy starts inside
							// the data.
							iWorkingXOffset = iWorkingXOffset - m_frmMTDR.m_grphCtrlWrld.ZoomLeft;

							if (iWorkingXOffset < 0)
							{
								iWorkingXOffset = 0;
							}

							m_frmMTDR.m_grphCtrl.vSet_x_offset(iCurve, iWorkingXOffset);

							if (iWorkingXOffset > 0)
							{
								iStartPnt = 0;
								// While the shift is still inside the window, only the width left
								// after the shift is filled. E.g. 200 zoom points with shift 50
								// copies 150 samples.
								iNumPnts = m_iNumZoomPoints - iWorkingXOffset;
							}
							else
							{
								// Here ZoomLeft is at or past XOffset, so the start index is never
								// negative.
								iStartPnt = m_frmMTDR.m_grphCtrlWrld.ZoomLeft - Program.s_clsData.XOffset;
								iNumPnts = Program.s_clsData.m_fLpOffOnDataFrame2.Length - iStartPnt;
							}

							if (iNumPnts > m_iNumZoomPoints)
							{
								iNumPnts = m_iNumZoomPoints;
							}
						}
					}

					// do the data for the main screen
					float[] fWorkingLoOnDta = new float[iNumPnts];
					Array.Copy(Program.s_clsData.LpOffOnWorkingData2, iStartPnt, fWorkingLoOnDta, 0, iNumPnts);
					m_frmMTDR.m_grphCtrl.LoadData(fWorkingLoOnDta, iCurve);

					// do the data for the zoomed in screen
					iNumPnts = Program.s_clsData.m_fLpOffOnDataFrame2.Length;
					// The world graph shows the whole loop-on curve less the positive shift, the
					// part that is drawn shifted right.
					if (iWorkingXOffset > 0)
					{
						iNumPnts = iNumPnts - iWorkingXOffset;
					}
					fWorkingLoOnDta = new float[iNumPnts];
					Array.Copy(Program.s_clsData.LpOffOnWorkingData2, 0, fWorkingLoOnDta, 0, iNumPnts);
					m_frmMTDR.m_grphCtrlWrld.LoadData(fWorkingLoOnDta, iCurve);
				}
				else
				{
					// Unzoomed, a positive shift trims |XOffset| samples so the shifted curve ends
					// with the frame; a negative shift keeps the full length.
					int iNumPnts = Program.s_clsData.m_fLpOffOnDataFrame2.Length - Math.Abs(Program.s_clsData.XOffset);

					if (Program.s_clsData.XOffset < 0)
					{
						iNumPnts = Program.s_clsData.m_fLpOffOnDataFrame2.Length;
					}

					float[] fWorkingLoffOnDta = new float[iNumPnts];

					Array.Copy(Program.s_clsData.LpOffOnWorkingData2, 0, fWorkingLoffOnDta,	0, iNumPnts);
					m_frmMTDR.m_grphCtrl.LoadData(fWorkingLoffOnDta, iCurve);
				}
			}
		}

        /// <summary>
        /// Load the zoomed range of the current ARC trace into the main graph
        /// </summary>
        public void vLoad_arc_zoom_data()
        {
            float[] farrZoom = new float[m_iNumZoomPoints];
            int i;
            int j = m_frmMTDR.m_grphCtrlWrld.ZoomLeft;
            for (i = 0; i < m_iNumZoomPoints && j < Program.s_clsData.m_fARCDataFrame.Length; i++, j++)
            {
                farrZoom[i] = Program.s_clsData.m_fARCDataFrame[j];
            }
            m_frmMTDR.m_grphCtrl.LoadData(farrZoom, c_iARCCurve);
        }

        /// <summary>
        /// Load the zoomed range of the current DART trace into the main graph
        /// </summary>
        public void vLoad_dart_zoom_data()
        {
            if (Program.s_clsCfg.ShowDART == true)
            {
                float[] farrZoom = new float[m_iNumZoomPoints];
                // start offset for the zoomed DART trace in the array
                int iStart = m_frmMTDR.m_grphCtrlWrld.ZoomLeft + (int)(m_uARCFrame * Program.s_clsData.FrameSize);
                Array.Copy(Program.s_clsData.m_farrDART, iStart, farrZoom, 0, m_iNumZoomPoints);
                m_frmMTDR.m_grphCtrl.LoadData(farrZoom, c_iDARTCurve);
                m_frmMTDR.m_grphCtrl.SetColor(c_iDARTCurve, s_clrDART);
            }
        }
	
		public eErrors eNext_arc_trace()
        {
            eErrors err = eErrors.ERR_NONE;
            uint m_uNumGoodArcTraces;
            if (Program.s_clsCfg.FilterTraces == false)
            {
                // Unfiltered stepping wraps from the last frame back to frame 0.
                if (m_uARCFrame < (Program.s_clsData.NumFrames - 1))
                {
                    // increment
                    this.m_uFrame++;
                    m_uARCFrame++;
                }
                else
                {
                    // unfiltered, index to first frame (0)
                    m_uARCFrame = 0;
                    this.m_uFrame = 0;
                }
            }
            else
            {
                // filtered mode
                m_uNumGoodArcTraces = m_frmMTDR.m_clsAnl.m_uNumGoodARCTraces;
                // Filtered stepping counts over good traces only and wraps to 0 after the last
                // one.
                if (this.m_uFrame < (m_uNumGoodArcTraces - 1))
                {
                    // increment
                    this.m_uFrame++;
                }
                else
                {
                    // index to first frame (0)
                    this.m_uFrame = 0;
                }
                // convert the sequential m_uFrame to a good trace number
                m_uARCFrame = m_frmMTDR.m_clsAnl.m_uGoodARCTraces[this.m_uFrame];
            }
            err = Program.s_clsData.eReadDataFrame(m_uARCFrame, c_iARCCurve, 0);
            if (eErrors.ERR_NONE == err)
            {
                m_frmMTDR.m_grphCtrl.LoadData(Program.s_clsData.m_fARCDataFrame, c_iARCCurve);
                if (m_frmMTDR.Zoom == false)
                {
                    // if zoom, need to update the main graph & zoom graph DART curve
                    if (m_bHaveDARTCurve == true)
                    {
                        vDraw_DART(m_frmMTDR.m_grphCtrl);
                    }
                }
                else
                {
                    // update zoom data
                    vLoad_arc_zoom_data();
                    vLoad_dart_zoom_data();
                    m_frmMTDR.m_grphCtrlWrld.LoadData(Program.s_clsData.m_fARCDataFrame, c_iARCCurve);
                    if (m_bHaveDARTCurve == true)
                    {
                        vDraw_DART(m_frmMTDR.m_grphCtrlWrld);
                    }
                }
                // clear the text that tells user the frame is invalid
                m_frmMTDR.m_grphCtrl.GraphUpperRightText = "";
                // redraw arc portion of graph
                m_frmMTDR.m_grphCtrl.Redraw();
                if (m_frmMTDR.Zoom == true)
                {
                    // redraw the zoom portion
                    m_frmMTDR.m_grphCtrlWrld.Redraw();
                }
            }
            return err;
        }

        public eErrors ePrev_arc_trace()
        {
            eErrors err = eErrors.ERR_NONE;
            if (Program.s_clsCfg.FilterTraces == false)
            {
                if (m_uARCFrame > 0)
                {
                    // decrement
                    this.m_uFrame--;
                    m_uARCFrame--;
                }
                else
                {
                    // unfiltered, index to last frame 
                    m_uARCFrame = Program.s_clsData.NumFrames - 1;
                    this.m_uFrame = Program.s_clsData.NumFrames - 1;
                }
            }
            else
            {   // filtered
                if (this.m_uFrame > 0)
                {
                    // decrement
                    this.m_uFrame--;
                }
                else
                {
                    // With no good traces the unsigned count minus 1 wraps round; the cast to int
                    // catches that and clamps to frame 0.
                    m_uARCFrame = m_frmMTDR.m_clsAnl.m_uNumGoodARCTraces - 1;
                    if ((int)m_uARCFrame < 0)
                    {
                        m_uARCFrame = 0;
                    }
                    // index to last frame 
                    this.m_uFrame = m_uARCFrame;
                }
                // convert the sequential m_uFrame to a good trace number
                m_uARCFrame = m_frmMTDR.m_clsAnl.m_uGoodARCTraces[this.m_uFrame];
            }
            err = Program.s_clsData.eReadDataFrame(m_uARCFrame, c_iARCCurve, 0);
            // A frame that cannot be read leaves the graph and its text as they are.
            if (eErrors.ERR_NONE != err)
            {
                return err;
            }
            if (m_frmMTDR.Zoom == false)
            {
                // data unzoomed, do main graph only
                m_frmMTDR.m_grphCtrl.LoadData(Program.s_clsData.m_fARCDataFrame, c_iARCCurve);
                if (m_bHaveDARTCurve == true)
                {
                    vDraw_DART(m_frmMTDR.m_grphCtrl);
                }
            }
            else
            {
                // update the zoom data and load it
                vLoad_arc_zoom_data();
                vLoad_dart_zoom_data();
                m_frmMTDR.m_grphCtrlWrld.LoadData(Program.s_clsData.m_fARCDataFrame, c_iARCCurve);
                if (m_bHaveDARTCurve == true)
                {
                    vDraw_DART(m_frmMTDR.m_grphCtrlWrld);
                }
            }
            // clear the text that tells user the frame is invalid
            m_frmMTDR.m_grphCtrl.GraphUpperRightText = "";
            // redraw the graph
            m_frmMTDR.m_grphCtrl.Redraw();

            if (m_frmMTDR.Zoom == true)
            {
                // redraw the zoom portion
                m_frmMTDR.m_grphCtrlWrld.Redraw();
            }
            return err;
        }

        public void vClear_arc_data()
        {
            // clear the arc average and the current arc trace
            m_frmMTDR.m_grphCtrl.ClearCurve(c_iARCAvgCurve);
            m_frmMTDR.m_grphCtrl.GraphUpperRightText = "";

            m_frmMTDR.m_grphCtrl.ClearCurve(c_iARCCurve);
            m_frmMTDR.m_grphCtrlWrld.ClearCurve(c_iARCAvgCurve);
            m_frmMTDR.m_grphCtrlWrld.ClearCurve(c_iARCCurve);
        }


        public void vDec_left_cursor(int iDecAmt)
        {
            // decrement left cursor
            int iLeftPos;
            // make sure we don't decrement into negative numbers
            if (m_frmMTDR.Zoom == true)
            {
                iLeftPos = m_frmMTDR.m_grphCtrlWrld.LeftCurPos;
            }
            else
            {
                iLeftPos = m_frmMTDR.m_grphCtrl.LeftCurPos;
            }

            // Positions come from the world graph while zoomed, since that one holds unshifted
            // data indexes; the same step is applied to both graphs, keeping them ZoomOffset
            // apart.
            if ((iLeftPos - iDecAmt) < 0)
            {
                // don't move the left cursor below 0, adjust the dec amt
                iDecAmt = iLeftPos - 0;
            }

            // only decrement if the left cursor is still above 0
            if (iDecAmt > 0)
            {
                // decrement the left cursor to the new position
                m_frmMTDR.m_grphCtrl.LeftCurPos = m_frmMTDR.m_grphCtrl.LeftCurPos - iDecAmt;
                m_frmMTDR.m_grphCtrlWrld.LeftCurPos = m_frmMTDR.m_grphCtrlWrld.LeftCurPos - iDecAmt;

                vDraw_left_cursor(m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);
            }
        }
        public void vInc_left_cursor(int iIncAmt)
        {
            GraphCtrl.GraphCtrl grphCtrl;
            int iCurPos, iRightPos;


            // increment left cursor
            if (m_frmMTDR.Zoom == false)
            {
                grphCtrl = m_frmMTDR.m_grphCtrl;
            }
            else
            {
                grphCtrl = m_frmMTDR.m_grphCtrlWrld;
            }
            iCurPos = grphCtrl.LeftCurPos;
            iRightPos = grphCtrl.RightCurPos;
            // The left cursor is kept below the right cursor; the positions come from the world
            // graph while zoomed, because main-graph positions are shifted by ZoomOffset.
            if ((iIncAmt + iCurPos) >= iRightPos)
            {
                // left cursor would reach the right cursor, adjust the inc amt
                iIncAmt = iRightPos - iCurPos - 1;
            }

            // only increment if the left cursor is still below the right cursor
            if (iIncAmt > 0)
            {
                // increment the current cursor to the new position
                m_frmMTDR.m_grphCtrl.LeftCurPos = m_frmMTDR.m_grphCtrl.LeftCurPos + iIncAmt;
                m_frmMTDR.m_grphCtrlWrld.LeftCurPos = m_frmMTDR.m_grphCtrlWrld.LeftCurPos + iIncAmt;

                vDraw_left_cursor(m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);
            }
        }

        public void vDec_right_cursor(int iDecAmt)
        {
            // decrement right cursor
            GraphCtrl.GraphCtrl grphCtrl = m_frmMTDR.m_grphCtrl;
            int iRightPos = grphCtrl.RightCurPos;
            int iLeftPos = grphCtrl.LeftCurPos;

			// The right cursor may not reach or pass the left cursor; the step is cut so it stops
			// one point right of it, and next to it nothing moves.
			if ((iRightPos - iDecAmt) <= iLeftPos)
            {
                // right cursor is too close to the left cursor, adjust the dec amt
				iDecAmt = (iRightPos - iLeftPos - 1);
            }

            // only decrement if the right cursor is not too close to the left cursor
            if (iDecAmt > 0)
            {
                // decrement the current cursor to the new position
                m_frmMTDR.m_grphCtrl.RightCurPos = m_frmMTDR.m_grphCtrl.RightCurPos - iDecAmt;

                bool bZoomJump; // if the right cursor jumps off screen, need to know for cursor position calc
                if (true == m_frmMTDR.Zoom)
                {
                    // bZoomJump is set only when this step brings the right cursor back from
                    // beyond the zoom window into it, so the main graph is fully redrawn.
                    if ((m_frmMTDR.m_grphCtrlWrld.RightCurPos > m_frmMTDR.m_grphCtrlWrld.ZoomRight) &&
                        (m_frmMTDR.m_grphCtrlWrld.RightCurPos - iDecAmt <= m_frmMTDR.m_grphCtrlWrld.ZoomRight))
                    {
                        bZoomJump = true;
                    }
                    else
                    {
                        bZoomJump = false;
                    }
                }
                else
                {
                    bZoomJump = false;
                }
                m_frmMTDR.m_grphCtrlWrld.RightCurPos = m_frmMTDR.m_grphCtrlWrld.RightCurPos - iDecAmt;

                // call this function to determine if the right cursor goes off screen
                vDraw_right_cursor(bZoomJump, m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);
            }
        }
        public void vInc_right_cursor(int iIncAmt)
        {
            // we should check whether moving this cursor would make the graph go past its right edge
            int	iOldRightCursorPos = m_frmMTDR.m_grphCtrl.RightCurPos;
            int	iMaxDataPnt;

            if ((eMode.M_ARC == Program.s_eMode) || (Program.s_eMode == eMode.M_TDR))
            {
                // 131072 is the data-point ceiling for the right cursor in ARC and TDR modes;
                // other modes double it at RangeIndex 11.
                iMaxDataPnt = 131072;
            }
            else
            {
                if (Program.s_clsData.RangeIndex == 11)
                {
                    iMaxDataPnt = 131072 * 2;
                }
                else
                {
                    iMaxDataPnt = 131072;
                }
            }

            // Clamp so the right cursor stays at least one point below the ceiling; e.g. a ceiling
            // of 131072 with the cursor at 131070 and a step of 5 moves it 1.
            if ((iIncAmt + iOldRightCursorPos) >= iMaxDataPnt)
            {
                iIncAmt = (int)(iMaxDataPnt - iOldRightCursorPos) - 1;
            }

            // Increment amount can't be 0
            if (iIncAmt > 0)
            {
                // increment the current cursor to the new position
                m_frmMTDR.m_grphCtrl.RightCurPos = m_frmMTDR.m_grphCtrl.RightCurPos + iIncAmt;

                m_frmMTDR.m_grphCtrlWrld.RightCurPos = m_frmMTDR.m_grphCtrlWrld.RightCurPos + iIncAmt;

                // call this function to determine if the right cursor goes off screen
                vDraw_right_cursor(false,m_frmMTDR.m_grphCtrl, m_frmMTDR.m_grphCtrlWrld);
            }
        }

    /// <summary>
    /// Draw the right cursor and redraw all respective labels
    /// </summary>
    public void vDraw_right_cursor(bool bRedrawMainGraph, 
            GraphCtrl.GraphCtrl grphCtrl, GraphCtrl.GraphCtrl grphCtrlWrld)
        {
            // Jump the right cursor off screen
            if (m_frmMTDR.Zoom == true && grphCtrlWrld != null)
            {
                // Clear the label and draw it empty first, then draw the cursor region twice
                // before setting the new label; DoEvents lets each paint finish so an old label is
                // not left behind on screen.
                grphCtrlWrld.RightCursorLabel = System.String.Empty;
                grphCtrlWrld.vDraw_right_cursor_label_region();
                Application.DoEvents();
                grphCtrlWrld.vDraw_right_cursor_region();
                Application.DoEvents();
                grphCtrlWrld.vDraw_right_cursor_region();
                Application.DoEvents();
                vSet_right_cursor_label(grphCtrlWrld);
                grphCtrlWrld.vDraw_right_cursor_label_region();
                Application.DoEvents();
            }
            if (grphCtrl != null)
            {
                if (false != bRedrawMainGraph)
                {
                    grphCtrl.Redraw();
                    Application.DoEvents();
                }
                // Jump the right cursor off screen
                grphCtrl.RightCursorLabel = System.String.Empty;
                grphCtrl.vDraw_right_cursor_label_region();
                Application.DoEvents();
                grphCtrl.vDraw_right_cursor_region();
                Application.DoEvents();
                grphCtrl.vDraw_right_cursor_region();
                Application.DoEvents();
                vSet_right_cursor_label(grphCtrl);
                grphCtrl.vDraw_right_cursor_label_region();
                Application.DoEvents();
            }
        } // end vDraw_right_cursor( ... )

        /// <summary>
        /// Draw the left cursor and redraw all respective labels
        /// </summary>
        /// <param name="grphCtrl">primary graph</param>
        /// <param name="grphCtrlWrld">zoom graph</param>
        public void vDraw_left_cursor(GraphCtrl.GraphCtrl grphCtrl, GraphCtrl.GraphCtrl grphCtrlWrld)
        {
            vSet_right_cursor_label(m_frmMTDR.m_grphCtrl);
            if (m_frmMTDR.Zoom == true && grphCtrlWrld != null)
            {
                // draw the zoomed left cursor
                vSet_right_cursor_label(grphCtrlWrld);
                grphCtrlWrld.vDraw_left_cursor_region();
                System.Windows.Forms.Application.DoEvents();

                //if data pnt is >= maxdatapts we must jump it off screen
                if (grphCtrlWrld.LeftCurPos < grphCtrlWrld.MaxDataPoints)
                {
                    if (grphCtrlWrld.LeftCursorLabel != "")
                    {
                        grphCtrlWrld.LeftCursorLabel = System.String.Empty;
                        grphCtrlWrld.vDraw_left_cursor_label_region();
                        System.Windows.Forms.Application.DoEvents();
                    }
                }			            

                // has to have the first DoEvents() above to make this one work
                // jump the right cursor off screen
                grphCtrlWrld.RightCursorLabel = System.String.Empty;
                grphCtrlWrld.vDraw_right_cursor_label_region();
                System.Windows.Forms.Application.DoEvents();			

                // draw the dynamic right cursor
                vSet_right_cursor_label(grphCtrlWrld);
                grphCtrlWrld.vDraw_right_cursor_label_region();
                System.Windows.Forms.Application.DoEvents();

                if (grphCtrlWrld.LeftCurPos < grphCtrlWrld.MaxDataPoints)
                {
                    grphCtrlWrld.vDraw_left_cursor_region();
                    System.Windows.Forms.Application.DoEvents();
                }
                else
                {
                    //keeps the 'L>' on the screen when first moving cursor after zoom
                    vSet_left_cursor_label(grphCtrlWrld);
                    grphCtrlWrld.vDraw_left_cursor_label_region();
                    System.Windows.Forms.Application.DoEvents();
                }
            }

            if(grphCtrl != null)
            {
                // draw the primary left cursor
                grphCtrl.vDraw_left_cursor_region();
                System.Windows.Forms.Application.DoEvents();

                //if data pnt is >= maxdatapts we must jump it off screen
                if (grphCtrl.LeftCurPos < grphCtrl.MaxDataPoints)
                {
                    if (grphCtrl.LeftCursorLabel != "")
                    {
                        grphCtrl.LeftCursorLabel = System.String.Empty;
                        grphCtrl.vDraw_left_cursor_label_region();
                        System.Windows.Forms.Application.DoEvents();
                    }
                }

                // draw the dynamic right cursor
                grphCtrl.RightCursorLabel = System.String.Empty;
                grphCtrl.vDraw_right_cursor_label_region();
                System.Windows.Forms.Application.DoEvents();	

                vSet_right_cursor_label(grphCtrl);
                grphCtrl.vDraw_right_cursor_label_region();
                System.Windows.Forms.Application.DoEvents();

                // check again to make sure the data pnt is not off screen again
                if (grphCtrl.LeftCurPos < grphCtrl.MaxDataPoints)
                {
                    grphCtrl.vDraw_left_cursor_region();
                    System.Windows.Forms.Application.DoEvents();
                }

                // jump the left cursor off screen, redraw the label
                vSet_left_cursor_label(grphCtrl);
                grphCtrl.vDraw_left_cursor_label_region();
                System.Windows.Forms.Application.DoEvents();	
            }
        } // end vDraw_left_cursor( ... )
        public void vReDraw_cursors()
        {
            // draw the dynamic right cursor
            m_frmMTDR.m_grphCtrl.vDraw_left_cursor_region();
            System.Windows.Forms.Application.DoEvents();
            m_frmMTDR.m_grphCtrl.vDraw_right_cursor_label_region();
            System.Windows.Forms.Application.DoEvents();
            m_frmMTDR.m_grphCtrl.vDraw_right_cursor_region();
            System.Windows.Forms.Application.DoEvents();
            // update the zoomgraph
            if (m_frmMTDR.Zoom == true)
            {
                m_frmMTDR.m_grphCtrlWrld.vDraw_left_cursor_region();
                System.Windows.Forms.Application.DoEvents();
                m_frmMTDR.m_grphCtrlWrld.vDraw_right_cursor_label_region();
                System.Windows.Forms.Application.DoEvents();
                m_frmMTDR.m_grphCtrlWrld.vDraw_right_cursor_region();
                System.Windows.Forms.Application.DoEvents();
            }
        } // end vReDraw_cursors( )

        public string strFmt_graph_title(eMode eMode, string strFile)
        {
            string strTitle;
            strTitle = Program.s_clsLang.strGet_text_for_mode(eMode);
            if (strFile != "")
            {
                // titles have blank space appended to the end
                strTitle = strTitle + ": " + strFile;
                // When a file is named, the title gets its name, date and time, each part
                // separated by two spaces.
                strTitle = strTitle + "  " + Program.s_clsData.FileDate + "  " + Program.s_clsData.FileTime;
            }
            return strTitle;
        }

        /// <summary>
        /// Get the TDR color based on mode: ARC mode uses the TDR color,
        /// otherwise each of the 3 TDR curves has its own color
        /// </summary>
        /// <param name="iTrace">index of TDR curve to color</param>
        /// <returns>the respective color</returns>
        private Color clrGet_TDR_color(int iTrace)
        {
            Color clrRet;

            // In ARC mode the TDR average goes into the ARC TDR curve slot with the shared TDR
            // colour.
            if (Program.s_eMode == eMode.M_ARC)
            {
                clrRet = clsGraph.s_clrTDR;
            }
            else
            {
                if (iTrace == 0)
                {
                    clrRet = clsGraph.s_clrTDRTrace1;
                }
                else if (iTrace == 1)
                {
                    clrRet = clsGraph.s_clrTDRTrace2;
                }
                else
                {
                    clrRet = clsGraph.s_clrTDRTrace3;
                }
            }
            return clrRet;
        } // end clrGet_TDR_color(int)

        /// <summary>
        /// Get the curve number for the tdr curves based on 
        /// mode
        /// </summary>
        /// <param name="iTrace">index of TDR curve to color</param>
        /// <returns>integer index of curve screen</returns>
        public int iGet_TDR_curve_num(int iTrace)
        {
            int iRet;

            if (Program.s_eMode == eMode.M_ARC)
            {
                iRet = c_iARCTDRCurve;
            }
            else
            {
                if (iTrace == 0)
                {
                    iRet = c_iTDRCurve1;
                }
                else if (iTrace == 1)
                {
                    iRet = c_iTDRCurve2;
                }
                else
                {
                    iRet = c_iTDRCurve3;
                }
            }
            return iRet;
        } // end iGet_TDR_curve_num(int)

        public int iGet_CIM_curve_num()
        {
            return c_iCIMCurve1;
        } // end iGet_CIM_curve_num()

        public int iGet_LpOffOn_curve_num(int iTrace)
        {
            int iRet;

            if (iTrace == 0)
            {
                iRet = c_iLpOffOnCurve1;
            }
            else
            {
                iRet = c_iLpOffOnCurve2;
            }

            return iRet;
        } // end iGet_LpOffOn_curve_num(int)

        /// <summary>
        /// Sets the right cursor label based on the distance
        /// </summary>
        public void vSet_right_cursor_label(GraphCtrl.GraphCtrl grphCtrl)
        {
            string strUnits;
            strUnits = Program.s_clsCfg.strDistanceUnits();

            // A graph with no data gets an empty label, since no distance can be computed.
            if (grphCtrl.MaxDataPoints > 0)
            {
                grphCtrl.PointDistance = this.m_frmMTDR.DistBetween2Points;
                // try to convert the data point from ft/m offset
                grphCtrl.RightCursorLabel =
                    Program.s_clsUtils.strDataPnt_to_distance(grphCtrl.RightCurPos - grphCtrl.LeftCurPos, this.m_frmMTDR.DistBetween2Points, strUnits);
                // " R>" marks a right cursor that lies beyond the plotted data.
                if (grphCtrl.RightCurPos >= grphCtrl.MaxDataPoints)
                {
                    grphCtrl.RightCursorLabel += " R>";
                }
            }
            else
            {
                grphCtrl.RightCursorLabel = System.String.Empty;
            }
        } // end vSet_right_cursor_label( )

        /// <summary>
        /// Set the left cursor label (none or 'L>'
        /// </summary>
        /// <param name="grphCtrl"></param>
        public void vSet_left_cursor_label(GraphCtrl.GraphCtrl grphCtrl)
        {
            if (grphCtrl.MaxDataPoints > 0)
            {
                int iMaxPoints;
                iMaxPoints = grphCtrl.MaxDataPoints;
                if (grphCtrl.LeftCurPos >= iMaxPoints)
                {
                    grphCtrl.LeftCursorLabel = "L>";
                }
                else
                {
                    grphCtrl.LeftCursorLabel = System.String.Empty;
                }
            }
            else
            {
                grphCtrl.LeftCursorLabel = System.String.Empty;
            }
        } //end vSet_left_cursor_label()

        public void vEnable_annotations(bool bEnable, int iCurve)
        {
            // make sure curve value is correct
            if (iCurve < 0)
            {
                // apply to all curves
                for (int i = 0; i < GraphCtrl.GraphCtrl.MAXCURVES; i++)
                {
                    this.m_frmMTDR.m_grphCtrl.vEnable_annotations(bEnable, i);
                    this.m_frmMTDR.m_grphCtrlWrld.vEnable_annotations(bEnable, i);
                }
            }
            else if (iCurve < GraphCtrl.GraphCtrl.MAXCURVES)
            {
                // apply to individual curve
                m_frmMTDR.m_grphCtrl.vEnable_annotations(bEnable, iCurve);
                m_frmMTDR.m_grphCtrlWrld.vEnable_annotations(bEnable, iCurve);
            }
        } // end vEnable_annotations(bool, int)

        public void vAdd_annotation(int iCurve, int iXData, string strAnnotation)
        {
            this.m_frmMTDR.m_grphCtrl.vAdd_annotation(iCurve, iXData, strAnnotation);
            this.m_frmMTDR.m_grphCtrlWrld.vAdd_annotation(iCurve, iXData, strAnnotation);
        } // end vAdd_annotation(int, int, CString)

        public void vClear_annotations()
        {
            this.m_frmMTDR.m_grphCtrl.vClear_annotations();
            this.m_frmMTDR.m_grphCtrlWrld.vClear_annotations();
        } // end vClear_annotations()

        public bool bChange_annotation(int iCurve, int iDataPnt, string strAnnotation)
        {
            bool bRet;

            bRet = m_frmMTDR.m_grphCtrl.bChange_annotation(iCurve, iDataPnt, strAnnotation);
            // Only the world graph's result is returned; the main graph's result is overwritten.
            bRet = m_frmMTDR.m_grphCtrlWrld.bChange_annotation(iCurve, iDataPnt, strAnnotation);

            return bRet;
        } // end bChange_annotation(int, int, CString)

        public bool bDelete_annotation(int iCurve, int iDataPnt)
        {
            // delete the data point at the curve for both graph controls
            bool bRet;

            bRet = m_frmMTDR.m_grphCtrl.bDelete_annotation(iCurve, iDataPnt);
            // Only the world graph's result is returned; the main graph's result is overwritten.
            bRet = m_frmMTDR.m_grphCtrlWrld.bDelete_annotation(iCurve, iDataPnt);

            return bRet;
        } // end bDelete_annotation(int, int)

        /// <summary>
        /// The TDR working arrays are not always updated after you abort a TDRing session before it runs
        /// to completion twice. This can cause a crash when to connect and use an existing configuration
        /// which updates the TDR graphing parameters.
        /// 
        /// This function ensures that only valid data is redrawn.
        /// </summary>
        public void vCheck_frame_data_redraw(eMode em)
        {
            if (eMode.M_TDR == em)
            {
                // make sure the TDR data arrays have the same length
                if ((null != Program.s_clsData.m_farrTDRAvg1) && (null != Program.s_clsData.m_farrTDRAvg2) && (null != Program.s_clsData.m_farrTDRAvg3) &&
                   ((Program.s_clsData.m_farrTDRAvg1.Length != Program.s_clsData.m_farrTDRAvg2.Length) ||
                   (Program.s_clsData.m_farrTDRAvg1.Length != Program.s_clsData.m_farrTDRAvg3.Length) ||
                   (Program.s_clsData.m_farrTDRAvg2.Length != Program.s_clsData.m_farrTDRAvg3.Length)))
                {
                    // make sure all traces are reset
                    if (Program.s_clsData.CurrentCurve != 0)
                    {
                        Program.s_clsData.vInit_tdr_data(0, Program.s_eMode);
                        this.vDraw_TDR(m_frmMTDR.m_grphCtrl, 0);
                    }
                    if (Program.s_clsData.CurrentCurve != 1)
                    {
                        Program.s_clsData.vInit_tdr_data(1, Program.s_eMode);
                        this.vDraw_TDR(m_frmMTDR.m_grphCtrl, 1);
                    }
                    if (Program.s_clsData.CurrentCurve != 2)
                    {
                        Program.s_clsData.vInit_tdr_data(2, Program.s_eMode);
                        this.vDraw_TDR(m_frmMTDR.m_grphCtrl, 2);
                    }
                }
            }
            else if (em == eMode.M_ARC)
            {
                // force to redraw the ARC curve which will robustly initialize all applicable arrays
                this.eDraw_ARC(m_frmMTDR.m_grphCtrl, m_uARCFrame, c_iARCCurve);
            }
        } // end vCheck_frame_data_redraw(eMode)
    } // end class clsGraph
} // end namespace MTDR
