using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MTDR.Tests
{
    /// <summary>
    /// Live captures through the card stand-in: each mode's Test/Arm on the samples of a waveform
    /// file, the scope parameters, the cursors, auto range and the armed wait. The drawn curves
    /// are checked against the transform of host.md §1.7: ARC/TDR raw[frame start] - raw,
    /// surge modes 255 - raw, clamped to the graph's +-255.
    /// </summary>
    public class LiveTests : IDisposable
    {
        readonly string m_strWave = Path.Combine(Path.GetTempPath(), "LiveTests-" + Process.GetCurrentProcess().Id + ".txt");

        public void Dispose()
        {
            File.Delete(m_strWave);
        }

        [Fact]
        public void Tdr_test_draws_each_shown_trace_from_its_waveform()
        {
            int[] iarrA = iarrTdr_wave(128, 80, 60);
            int[] iarrB = iarrTdr_wave(128, 40, -80);
            vStart("StartupMode=1\n");
            vWrite(iarrA);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                foreach (object o in Capture(Keys.Return))
                {
                    yield return o;
                }
                Assert.Equal(fTdr(iarrA, 128, 0), fCurve(0));
                Assert.Equal("Trace # 1", Device.strText(frm, "lblTraceNum"));

                // Traces: show L2 and make it the active trace.
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.Equal("Trace # 2", Device.strText(frm, "lblTraceNum"));

                vWrite(iarrB);
                foreach (object o in Capture(Keys.Right, Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                Assert.True(Program.s_clsData.m_bHaveTDR2);
                Assert.Equal(fTdr(iarrB, 128, 0), fCurve(1));
                Assert.Equal(fTdr(iarrA, 128, 0), fCurve(0));
                Assert.Equal(frm.m_clsGraph.TDRTrace1Color, frm.m_grphCtrl.TraceColors[0]);
                Assert.Equal(frm.m_clsGraph.TDRTrace2Color, frm.m_grphCtrl.TraceColors[1]);
            }
        }

        [Fact]
        public void Arc_arm_draws_the_first_good_trace_over_the_reference_with_dart()
        {
            // The analysis finds two groups of eight frames (default AutoFaultLoc).
            float[] farrA, farrB, farrRef;
            int[] iarrAB = iarrArc_wave(out farrA, out farrB, out farrRef);
            vStart("RangeIndexARC=5\nDART=True\n");
            vWrite(iarrAB);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                // Range one step up: a fresh reference at the new range.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Assert.Equal(6, Program.s_clsData.RangeIndex);
                Assert.Equal(farrRef, fCurve(0));

                foreach (object o in Capture(Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return))
                {
                    yield return o;
                }
                Assert.Equal("Trace # 1", Device.strText(frm, "lblARCTraceNum"));
                Assert.Equal(farrRef, fCurve(0));
                Assert.Equal(farrA, fCurve(clsGraph.c_iARCCurve));
                Assert.Equal(fDiff(farrA, farrRef), fCurve(clsGraph.c_iDARTCurve));

                // Trace #: next frame, then back.
                Device.vKey(Keys.Right, Keys.Return, Keys.Right);
                yield return null;
                Assert.Equal("Trace # 2", Device.strText(frm, "lblARCTraceNum"));
                Assert.Equal(farrB, fCurve(clsGraph.c_iARCCurve));
                Assert.Equal(fDiff(farrB, farrRef), fCurve(clsGraph.c_iDARTCurve));
                Device.vKey(Keys.Left);
                yield return null;
                Assert.Equal("Trace # 1", Device.strText(frm, "lblARCTraceNum"));
                Assert.Equal(farrA, fCurve(clsGraph.c_iARCCurve));
            }
        }

        [Fact]
        public void Arc_arm_with_no_similar_frames_draws_the_dart_of_the_frame_shown()
        {
            // No two frames count as similar (MaxDataPntDiff 0), so no groups form and the first
            // good frame is shown as it was captured.
            float[] farrA, farrB, farrRef;
            int[] iarrAB = iarrArc_wave(out farrA, out farrB, out farrRef);
            vStart("RangeIndexARC=5\nDART=True\nMaxDataPntDiff=0\n");
            vWrite(iarrAB);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                foreach (object o in Capture(Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return))
                {
                    yield return o;
                }
                Assert.Equal(0u, Device.Main.m_clsAnl.m_uiNumGoodARCTraces);
                Assert.Equal(farrA, fCurve(clsGraph.c_iARCCurve));
                Assert.Equal(fDiff(farrA, farrRef), fCurve(clsGraph.c_iDARTCurve));
            }
        }

        [Fact]
        public void Current_impulse_arm_draws_the_surge_input_capture()
        {
            int[] iarr = iarrSurge_wave(128, 30);
            vStart("StartupMode=2\n");
            vWrite(iarr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                foreach (object o in Capture(Keys.Return))
                {
                    yield return o;
                }
                Assert.Equal(1, iReg(19, 2));
                Assert.True(Program.s_clsData.m_bHaveCIM);
                Assert.Equal(fSurge(iarr, 128, 1), fCurve(0));
            }
        }

        [Fact]
        public void Voltage_decay_arm_takes_the_input_the_same_inputs_setting_chooses()
        {
            int[] iarrA = iarrSurge_wave(128, 30);
            int[] iarrB = iarrSurge_wave(128, 60);
            vStart("StartupMode=4\nInvertVoltageDecay=True\n");
            vWrite(iarrA);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                foreach (object o in Capture(Keys.Return))
                {
                    yield return o;
                }
                // CIVDSameInputs (default True): the surge pulse input; the inversion setting
                // keeps raw - 255.
                Assert.Equal(1, iReg(19, 2));
                Assert.Equal(fSurge(iarrA, 128, -1), fCurve(0));

                Program.s_clsCfg.CIVDSameInputs = false;
                vWrite(iarrB);
                foreach (object o in Capture(Keys.Return))
                {
                    yield return o;
                }
                Assert.Equal(3, iReg(19, 2));
                Assert.True(Program.s_clsData.m_bHaveVDE);
                Assert.Equal(fSurge(iarrB, 128, -1), fCurve(0));
            }
        }

        [Fact]
        public void Loop_arm_captures_the_active_trace_and_draws_both()
        {
            int[] iarrOff = iarrSurge_wave(128, 30);
            int[] iarrOn = iarrSurge_wave(128, 60);
            vStart("StartupMode=3\n");
            vWrite(iarrOff);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                foreach (object o in Capture(Keys.Return))
                {
                    yield return o;
                }
                Assert.Equal(fSurge(iarrOff, 128, 1), fCurve(0));

                // Traces: show trace 2 (loop on) and make it the active trace.
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.Equal(1, frm.m_iLpOffOnActiveTrace);

                vWrite(iarrOn);
                foreach (object o in Capture(Keys.Right, Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                Assert.True(Program.s_clsData.m_bHaveLpOffOn2);
                Assert.Equal(fSurge(iarrOff, 128, 1), fCurve(0));
                Assert.Equal(fSurge(iarrOn, 128, 1), fCurve(1));
            }
        }

        [Fact]
        public void Scope_param_steps_reach_the_label_the_data_and_the_card()
        {
            int[] iarr = iarrTdr_wave(128, 80, 60);
            vStart("StartupMode=1\nPulseWidthIndexTDR=2,2,2\nGainIndexTDR=5,5,5\n");
            vWrite(iarr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                // Range 0 -> 1: 512 traces of 256 samples, (131072 / 512 - 1) x 0.01 us x
                // 983.57104 x 0.55 / 2 ft/us = 689.7 -> 690 ft; a new capture at the new range.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Assert.Equal("690 ft", Device.strText(frm, "lblRange"));
                Assert.Equal(256u, Program.s_clsData.FrameSize);
                Assert.Equal(1, iReg(5, 3));
                Assert.Equal(fTdr(iarr, 256, 0), fCurve(0));

                // Pulse width 2 -> 3, gain index 5 -> 6 (card gain byte 18), velocity up.
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Assert.Equal("500nS", Device.strText(frm, "lblPulseWidth"));
                Assert.Equal(3, iReg(0, 3));
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Assert.Equal("0.0", Device.strText(frm, "lblGain"));
                Assert.Equal(18, (ushort)typeof(clsHardware).GetField("m_uGain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm.m_clsHw));
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                float fVel = Program.s_clsData.Velocity;
                Assert.True(fVel > 55);
                Assert.Equal(fVel.ToString("N1") + " %", Device.strText(frm, "lblVelocity"));
                Assert.Equal(0.01f * 983.57104f * fVel / 100 / 2, frm.DistBetween2Points, 4);
            }
        }

        [Fact]
        public void Knob_moves_the_cursors_and_the_distance_shows_in_metres()
        {
            int[] iarr = iarrTdr_wave(128, 80, 60);
            vStart("StartupMode=1\nDistanceUnits=1\n");
            vWrite(iarr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                GraphCtrl.GraphCtrl g = Device.Main.m_grphCtrl;
                foreach (object o in Capture(Keys.Return))
                {
                    yield return o;
                }
                int iRight = g.RightCurPos;
                int iLeft = g.LeftCurPos;
                // Right cursor three turns right, then the left cursor one; a turn a tick, as
                // each step redraws the cursor through the message loop.
                Device.vKey(Keys.Right, Keys.Return);
                foreach (Keys k in new Keys[] { Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Right, Keys.Return, Keys.Right, Keys.Return })
                {
                    yield return null;
                    Device.vKey(k);
                }
                yield return null;
                Assert.True(g.RightCurPos > iRight);
                Assert.True(g.LeftCurPos > iLeft);
                Assert.True(g.LeftCurPos <= g.RightCurPos);
                // One sample is 0.01 us; 55 % of 299.79245 m/us, halved for the round trip.
                float fDist = (g.RightCurPos - g.LeftCurPos) * 0.01f * 299.79245f * 0.55f / 2;
                Assert.Equal(Math.Round(fDist, 0) + "m", g.RightCursorLabel);
            }
        }

        [Fact]
        public void Auto_range_keeps_the_first_range_with_a_cable_end_else_the_fallback()
        {
            // The end reflection is in the second half: a 128-sample frame averages it to half
            // height, below the threshold; a 256-sample frame holds it whole.
            int[] iarr = new int[256];
            for (int i = 0; i < 256; i++)
            {
                iarr[i] = 300;
            }
            for (int i = 2; i <= 10; i++)
            {
                iarr[i] = 200;
            }
            int[] iarrPeak = { 10, 20, 30, 20, 10 };
            for (int i = 0; i < 5; i++)
            {
                iarr[198 + i] = 300 - iarrPeak[i];
            }
            vStart("StartupMode=1\nAutoRangeStartup=True\n");
            vWrite(iarr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                foreach (object o in Capture(Keys.Return))
                {
                    yield return o;
                }
                Assert.Equal("Auto", Device.strText(frm, "lblRange"));
                Assert.Equal(1, Program.s_clsData.RangeIndex);
                Assert.Equal(fTdr(iarr, 256, 0), fCurve(0));

                // No reflection at any range: the range for no cable end, captured once more.
                vWrite(new int[] { 300 });
                foreach (object o in Capture(Keys.Return))
                {
                    yield return o;
                }
                Assert.Equal(clsData.c_uRangeIndexNoCableEnd, Program.s_clsData.RangeIndex);
                Assert.Equal(new float[512], fCurve(0));
            }
        }

        [Fact]
        public void Arm_waits_for_the_trigger_and_disarm_cancels_it()
        {
            int[] iarr = iarrTdr_wave(8192, 3000, -60);
            vStart("RangeIndexARC=6\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                // The waveform file does not exist yet: the reference is flat and the card
                // waits for its trigger; Enter is Disarm.
                Device.vKey(Keys.Return);
                foreach (object o in Device.Until(delegate { return Device.strText(frm, "btnTest") == "Disarm"; }))
                {
                    yield return o;
                }
                Assert.Equal("ARMED", Device.strText(frm, "lblStatus"));
                Device.vKey(Keys.Return);
                foreach (object o in Device.Until(delegate { return Device.strText(frm, "btnTest") == "Arm"; }))
                {
                    yield return o;
                }
                Assert.Equal("", Device.strText(frm, "lblStatus"));
                Assert.False(Program.s_clsData.m_bHaveARC);
                Assert.Null(fCurve(clsGraph.c_iARCCurve));
                Assert.Equal(new float[8192], fCurve(0));

                // Armed again; the file appears: the trigger.
                Device.vKey(Keys.Return);
                foreach (object o in Device.Until(delegate { return Device.strText(frm, "btnTest") == "Disarm"; }))
                {
                    yield return o;
                }
                vWrite(iarr);
                foreach (object o in Capture())
                {
                    yield return o;
                }
                Assert.Equal("Arm", Device.strText(frm, "btnTest"));
                Assert.Equal("Trace # 1", Device.strText(frm, "lblARCTraceNum"));
                Assert.Equal(fTdr(iarr, 8192, 0), fCurve(clsGraph.c_iARCCurve));
            }
        }

        [Fact]
        public void Top_surge_range_is_taken_at_half_rate_and_doubled()
        {
            int[] iarr = iarrSurge_wave(128, 30);
            vStart("StartupMode=2\nRangeIndexCI=11\n");
            vWrite(iarr);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                foreach (object o in Capture(Keys.Return))
                {
                    yield return o;
                }
                // Range 11: hardware range 7 with clock select 1.
                Assert.Equal(7, iReg(5, 3));
                Assert.Equal(1, iReg(13, 2));
                float[] farr = fCurve(0);
                Assert.Equal(262144, farr.Length);
                float[] farrHalf = fSurge(iarr, 131072, 1);
                for (int i = 0; i < 131072; i++)
                {
                    Assert.Equal(farrHalf[i], farr[2 * i]);
                    Assert.Equal(farrHalf[i], farr[2 * i + 1]);
                }
            }
        }

        [Fact]
        public void Fixed_ranges_show_the_table_value_in_km_from_1000_m()
        {
            vStart("StartupMode=1\nUseFixedRanges=True\nDistanceUnits=1\nRangeIndexTDR=2\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                Assert.Equal("400 m", Device.strText(frm, "lblRange"));
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Assert.Equal("1 km", Device.strText(frm, "lblRange"));
                Assert.Equal(3, iReg(5, 3));
            }
        }

        /// <summary>
        /// Sends the keys (if any) that press Test/Arm, then waits while the capture runs: armed,
        /// or the analysis behind its wait window.
        /// </summary>
        static IEnumerable Capture(params Keys[] keys)
        {
            Device.vKey(keys);
            yield return null;
            for (int i = 0; (i < 100) && ((Device.strText(Device.Main, "btnTest") == "Disarm") || (Application.OpenForms.Count > 1)); i++)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Installs the device folder with the configuration and names the waveform file
        /// (which need not exist yet).
        /// </summary>
        void vStart(string strConfig)
        {
            Device.vInstall(strConfig);
            File.Delete(m_strWave);
            Environment.SetEnvironmentVariable("SX_GPIO_WAVEFORM", m_strWave);
        }

        void vWrite(int[] iarrRaw)
        {
            string[] astr = new string[iarrRaw.Length];
            for (int i = 0; i < iarrRaw.Length; i++)
            {
                astr[i] = iarrRaw[i].ToString();
            }
            File.WriteAllLines(m_strWave, astr);
        }

        /// <summary>
        /// Raw TDR samples of n points at 300: a launch pulse of 100 from sample 2 over a quarter
        /// of the frame (at least to sample 10) and a reflection of the given height from iAt
        /// over an eighth (at least 11 samples).
        /// </summary>
        static int[] iarrTdr_wave(int n, int iAt, int iHeight)
        {
            int[] iarr = new int[n];
            for (int i = 0; i < n; i++)
            {
                iarr[i] = 300;
                if ((i >= 2) && (i <= Math.Max(10, n / 4)))
                {
                    iarr[i] = 200;
                }
                else if ((i >= iAt) && (i < iAt + Math.Max(11, n / 8)))
                {
                    iarr[i] = 300 - iHeight;
                }
            }
            return iarr;
        }

        /// <summary>
        /// Raw ARC samples whose 8192-point frames alternate between A (end reflection) and B
        /// (arc); A and B as drawn, and the reference, their mean.
        /// </summary>
        static int[] iarrArc_wave(out float[] farrA, out float[] farrB, out float[] farrRef)
        {
            int[] iarrAB = new int[16384];
            iarrTdr_wave(8192, 6000, 60).CopyTo(iarrAB, 0);
            iarrTdr_wave(8192, 3000, -60).CopyTo(iarrAB, 8192);
            farrA = fTdr(iarrAB, 8192, 0);
            farrB = fTdr(iarrAB, 8192, 1);
            farrRef = new float[8192];
            for (int i = 0; i < 8192; i++)
            {
                farrRef[i] = (farrA[i] + farrB[i]) / 2;
            }
            return iarrAB;
        }

        /// <summary>
        /// Raw surge samples: a decaying swing around 255, clipped at the card's 0..511.
        /// </summary>
        static int[] iarrSurge_wave(int n, int iPeriod)
        {
            int[] iarr = new int[n];
            for (int i = 0; i < n; i++)
            {
                iarr[i] = 255 - (int)(300 * Math.Exp(-i / 40.0) * Math.Cos(i * 2 * Math.PI / iPeriod));
                iarr[i] = Math.Max(0, Math.Min(511, iarr[i]));
            }
            return iarr;
        }

        /// <summary>
        /// Frame f of the capture on screen in ARC/TDR: raw[frame start] - raw, clamped.
        /// </summary>
        static float[] fTdr(int[] iarrRaw, int iFrameSize, int iFrame)
        {
            float[] farr = new float[iFrameSize];
            int iStart = iFrame * iFrameSize;
            for (int i = 0; i < iFrameSize; i++)
            {
                farr[i] = Math.Max(-255, Math.Min(255, iarrRaw[iStart % iarrRaw.Length] - iarrRaw[(iStart + i) % iarrRaw.Length]));
            }
            return farr;
        }

        /// <summary>
        /// Surge capture on screen: iSign x (255 - raw), clamped.
        /// </summary>
        static float[] fSurge(int[] iarrRaw, int n, int iSign)
        {
            float[] farr = new float[n];
            for (int i = 0; i < n; i++)
            {
                farr[i] = Math.Max(-255, Math.Min(255, iSign * (255 - iarrRaw[i % iarrRaw.Length])));
            }
            return farr;
        }

        static float[] fDiff(float[] farrA, float[] farrB)
        {
            float[] farr = new float[farrA.Length];
            for (int i = 0; i < farr.Length; i++)
            {
                farr[i] = farrA[i] - farrB[i];
            }
            return farr;
        }

        /// <summary>
        /// The data of a curve of the main graph as drawn.
        /// </summary>
        static float[] fCurve(int iCurve)
        {
            float[] farr;
            Device.Main.m_grphCtrl.vGet_data(out farr, iCurve);
            return farr;
        }

        /// <summary>
        /// Bits first..first+n-1 of the control register as clsHardware keeps them (bit first
        /// is the lowest).
        /// </summary>
        static int iReg(int iFirst, int n)
        {
            byte[] bytarr = (byte[])typeof(clsHardware).GetField("m_bytShiftRegBits", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Device.Main.m_clsHw);
            int iValue = 0;
            for (int i = n - 1; i >= 0; i--)
            {
                iValue = (iValue << 1) | ((bytarr[iFirst + i] != 0) ? 1 : 0);
            }
            return iValue;
        }
    }
}
