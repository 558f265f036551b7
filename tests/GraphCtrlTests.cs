/*
 * Tests GraphCtrl's per-curve annotation store and its painting and key handling, with no form
 * shown. Annotations are set up by vInit_annotations before any add, find, change, delete or
 * clear. bGet_annotation walks one curve's entries by advancing the index passed by ref, and
 * returns false once past the end. Painting and key input are reached by reflection on non-public
 * methods.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GraphCtrl;
using Xunit;

namespace MTDR.Tests
{
    public class GraphCtrlTests
    {
        [Fact]
        public void Annotations_are_kept_per_curve_through_the_graph()
        {
            GraphCtrl.GraphCtrl g = new GraphCtrl.GraphCtrl();
            g.vInit_annotations(GraphCtrl.GraphCtrl.eAnnotationSize.LARGE);
            g.vAdd_annotation(1, 10, "splice");
            // A null description is read back as an empty string, as checked below.
            g.vAdd_annotation(1, 30, null);
            g.vAdd_annotation(2, 10, "other curve");
            // A second add with the same curve and index keeps the first description, which the
            // lookup below still reads as "splice".
            g.vAdd_annotation(1, 10, "duplicate is refused");

            structAnnotation st;
            int i = 0;
            Assert.True(g.bGet_annotation(1, ref i, out st));
            Assert.Equal(1, st.iCurveNum);
            Assert.Equal("splice", st.strDescription);
            // Each call moves i past the entry it returned, so a third call for curve 1 finds
            // nothing.
            Assert.True(g.bGet_annotation(1, ref i, out st));
            Assert.Equal(30, st.iDataPntIndex);
            Assert.Equal("", st.strDescription);
            Assert.False(g.bGet_annotation(1, ref i, out st));

            Assert.True(g.bChange_annotation(1, 30, "fault"));
            Assert.True(g.bFind_annotation(1, 30, out st));
            Assert.Equal("fault", st.strDescription);
            Assert.True(g.bDelete_annotation(1, 10));
            Assert.False(g.bFind_annotation(1, 10, out st));
            // Entries are keyed by curve and data point, so deleting curve 1's point 10 leaves
            // curve 2's point 10 in place.
            Assert.True(g.bFind_annotation(2, 10, out st));

            g.vClear_annotations();
            i = 0;
            Assert.False(g.bGet_annotation(2, ref i, out st));
        }

        [Fact]
        public void Missing_keys_and_bad_curves_give_false()
        {
            GraphCtrl.GraphCtrl g = new GraphCtrl.GraphCtrl();
            g.vInit_annotations(GraphCtrl.GraphCtrl.eAnnotationSize.SMALL);
            structAnnotation st;
            int i = 0;
            Assert.False(g.bFind_annotation(0, 5, out st));
            Assert.False(g.bChange_annotation(0, 5, "x"));
            Assert.False(g.bDelete_annotation(0, 5));
            // Curve MAXCURVES is out of range for both adding and getting, as is -1. A failed get
            // leaves the out struct with a null description.
            g.vAdd_annotation(GraphCtrl.GraphCtrl.MAXCURVES, 5, "x");
            Assert.False(g.bGet_annotation(GraphCtrl.GraphCtrl.MAXCURVES, ref i, out st));
            Assert.False(g.bGet_annotation(-1, ref i, out st));
            Assert.Null(st.strDescription);
        }

        /// <summary>
        /// Draws onto an offscreen bitmap the size of the control by invoking the private
        /// panel_Paint handler with a null sender.
        /// </summary>
        static void vPaint(GraphCtrl.GraphCtrl g)
        {
            using (Bitmap bmp = new Bitmap(g.Width, g.Height))
            using (Graphics grph = Graphics.FromImage(bmp))
            {
                typeof(GraphCtrl.GraphCtrl).GetMethod("panel_Paint", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(g, new object[] { null, new PaintEventArgs(grph, new Rectangle(0, 0, g.Width, g.Height)) });
            }
        }

        [Fact]
        public void Curves_paint_without_annotations_and_a_marker_outside_the_zoom_deletes()
        {
            GraphCtrl.GraphCtrl g = new GraphCtrl.GraphCtrl();
            g.Size = new Size(400, 300);
            g.LoadData(new float[] { 100, 200, 300 }, 0);
            // This paint runs before vInit_annotations, so it covers drawing when annotations were
            // never set up.
            vPaint(g);

            g.vInit_annotations(GraphCtrl.GraphCtrl.eAnnotationSize.LARGE);
            g.LoadData(new float[50], 0);
            // With 50 points and a zoom offset of 100, point 10 lies before the zoom window, yet
            // its annotation can still be deleted.
            g.ZoomOffset = 100;
            g.vAdd_annotation(0, 10, "before the zoom window");
            Assert.True(g.bDelete_annotation(0, 10));
        }

        [Fact]
        public void Keys_in_adjust_mode_move_nothing_when_no_cursor_is_selected()
        {
            GraphCtrl.GraphCtrl g = new GraphCtrl.GraphCtrl();
            g.LoadData(new float[100], 0);
            g.LeftCurPos = 10;
            g.CursorSel = GraphCtrl.GraphCtrl.GRSELCURNONE;
            // The method is looked up on Control, but Invoke dispatches virtually, so any
            // GraphCtrl override is the one that runs.
            MethodInfo mi = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (Keys k in new Keys[] { Keys.Enter, Keys.Left, Keys.Right, Keys.Up, Keys.Down })
            {
                mi.Invoke(g, new object[] { new KeyEventArgs(k) });
            }
            Assert.Equal(10, g.LeftCurPos);
            Assert.Equal(0, g.iGet_x_offset(0));
            Assert.Equal(0, g.iGet_y_offset(0));
        }
    }
}
