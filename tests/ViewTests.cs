/*
 * Each test calls vStart, which installs a configuration and writes a 128-sample waveform to a
 * temporary file named in SX_GPIO_WAVEFORM. It then hands a local iterator to Device.vRun. The
 * iterator sends knob turns (Left/Right) and presses (Return) through Device.vKey and yields
 * between batches. After each batch it asserts on the main graph, the zoom world graph,
 * Program.s_clsData or the form on top. Dispose removes the waveform file after each test. fCurve
 * reads a graph curve's points so they can be compared with the averaged trace data.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MTDR.Tests
{
    /// <summary>
    /// The main screen's view jobs on traces captured through the card stand-in: mode change,
    /// zoom and pan, trace position and the shown/active traces. Each job is opened from its
    /// button with the knob and ends back on the main screen.
    /// </summary>
    public class ViewTests : IDisposable
    {
        /// <summary>
        /// Shared configuration: three traces, with trace 0 at a y offset of 30. Several tests
        /// check that offset is kept or restored.
        /// </summary>
        const string c_strTdr = "StartupMode=1\nTDR_1ph_3ph=3\nTDR_Y_Offset=30,0,-30,0\n";

        /// <summary>
        /// The process id keeps test runs in separate processes from sharing one waveform file.
        /// Within one process every test instance uses the same path and rewrites it in vStart.
        /// </summary>
        readonly string m_strWave = Path.Combine(Path.GetTempPath(), "ViewTests-" + Process.GetCurrentProcess().Id + ".txt");

        public void Dispose()
        {
            // File.Delete does not throw when the file is absent, so a test that failed before
            // vStart still disposes cleanly.
            File.Delete(m_strWave);
        }

        [Fact]
        public void Mode_change_saves_and_restores_each_modes_view()
        {
            vStart(c_strTdr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                // This first Return captures a trace, which later assertions rely on;
                // Traces_does_not_close_with_no_trace_shown skips it.
                Device.vKey(Keys.Return);
                yield return null;
                // 30 is the first TDR_Y_Offset value in c_strTdr.
                Assert.Equal(30, frm.m_grphCtrl.iGet_y_offset(0));

                // Mode, then Current Impulse (one below TDR).
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                // The first Left+Return opens Mode and the second takes the entry one left of TDR.
                Assert.Equal(eMode.M_CURRENT_IMPULSE, frm.m_clsHw.Mode);
                Assert.Equal("Arm", Device.strText(frm, "btnTest"));
                Assert.Contains("Current Impulse", frm.m_grphCtrl.GraphTitle);
                // No TDR curve may stay on the graph in the other mode.
                Assert.False(frm.m_grphCtrl.bHaveCurve(0));

                // Back to TDR: the trace comes back at its own offset.
                Device.vKey(Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Assert.Equal(eMode.M_TDR, frm.m_clsHw.Mode);
                Assert.Equal("Test", Device.strText(frm, "btnTest"));
                // raw[0] - raw: the launch pulse and the reflection.
                Assert.Equal(100f, fCurve(frm.m_grphCtrl, 0)[5]);
                Assert.Equal(-40f, fCurve(frm.m_grphCtrl, 0)[70]);
                // The offset survives the round trip through another mode, which is what the test
                // name claims.
                Assert.Equal(30, frm.m_grphCtrl.iGet_y_offset(0));
            }
        }

        [Fact]
        public void Zoom_shrink_pan_and_clear()
        {
            vStart(c_strTdr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                GraphCtrl.GraphCtrl grphWrld = frm.m_grphCtrlWrld;
                Device.vKey(Keys.Return);
                yield return null;
                Device.vKey(Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                // Zoom: the window spans the whole trace.
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                // Zoom needs both the flag and the world graph shown.
                Assert.True(frm.Zoom && grphWrld.Visible);
                Assert.Equal(0, grphWrld.ZoomLeft);
                // 0 to 127 inclusive covers all 128 samples written by vStart.
                Assert.Equal(127, grphWrld.ZoomRight);

                // Three right turns shrink the window from its right edge.
                for (int i = 0; i < 3; i++)
                {
                    Device.vKey(Keys.Right);
                    yield return null;
                }
                Assert.True(grphWrld.ZoomRight < 127);
                // ZoomLeft is still 0, so the main graph holds ZoomRight + 1 points. For example,
                // ZoomRight 100 gives 101 points.
                Assert.Equal(grphWrld.ZoomRight + 1, frm.m_grphCtrl.MaxDataPoints);

                // Pan to the right, past the left cursor.
                Device.vKey(Keys.Return, Keys.Left, Keys.Return);
                yield return null;
                for (int i = 0; i < 4; i++)
                {
                    Device.vKey(Keys.Right);
                    yield return null;
                }
                // Four right turns must move the left edge at least one point per turn.
                Assert.True(grphWrld.ZoomLeft >= 4);
                // The main graph's first point is the averaged trace at ZoomLeft, so it shows only
                // the window's slice.
                Assert.Equal(Program.s_clsData.fTDRAvg(0)[grphWrld.ZoomLeft], fCurve(frm.m_grphCtrl, 0)[0]);

                // Clear: the whole trace again, in its colour.
                Device.vKey(Keys.Return, Keys.Left, Keys.Return);
                yield return null;
                Assert.Equal("frmMTDR", Device.Top.Name);
                Assert.False(frm.Zoom || grphWrld.Visible);
                // After Clear, the main curve is the whole averaged trace again; xUnit compares
                // the arrays element by element.
                Assert.Equal(Program.s_clsData.fTDRAvg(0), fCurve(frm.m_grphCtrl, 0));
                Assert.Equal(frm.m_clsGraph.TDRTrace1Color, frm.m_grphCtrl.TraceColors[0]);
            }
        }

        [Fact]
        public void Zoom_expand_at_the_end_of_the_trace_opens_the_window_to_its_start()
        {
            vStart(c_strTdr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                GraphCtrl.GraphCtrl grphWrld = frm.m_grphCtrlWrld;
                Device.vKey(Keys.Return);
                yield return null;
                Device.vKey(Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                // The window a little past the start, the right cursor on the last point; two
                // quick turns out, the second a long step, longer than the way left to 0.
                grphWrld.ZoomLeft = 5;
                grphWrld.RightCurPos = 127;
                Device.vKey(Keys.Left, Keys.Left);
                yield return null;
                // The left edge stops at 0 instead of going negative when the step is longer than
                // the 5 points left.
                Assert.Equal(0, grphWrld.ZoomLeft);
            }
        }

        [Fact]
        public void Position_moves_the_chosen_trace_and_reset_restores_it()
        {
            vStart(c_strTdr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                Device.vKey(Keys.Return);
                yield return null;
                Device.vKey(Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                // Blue (red and green are not shown, so they are skipped).
                Device.vKey(Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                // While a trace is being moved, the status label names it.
                Assert.Equal("Blue", Device.strText(frm, "lblStatus"));
                Device.vKey(Keys.Right);
                yield return null;
                Device.vKey(Keys.Right);
                yield return null;
                Device.vKey(Keys.Return);
                yield return null;
                int iMoved = frm.m_grphCtrl.iGet_y_offset(0);
                Assert.True(iMoved > 30);
                // The moved offset is stored in the current data set as well as the graph.
                Assert.Equal(iMoved, Program.s_clsData.m_mpNow.iY_Offset[0]);
                // Return ends positioning and clears the status label.
                Assert.Equal("", Device.strText(frm, "lblStatus"));

                // Position again, Reset.
                Device.vKey(Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Assert.Equal("frmMTDR", Device.Top.Name);
                // Reset puts the trace back at the configured 30.
                Assert.Equal(30, frm.m_grphCtrl.iGet_y_offset(0));
            }
        }

        [Fact]
        public void Traces_shows_selects_and_warns_when_the_active_trace_is_hidden()
        {
            // With independent traces, each trace has its own gain index; L2's is 7, the second
            // value.
            vStart(c_strTdr + "IndependentTDRTraces=True\nGainIndexTDR=3,7,5\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                Device.vKey(Keys.Return);
                yield return null;
                // Traces: show L2 and select it.
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                // The Test button takes the selected trace's colour, here trace 2.
                Assert.Equal(frm.m_clsGraph.TDRTrace2Color, frm.Controls.Find("btnTest", true)[0].BackColor);
                Assert.Equal("Trace # 2", Device.strText(frm, "lblTraceNum"));
                // The gain label follows L2's index 7, not L1's 3.
                Assert.Equal(Program.s_clsData.fGain(7).ToString("N1"), Device.strText(frm, "lblGain"));
                Device.vKey(Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                // After Test, both shown traces have curves.
                Assert.True(frm.m_grphCtrl.bHaveCurve(0) && frm.m_grphCtrl.bHaveCurve(1));

                // Traces: hide L2, the active one, and go back.
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                // Hiding the active trace raises a message form instead of closing silently.
                Assert.Equal("The active TDR trace is not being displayed.", Device.strText(Device.Top, "lblMessage"));
                Device.vKey(Keys.Return);
                yield return null;
                Assert.Equal("frmMTDR", Device.Top.Name);
                // After the message is dismissed, L1 remains and only L2's curve is removed.
                Assert.True(frm.m_grphCtrl.bHaveCurve(0));
                Assert.False(frm.m_grphCtrl.bHaveCurve(1));
            }
        }

        [Fact]
        public void Unzoom_keeps_a_hidden_trace_hidden()
        {
            // DisplayTDR=True,True,False is the starting shown/hidden state of the three traces.
            vStart(c_strTdr + "DisplayTDR=True,True,False\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                Device.vKey(Keys.Return);
                yield return null;
                // Traces: select L2, Test; Traces: hide L2 and select L1.
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                // L2 still has captured data; only its display is off.
                Assert.True(Program.s_clsData.m_bHaveTDR2);
                Assert.False(frm.m_grphCtrl.bHaveCurve(1));

                // Zoom in, Clear.
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return, Keys.Return, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.False(frm.Zoom);
                Assert.True(frm.m_grphCtrl.bHaveCurve(0));
                // Clearing the zoom redraws only the shown traces, so L2 stays hidden.
                Assert.False(frm.m_grphCtrl.bHaveCurve(1));
            }
        }

        [Fact]
        public void A_trace_moved_while_zoomed_moves_one_knob_step()
        {
            vStart(c_strTdr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                Device.vKey(Keys.Return);
                yield return null;
                // Zoom in, shrink, Back.
                Device.vKey(Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.True(frm.Zoom);
                // Position, Blue, one step up.
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right);
                yield return null;
                // Any one of the step sizes 1, 5 or 25 passes, so only one step from 30 is
                // checked, not its size.
                Assert.Contains(frm.m_grphCtrl.iGet_y_offset(0) - 30, new int[] { 1, 5, 25 });
                // The world graph's offset must follow the main graph's while zoomed.
                Assert.Equal(frm.m_grphCtrl.iGet_y_offset(0), frm.m_grphCtrlWrld.iGet_y_offset(0));
                Device.vKey(Keys.Return);
                yield return null;
            }
        }

        [Fact]
        public void Back_unzooms_only_a_window_over_the_whole_trace()
        {
            vStart(c_strTdr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                Device.vKey(Keys.Return);
                yield return null;
                // Zoom in, Back: the window spans the whole trace, so zoom ends.
                Device.vKey(Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                // A window that still spans the whole trace ends zoom on Back.
                Assert.False(frm.Zoom);

                // Zoom in, shrink, Back: the part stays zoomed.
                Device.vKey(Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.Equal("frmMTDR", Device.Top.Name);
                // A shrunk window keeps zoom on after Back.
                Assert.True(frm.Zoom);
            }
        }

        [Fact]
        public void Traces_does_not_close_with_no_trace_shown()
        {
            vStart(c_strTdr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                // No capture is made here, so the Traces form is opened straight from the start
                // screen.
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                // Uncheck Show L1, Back.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                // Leaving with no trace shown gives this message, and the form must stay open.
                Assert.Equal("Please select a trace.", Device.strText(Device.Top, "lblMessage"));
                Device.vKey(Keys.Return);
                yield return null;
                // After the message, the Traces form is still on top.
                Assert.Equal("frmTDRTraces", Device.Top.Name);
                // Check Show L1 again, Back.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.Equal("frmMTDR", Device.Top.Name);
                // Rechecking Show L1 lets the form close and marks trace 0 as shown.
                Assert.True(Device.Main.m_bTDRTraceNum[0]);
            }
        }

        /// <summary>
        /// Installs the configuration and a waveform of 128 raw samples at 300: a launch pulse
        /// (200) at samples 2-11 and a reflection (340) at samples 60-79.
        /// </summary>
        void vStart(string strConfig)
        {
            Device.vInstall(strConfig);
            string[] astr = new string[128];
            for (int i = 0; i < astr.Length; i++)
            {
                // For example, i = 5 gives "200", i = 70 gives "340" and i = 0 gives "300".
                astr[i] = ((i >= 2) && (i < 12)) ? "200" : ((i >= 60) && (i < 80)) ? "340" : "300";
            }
            File.WriteAllLines(m_strWave, astr);
            // The variable is process-wide, so each vStart sets it again to this instance's file.
            Environment.SetEnvironmentVariable("SX_GPIO_WAVEFORM", m_strWave);
        }

        /// <summary>
        /// Returns the array vGet_data gives out for the curve, so tests can index it or compare it
        /// with fTDRAvg.
        /// </summary>
        static float[] fCurve(GraphCtrl.GraphCtrl grph, int iCurve)
        {
            float[] farr;
            grph.vGet_data(out farr, iCurve);
            return farr;
        }
    }
}
