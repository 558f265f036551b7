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
            g.vAdd_annotation(1, 30, null);
            g.vAdd_annotation(2, 10, "other curve");
            g.vAdd_annotation(1, 10, "duplicate is refused");

            structAnnotation st;
            int i = 0;
            Assert.True(g.bGet_annotation(1, ref i, out st));
            Assert.Equal(1, st.iCurveNum);
            Assert.Equal("splice", st.strDescription);
            Assert.True(g.bGet_annotation(1, ref i, out st));
            Assert.Equal(30, st.iDataPntIndex);
            Assert.Equal("", st.strDescription);
            Assert.False(g.bGet_annotation(1, ref i, out st));

            Assert.True(g.bChange_annotation(1, 30, "fault"));
            Assert.True(g.bFind_annotation(1, 30, out st));
            Assert.Equal("fault", st.strDescription);
            Assert.True(g.bDelete_annotation(1, 10));
            Assert.False(g.bFind_annotation(1, 10, out st));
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
            g.vAdd_annotation(GraphCtrl.GraphCtrl.MAXCURVES, 5, "x");
            Assert.False(g.bGet_annotation(GraphCtrl.GraphCtrl.MAXCURVES, ref i, out st));
            Assert.False(g.bGet_annotation(-1, ref i, out st));
            Assert.Null(st.strDescription);
        }
    }
}
