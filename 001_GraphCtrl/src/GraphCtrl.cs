/*
 * Draws up to six float sample arrays as colored polylines on an inner white panel. It adds two
 * vertical cursors, a tick scale, titles, a cyan zoom band, tag bitmaps and optional I-beam
 * annotation markers. LoadData stores a curve and calls Init, which derives the point count and
 * the X and Y scales; ToXPanelCoords and ToYPanelCoords use these to place curves, cursors, ticks
 * and markers, and Resize reruns Init. panel_Paint redraws everything on a full-width
 * invalidation, but narrow invalidations raised by the vDraw_* helpers repaint only the slice of
 * each curve under the clip. Keyboard input either picks a cursor or curve or moves the picked
 * item, then raises GraphChangedEvent, and most annotation methods need vInit_annotations to have
 * run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;

namespace GraphCtrl
{
	/// <summary>
    /// Summary description for GraphCtrl.
	/// </summary>
    public class GraphCtrl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel;
		/// <summary>
		/// Fixes the number of curve slots: ARRDATA, XOFFSET, YOFFSET, ARRCOLOR and the annotation
		/// flags are all indexed by slot number 0 to 5.
		/// </summary>
		public const int MAXCURVES = 6;
		/// <summary>
		/// One sample array per slot, with null for an empty slot. Loaded slots need not be
		/// contiguous, so the drawing loops count non-null entries against NUMCURVES to know when
		/// to stop.
		/// </summary>
		private float [][] ARRDATA = new float [MAXCURVES][];
		private int NUMCURVES;			//NUMBER OF CURVES.  ONE CANNOT BE LOADED ON TOP OF ANOTHER.
		/// <summary>
		/// Set by Init from AnalyzeData: the longest curve less any negative X offset. It bounds
		/// cursor movement, the tick count and the X scale.
		/// </summary>
		private int MAXPOINTS;
		/// <summary>
		/// When set, panel_Paint draws the embedded start-tag bitmap in the lower right corner.
		/// </summary>
		private bool	STARTTAG;		
		private bool	ENDTAG;		
		private System.Drawing.Color [] ARRCOLOR;
		private float	m_fGraphMin = 0f;
        private float   m_fGraphMax = 511f;
		private string m_strTitle = "";
		private string	m_strSubTitle = "";
        private System.Drawing.Color m_clrSubTitle = System.Drawing.Color.Black;
        private string m_strUpperRightText = "";
        private System.Drawing.Color m_clrUpperRightText = System.Drawing.Color.Black;
        private System.Drawing.Font m_fontUpperRightText = new System.Drawing.Font("Arial", 14, System.Drawing.FontStyle.Bold);
		private float	m_fPointDistance;
		private string	m_strRightCursorLabel="";
		private string	m_strLeftCursorLabel="";
		private bool	m_bDisplayLeftCursorLabel = false;
		/// <summary>
		/// Mirror the panel's pixel size; the constructor and the Resize handler refresh them, and
		/// Init builds the scales from them.
		/// </summary>
		private int XSIZE = 1;
		private int YSIZE = 1;
		private int CUR1POS;		//SPOKEN CURSOR LOCATION {0 => MAXDATASIZE - 1]
		private int CUR2POS;		//ALTERNATE CURSOR LOCATION {0 => MAXDATASIZE - 1]
		/// <summary>
		/// Per-slot shift in data points, added to the sample index before X scaling; a negative
		/// value also shortens the point count AnalyzeData reports.
		/// </summary>
		private int [] XOFFSET = new int [MAXCURVES];
        /// <summary>
        /// Per-slot vertical shift in data units; ToYPanelCoords scales it by YSCALE and subtracts
        /// it from the pixel row, so a positive value moves the curve up.
        /// </summary>
        private int[] YOFFSET = new int[MAXCURVES];
		/// <summary>
		/// Pixels per data point and pixels per data unit. Init recalculates both, so these
		/// starting values hold only until the first Init.
		/// </summary>
		private float	XSCALE = 0.9f;
		private float	YSCALE = 0.9f;
		/// <summary>
		/// Step size for arrow keys: 1, or 5 when two presses fall within KEYACCELTRIG ticks.
		/// DateTime ticks are 100 ns, so 1,000,000 ticks is 0.1 s.
		/// </summary>
		private int		KEYACCEL=	1;
		private long 	KEYTIMEOLD = 	0;
		private long	KEYTIMENEW = 	0;
		private const long KEYACCELTRIG = 1000000;
		/// <summary>
		/// XCENTER is half of MAXPOINTS and caps the X offset a key can give a curve in either
		/// direction. YCENTER is the data value drawn at the panel's vertical middle and caps the Y
		/// offset.
		/// </summary>
		private int		XCENTER = 	0;
		private int		YCENTER = 	0;
		/// <summary>
		/// 0 is navigation mode, where arrows change the selection; any other value makes arrows
		/// move the selected cursor or curve. Enter toggles between 0 and 1.
		/// </summary>
		private int GRMODE = 0;
		public const int GRMODENAV = 0;
		public const int GRMODESEL = 1;

		/// <summary>
		/// 0 selects CUR1POS, 1 selects CUR2POS, and any value from 2 up selects curve slot
		/// GRSELECT-2. GRSELCURNONE selects nothing and can only be set through CursorSel.
		/// </summary>
		private int		GRSELECT = 	0;	//SELECTION MODE
		public const int GRSELCUR1 = 	0;
		public const int GRSELCUR2 = 	1;
        public const int GRSELCURNONE = 65535;
        /// <summary>
        /// Raised by OnGraphChanged after every Enter or arrow key that reaches the switch.
        /// </summary>
        public event EventHandler GraphChangedEvent;
		bool m_bEnableKeyInput = true;

        /// <summary>
        /// These fonts and brushes are shared by the paint helpers; m_fontTitle also sizes and
        /// draws annotation text.
        /// </summary>
        private System.Drawing.Font m_fontTitle = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
        private System.Drawing.SolidBrush m_brushTitle = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        private System.Drawing.Font m_fontSubTitle = new System.Drawing.Font("Arial", 18, System.Drawing.FontStyle.Bold);
        private System.Drawing.SolidBrush m_brushBlack = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
		private System.Drawing.Font m_fontRightCursor = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
		private System.Drawing.SolidBrush m_brushRightCursor = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        public event EventHandler TabPressed;
        /// <summary>
        /// InitializeComponent must run first, because the panel it creates supplies XSIZE and
        /// YSIZE and is invalidated by ClearData.
        /// </summary>
        public GraphCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Allocated before ClearData, which writes Color.Empty into every slot.
			ARRCOLOR = new System.Drawing.Color [MAXCURVES];
			XSIZE = panel.Size.Width;
			YSIZE = panel.Size.Height;
			vSet_cursor_y_pos();
			NUMCURVES = 0;
			ClearData();
			CUR1POS = 0;
			CUR2POS = 2;
		}

        /// <summary>
        /// Creates the annotation store and per-slot flags once. Later calls change nothing,
        /// including the marker size; LARGE gives markers 15 px above and below the point and SMALL
        /// gives 7 px.
        /// </summary>
        public void vInit_annotations(eAnnotationSize eSize)
        {
            if (m_clsAnnotation == null)
            {
                m_clsAnnotation = new clsAnnotation();
                m_bAnnotations = new bool[MAXCURVES];
                m_eAnnotationSize = eSize;
                if (eSize == eAnnotationSize.LARGE)
                {
                    m_iAnnotationHeight = 15;
                }
                else
                {
                    m_iAnnotationHeight = 7;
                }
            }
        }
		/// <summary>
		/// Queues a repaint of the whole panel, so panel_Paint takes its full-width path.
		/// </summary>
		public void Redraw()
		{
			panel.Invalidate();
		}


		float m_fDataPtsPerUnit;		//Adjustment factor, i.e. cycles/sec

		/// <summary>
		/// When false, LoadData and SetColor change state without invalidating, so several updates
		/// can be made before one Redraw.
		/// </summary>
		bool m_bRefreshGraph = true;
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.White;
            this.panel.Location = new System.Drawing.Point(2, 2);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(616, 296);
            this.panel.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
            this.panel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_MouseMove);
            this.panel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
            this.panel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_MouseUp);
            // 
            // GraphCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel);
            this.Name = "GraphCtrl";
            this.Size = new System.Drawing.Size(620, 300);
            this.GotFocus += new System.EventHandler(this.GraphCtrl_GotFocus);
            this.Resize += new System.EventHandler(this.GraphCtrl_Resize);
            this.LostFocus += new System.EventHandler(this.GraphCtrl_LostFocus);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GraphCtrl_KeyDown);
            this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Any value set here lasts only until the next Init, which recomputes YSCALE from the
		/// panel height and the graph range.
		/// </summary>
		public float yscale
		{
			get
			{
				return YSCALE;
			}
			set
			{
				YSCALE = value;
			}
		}

		public int CursorSel		//CONTROLS cursor selection
		{
			get 
			{
				return GRSELECT;
			}
			set 
			{
				GRSELECT = value;
			}
		}

		/// <summary>
		/// Selects curve slot value by skipping the two cursor codes, e.g. trace 0 stores GRSELECT
		/// 2.
		/// </summary>
		public int TraceSel		//CONTROLS TRACE selection
		{
			set 
			{
				GRSELECT = value + GRSELCUR2 + 1;
			}
		}

		public int ModeSet		//CONTROLS THE MODE 
		{
			set 
			{
				GRMODE = value;
			}
		}


		public float PointDistance
		{
			get
			{
				return m_fPointDistance;
			}
			set 
			{
				m_fPointDistance = value;
			}
		}

		public string RightCursorLabel
		{
			get
			{
				return m_strRightCursorLabel;
			}
			set 
			{
				m_strRightCursorLabel = value;
			}
		}

		public string LeftCursorLabel
		{
			get
			{
				return m_strLeftCursorLabel;
			}
			set 
			{
				m_strLeftCursorLabel = value;
			}
		}

		public bool DisplayLeftCursorLabel
		{
			get
			{
				return m_bDisplayLeftCursorLabel;
			}
			set 
			{
				m_bDisplayLeftCursorLabel = value;
			}
		}

		public bool EnableKeyInput
		{
			get
			{
				return m_bEnableKeyInput;
			}
			set 
			{
				m_bEnableKeyInput = value;
			}
		}

		/// <summary>
		/// Not clamped here. The arrow keys keep it within 0 to MAXPOINTS-1, but a value set here
		/// can exceed that; the label helpers treat such a value as an off-screen cursor.
		/// </summary>
		public int LeftCurPos
		{
			get
			{
				return CUR1POS;
			}
			set 
			{
				CUR1POS = value;
			}
		}

		public int RightCurPos
		{
			get
			{
				return CUR2POS;
			}
			set 
			{
				CUR2POS = value;
			}
		}


		public int XSize
		{
			get
			{
				return XSIZE;
			}
		}

		public int YSize
		{
			get
			{
				return YSIZE;
			}
		}

		/// <summary>
		/// Init overwrites this with GraphMax minus the absolute value of GraphMin.
		/// </summary>
		public int YCenter
		{
			get
			{
				return YCENTER;
			}
			set 
			{
				YCENTER = value;
			}
		}

		public int MaxDataPoints	//MAX POINTS TO DISPLAY
		{
			get {return MAXPOINTS;}
		}

		public float GraphMin
		{
			get  { return m_fGraphMin;}
			set 
			{
				m_fGraphMin = value;
			}
		}

		public float GraphMax
		{
			get  { return m_fGraphMax;}
			set 
			{
				m_fGraphMax = value;
			}
		}

		public string GraphTitle
		{
			get { return m_strTitle;}
			set 
			{
				m_strTitle = value;
			}
		}

        public string GraphSubTitle
        {
            get { return m_strSubTitle; }
            set
            {
                m_strSubTitle = value;
            }
        }

        public System.Drawing.Color GraphSubTitleColor
        {
            get { return m_clrSubTitle; }
            set
            {
                m_clrSubTitle = value;
            }
        }

        public string GraphUpperRightText
        {
            get { return m_strUpperRightText; }
            set
            {
                m_strUpperRightText = value;
            }
        }

		public int NumCurves
		{
			get {return NUMCURVES;}
		}

		/// <summary>
		/// ZoomLeft and ZoomRight are data points bounding the cyan band, which is drawn only while
		/// ZoomRight &gt; 0. ZoomOffset is subtracted from annotation indexes to map them onto the
		/// loaded array.
		/// </summary>
		private int		m_iZoomLeft=0;
		private int		m_iZoomRight=0;
		private int		m_iZoomOffset=0;

		public int ZoomLeft
		{
			get  { return m_iZoomLeft;}
			set {m_iZoomLeft = value;}
		}

		public int ZoomRight
		{
			get  { return m_iZoomRight;}
			set {m_iZoomRight = value;}
		}
		public int ZoomOffset
		{
			get  { return m_iZoomOffset;}
			set {m_iZoomOffset = value;}
		}

		/// <summary>
		/// Pixel rows of the cursor lines' ends, set by vSet_cursor_y_pos at 5% and 95% of the
		/// panel height. They also bound the zoom band and the invalidated cursor strips.
		/// </summary>
		private int		m_iCursorMaxPos;
		private int		m_iCursorMinPos;

		public int TopOfCursor
		{
			get {return m_iCursorMinPos;}
		}
		public int BottomOfCursor
		{
			get {return m_iCursorMaxPos;}
		}

		public bool RefreshGraph
		{
			set 
			{
				m_bRefreshGraph = value;
			}
		}
		/// <summary>
		/// The setter replaces the array itself. Paint and the key handler index it by slot, so a
		/// replacement needs at least MAXCURVES entries.
		/// </summary>
		public int [] YOffset
		{
			get
			{
				return YOFFSET;
			}
			set 
			{
				YOFFSET = value;
			}
		}

		/// <summary>
		/// The setter replaces the array; paint reads a color for every loaded slot, so it needs
		/// MAXCURVES entries.
		/// </summary>
		public System.Drawing.Color [] TraceColors
		{
			get
			{
				return ARRCOLOR;
			}
			set 
			{
				ARRCOLOR = value;
			}
		}

		public System.Drawing.Font GetFont
		{
			get
			{
				return m_fontTitle;
			}
		}

		bool m_bHideCursors = false;

		public bool HideCursors
		{
			set 
			{
				m_bHideCursors = value;
			}
		}

		float	m_fCursorDistanceScale;

		public float CursorDistanceScale
		{
			get  { return m_fCursorDistanceScale;}
			set {m_fCursorDistanceScale = value;}
		}

		/// <summary>
		/// Measured by vDrawTitle on each paint and read by vDrawSubTitle to place the subtitle
		/// just below the title.
		/// </summary>
		SizeF m_szfTitle;
		/// <summary>
		/// Pixel strips around each cursor line, computed during DrawCursors.
		/// vDraw_right_cursor_region and vDraw_left_cursor_region invalidate these strips, which
		/// repaints where the cursors were last drawn.
		/// </summary>
		int m_iRightCursorRegionStart;
		int m_iRightCursorRegionWidth;
		int m_iLeftCursorRegionStart;
		int m_iLeftCursorRegionWidth=10;
		/// <summary>
		/// Screen areas of the cursor labels. The vDraw_*_label_region methods lay them out, and
		/// DrawCursors compares the right one against the clip rectangle.
		/// </summary>
		System.Drawing.Rectangle m_rectRightCursorLabel = new Rectangle();
		System.Drawing.Rectangle m_rectLeftCursorLabel = new Rectangle();
		System.Drawing.Rectangle m_rectUpdateRegion = new Rectangle();
		public bool m_bRedrawCursorLabel = false;

		/// <summary>
		/// Set for the duration of panel_Paint so a nested paint does nothing, and so
		/// vMove_curve_horiz does not ask for a redraw mid-paint.
		/// </summary>
		bool m_bPainting = false;

		int m_iFirstMinorTick = 0;
		int m_iFirstMajorTick = 0;

		int m_iXAxisTickRate = 0;
		float m_fXAxisTickLabelStartValue = 0;
		float m_fXAxisLabelTickIncrement;			//DISPLAY LABELS WITH THIS INCREMENT
		int m_iXAxisTickStart = 0;			//SCREEN SPOT TO BEGIN PLACEING TICKS
		int m_iXAxisLabelOnTick;		//NUMBER OF TICKS BETWEEN LABELS
		int m_iXAxisLabelStartTick = 0;	//FIRST TICK WITH A LABEL ON IT

		public int XAxisTickRate
		{
			get {return m_iXAxisTickRate;}
			set {m_iXAxisTickRate = value;}
		}

		public float XAxisLabelTickIncrement
		{
			get {return m_fXAxisLabelTickIncrement;}
            set { m_fXAxisLabelTickIncrement = value; }
		}

		public float XAxisTickLabelStartValue
		{
			get {return m_fXAxisTickLabelStartValue;}
            set { m_fXAxisTickLabelStartValue = value; }
		}

		public int XAxisLabelOnTick
		{
			get {return m_iXAxisLabelOnTick;}
			set {m_iXAxisLabelOnTick = value;}
		}
		public int XAxisLabelStartTick
		{
			get {return m_iXAxisLabelStartTick;}
			set {m_iXAxisLabelStartTick = value;}
		}

		public int XAxisTickStart
		{
			get {return m_iXAxisTickStart;}
			set {m_iXAxisTickStart = value;}
		}
		
		int m_iMajorTickRate = 1;
		public int MajorTickRate
		{
			get {return m_iMajorTickRate;}
			set {m_iMajorTickRate = value;}
		}

		public int FirstMinorTick
		{
			get
			{
				return m_iFirstMinorTick;
			}
			set 
			{
				m_iFirstMinorTick = value;
			}
		}

		public int FirstMajorTick
		{
			get
			{
				return m_iFirstMajorTick;
			}
			set 
			{
				m_iFirstMajorTick = value;
			}
		}

		/// <summary>
		/// A pixel rectangle that vGet_rect_X and vGet_rect_Y convert to data ranges.
		/// </summary>
		Rectangle m_Rect;
		bool m_bHaveRect = false;

		public bool HaveRect
		{
			get
			{
				return m_bHaveRect;
			}
		}

		public float DataPntsPerUnit
		{
			get {return m_fDataPtsPerUnit;}
			set {m_fDataPtsPerUnit = value;}
		}

		public int m_iHorizontalScalePrecision = 2;
		string m_strUnits="";
		public string Units
		{
			get {return m_strUnits;}
			set {m_strUnits = value;}
		}

		/// <summary>
		/// Formats the cursor distance in vCalc_right_cursor_label; while null, Convert.ToString
		/// falls back to the current culture.
		/// </summary>
		NumberFormatInfo m_NumFmtInfo;
		public NumberFormatInfo NumFmtInfo
		{
			set {m_NumFmtInfo = value;}
		}

		public bool CanMoveLeftCursor
		{
			set {m_bCanMoveLeftCursor = value;}
		}

		bool m_bZooming=false;
		bool m_bPanning = false;
		public bool Zooming
		{
			get {return m_bZooming;}
			set {m_bZooming = value;}
		}

		public bool Panning
		{
			get {return m_bPanning;}
			set {m_bPanning = value;}
		}

		bool m_bCanMoveLeftCursor=true;

		bool m_bVertPositioning = false;
		public bool VPositioning
		{
			get {return m_bVertPositioning;}
			set {m_bVertPositioning = value;}
		}

		/// <summary>
		/// Returns false and changes nothing for null data or a slot index of MAXCURVES or more.
		/// Otherwise it stores the array reference in the slot and reruns Init so the scales fit
		/// the new length.
		/// </summary>
		public bool LoadData(float [] data, int iCurve)
		{
			bool bRetval = false;
			if ( data != null && iCurve < MAXCURVES)
			{
				if (ARRDATA[iCurve] == null)
				{
					// The slot is counted only when it was empty, so reloading the same slot
					// leaves NUMCURVES unchanged.
					NUMCURVES++;
					ARRDATA[iCurve] = new float[0];
				}
				ARRDATA[iCurve] = data;
				Init();
				if (m_bRefreshGraph)
				{
					panel.Invalidate();
				}
				bRetval = true;
			}
			return bRetval;
		}

		/// <summary>
		/// Hands back the stored array itself, so edits to it show on the next paint; an index of
		/// MAXCURVES or more yields null.
		/// </summary>
		public void vGet_data(out float [] fData, int iCurve)
		{
			if (iCurve < MAXCURVES)
			{
				fData = ARRDATA[iCurve];
			}
			else
			{
				fData = null;
			}
		}

		/// <summary>
		/// Empties every slot and resets offsets, colors, mode, selection and the right cursor
		/// label. Cursor positions are left as they are; vReset_cursors resets those.
		/// </summary>
		public void ClearData()
		{
			for(int i=0;i<MAXCURVES;i++)
			{
				ARRDATA[i]=null;
				XOFFSET[i]=0;
				YOFFSET[i]=0;
				ARRCOLOR[i] = System.Drawing.Color.Empty;
			}
			GRMODE = 0;
			GRSELECT=0;
			NUMCURVES=0;
			m_strRightCursorLabel="";
			Init();
			panel.Invalidate();
		}

		public void vReset_cursors ()
		{
			CUR1POS = 0;				//LEFT CURSOR
			CUR2POS = 2;				//RIGHT CURSOR
		}

        /// <summary>
        /// Frees the slot and lowers the count, but does not call Init or invalidate. MAXPOINTS and
        /// the scales keep their old values until the next LoadData, Resize or Init.
        /// </summary>
        public void ClearCurve(int iCurve)
		{
			if ( (iCurve < MAXCURVES) && ARRDATA[iCurve] != null)
			{
				ARRDATA[iCurve] = null;
				if (NUMCURVES > 0)
				{
					NUMCURVES--;
				}
			}
		}

        /// <summary>
        /// True only for an in-range slot that holds data.
        /// </summary>
        public bool bHaveCurve(int iCurve)
		{
			bool bRetval = false;
			if (iCurve < ARRDATA.Length)
			{
				if (ARRDATA[iCurve] != null)
				{
					bRetval = true;
				}
			}
			return bRetval;
		}

		/// <summary>
		/// Matches on color alone, even in an empty slot. Because ClearData sets every color to
		/// Color.Empty, searching for Color.Empty finds any reset slot.
		/// </summary>
		public bool bHaveCurve(System.Drawing.Color clrTrace)
		{
			bool bRetval = false;
			for (int i = 0; i < MAXCURVES; i++)
			{
                if (ARRCOLOR[i] == clrTrace)
                {
                    bRetval = true;
                    break;
                }
			}
			return bRetval;
		}

		/// <summary>
		/// Stores a slot's color whether or not the slot holds data; returns false for an
		/// out-of-range index.
		/// </summary>
		public bool SetColor(int iCurve, System.Drawing.Color clr)
		{
			bool bResult;
			if ( (iCurve >= 0) && (iCurve < MAXCURVES))
			{
				ARRCOLOR[iCurve] = clr;
				if (m_bRefreshGraph)
				{
					panel.Invalidate();
				}
				bResult = true;

			}
			else
			{
				bResult = false;
			}
			return bResult;
		}

		public System.Drawing.Color GetColor(int iCurve)
		{
			System.Drawing.Color clrResult;
			if ( (iCurve >= 0) && (iCurve < MAXCURVES))
			{
				clrResult = ARRCOLOR[iCurve];
			}
			else
			{
				clrResult = System.Drawing.Color.Empty;
			}
			return clrResult;
		}

		/// <summary>
		/// Raises GraphChangedEvent if anyone subscribes; the key handler calls it before
		/// invalidating the panel.
		/// </summary>
		protected virtual void OnGraphChanged(EventArgs e)
		{
            if(GraphChangedEvent != null)
				GraphChangedEvent(this,e);
		}

		/// <summary>
		/// Paints in layers: zoom band first so curves lie on top, then curves, annotation markers,
		/// cursors, the three titles, the tick scale and finally the tag bitmaps.
		/// </summary>
		private void panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			int i, j;
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
			if (!m_bPainting)
			{
				m_bPainting = true;

				vDraw_zoom_area(e);	//Set up background color to indicate current zoom area

				// An invalidation at least five pixels short of full width comes from the cursor,
				// label or zoom helpers. Those redraw only the data under the clip, through
				// vClipped_data.
				if (e.ClipRectangle.Width >= XSIZE - 5)
				{
					for (i=0, j=0; i < ARRDATA.Length; i++)
					{
						// Stops once every loaded curve has been drawn, so trailing empty slots
						// are not visited.
						if (j >= NUMCURVES) break;
						if (ARRDATA[i] != null)
						{
							j++;
							pen.Color = ARRCOLOR[i];
							pen.Width = 1;
							// DrawLines needs at least two points.
							if (ARRDATA[i].Length > 1)
							{
								e.Graphics.DrawLines(pen, ScaleCurve(ARRDATA[i], XOFFSET[i], YOFFSET[i]));
							}
						}
					}
				}
				else
				{
					vClipped_data(e);
				}

				vDraw_annotation(e);  //draw annotationfor selected trace

				if (!m_bHideCursors)
				{
					DrawCursors(e);
				}
				vDrawTitle(e);
                vDrawSubTitle(e);
                vDrawUpperRightText(e);

				// About 50 ticks across the data: e.g. MAXPOINTS 300 gives a tick every 6 points,
				// with every fifth tick drawn as a major one.
				int majorTick = MAXPOINTS/50;
				if (majorTick == 0)
				{
					majorTick = 1;
				}
				DrawHorizontalScale(e, 0, (int)(YSIZE*0.95), majorTick, 5);


				System.Reflection.Assembly asm;
				System.Drawing.Bitmap bmp;

				if(STARTTAG) 
				{
					asm = System.Reflection.Assembly.GetExecutingAssembly();
					// Each paint loads the bitmap from the assembly's embedded resources and
					// disposes it after drawing.
					bmp = new System.Drawing.Bitmap(asm.GetManifestResourceStream("GraphCtrl.tagstart.gif"));
					if (!ENDTAG)
					{
						e.Graphics.DrawImage(bmp, XSIZE-26, YSIZE-26);
					}
					else
					{
						// With both tags shown, the start tag moves up 24 px so the end tag takes
						// the corner below it.
						e.Graphics.DrawImage(bmp, XSIZE-26, YSIZE-50);
					}
					bmp.Dispose();
                }

				System.Reflection.Assembly asmnd;
				System.Drawing.Bitmap bmpnd;
				if(ENDTAG) 
				{
					asmnd = System.Reflection.Assembly.GetExecutingAssembly();
					bmpnd = new System.Drawing.Bitmap(asmnd.GetManifestResourceStream("GraphCtrl.tagend.gif"));
					e.Graphics.DrawImage(bmpnd, XSIZE-26, YSIZE-26);
					bmpnd.Dispose();
				}

				m_bPainting = false;
			}
			pen.Dispose();
		}

		/// <summary>
		/// Does nothing while EnableKeyInput is false. Otherwise it sets the step size from the
		/// time since the previous key, applies the key, and for Enter and the arrows raises
		/// GraphChangedEvent and repaints.
		/// </summary>
		private void GraphCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (m_bEnableKeyInput)
			{
				KEYTIMEOLD = KEYTIMENEW;
				KEYTIMENEW = DateTime.Now.Ticks;
				// e.g. a key 0.05 s after the previous one is 500,000 ticks apart, under the
				// trigger, so each step moves 5 points.
				if((KEYTIMENEW-KEYTIMEOLD)<KEYACCELTRIG) 
				{
					KEYACCEL = 5;
				}
				else
				{
					KEYACCEL = 1;
				}

				bool bGraphChange = false;

				switch (e.KeyCode)
				{
					case Keys.Enter:
						bGraphChange = true;
						GRMODE = (GRMODE==0)?1:0;
						break;
					case Keys.Left:
						bGraphChange = true;
						switch (GRMODE)
						{
							case GRMODENAV:		//NAV MODE
								// Left and Up step back through 0..NUMCURVES+1 with wraparound,
								// and Right and Down step forward. Curve codes map straight to
								// slot numbers, not to the nth loaded curve.
								if((--GRSELECT)<0) 
								{
									GRSELECT = NUMCURVES + 1;
								}
								break;
							default:
								switch (GRSELECT)
								{
									case GRSELCUR1:		//move left cursor
										{
											CUR1POS-=KEYACCEL;
											if(CUR1POS<0) 
											{
												CUR1POS=0;
											}
										}
										break;
									case GRSELCUR2:		//move right cursor
										{
											CUR2POS-=KEYACCEL;
											if(CUR2POS<0) 
											{
												CUR2POS=0;
											}
										}
										break;
									case GRSELCURNONE:	//nothing selected
										break;
									default:			//move selected curve
										// Moves the selected curve's X offset by the step while it
										// stays above -XCENTER. The offset can overshoot the limit
										// by up to one step.
										if(XOFFSET[GRSELECT-GRSELCUR2-1]>-XCENTER) 
										{
											XOFFSET[GRSELECT-GRSELCUR2-1]-=KEYACCEL;
										}
										break;
								}
								break;
						}
						break;

					case Keys.Right:
						bGraphChange = true;
						switch (GRMODE)
						{
							case GRMODENAV:		//NAV MODE
								if((++GRSELECT)>NUMCURVES+1) 
								{
									GRSELECT = 0;
								}
								break;
							default:		//adj mode 
								switch (GRSELECT)
								{
									case GRSELCUR1:		//move left cursor
										{
											CUR1POS+=KEYACCEL;
											if(CUR1POS>=MAXPOINTS) 
											{
												CUR1POS=MAXPOINTS-1;
											}
										}
										break;
									case GRSELCUR2:		//move right cursor
										{
											CUR2POS+=KEYACCEL;
											if(CUR2POS>=MAXPOINTS) 
											{
												CUR2POS=MAXPOINTS-1;
											}
										}
										break;
									case GRSELCURNONE:	//nothing selected
										break;
									default:			//move selected curve
										if(XOFFSET[GRSELECT-GRSELCUR2-1]<XCENTER) 
										{
											XOFFSET[GRSELECT-GRSELCUR2-1]+=KEYACCEL;
										}
										break;
								}
								break;
						}
						break;

					case Keys.Up:
						bGraphChange = true;
						switch (GRMODE)
						{
							case GRMODENAV:		//NAV MODE
								if((--GRSELECT)<0) 
								{
									GRSELECT = NUMCURVES + 1;
								}
								break;
							default:		
								// Only curve codes move vertically; Up raises the offset while it
								// is below YCENTER. The two cursor codes and GRSELCURNONE are
								// skipped.
								if(GRSELECT>GRSELCUR2 && GRSELECT != GRSELCURNONE && YOFFSET[GRSELECT-GRSELCUR2-1] < YCENTER) 
								{
									YOFFSET[GRSELECT-GRSELCUR2-1]+=KEYACCEL;
								}
								break;
						}
						break;
	
					case Keys.Down:
						bGraphChange = true;
						switch (GRMODE)
						{
							case GRMODENAV:		//NAV MODE
								if((++GRSELECT)>NUMCURVES+1) 
								{
									GRSELECT = 0;
								}
								break;

							default:		
								if(GRSELECT>GRSELCUR2 && GRSELECT != GRSELCURNONE &&YOFFSET[GRSELECT-GRSELCUR2-1]>-YCENTER) 
								{
									YOFFSET[GRSELECT-GRSELCUR2-1]-=KEYACCEL;
								}
								break;
						}
						break;
	
					// F12 only raises TabPressed; it leaves bGraphChange false, so there is no
					// repaint or change event.
					case Keys.F12:
                            if(TabPressed != null)
                                TabPressed(this, new EventArgs());
                            break;
				}

				if (bGraphChange)
				{
					OnGraphChanged(new EventArgs());
					panel.Invalidate();
				}
			}
		}

		private void GraphCtrl_GotFocus(object sender, System.EventArgs e)
		{
		}

		private void GraphCtrl_LostFocus(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Keeps the panel 2 px inside each edge of the control, matching its (2,2) location, then
		/// rebuilds the scales for the new size.
		/// </summary>
		private void GraphCtrl_Resize(object sender, System.EventArgs e)
		{
			panel.Size = new Size(this.Size.Width-4, this.Size.Height-4);
			XSIZE = panel.Size.Width;
			YSIZE = panel.Size.Height;
			Init();
			panel.Invalidate();
		}

		/// <summary>
		/// Derives every layout value from the loaded data, the graph range and the panel size.
		/// Call it after any change to these; LoadData, ClearData and Resize already do.
		/// </summary>
		public void	Init()
		{
			int i;

			i=AnalyzeData();
			MAXPOINTS = i;
 
			XCENTER = MAXPOINTS/2;
			// e.g. the default range 0 to 511 gives YCENTER 511, so a sample of 511 plots at
			// mid-height.
			YCENTER = (int)(m_fGraphMax - Math.Abs(m_fGraphMin));
			// With no data, XSCALE keeps its previous value.
			if (i > 0)
			{
                float fPid = XSIZE - 1;
                fPid = fPid / i;
				XSCALE = (float)(fPid*.99);
				// Stretches the scale by 1/i: e.g. XSIZE 612 with 300 points gives 611/300*0.99 =
				// 2.0163, plus 2.0163/300, for an XSCALE near 2.023.
				XSCALE = (float)(XSCALE + XSCALE/i);
			}
			// e.g. YSIZE 292 over the range 0 to 511 gives 292/511*0.85, about 0.486 px per unit.
			YSCALE = (float)(YSIZE/(m_fGraphMax-m_fGraphMin) *.85);
			vSet_cursor_y_pos();
		}

		/// <summary>
		/// Converts every sample of a curve to panel points, with X from its index plus the X
		/// offset.
		/// </summary>
		private System.Drawing.Point [] ScaleCurve(float[] indata, int iXOffset, int yoffset)
		{
			System.Drawing.Point [] outdata =  new System.Drawing.Point [indata.Length];
			for(int i=0;i<indata.Length;i++) 
			{
				outdata[i] = new System.Drawing.Point(ToXPanelCoords(i, iXOffset), ToYPanelCoords(indata[i], yoffset));
			}
			return outdata;
		}

		/// <summary>
		/// Draws a tick every tick data points from zeropos, at row ypos. Every major-th tick is 2
		/// px wide and 5 px tall, and the rest are 1 px wide and 3 px tall.
		/// </summary>
		private void DrawHorizontalScale(PaintEventArgs e, int zeropos, int ypos, int tick, int major)
		{
			int i, p;
			int minorpos = 0;
			System.Drawing.Pen MinorPen = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
			System.Drawing.Pen MajorPen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
			for(i=zeropos; i<MAXPOINTS; i+=tick) 
			{
				p=ToXPanelCoords(i, 0);
				if (minorpos == 0)
				{
					e.Graphics.DrawLine(MajorPen, p, ypos-2, p, ypos+2);
				}
				else
				{
					e.Graphics.DrawLine(MinorPen, p, ypos-1, p, ypos+1);
				}
				if(++minorpos==major)
				{
					minorpos=0;
				}
			}
			MinorPen.Dispose();
			MajorPen.Dispose();
		}

		private const int c_iCursorLabelOffset = 5;
		/// <summary>
		/// The pixel of CUR1POS is held in iCurRightPixel and that of CUR2POS in iCurLeftPixel. The
		/// right-cursor strip is centered on CUR2POS and the left-cursor strip on CUR1POS.
		/// </summary>
		private void DrawCursors(PaintEventArgs e)
		{
			int iCurRightPixel = ToXPanelCoords(CUR1POS, 0);
			int iCurLeftPixel = ToXPanelCoords(CUR2POS, 0);
			System.Drawing.Pen pen;

			// Lines and strips are skipped only when the clip is exactly the right label's area
			// and shorter than the cursor span; the label is still drawn below.
			if (e.ClipRectangle != m_rectRightCursorLabel || e.ClipRectangle.Height >= m_iCursorMaxPos - m_iCursorMinPos)
			{
				pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
				switch (GRSELECT)
				{
					case GRSELCUR1:
						if (CUR2POS < MaxDataPoints && CUR2POS >= 0)
						{
							e.Graphics.DrawLine(pen, iCurLeftPixel, m_iCursorMinPos, iCurLeftPixel, m_iCursorMaxPos);
						}
						if (CUR1POS < MaxDataPoints && CUR1POS >= 0)
						{
							// In adjust mode the selected cursor is dashed, so the one the arrows
							// will move stands out.
							if (GRMODE != GRMODENAV)
							{
								pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
							}
							e.Graphics.DrawLine(pen, iCurRightPixel, m_iCursorMinPos, iCurRightPixel, m_iCursorMaxPos);
						}
						break;
					case GRSELCUR2:
						if (CUR1POS < MaxDataPoints && CUR1POS >= 0)
						{
							e.Graphics.DrawLine(pen, iCurRightPixel, m_iCursorMinPos, iCurRightPixel, m_iCursorMaxPos);
						}
						if (CUR2POS < MaxDataPoints && CUR2POS >= 0)
						{
							if (GRMODE != GRMODENAV)
							{
								pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
							}
							e.Graphics.DrawLine(pen, iCurLeftPixel, m_iCursorMinPos, iCurLeftPixel, m_iCursorMaxPos);
						}
						break;
					// With a curve or nothing selected, both cursors are solid; CUR1POS is drawn
					// without a range check here.
					default:
						e.Graphics.DrawLine(pen, iCurRightPixel, m_iCursorMinPos, iCurRightPixel, m_iCursorMaxPos);
						if (CUR2POS < MaxDataPoints)
						{
                            e.Graphics.DrawLine(pen, iCurLeftPixel, m_iCursorMinPos, iCurLeftPixel, m_iCursorMaxPos);
						}
						break;
				}
            
				pen.Dispose();

				if (MaxDataPoints > 0)
				{
					// Integer division: e.g. 612 px over 300 points gives 2*3 = 6 px. More points
					// than pixels gives 0, which falls back to 3.
					m_iRightCursorRegionWidth = XSize/MaxDataPoints*3;
				}
				if (m_iRightCursorRegionWidth == 0)
				{
					m_iRightCursorRegionWidth = 3;
				}
				m_iRightCursorRegionStart = iCurLeftPixel - m_iRightCursorRegionWidth/2;
				if (m_iRightCursorRegionStart < 0) m_iRightCursorRegionStart = 0;

				if (MaxDataPoints > 0)
				{
					m_iLeftCursorRegionWidth = XSize/MaxDataPoints*3;
				}

				if (m_iLeftCursorRegionWidth == 0)
				{
					m_iLeftCursorRegionWidth = 3;
				}
				m_iLeftCursorRegionStart = iCurRightPixel - m_iLeftCursorRegionWidth/2;
				if (m_iLeftCursorRegionStart < 0) m_iLeftCursorRegionStart = 0;
			}
			m_bRedrawCursorLabel = false;
			// Drawn 10 px below the cursor tops at the X chosen by
			// vDraw_right_cursor_label_region.
			e.Graphics.DrawString(m_strRightCursorLabel, m_fontRightCursor, m_brushRightCursor, m_rectRightCursorLabel.X, (float)(m_iCursorMinPos+10f));

			if (m_strLeftCursorLabel != "")
			{
				e.Graphics.DrawString(m_strLeftCursorLabel, m_fontRightCursor, m_brushRightCursor, m_rectLeftCursorLabel.X, m_rectLeftCursorLabel.Y);
			}
		}

        /// <summary>
        /// Truncates toward zero: e.g. point 10 with offset -3 at XSCALE 2.023 is 7*2.023 = 14.16,
        /// giving pixel 14.
        /// </summary>
        public int ToXPanelCoords(int xdata, int iXOffset)
		{
            float fTemp = xdata + iXOffset;
            fTemp = XSCALE * fTemp;
            int iTemp = (int)fTemp;
			return iTemp;
		}

		private int ToYPanelCoords(float ydata, int yoffset)
		{
			// Rows grow downward, so the value is flipped. A sample equal to YCENTER lands at
			// YSIZE-1-YSIZE/2, e.g. row 145 for YSIZE 292, and the scaled Y offset is then
			// subtracted.
			return YSIZE-1-(int)(YSCALE*(ydata-YCENTER)+YSIZE/2d)-(int)(yoffset*YSCALE);
		}

		public int iGet_Y_panel_coord(float fData, int iOffset)
		{
			return ToYPanelCoords(fData, iOffset);
		}

		/// <summary>
		/// Returns xdata*vel/(samprate*1,000,000) formatted with two decimal digits.
		/// </summary>
		private string ToXUnits(int xdata, float vel, float samprate)
		{
			NumberFormatInfo nf = new NumberFormatInfo();
			nf.NumberDecimalDigits = 2;
			return Convert.ToString(xdata*vel/(samprate*1000000), nf);
		}

		/// <summary>
		/// e.g. curves of 300 and 250 points, where the first has XOFFSET -20, give max(280, 250) =
		/// 280. Positive offsets do not lengthen a curve here.
		/// </summary>
		private int	AnalyzeData() //determine the number of points required to represent all data on all curves
		{
			int size;
			int result=0;
			int i, j;
			for(i=j=0; i<ARRDATA.Length; i++) 
			{
				if (j >= NUMCURVES) break;
				if(ARRDATA[i]!=null) 
				{
					j++;
					size = ARRDATA[i].Length;
					if (XOFFSET[i] < 0)
					{
						size += XOFFSET[i];
					}

					if(size>result) result = size;
				}
			}
			return result;
		}

		/// <summary>
		/// Converts a data point to its pixel column with no curve offset, as the cursors are
		/// drawn.
		/// </summary>
		public int iGetCursorPixel(int iPos)
		{
			int iTestCur1Pixel;

			iTestCur1Pixel = ToXPanelCoords(iPos, 0);
			return iTestCur1Pixel;
		}

		public int iGetRightCursorPos()
		{
			int iCurPixel = ToXPanelCoords(CUR2POS, 0);

			return iCurPixel;
		}

		public int iGetLeftCursorPos()
		{
			int iCurPixel = ToXPanelCoords(CUR1POS, 0);

			return iCurPixel;
		}


		private void vDrawTitle(System.Windows.Forms.PaintEventArgs e)
		{
			if (m_strTitle != "")
			{
				this.m_szfTitle = e.Graphics.MeasureString(m_strTitle, m_fontTitle);
				// Centers the title on the panel's right edge halved, in the control's
				// coordinates, and draws it at row 1.
				int iXtitle = panel.Right/2 - (int)(m_szfTitle.Width/2);
				e.Graphics.DrawString(m_strTitle, m_fontTitle, m_brushTitle, iXtitle, 1f);
			}
		}

        private void vDrawSubTitle(System.Windows.Forms.PaintEventArgs e)
        {
            if (m_strSubTitle != "")
            {
                System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(m_clrSubTitle);
                SizeF szfSubTitle = e.Graphics.MeasureString(m_strSubTitle, m_fontSubTitle);
                int iXSubTitle = panel.Right / 2 - (int)(szfSubTitle.Width / 2);
                // Placed 2 px under the last measured title height; if no title has ever been
                // drawn, that height is 0.
                e.Graphics.DrawString(m_strSubTitle, m_fontSubTitle, brush, iXSubTitle, this.m_szfTitle.Height + 2);
                brush.Dispose();
            }
        }

        private void vDrawUpperRightText(System.Windows.Forms.PaintEventArgs e)
        {
            if (m_strUpperRightText != "")
            {
                System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(m_clrUpperRightText);
                SizeF szfText = e.Graphics.MeasureString(m_strUpperRightText, m_fontUpperRightText);
                // Right-aligned 10 px in from the panel's right edge at row 1.
                int iXText = panel.Right -(int)szfText.Width - 10;
                e.Graphics.DrawString(m_strUpperRightText, m_fontUpperRightText, brush, iXText, 1);
                brush.Dispose();
            }
        }

        public void vMove_curve_down(int iCurve, int iChg)
        {
            // Lowers a slot's Y offset and repaints; an out-of-range slot is ignored without a
            // repaint.
            if (iCurve < YOFFSET.Length && iCurve >= 0)
            {
                YOFFSET[iCurve] -= iChg;
                Redraw();
            }
        }

        public void vMove_curve_up(int iCurve, int iChg)
        {
            if (iCurve < YOFFSET.Length && iCurve >= 0)
            {
                // Unlike vMove_curve_down, the repaint below happens even for an out-of-range
                // slot.
                YOFFSET[iCurve] += iChg;
            }
            Redraw();
        }

		public void vMove_curve_horiz(int iCurve, int iOffset)
		{
			if (iCurve < XOFFSET.Length && iCurve >= 0)
			{
				// Replaces the X offset rather than adding to it. The redraw is skipped while a
				// paint is in progress.
				XOFFSET[iCurve] = iOffset;
				if (!m_bPainting)
				{
					Redraw();
				}
			}
		}

		public int iGet_y_offset(int iCurve)
		{
			int iDeltaY = 0;
			// Returns 0 for a slot of MAXCURVES or more.
			if (iCurve < MAXCURVES)
			{
				iDeltaY = YOFFSET[iCurve];
			}
			else
			{
				iDeltaY = 0;
			}
			return iDeltaY;
		}

		public void vSet_y_offset(int iCurve, int iOffset)
		{
			// Sets the offset without bounds checks or a repaint.
			YOFFSET[iCurve] = iOffset;
		}

		public void vReset_y_offsets()
		{
			for (int i = 0; i < YOFFSET.Length; i++)
			{
				YOFFSET[i] = 0;
			}
		}

		public void vSet_x_offset(int iCurve, int iOffset)
		{
			XOFFSET[iCurve] = iOffset;
		}

		public int iGet_x_offset(int iCurve)
		{
			int iDeltaX = 0;
			if (iCurve < MAXCURVES)
			{
				iDeltaX = XOFFSET[iCurve];
			}
			else
			{
				iDeltaX = 0;
			}
			return iDeltaX;
		}

		public void vSet_title_font(string strName, float fSize, FontStyle fsStyle, Color cColor)
		{
			// Replaces the title font and brush; the new style shows on the next paint.
			m_fontTitle = new Font(strName, fSize,fsStyle);
			m_brushTitle = new SolidBrush(cColor);
		}

		public void vSet_right_cursor_font(string strName, float fSize, FontStyle fsStyle, Color cColor)
		{
			m_fontRightCursor = new Font(strName, fSize,fsStyle);
			m_brushRightCursor = new SolidBrush(cColor);
		}

		public void vDraw_zoom_area(System.Windows.Forms.PaintEventArgs e)
		{
			// Fills the band between the zoom data points across the cursor span in cyan, under
			// everything else painted.
			if (m_iZoomRight > 0)
			{
				int iLeft = ToXPanelCoords(m_iZoomLeft, 0);
				int iRight = ToXPanelCoords(m_iZoomRight, 0);
				System.Drawing.SolidBrush brZoomArea = new SolidBrush(Color.Cyan);
				e.Graphics.FillRectangle(brZoomArea, iLeft, m_iCursorMinPos, iRight - iLeft, m_iCursorMaxPos - m_iCursorMinPos);
				brZoomArea.Dispose();
			}
		}

		void vSet_cursor_y_pos()
		{
			// e.g. YSIZE 296 puts the cursor ends at rows 14 and 281.
			m_iCursorMaxPos = (int)(YSIZE * 0.95);
			m_iCursorMinPos = (int)(YSIZE *0.05);
		}

		public int iGet_trace_for_color(System.Drawing.Color clrTrace)
		{
			// Returns the first slot with that color, or -1 when none has it.
			int iTrace = -1;
			for (int i = 0; i < ARRCOLOR.Length; i++)
			{
                if (ARRCOLOR[i] == clrTrace)
                {
                    iTrace = i;
                    break;
                }
			}
			return iTrace;
		}

		public void vDraw_right_cursor_region()
		{
			// Invalidates the strip where the right cursor was last drawn, over the full cursor
			// height.
			if (m_iRightCursorRegionStart < 0 && RightCurPos >= 0)
			{
				m_iRightCursorRegionStart = 0;
			}
			m_rectUpdateRegion.X = m_iRightCursorRegionStart;
			m_rectUpdateRegion.Width = m_iRightCursorRegionWidth;
			m_rectUpdateRegion.Y = m_iCursorMinPos;
			m_rectUpdateRegion.Height = m_iCursorMaxPos - m_iCursorMinPos;
			panel.Invalidate(m_rectUpdateRegion);
		}

		public void vDraw_right_cursor_label_region()
		{
			// Recomputes the label area only when there is data and a label; otherwise it
			// invalidates the previous area unchanged.
			if (MaxDataPoints > 0 && m_strRightCursorLabel != "")
			{

				int iCurLeftPixel = ToXPanelCoords(CUR1POS, 0);
				int iCurRightPixel = ToXPanelCoords(CUR2POS, 0);

				SizeF szSize = new SizeF();
				Graphics graphics = this.CreateGraphics();
				szSize = graphics.MeasureString(m_strRightCursorLabel, m_fontRightCursor);
				graphics.Dispose();

				m_rectRightCursorLabel.Width = (int)szSize.Width + 1;
				m_rectRightCursorLabel.Height = (int)(szSize.Height*1.3);
				m_rectRightCursorLabel.Y = m_iCursorMinPos + 12;

				if (CUR2POS < MaxDataPoints)
				{
					// Flips the label to the cursor's left near the edge: e.g. right edge 618,
					// cursor at 580, width 60: 60 > 28, so X = 580-61-1 = 518.
					if ((int)szSize.Width > panel.Right - iCurRightPixel - 10)
					{
						m_rectRightCursorLabel.X = iCurRightPixel - (int)(szSize.Width + 1) -1;
					}
					else
					{
						m_rectRightCursorLabel.X = iCurRightPixel + c_iCursorLabelOffset;
					}
				}
				else
				{
					// Beyond the last point, the label is pinned to the panel's right edge.
					m_rectRightCursorLabel.X = panel.Right - (int)szSize.Width - 1;
				}
			}
			panel.Invalidate(m_rectRightCursorLabel);
		}

		public void vDraw_left_cursor_label_region()
		{
			// Lays out the left label only when its cursor is past the data. It is pinned right
			// and stacked just above the right label, so call vDraw_right_cursor_label_region
			// first.
			if (CUR1POS >= MaxDataPoints)
			{
				SizeF szSize = new SizeF();
				Graphics graphics = this.CreateGraphics();
				szSize = graphics.MeasureString(m_strLeftCursorLabel, m_fontRightCursor);
				graphics.Dispose();
				m_rectLeftCursorLabel.Width = (int)szSize.Width + 1;
				m_rectLeftCursorLabel.Height = (int)(szSize.Height + 2);
				m_rectLeftCursorLabel.X = panel.Right - (int)szSize.Width - 1;
				m_rectLeftCursorLabel.Y = m_rectRightCursorLabel.Y - m_rectLeftCursorLabel.Height;
			}

			panel.Invalidate(m_rectLeftCursorLabel);
		}

		public void vDraw_left_cursor_region()
		{
			if (m_iLeftCursorRegionStart < 0 && LeftCurPos >= 0)
			{
				m_iLeftCursorRegionStart = 0;
			}
			// Keeps the left strip from starting beyond the last data point's pixel, e.g.
			// 299*2.023 = 604.
			if (m_iLeftCursorRegionStart >= (MaxDataPoints-1)* XSCALE && LeftCurPos <= MaxDataPoints)
			{
				m_iLeftCursorRegionStart = (int)((MaxDataPoints-1)* XSCALE);
			}

			m_rectUpdateRegion.X = m_iLeftCursorRegionStart;
			m_rectUpdateRegion.Width = m_iLeftCursorRegionWidth;
			m_rectUpdateRegion.Y = m_iCursorMinPos;
			m_rectUpdateRegion.Height = m_iCursorMaxPos - m_iCursorMinPos;
			panel.Invalidate(m_rectUpdateRegion);
		}

		/// <summary>
		/// Invalidates the top-right corner, right-aligned and two label heights tall, where the
		/// right label text is measured.
		/// </summary>
		public void vDraw_off_screen_cursor_labels()
		{
			string strLabel = m_strRightCursorLabel;

			SizeF szSize = new SizeF();
			Graphics graphics = this.CreateGraphics();
			strLabel = this.m_strRightCursorLabel;
			szSize = graphics.MeasureString(strLabel, m_fontRightCursor);
			graphics.Dispose();

			m_rectUpdateRegion.X = panel.Right - (int)szSize.Width - 1;
			m_rectUpdateRegion.Y = 1;
			m_rectUpdateRegion.Width = (int)szSize.Width + 1;
			m_rectUpdateRegion.Height = (int)(szSize.Height*2) + 2;
			panel.Invalidate(m_rectUpdateRegion);
		}

		/// <summary>
		/// Redraws only the part of each curve under the clip rectangle, keeping true X positions
		/// through the ScaleCurve overload that takes a start index.
		/// </summary>
		public void vClipped_data(System.Windows.Forms.PaintEventArgs e)
		{

			int dStartPt, dEndPt, iSize;

			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
			pen.Width = 1;
			for (int i=0, j=0; i < ARRDATA.Length; i++)
			{
				if (j >= NUMCURVES) break;
				if (ARRDATA[i] != null)
				{
					j++;
					pen.Color = ARRCOLOR[i];
					if (XOFFSET[i] == 0)
					{
						// e.g. a clip from X 100, 6 px wide, at XSCALE 2.023 spans points 49 to
						// 52.
						dStartPt = (int)(e.ClipRectangle.X/XSCALE);
						// Mono does not cut the clip to the panel: a cursor region left of a
						// zoom window starts at a negative X.
						if (dStartPt < 0) dStartPt = 0;
						dEndPt = (int)((e.ClipRectangle.X + e.ClipRectangle.Width)/XSCALE);
					}
					else
					{
						// The clip's first point is moved back by the curve's own offset so it
						// indexes that curve's samples.
						dStartPt = (int)(e.ClipRectangle.X/XSCALE) - XOFFSET[i];
						if (dStartPt < 0) dStartPt = 0;
						dEndPt = (int)((e.ClipRectangle.X + e.ClipRectangle.Width)/XSCALE);
						if (XOFFSET[i] < 0)
						{
							dEndPt -= XOFFSET[i];
						}
					}
					// Five extra points carry the line past the clip's right edge; e.g. 49 to 52
					// gives 8 points, 49 to 56.
					iSize = dEndPt - dStartPt + 5;
					if (iSize > 0)
					{
						if (dStartPt + iSize > ARRDATA[i].Length)
						{
							iSize = ARRDATA[i].Length - dStartPt;
							// DrawLines needs two points, so a single remaining point borrows its
							// predecessor; at index 0 nothing is drawn.
							if (iSize == 1)
							{
								dStartPt --;
								iSize ++;
								if (dStartPt < 0) iSize = 0;
							}
						}
						if (iSize > 0)
						{
							float[] fData = new float[iSize];
							int k;
							for(k=0, dEndPt=dStartPt; k<fData.Length && dEndPt < ARRDATA[i].Length; dEndPt++, k++) 
							{
								fData[k] = ARRDATA[i][dEndPt];
							}
							// A failure to draw one slice is swallowed, so the other curves and
							// the rest of the paint go on.
							try
							{
								e.Graphics.DrawLines(pen, ScaleCurve(fData, XOFFSET[i], YOFFSET[i], dStartPt));
							}
							catch
							{
							}
						}
					}
				}
			}
			pen.Dispose();
		}

		public void vDraw_zoom_region(int iZoomDataPt1, int iZoomDataPt2)
		{
			// Invalidates the cursor-height band between two data points, given in either order.
			// It does nothing when both map to the same pixel.
			int xpt1 = (int)(iZoomDataPt1 * XSCALE);
			int xpt2 = (int)(iZoomDataPt2 * XSCALE);
			
			if (xpt1 != xpt2)
			{
				System.Drawing.Rectangle rectZoom = new Rectangle();
				if (xpt1 > xpt2)
				{
					rectZoom.X = xpt2;
					rectZoom.Width = xpt1-xpt2;
				}
				else
				{
					rectZoom.X = xpt1;
					rectZoom.Width = xpt2-xpt1;
				}
				rectZoom.Y = m_iCursorMinPos;
				rectZoom.Height = m_iCursorMaxPos - m_iCursorMinPos;
				panel.Invalidate(rectZoom);
			}
		}

		/// <summary>
		/// Like ScaleCurve, but sample i is placed at index iStartPnt+i, so a slice lands where it
		/// sits in the full curve.
		/// </summary>
		private System.Drawing.Point [] ScaleCurve(float[] indata, int iXOffset, int yoffset, int iStartPnt)
		{
			System.Drawing.Point [] outdata =  new System.Drawing.Point [indata.Length];
			for(int i=0;i<indata.Length;i++) 
			{
				outdata[i] = new System.Drawing.Point(ToXPanelCoords(iStartPnt+i, iXOffset), ToYPanelCoords(indata[i], yoffset));
			}
			return outdata;
		}

		private void panel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}

		private void panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void panel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}



		public void vGet_rect_X(out int iX, out int iX1)
		{
			// Converts m_Rect's left and right pixels back to data points by dividing by XSCALE.
			iX = (int)(m_Rect.X / XSCALE);
			iX1 = (int)((m_Rect.X + m_Rect.Width)/XSCALE);
		}

		public void vGet_rect_Y(out int iY, out int iY1)
		{
			// A top at or above GraphMax's row returns GraphMax. Otherwise rows are converted back
			// from the bottom row YSIZE-1 through YSCALE and GraphMin; the bottom edge is handled
			// the same way.
			int iMaxY = ToYPanelCoords(m_fGraphMax, 0);
			if (m_Rect.Y <= iMaxY)
			{
				iY = (int)m_fGraphMax;
			}
			else
			{
				iY = (int)(m_fGraphMin - (m_Rect.Y - (YSIZE-1))/ YSCALE);
			}

			iY1 = m_Rect.Y + m_Rect.Height;
			if (iY1 <= iMaxY)
			{
				iY1 = (int)m_fGraphMin;
			}
			else
			{
				iY1 = (int)(m_fGraphMin - (m_Rect.Y + m_Rect.Height - (YSIZE-1))/ YSCALE);
			}
		}
		private void vCalc_right_cursor_label()
		{
			string	strText;

			// e.g. cursors at 20 and 120 with PointDistance 0.5 give 50, which the next lines
			// format and suffix with Units.
			float fCursorDistance = (float)Math.Round((float)((RightCurPos - LeftCurPos) * PointDistance), 0);
			strText = Convert.ToString(fCursorDistance, m_NumFmtInfo) + m_strUnits;
			m_strRightCursorLabel = strText;
			// " R>" marks a right cursor past the last data point.
			if (RightCurPos >= MaxDataPoints)
			{
				RightCursorLabel += " R>";
			}
		}
		
		/// <summary>
		/// The label text must be built before its area is measured; the strip invalidations then
		/// repaint the cursors' last drawn positions.
		/// </summary>
		public void vDraw_cursors()
		{
			vCalc_right_cursor_label();
			vDraw_right_cursor_label_region();
			vDraw_right_cursor_region();
			vDraw_left_cursor_region();
		}

        public enum eAnnotationSize {LARGE, SMALL};

        //--------------------------------
        public void vClear_annotations()
        {
            // Does nothing before vInit_annotations.
            if (m_clsAnnotation != null)
            {
                m_clsAnnotation.vClear_all();
            }
        }
        //--------------------------------
        public void vEnable_annotations(bool bEnable, int iCurve)
        {
            // A negative slot turns every slot off, whatever bEnable is. Needs vInit_annotations,
            // which creates the flag array.
            if (iCurve < 0)
            {
                for (int i = 0; i < m_bAnnotations.Length; i++)
                {
                    m_bAnnotations[i] = false;
                }
            }
            else if (iCurve < m_bAnnotations.Length)
            {
                m_bAnnotations[iCurve] = bEnable;
            }
        }

        //--------------------------------
        public void vAdd_annotation(int iCurve, int iXData, string strAnnotation)
        {
            // Needs vInit_annotations to have run. The index given is in unzoomed data points.
            m_clsAnnotation.bAdd(iCurve, iXData, strAnnotation);
        }

        //--------------------------------
        public bool bGet_annotation(int iCurve, ref int iIndex, out structAnnotation stResult)
        {
            // Walks one slot's annotations: start iIndex at 0 and call until false, as
            // vDraw_annotation does.
            return m_clsAnnotation.bGet_next(iCurve, ref iIndex, out stResult);
        }

        //--------------------------------
        public bool bFind_annotation(int iCurve, int iDataPnt, out structAnnotation stResult)
        {
            return m_clsAnnotation.bFind(iCurve, iDataPnt, out stResult);
        }

        //--------------------------------
        public bool bChange_annotation(int iCurve, int iDataPnt, string strAnnotation)
        {
            return m_clsAnnotation.bChange(iCurve, iDataPnt, strAnnotation);
        }

        //--------------------------------
        public bool bDelete_annotation(int iCurve, int iDataPnt)
        {
            // Removes the entry, hides any displayed annotation text, then erases the marker if it
            // lay within the loaded data.
            bool bResult = m_clsAnnotation.bDelete(iCurve, iDataPnt);
            m_bDisplayAnnotation = false;
   
            // Annotation indexes are in unzoomed data points, so m_iZoomOffset is subtracted to
            // index the loaded array; a marker outside it was not drawn.
            int iAnnotationPos = iDataPnt - m_iZoomOffset;
            if (ARRDATA[iCurve] != null && iAnnotationPos >= 0 && iAnnotationPos < ARRDATA[iCurve].Length)
            {
                int iX = ToXPanelCoords(iAnnotationPos, 0);
                int iY = ToYPanelCoords((int)ARRDATA[iCurve][iAnnotationPos], YOffset[iCurve]);
                // The cleared area is the marker's, widened by the pen width.
                Rectangle rectClear = new Rectangle(iX - 6, iY - m_iAnnotationHeight - 2, 13, 2 * m_iAnnotationHeight + 5);
                panel.Invalidate(rectClear);
                // Processes pending messages so the erase is painted before this returns.
                Application.DoEvents();
            }
            return bResult;
        }
        //--------------------------------
        private void vDraw_annotation(System.Windows.Forms.PaintEventArgs e)
        {
            int iTrace;
            structAnnotation stResult;
            System.Drawing.Pen pen;
            int iY;
            int iX;

            // Large markers use a 2 px pen, small ones 1 px.
            if (m_eAnnotationSize == eAnnotationSize.LARGE)
            {
                pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
            }
            else
            {
                pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
            }

            // Before vInit_annotations has run there are no annotations to draw.
            for (int i = 0; i < ARRDATA.Length; i++)
            {
                // Only enabled slots that hold data get markers.
                if (ARRDATA[i] != null && m_clsAnnotation != null && m_bAnnotations[i])
                {
                    iTrace = 0;
                    while (m_clsAnnotation.bGet_next(i, ref iTrace, out stResult))
                    {
                        // Markers outside the loaded array after removing the zoom offset are
                        // skipped.
                        int iAnnotationPos = stResult.iDataPntIndex - m_iZoomOffset;
                        if (iAnnotationPos >= 0 && iAnnotationPos < ARRDATA[i].Length)
                        {
                            iY = ToYPanelCoords(ARRDATA[i][iAnnotationPos], YOffset[i]);
                            iX = ToXPanelCoords(iAnnotationPos, 0);
                            // Each marker is an I-beam at the sample: a vertical bar of twice
                            // m_iAnnotationHeight with caps 10 px wide for LARGE, or 6 px for
                            // SMALL.
                            if (m_eAnnotationSize == eAnnotationSize.LARGE)
                            {
                                e.Graphics.DrawLine(pen, iX, iY - m_iAnnotationHeight, iX, iY + m_iAnnotationHeight);
                                e.Graphics.DrawLine(pen, iX - 5, iY - m_iAnnotationHeight, iX + 5, iY - m_iAnnotationHeight);
                                e.Graphics.DrawLine(pen, iX - 5, iY + m_iAnnotationHeight, iX + 5, iY + m_iAnnotationHeight);
                            }
                            else
                            {
                                e.Graphics.DrawLine(pen, iX, iY - m_iAnnotationHeight, iX, iY + m_iAnnotationHeight);
                                e.Graphics.DrawLine(pen, iX - 3, iY - m_iAnnotationHeight, iX + 3, iY - m_iAnnotationHeight);
                                e.Graphics.DrawLine(pen, iX - 3, iY + m_iAnnotationHeight, iX + 3, iY + m_iAnnotationHeight);
                            }
                        }
                    }

                }
            }
            // Draws the pending annotation text at m_pntAnnotation, moved left as needed to stay
            // on the control.
            if (m_bDisplayAnnotation)
            {
                int iXValue;
                SizeF szfLabel = e.Graphics.MeasureString(m_strAnnotation, m_fontTitle);
                iXValue = iCalc_annotation_text_pos((int)szfLabel.Width, m_pntAnnotation.X);
                e.Graphics.DrawString(m_strAnnotation, m_fontTitle, m_brushBlack, iXValue, m_pntAnnotation.Y);
            }
            else
            {
                if (m_strAnnotation != "")
                {
                    // When display is off, a stored text is cleared so it is not drawn again.
                    e.Graphics.DrawString("", m_fontTitle, m_brushBlack, m_pntAnnotation.X, m_pntAnnotation.Y);
                    m_strAnnotation = "";
                }
            }
        }
        //---------------------------------
        private int iCalc_annotation_text_pos(int iTextWidth, int iX)
        {
            int iXValue;
            // Text that would reach the control's right edge is right-aligned 10 px inside it;
            // e.g. width 80 at X 580 on a 620 px control starts at 530.
            if (iTextWidth + iX >= this.Bounds.Width)
            {
                iXValue = this.Bounds.Width - iTextWidth - 10;
            }
            else
            {
                iXValue = iX;
            }
            return iXValue;
        }

        /// <summary>
        /// Per-slot switches for drawing markers, created by vInit_annotations and set by
        /// vEnable_annotations.
        /// </summary>
        bool[] m_bAnnotations;
        clsAnnotation m_clsAnnotation;
        bool m_bDisplayAnnotation;
        System.Drawing.Point m_pntAnnotation;
        /// <summary>
        /// vInit_annotations sets this to 15 or 7 px; it sizes both the markers and the area erased
        /// on delete.
        /// </summary>
        int m_iAnnotationHeight = 15;
        eAnnotationSize m_eAnnotationSize;
		string m_strAnnotation = "";
	}
}
