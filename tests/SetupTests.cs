/*
 * Drives the MTDR program through its Setup screens with knob key presses and checks what each
 * choice does on screen and in the config and cable table files. Each test installs a device
 * folder with a config text through Device.vInstall and passes a local iterator to Device.vRun.
 * The iterator sends keys, yields, and then asserts, expecting the keys sent before the yield to
 * have been handled. Many tests run a second iterator as a fresh start to check what was saved.
 * The helpers count knob turns from the focused control, build the key arrays and wait for the
 * next form to come on top. Static state such as Program.s_clsData, s_clsCT, the clsConfig formats
 * and the process clock is shared, so the date test restores what it changes.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace MTDR.Tests
{
    /// <summary>
    /// The setup jobs from the main screen's Setup button: Preferences, cable types,
    /// configuration (language, units, ranges, keyboard, date and time, update) and defaults,
    /// each tried with the knob from the program's own start, and read back at a second start
    /// where it is a saved setting.
    /// </summary>
    public class SetupTests : IDisposable
    {
        /// <summary>
        /// Files in the folder Device.vInstall fills; the asserts read them after a run to see what
        /// the program saved.
        /// </summary>
        const string c_strCfg = Device.c_strDir + "MTDRConfig.txt";
        const string c_strTbl = Device.c_strDir + "VelolcityTbl.txt";
        /// <summary>
        /// The name includes the process id, so two test processes do not share the file; only
        /// vStart_with_wave writes it.
        /// </summary>
        readonly string m_strWave = Path.Combine(Path.GetTempPath(), "SetupTests-" + Process.GetCurrentProcess().Id + ".txt");

        public void Dispose()
        {
            // Runs after every test, including those that never wrote the file; File.Delete does
            // not throw for a missing file.
            File.Delete(m_strWave);
        }

        [Fact]
        public void Dart_filter_and_auto_fault_location_act_on_the_arc_graph_and_are_saved()
        {
            // Config starts with DART off, the filter off and auto fault location on, the states
            // the key steps below toggle from.
            Device.vInstall("DART=False\nFilterTraces=False\nAutoFaultLoc=True\n");
            // The asserts after each yield return null expect the keys sent before it to have been
            // handled by the program.
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                foreach (object o in Open(kSetup()))
                {
                    yield return o;
                }
                // Back -> Auto Fault Location -> Filter -> DART: on draws the DART curve, off
                // takes it away.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                // DART on must add the DART curve to the graph at once, not only after Back.
                Assert.True(frm.m_grphCtrl.bHaveCurve(clsGraph.c_iDARTCurve));
                Device.vKey(Keys.Return);
                yield return null;
                Assert.False(frm.m_grphCtrl.bHaveCurve(clsGraph.c_iDARTCurve));
                // DART on again; Auto Fault Location off and on again turns the filter on.
                Device.vKey(Keys.Return, Keys.Left, Keys.Left, Keys.Return, Keys.Return);
                yield return null;
                Assert.True(bChecked("chkFilterARCTraces"));
                Assert.True(bChecked("chkAutoFaultLoc"));
                // The filter off turns Auto Fault Location off; Back writes the settings.
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                Assert.False(bChecked("chkAutoFaultLoc"));
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
            }
            // Read after vRun has returned, so the file holds what the Back in the script wrote.
            string strCfg = File.ReadAllText(c_strCfg);
            Assert.Contains("DART=True", strCfg);
            Assert.Contains("FilterTraces=False", strCfg);
            Assert.Contains("AutoFaultLoc=False", strCfg);

            // A second run starts the program anew; the checkbox states must come from the saved
            // config, and Enter on the focused Back leaves Preferences.
            Device.vRun(delegate { return Restart(); });
            IEnumerable Restart()
            {
                foreach (object o in Open(kSetup()))
                {
                    yield return o;
                }
                Assert.True(bChecked("chkDART"));
                Assert.False(bChecked("chkFilterARCTraces"));
                Assert.False(bChecked("chkAutoFaultLoc"));
                Device.vKey(Keys.Return);
                yield return null;
            }
        }

        [Fact]
        public void Set_cursor_offset_and_cursor_offset_active_put_and_lock_the_left_cursor()
        {
            Device.vInstall("");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                // Where the left cursor was moved to.
                frm.m_grphCtrl.RightCurPos = 100;
                frm.m_grphCtrl.LeftCurPos = 40;
                foreach (object o in Open(kSetup()))
                {
                    yield return o;
                }
                // Set Cursor Offset, confirmed with Yes.
                foreach (object o in Open(kRight(5, Keys.Return)))
                {
                    yield return o;
                }
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                // The cursor is moved away to 10 so the next step can show that turning the offset
                // on brings it back to 40.
                frm.m_grphCtrl.LeftCurPos = 10;
                // Cursor Offset Active puts the left cursor at the offset; Back.
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                Assert.Equal(40, frm.m_grphCtrl.LeftCurPos);
                // Four Lefts back to Back, whose Enter writes the config the asserts below read.
                Device.vKey(Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
            }
            string strCfg = File.ReadAllText(c_strCfg);
            Assert.Contains("LeftCursorOffset=40", strCfg);
            Assert.Contains("CursorOffsetActive=True", strCfg);

            // At the next start the left cursor must already sit at the saved offset of 40.
            Device.vRun(delegate { return Restart(); });
            IEnumerable Restart()
            {
                frmMTDR frm = Device.Main;
                Assert.Equal(40, frm.m_grphCtrl.LeftCurPos);
                // Test -> Trace # -> Right -> Left: Enter on Left does not take the knob, so the
                // next turn moves the focus instead of the cursor.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Right);
                yield return null;
                Assert.Equal(40, frm.m_grphCtrl.LeftCurPos);
                // The focus color on the velocity button shows that the turn moved the focus,
                // while the cursor stayed at 40.
                Assert.Equal(frmMTDR.s_clsDisplay.FocusBackColor, frm.Controls.Find("btnVelocity", true)[0].BackColor);
            }
        }

        [Fact]
        public void Clear_data_empties_the_captured_traces_and_redraws_them_flat()
        {
            // StartupMode=1 is the value the defaults test saves for TDR, so this run starts in
            // TDR. The waveform file gives the capture a pulse, so the trace is not flat.
            vStart_with_wave("StartupMode=1\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                foreach (object o in Capture())
                {
                    yield return o;
                }
                Assert.True(Program.s_clsData.m_bHaveTDR1);
                // A non-zero peak on curve 0 shows the capture drew data, which Clear Data must
                // then flatten.
                Assert.NotEqual(0f, fMax_abs(0));
                foreach (object o in Open(kSetup()))
                {
                    yield return o;
                }
                // TDR: Back -> Cursor Offset Active -> Set Cursor Offset -> Defaults -> Clear Data.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                // Clear Data must act without leaving a prompt on top, and Test must be enabled
                // again afterwards.
                Assert.Same(frm, Device.Top);
                Assert.False(Program.s_clsData.m_bHaveTDR1);
                Assert.Equal(0f, fMax_abs(0));
                Assert.True(frm.Controls.Find("btnTest", true)[0].Enabled);
            }
        }

        [Fact]
        public void Choosing_a_cable_type_sets_the_velocity_and_the_cable_type_label()
        {
            Device.vInstall("");
            // A blank line in the table is skipped.
            File.WriteAllText(c_strTbl, "EPR,25.0,500 kcmil,54.00\n\nPILC,0.0,,50.00\nXLPE,15.0,1/0,52.50\n\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                foreach (object o in Open(kSetup()))
                {
                    yield return o;
                }
                foreach (object o in Open(kRight(8, Keys.Return)))
                {
                    yield return o;
                }
                // The list, then its last row (XLPE, 52.5 %).
                Device.vKey(Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.Same(frm, Device.Top);
                Assert.Equal("XLPE,15.0,1/0", Device.strText(frm, "lblCableType"));
                // The fourth field, 52.50, shows with one decimal as 52.5 % and is also stored as
                // the velocity.
                Assert.Equal("52.5 %", Device.strText(frm, "lblVelocity"));
                Assert.Equal(52.5f, Program.s_clsData.Velocity);
            }
        }

        [Fact]
        public void New_edit_and_delete_change_the_table_and_write_the_table_file()
        {
            Device.vInstall("");
            // The table keeps '.' as its decimal point under a culture that writes ','.
            System.Globalization.CultureInfo ciWas = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE formats 52.5 as 52,5, so a file written with the thread culture would fail the
            // exact compares below.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Device.vRun(delegate { return Script(); });
            }
            finally
            {
                // Restored in finally so later tests on this thread keep their culture even when
                // an assert fails.
                System.Threading.Thread.CurrentThread.CurrentCulture = ciWas;
            }
            IEnumerable Script()
            {
                foreach (object o in Open_table_editor())
                {
                    yield return o;
                }
                // [New Cable Type], Insulation, keyboard: "A" and Enter.
                foreach (object o in Open(Keys.Return, Keys.Left, Keys.Return, Keys.Return))
                {
                    yield return o;
                }
                Device.vKey(Keys.Return, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                // Edit the new entry (sorted to the top): Insulation "A" -> "AB".
                foreach (object o in Open(Keys.Return))
                {
                    yield return o;
                }
                Device.vKey(Keys.Left, Keys.Return, Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                // Back: the changes are saved with Yes.
                foreach (object o in Open(kLeft(5, Keys.Return)))
                {
                    yield return o;
                }
                Device.vKey(Keys.Return);
                yield return null;
                // The new entry gets 0.0, an empty third field and 55.00 besides its insulation.
                // The file is written sorted, so AB comes first, and every number keeps '.' under
                // de-DE.
                Assert.Equal("AB,0.0,,55.00\nEPR,25.0,500 kcmil,54.00\nPILC,0.0,,50.00\nXLPE,15.0,1/0,52.50\n", File.ReadAllText(c_strTbl));

                // Edit again (the list is back on its edit row): the AB row, Delete, Yes.
                foreach (object o in Open(Keys.Return, Keys.Return))
                {
                    yield return o;
                }
                foreach (object o in Open(Keys.Return, Keys.Left, Keys.Left, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return))
                {
                    yield return o;
                }
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                // Delete with Yes writes the file at once, leaving the three entries the test
                // started with.
                Assert.Equal("EPR,25.0,500 kcmil,54.00\nPILC,0.0,,50.00\nXLPE,15.0,1/0,52.50\n", File.ReadAllText(c_strTbl));

                // Edit EPR (Insulation "EPRA"), then delete PILC: the delete waits for the edit's
                // save question, and No there leaves the table file as it was.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                foreach (object o in Open(Keys.Left, Keys.Left, Keys.Return, Keys.Left, Keys.Return))
                {
                    yield return o;
                }
                Device.vKey(Keys.Return, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                // Index 0 is EPR once AB is gone, so EPRA shows that the edit reached the
                // in-memory table.
                Assert.Equal("EPRA", Program.s_clsCT.ctGet_CableType(0).strInsulation);
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
                foreach (object o in Open(Keys.Left, Keys.Left, Keys.Left, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Return))
                {
                    yield return o;
                }
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                // Two entries in memory while the file still has three: the delete has changed the
                // table but not the file.
                Assert.Equal(2, Program.s_clsCT.NumCableTypes);
                Assert.Equal("EPR,25.0,500 kcmil,54.00\nPILC,0.0,,50.00\nXLPE,15.0,1/0,52.50\n", File.ReadAllText(c_strTbl));
                // Back out: the editor (No to saving), Cable Types, Preferences.
                foreach (object o in Open(Keys.Left, Keys.Return))
                {
                    yield return o;
                }
                foreach (object o in Open(Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                Assert.Equal("EPR,25.0,500 kcmil,54.00\nPILC,0.0,,50.00\nXLPE,15.0,1/0,52.50\n", File.ReadAllText(c_strTbl));
                // Backing out without saving leaves the file unchanged, and the in-memory table
                // holds three entries again.
                Assert.Equal(3, Program.s_clsCT.NumCableTypes);
                foreach (object o in Back_to_main())
                {
                    yield return o;
                }
            }
        }

        [Fact]
        public void Default_cable_type_is_saved_and_loaded_and_read_at_the_next_start()
        {
            // Velocity and default cable type both come from the PILC row, so the first screen
            // shows PILC.
            Device.vInstall("Velocity=50.00\nDefCableType=PILC,0.0,,50.00\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                // The PILC row's label is expected as PILC alone, unlike the three-field form the
                // XLPE row shows below.
                Assert.Equal("PILC", Device.strText(frm, "lblCableType"));
                // Pick XLPE (the current PILC row, then down one), then save it as the default.
                foreach (object o in Open_cable_types())
                {
                    yield return o;
                }
                Device.vKey(Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Return);
                yield return null;
                foreach (object o in Open_cable_types())
                {
                    yield return o;
                }
                // Right, Return on Cable Types opens the defaults choice; in it two Rights pick
                // saving, and one Right picks loading further down.
                foreach (object o in Open(Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                foreach (object o in Open(Keys.Right, Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                // Left, Return answers Yes, after which the main screen must be on top again.
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                Assert.Same(frm, Device.Top);
                string strCfg = File.ReadAllText(c_strCfg);
                // Saving the default also writes the current velocity, 52.50 from the XLPE row,
                // with two decimals.
                Assert.Contains("Velocity=52.50\n", strCfg);
                Assert.Contains("DefCableType=XLPE,15.0,1/0,52.50\n", strCfg);

                // Pick EPR, then load the default back.
                foreach (object o in Open_cable_types())
                {
                    yield return o;
                }
                Device.vKey(Keys.Right, Keys.Right, Keys.Return, Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                // EPR is now current, so the load below has something to change back.
                Assert.Equal("EPR,25.0,500 kcmil", Device.strText(frm, "lblCableType"));
                foreach (object o in Open_cable_types())
                {
                    yield return o;
                }
                foreach (object o in Open(Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                foreach (object o in Open(Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                // Loading the default restores both the label and the velocity of the saved XLPE
                // row.
                Assert.Equal("XLPE,15.0,1/0", Device.strText(frm, "lblCableType"));
                Assert.Equal("52.5 %", Device.strText(frm, "lblVelocity"));
            }

            // A fresh start must read the saved default cable type and velocity from the config.
            Device.vRun(delegate { return Restart(); });
            IEnumerable Restart()
            {
                Assert.Equal("XLPE,15.0,1/0", Device.strText(Device.Main, "lblCableType"));
                Assert.Equal("52.5 %", Device.strText(Device.Main, "lblVelocity"));
                yield break;
            }
        }

        [Fact]
        public void A_default_cable_type_too_wide_for_its_box_is_cut_back_to_a_comma()
        {
            // The insulation is longer than the load box is expected to fit.
            Device.vInstall("DefCableType=CROSS-LINKED POLYETHYLENE WITH LEAD SHEATH,35.0,750 kcmil,56.00\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                foreach (object o in Open_cable_types())
                {
                    yield return o;
                }
                foreach (object o in Open(Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                // The box text must end right after the first comma, so everything from 35.0 on is
                // dropped.
                Assert.EndsWith("CROSS-LINKED POLYETHYLENE WITH LEAD SHEATH,", Device.strText(Device.Top, "txtLoadDefaults"));
            }
        }

        [Fact]
        public void Language_switch_to_russian_and_back_reloads_the_main_screen_texts_and_the_keyboard()
        {
            Device.vInstall("");
            // The English file lists no letter variants for the keyboard.
            string strEn = Device.c_strDir + "Language/en-US.xml";
            // The Replace puts an empty OverloadedChars element right after the closing Languages
            // tag of the English file.
            File.WriteAllText(strEn, File.ReadAllText(strEn).Replace("</Languages>", "</Languages>\n  <OverloadedChars></OverloadedChars>"));
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                foreach (object o in Config_language(Keys.Left))
                {
                    yield return o;
                }
                // Main screen texts must change without a restart once Russian is picked.
                Assert.Equal("Настройка", Device.strText(frm, "btnSetup"));
                Assert.Equal("Диапазон", Device.strText(frm, "btnRange"));
                Assert.Contains("Language=ru-RU\n", File.ReadAllText(c_strCfg));
                // A keyboard opened as the cable type editor opens it is the Russian one.
                frm.BeginInvoke((MethodInvoker)delegate { new clsKeyboard().bShow_keyboard(clsKeyboard.eKeyboardUse.CABLE_TYPE); });
                yield return null;
                Assert.IsType<frmKeyboard_ru_RU>(Device.Top);
                // Right, Return leaves the keyboard, so the language can be switched back from the
                // main screen.
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;

                foreach (object o in Config_language(Keys.Right))
                {
                    yield return o;
                }
                Assert.Equal("Setup", Device.strText(frm, "btnSetup"));
                Assert.Equal("Range", Device.strText(frm, "btnRange"));
                frm.BeginInvoke((MethodInvoker)delegate { new clsKeyboard().bShow_keyboard(clsKeyboard.eKeyboardUse.CABLE_TYPE); });
                yield return null;
                Assert.IsType<frmKeyboard>(Device.Top);
                Device.vKey(Keys.Right, Keys.Return);
                yield return null;
            }
            // Checked after the run: the last switch saved English.
            Assert.Contains("Language=en-US\n", File.ReadAllText(c_strCfg));
        }

        [Fact]
        public void Units_and_vp2_change_the_velocity_range_and_cursor_readouts_and_are_read_at_the_next_start()
        {
            // 60 % velocity, a known value to convert into m/us below.
            Device.vInstall("Velocity=60.00\n");
            string strRangeFt = null;
            string strCursorFt = null;
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                // Arm, so the cursors have data to measure on; the right cursor 100 points on.
                foreach (object o in Capture())
                {
                    yield return o;
                }
                // Cursors 100 points apart on captured data give a non-zero distance to convert.
                frm.m_grphCtrl.LeftCurPos = 0;
                frm.m_grphCtrl.RightCurPos = 100;
                // Range in feet, kept to compare with the metre readout after the unit change.
                strRangeFt = Device.strText(frm, "lblRange");
                foreach (object o in Open_config())
                {
                    yield return o;
                }
                // Kept so the changed flags can be read after the form has closed.
                frmConfig frmCfg = (frmConfig)Device.Top;
                // Velocity units (VP2 is disabled in percent): % -> ft/us -> m/us.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right,
                    Keys.Return, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                // 60 % of the 299.79 m/us speed of light is about 179.87, shown as 179.9; at Vp/2
                // below it halves to 89.9.
                Assert.Equal("179.9 m/us", Device.strText(frm, "lblVelocity"));
                // Cursor readout in feet, kept for the same conversion check as the range.
                strCursorFt = frm.m_grphCtrl.RightCursorLabel;
                Assert.EndsWith("ft", strCursorFt);
                // Distance units: ft -> m (3.2808 ft a metre).
                Device.vKey(Keys.Left, Keys.Return, Keys.Left, Keys.Return);
                yield return null;
                Assert.EndsWith(" m", Device.strText(frm, "lblRange"));
                // A metre is 3.2808 ft, so a range of 400 ft should read about 121.9 m; the ±1
                // window allows for the readouts' rounding.
                Assert.InRange(fNumber(Device.strText(frm, "lblRange")), fNumber(strRangeFt) / 3.2808f - 1, fNumber(strRangeFt) / 3.2808f + 1);
                Assert.EndsWith("m", frm.m_grphCtrl.RightCursorLabel);
                Assert.InRange(fNumber(frm.m_grphCtrl.RightCursorLabel), fNumber(strCursorFt) / 3.2808f - 1, fNumber(strCursorFt) / 3.2808f + 1);
                // Date/Time -> Vp/2 (enabled now): half the velocity. Then Back.
                Device.vKey(Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.Equal("89.9 m/us", Device.strText(frm, "lblVelocity"));
                Device.vKey(kLeft(5, Keys.Return));
                yield return null;
                Assert.Equal("Vp/2", Device.strText(frm, "lblVp"));
                // All three flags must be set, since each setting was changed in this visit to
                // Configuration.
                Assert.True(frmCfg.VelUnitsChanged && frmCfg.DistUnitsChanged && frmCfg.VP2Changed);
            }
            string strCfg = File.ReadAllText(c_strCfg);
            // The saved codes for the choices made above: metres, m/us and Vp/2 on.
            Assert.Contains("DistanceUnits=1\n", strCfg);
            Assert.Contains("VelocityUnits=2\n", strCfg);
            Assert.Contains("Vp/2=True\n", strCfg);

            // A fresh start must show the same velocity, Vp/2 label and metre range without any
            // key.
            Device.vRun(delegate { return Restart(); });
            IEnumerable Restart()
            {
                Assert.Equal("89.9 m/us", Device.strText(Device.Main, "lblVelocity"));
                Assert.Equal("Vp/2", Device.strText(Device.Main, "lblVp"));
                Assert.EndsWith(" m", Device.strText(Device.Main, "lblRange"));
                yield break;
            }
        }

        [Fact]
        public void Fixed_ranges_auto_range_on_start_and_international_keyboard_are_saved_and_read_at_the_next_start()
        {
            Device.vInstall("");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                foreach (object o in Open_config())
                {
                    yield return o;
                }
                frmConfig frmCfg = (frmConfig)Device.Top;
                // Back -> Update -> Auto Range on Startup -> Fixed Ranges -> International Keyboard.
                Device.vKey(Keys.Right, Keys.Right, Keys.Return, Keys.Right, Keys.Return, Keys.Right, Keys.Return);
                yield return null;
                // Fixed ranges at once; auto range only at the next start.
                Assert.Equal("400 ft", Device.strText(frm, "lblRange"));
                Assert.False(Program.s_clsData.AutoRange);
                // Four Lefts from International Keyboard reach Back, whose Enter saves.
                Device.vKey(kLeft(4, Keys.Return));
                yield return null;
                Assert.True(frmCfg.UseFixedRangesChanged);
            }
            string strCfg = File.ReadAllText(c_strCfg);
            Assert.Contains("UseFixedRanges=True\n", strCfg);
            Assert.Contains("AutoRangeStartup=True\n", strCfg);
            // One press on International Keyboard is expected to save it as False.
            Assert.Contains("InternationalKeybrd=False\n", strCfg);

            Device.vRun(delegate { return Restart(); });
            IEnumerable Restart()
            {
                frmMTDR frm = Device.Main;
                // The auto range start setting takes effect at this start, setting both range and
                // pulse width labels to Auto.
                Assert.True(Program.s_clsData.AutoRange);
                Assert.Equal("Auto", Device.strText(frm, "lblRange"));
                Assert.Equal("Auto", Device.strText(frm, "lblPulseWidth"));
                foreach (object o in Open_config())
                {
                    yield return o;
                }
                // The Configuration checkboxes are filled from the saved config.
                Assert.True(bChecked("chkFixedRanges"));
                Assert.True(bChecked("chkAutoRangeStartup"));
                Assert.False(bChecked("chkInternationalKeybrd"));
                Device.vKey(Keys.Return);
                yield return null;
            }
        }

        [Fact]
        public void Date_and_time_set_the_clock_of_the_program_only_and_save_the_formats()
        {
            // DateFmt=1 is the MM/DD form the steps below change to DD/MM, which is saved as 0.
            Device.vInstall("DateFmt=1\nTimeFmt=0\n");
            // Host year, to show later that the program's clock moved a year while the host clock
            // did not.
            int iYear = DateTime.Now.Year;
            eDateFmt eDateFmtWas = clsConfig.DateFmt;
            eTimeFmt eTimeFmtWas = clsConfig.TimeFmt;
            try
            {
                Device.vRun(delegate { return Script(); });
                Assert.Contains("DateFmt=0\n", File.ReadAllText(c_strCfg));
                // Set to the other value before the restart, so the Restart assert can only pass
                // if the config file is read.
                clsConfig.DateFmt = eDateFmt.MM_DD_YYYY;
                Device.vRun(delegate { return Restart(); });
            }
            finally
            {
                // The formats are static and the clock offset lives in this process.
                clsConfig.DateFmt = eDateFmtWas;
                clsConfig.TimeFmt = eTimeFmtWas;
                // Puts the program's clock back on host time, so later tests see the current year.
                vReset_clock();
            }
            IEnumerable Script()
            {
                foreach (object o in Open_config())
                {
                    yield return o;
                }
                // Back -> Update -> Auto Range -> Fixed -> Keyboard -> Date/Time.
                foreach (object o in Open(kRight(5, Keys.Return)))
                {
                    yield return o;
                }
                // Cancel -> Hour -> Minute -> Time Format -> Date 1, 2, 3 (the year, AM/PM is
                // off in 24 h): one year on. Then the date format: MM/DD -> DD/MM. Back.
                Device.vKey(kRight(6, Keys.Return, Keys.Right, Keys.Return));
                yield return null;
                Device.vKey(Keys.Right, Keys.Return, Keys.Right, Keys.Return);
                yield return null;
                Device.vKey(kLeft(8, Keys.Return));
                yield return null;
                Assert.Equal("frmConfig", Device.Top.Name);
                // strGet_def_date gives the program's date, which must end in the year one on,
                // while DateTime.Now keeps the host year.
                Assert.EndsWith("/" + (iYear + 1), frmDateTime.strGet_def_date());
                Assert.Equal(iYear, DateTime.Now.Year);
                Assert.Equal(eDateFmt.DD_MM_YYYY, clsConfig.DateFmt);
                // Back in Configuration (Vp/2 is disabled in percent).
                Device.vKey(kLeft(5, Keys.Return));
                yield return null;
            }
            IEnumerable Restart()
            {
                Assert.Equal(eDateFmt.DD_MM_YYYY, clsConfig.DateFmt);
                yield break;
            }
        }

        [Fact]
        public void Update_copies_the_updater_writes_the_update_file_starts_the_updater_and_closes()
        {
            // Both files are removed first, so the asserts prove that the program copied the
            // updater and wrote the update file itself.
            Device.vInstall("");
            File.Delete(Device.c_strDir + "MTDRUpdate.exe");
            File.Delete(Device.c_strDir + "MTDRUpdateFile.txt");
            try
            {
                Device.vRun(delegate { return Script(); });
                // No frmMTDR is left open: the program closed for the update.
                Assert.Null(Application.OpenForms["frmMTDR"]);
                // Source then destination, each on its own line in backslash form with a closing
                // backslash, the form the updater tests read.
                Assert.Equal("\\USB Storage\\Update\\\n\\hard disk\\Applications\\MTDR\\\n",
                    File.ReadAllText(Device.c_strDir + "MTDRUpdateFile.txt"));
                // Byte compare: the updater in the program folder must be the one from the USB
                // update folder.
                Assert.Equal(File.ReadAllBytes(Device.c_strUSB + "Update/MTDRUpdate.exe"),
                    File.ReadAllBytes(Device.c_strDir + "MTDRUpdate.exe"));
                // The updater must have been started as a child of this process; ending it also
                // shows that it ran.
                Assert.True(bEnd_child("MTDRUpdate.exe"));
            }
            finally
            {
                // Repeated in finally, so a failed assert does not leave the updater running or
                // the USB folder in place.
                bEnd_child("MTDRUpdate.exe");
                if (Directory.Exists(Device.c_strUSB))
                {
                    Directory.Delete(Device.c_strUSB, true);
                }
            }
            IEnumerable Script()
            {
                foreach (object o in Open_config())
                {
                    yield return o;
                }
                // No USB drive: the error, and Configuration stays open.
                foreach (object o in Update())
                {
                    yield return o;
                }
                // No USB folder yet, so the first try must stop on the NoUSBDrive text in the
                // current language.
                Assert.Equal(Program.s_clsLang.strGet_text(eLanguageID.NoUSBDrive), Device.strText(Device.Top, "lblMessage"));
                Device.vKey(Keys.Return);
                yield return null;
                Assert.Equal("frmConfig", Device.Top.Name);

                // The USB update folder now holds the built updater, so the second try goes ahead.
                Directory.CreateDirectory(Device.c_strUSB + "Update");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MTDRUpdate.exe"), Device.c_strUSB + "Update/MTDRUpdate.exe");
                // Back to Back, so Update is one up from it again.
                Device.vKey(Keys.Left);
                foreach (object o in Update())
                {
                    yield return o;
                }
                // The program closes: no further step runs.
                Assert.Fail("MTDR did not close for the update");
            }
        }

        [Fact]
        public void Updater_close_starts_mtdr_again_from_the_program_folder()
        {
            // MTDR installed as the start command installs it; an update from a folder that
            // does not exist copies nothing and ends with the error text.
            Device.vInstall("");
            // Copies the program and its libraries into the program folder, where the updater
            // starts MTDR from.
            foreach (string strFile in new string[] { "MTDR.exe", "GraphCtrl.dll", "libSX_GPIO.so", "libcoredll.so" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strFile), Device.c_strDir + strFile, true);
            }
            // The source folder named in the first line is expected to be missing, so the update
            // copies nothing.
            File.WriteAllText(Device.c_strDir + "MTDRUpdateFile.txt", "\\tmp\\SetupTests-none\\\n\\hard disk\\Applications\\MTDR\\\n");
            // The programs run from a working folder other than the program folder (the device
            // runs them from "/"); the updater writes its log there.
            string strCwd = Environment.CurrentDirectory;
            // A working folder per process, removed in finally together with the log the updater
            // writes there.
            string strRun = Path.Combine(Path.GetTempPath(), "SetupTests-run-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(strRun);
            Environment.CurrentDirectory = strRun;
            // New updater statics as in the updater tests, so no earlier config or language state
            // is used.
            MTDRUpdate.Program.s_clsCfg = new MTDRUpdate.clsConfig();
            MTDRUpdate.Program.s_clsLang = new MTDRUpdate.clsLanguage();
            MTDRUpdate.frmMTDRUpdate frm = new MTDRUpdate.frmMTDRUpdate();
            try
            {
                frm.Show();
                Assert.StartsWith("There were errors", Device.strText(frm, "lblUpdateStatus"));
                // Enter on Close (no USB drive): MTDR starts and keeps running (it waits in the
                // model selection of a first start) instead of ending for want of GraphCtrl.dll,
                // and the updater closes, though the update failed.
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(frm, new object[] { new KeyEventArgs(Keys.Return) });
                Assert.False(frm.Visible);
                // Gives the started MTDR time to get past its start, so ending it then shows that
                // it kept running.
                System.Threading.Thread.Sleep(3000);
                Assert.True(bEnd_child("MTDR.exe"));
            }
            finally
            {
                bEnd_child("MTDR.exe");
                frm.Dispose();
                File.Delete(Device.c_strDir + "MTDRUpdateFile.txt");
                Environment.CurrentDirectory = strCwd;
                Directory.Delete(strRun, true);
            }
        }

        [Fact]
        public void Defaults_are_saved_and_loaded_for_the_mode_and_the_startup_mode_is_used_at_the_next_start()
        {
            // Gain index 5 for all three TDR fields, a value the test changes and saves.
            Device.vInstall("GainIndexTDR=5,5,5\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                frmMTDR frm = Device.Main;
                // Mode: ARC -> TDR.
                foreach (object o in Open(Keys.Left, Keys.Return))
                {
                    yield return o;
                }
                Device.vKey(Keys.Left, Keys.Return);
                yield return null;
                Assert.Equal(eMode.M_TDR, Program.s_eMode);
                // A gain step (as the gain pop-up applies it), then Save Defaults.
                frm.vUpdate_gain(8, true);
                foreach (object o in Defaults(Keys.Right, Keys.Right, Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                // Saving writes index 8 into all three fields of GainIndexTDR.
                Assert.Contains("GainIndexTDR=8,8,8\n", File.ReadAllText(c_strCfg));
                // Another gain, then Load Defaults: the saved gain is back.
                frm.vUpdate_gain(2, true);
                foreach (object o in Defaults(Keys.Right, Keys.Right, Keys.Return))
                {
                    yield return o;
                }
                // The label shows fGain of the index with one decimal, so index 8 is compared
                // through fGain and not through a fixed number.
                Assert.Equal(Program.s_clsData.fGain(8).ToString("N1"), Device.strText(frm, "lblGain"));
                Assert.Equal(8, Program.s_clsData.GainIndex);
                // Set Startup Mode.
                foreach (object o in Defaults(Keys.Right, Keys.Return))
                {
                    yield return o;
                }
            }
            // Set Startup Mode in TDR saves StartupMode=1.
            Assert.Contains("StartupMode=1\n", File.ReadAllText(c_strCfg));

            Device.vRun(delegate { return Restart(); });
            IEnumerable Restart()
            {
                // The fresh start must come up in TDR with the saved gain index 8.
                Assert.Equal(eMode.M_TDR, Program.s_eMode);
                Assert.Equal(Program.s_clsData.fGain(8).ToString("N1"), Device.strText(Device.Main, "lblGain"));
                yield break;
            }
        }

        [Fact]
        public void An_empty_insulation_adds_no_cable_type_and_writes_nothing()
        {
            Device.vInstall("");
            // Kept to show that the table file is unchanged at the end.
            string strTbl = File.ReadAllText(c_strTbl);
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                foreach (object o in Open_table_editor())
                {
                    yield return o;
                }
                // [New Cable Type], Insulation, keyboard: Enter with no text.
                foreach (object o in Open(Keys.Return, Keys.Left, Keys.Return, Keys.Return))
                {
                    yield return o;
                }
                Device.vKey(Keys.Right, Keys.Right, Keys.Return);
                yield return null;
                // Still three entries: an empty insulation must not create a cable type.
                Assert.Equal(3, Program.s_clsCT.NumCableTypes);
                // Back closes without asking: nothing changed.
                foreach (object o in Open(kLeft(5, Keys.Return)))
                {
                    yield return o;
                }
                // Back leaves the editor without a save question, so Cable Types is on top at
                // once.
                Assert.Equal("frmCableTypes", Device.Top.Name);
                foreach (object o in Back_to_main())
                {
                    yield return o;
                }
            }
            // Compared after the run, so no step in it may have written the table.
            Assert.Equal(strTbl, File.ReadAllText(c_strTbl));
        }

        [Fact]
        public void An_unreadable_config_asks_for_the_model_and_rewrites_the_config_keeping_the_values_before_the_bad_line()
        {
            // DistanceUnits=x cannot be read; Velocity before it must survive, while VelocityUnits
            // after it must fall back to 0 in the rewritten config.
            Device.vInstall("Velocity=61.00\nDistanceUnits=x\nVelocityUnits=2\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                Assert.Equal("frmSelectModel", Device.Top.Name);
                // Return, Left, Left, Return answers the model selection; the two yields give the
                // main screen time to come up.
                Device.vKey(Keys.Return, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                yield return null;
                Assert.Equal("61.0 %", Device.strText(Device.Main, "lblVelocity"));
            }
            string strCfg = File.ReadAllText(c_strCfg);
            Assert.Contains("Velocity=61.00\n", strCfg);
            Assert.Contains("DistanceUnits=0\n", strCfg);
            Assert.Contains("VelocityUnits=0\n", strCfg);
            // The rewritten config also holds TDR_1ph_3ph=1, a key the installed config did not
            // have.
            Assert.Contains("TDR_1ph_3ph=1\n", strCfg);
        }

        [Fact]
        public void Preferences_back_writes_the_config_only_after_a_change()
        {
            Device.vInstall("Velocity=61.00\n");
            Device.vRun(delegate { return Script(); });
            IEnumerable Script()
            {
                foreach (object o in Open(kSetup()))
                {
                    yield return o;
                }
                Device.vKey(Keys.Return);
                yield return null;
                // Whole-file equality: Back with no change must leave the installed config as
                // written, not rewrite it.
                Assert.Equal("Velocity=61.00\n", File.ReadAllText(c_strCfg));
                // DART on and off again is no change either; DART on is.
                foreach (object o in Open(kSetup()))
                {
                    yield return o;
                }
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.Equal("Velocity=61.00\n", File.ReadAllText(c_strCfg));
                foreach (object o in Open(kSetup()))
                {
                    yield return o;
                }
                // Three Rights to DART, Return turns it on, and three Lefts reach Back, which must
                // now save.
                Device.vKey(Keys.Right, Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Left, Keys.Left, Keys.Return);
                yield return null;
                Assert.Contains("DART=True\n", File.ReadAllText(c_strCfg));
            }
        }

        #region helpers

        /// <summary>
        /// Sends the keys to the form on top and waits until the form they open is shown.
        /// </summary>
        static IEnumerable Open(params Keys[] keys)
        {
            // The form on top before the keys, used to notice when another form replaces it.
            Form frm = Device.Top;
            Device.vKey(keys);
            // Up to 20 yields for a new form to come on top; if none does, the loop still ends,
            // and the caller's next step goes on.
            for (int i = 0; (i < 20) && (Device.Top == frm); i++)
            {
                yield return null;
            }
            // The new form paints (and fills its lists) before the next keys.
            yield return null;
        }

        /// <summary>
        /// Test or Arm (Enter on the focused Test button), and the wait until the capture and the
        /// analysis behind the wait window are done.
        /// </summary>
        static IEnumerable Capture()
        {
            // Enter on the focused Test button starts the capture.
            Device.vKey(Keys.Return);
            yield return null;
            // Up to 100 yields while Test reads Disarm or any second form, such as the wait
            // window, is open.
            for (int i = 0; (i < 100) && ((Device.strText(Device.Main, "btnTest") == "Disarm") || (Application.OpenForms.Count > 1)); i++)
            {
                yield return null;
            }
        }

        /// <summary>
        /// From the focused button of the main screen to Setup: Left over the enabled buttons up
        /// to Setup, Enter.
        /// </summary>
        static Keys[] kSetup()
        {
            // The main screen's buttons in knob order, Setup last. The count is the enabled
            // buttons after the focused one: with focus on btnTest and the next six enabled, it is
            // 6 Lefts, then Return.
            string[] astrKnob = { "btnRange", "btnPulseWidth", "btnGain", "btnVelocity", "btnLeftCursor", "btnRightCursor",
                "btnARCTrace", "btnTest", "btnMode", "btnTraces", "btnPosition", "btnZoom", "btnFile", "btnSetup" };
            int n = 0;
            bool bAfterFocus = false;
            foreach (string str in astrKnob)
            {
                Control ctrl = Device.Main.Controls.Find(str, true)[0];
                if (bAfterFocus && ctrl.Enabled)
                {
                    n++;
                }
                // Set after the check, so the focused button itself is never counted; disabled
                // buttons add nothing because the knob skips them.
                bAfterFocus |= (ctrl.BackColor == frmMTDR.s_clsDisplay.FocusBackColor);
            }
            return kLeft(n, Keys.Return);
        }

        static Keys[] kLeft(int n, params Keys[] keysThen)
        {
            return kTurn(Keys.Left, n, keysThen);
        }

        static Keys[] kRight(int n, params Keys[] keysThen)
        {
            return kTurn(Keys.Right, n, keysThen);
        }

        static Keys[] kTurn(Keys k, int n, Keys[] keysThen)
        {
            // n turns followed by the trailing keys: kLeft(2, Keys.Return) gives Left, Left,
            // Return.
            Keys[] keys = new Keys[n + keysThen.Length];
            for (int i = 0; i < n; i++)
            {
                keys[i] = k;
            }
            keysThen.CopyTo(keys, n);
            return keys;
        }

        /// <summary>
        /// Setup -> Configuration (ARC: nine up from Back).
        /// </summary>
        static IEnumerable Open_config()
        {
            foreach (object o in Open(kSetup()))
            {
                yield return o;
            }
            // Nine Rights from Back reach Configuration in ARC.
            foreach (object o in Open(kRight(9, Keys.Return)))
            {
                yield return o;
            }
        }

        /// <summary>
        /// Configuration: Language, one language on (Left) or back (Right), Back.
        /// </summary>
        static IEnumerable Config_language(Keys kStep)
        {
            foreach (object o in Open_config())
            {
                yield return o;
            }
            // Eight Rights to Language and Return open the list, kStep moves one language and
            // Return picks it, then eight Lefts reach Back.
            Device.vKey(kRight(8, Keys.Return, kStep, Keys.Return));
            // Sent without waiting for a form, so the two yields give the language reload and the
            // return to the main screen time.
            Device.vKey(kLeft(8, Keys.Return));
            yield return null;
            yield return null;
        }

        /// <summary>
        /// Setup -> Cable Types (ARC).
        /// </summary>
        static IEnumerable Open_cable_types()
        {
            foreach (object o in Open(kSetup()))
            {
                yield return o;
            }
            // Eight Rights from Back reach Cable Types in ARC.
            foreach (object o in Open(kRight(8, Keys.Return)))
            {
                yield return o;
            }
        }

        /// <summary>
        /// Setup -> Cable Types -> [New/Edit/Delete Cable Type].
        /// </summary>
        static IEnumerable Open_table_editor()
        {
            foreach (object o in Open_cable_types())
            {
                yield return o;
            }
            // Right, Right, Return opens the list; Left, Return picks its table-editor row.
            foreach (object o in Open(Keys.Right, Keys.Right, Keys.Return, Keys.Left, Keys.Return))
            {
                yield return o;
            }
        }

        /// <summary>
        /// Setup -> Defaults in TDR (three up from Back), the keys there, Yes.
        /// </summary>
        static IEnumerable Defaults(params Keys[] keys)
        {
            foreach (object o in Open(kSetup()))
            {
                yield return o;
            }
            // Three Rights from Back reach Defaults, as counted in TDR.
            foreach (object o in Open(Keys.Right, Keys.Right, Keys.Right, Keys.Return))
            {
                yield return o;
            }
            foreach (object o in Open(keys))
            {
                yield return o;
            }
            // Left, Return answers the question with Yes.
            Device.vKey(Keys.Left, Keys.Return);
            yield return null;
        }

        /// <summary>
        /// Configuration: Update (one up from Back), Yes.
        /// </summary>
        static IEnumerable Update()
        {
            foreach (object o in Open(Keys.Right, Keys.Return))
            {
                yield return o;
            }
            // Left, Return answers the update question with Yes.
            foreach (object o in Open(Keys.Left, Keys.Return))
            {
                yield return o;
            }
        }

        /// <summary>
        /// From Cable Types with the list focused (as the table editor leaves it): its Back, then
        /// the Back of Preferences (eight on from Cable Types in ARC), to the main screen.
        /// </summary>
        static IEnumerable Back_to_main()
        {
            foreach (object o in Open(Keys.Left, Keys.Left, Keys.Return))
            {
                yield return o;
            }
            Device.vKey(kLeft(8, Keys.Return));
            yield return null;
            // Fails the test if any form is still above the main screen.
            Assert.Same(Device.Main, Device.Top);
        }

        static bool bChecked(string strName)
        {
            // Reads a checkbox on whichever form is on top, so it must be called while that form
            // is shown.
            return ((CheckBox)Device.Top.Controls.Find(strName, true)[0]).Checked;
        }

        /// <summary>
        /// The number at the start of a readout ("1,234 ft", "56ft").
        /// </summary>
        static float fNumber(string str)
        {
            int n = 0;
            // Takes digits, points and commas up to the first other character: "1,234 ft" gives
            // "1,234", and "56ft" gives "56".
            while ((n < str.Length) && ((char.IsDigit(str[n])) || (str[n] == '.') || (str[n] == ',')))
            {
                n++;
            }
            // Commas are dropped as thousand separators, and the invariant culture keeps '.' as
            // the decimal point, so "1,234" parses as 1234.
            return float.Parse(str.Substring(0, n).Replace(",", ""), System.Globalization.CultureInfo.InvariantCulture);
        }

        static float fMax_abs(int iCurve)
        {
            float[] farr;
            // Starts at 0, so an empty curve gives 0, the same as a flat one.
            float fMax = 0;
            // Copies out the curve's points from the main screen's graph control.
            Device.Main.m_grphCtrl.vGet_data(out farr, iCurve);
            foreach (float f in farr)
            {
                fMax = Math.Max(fMax, Math.Abs(f));
            }
            return fMax;
        }

        /// <summary>
        /// Installs the device folder and names a waveform of a 128-sample frame with a pulse.
        /// </summary>
        void vStart_with_wave(string strConfig)
        {
            Device.vInstall(strConfig);
            string[] astr = new string[128];
            for (int i = 0; i < astr.Length; i++)
            {
                // Samples 3 to 39 read 400 and all others 300: a 37-sample pulse on a flat base in
                // the 128-sample frame.
                astr[i] = ((i > 2) && (i < 40)) ? "400" : "300";
            }
            File.WriteAllLines(m_strWave, astr);
            // Names the file for the capture through the environment; it stays set in this process
            // after the test.
            Environment.SetEnvironmentVariable("SX_GPIO_WAVEFORM", m_strWave);
        }

        /// <summary>
        /// Ends the program a form of this process started (a child process running the named
        /// exe); true if one was running.
        /// </summary>
        static bool bEnd_child(string strExe)
        {
            bool bFound = false;
            int iSelf = Process.GetCurrentProcess().Id;
            // Each numeric entry under /proc is a process id; other entries are skipped.
            foreach (string strDir in Directory.GetDirectories("/proc"))
            {
                int iPid;
                if (!int.TryParse(Path.GetFileName(strDir), out iPid))
                {
                    continue;
                }
                // Reads can fail when a process ends during the scan; the IOException catch skips
                // that entry.
                try
                {
                    string strStat = File.ReadAllText(strDir + "/stat");
                    // The name in parentheses may hold spaces, so fields are taken after the last
                    // ')': field 0 is the state and field 1 the parent id.
                    int iParent = int.Parse(strStat.Substring(strStat.LastIndexOf(')') + 2).Split(' ')[1]);
                    // cmdline holds NUL-separated arguments; any one ending in the exe name
                    // matches, so a program started with the exe as an argument of a runtime is
                    // also found.
                    if ((iParent == iSelf) && (Array.Find(File.ReadAllText(strDir + "/cmdline").Split('\0'), delegate(string str) { return str.EndsWith(strExe); }) != null))
                    {
                        Process.GetProcessById(iPid).Kill();
                        bFound = true;
                    }
                }
                catch (IOException)
                {
                }
            }
            return bFound;
        }

        /// <summary>
        /// Sequential layout of eight 16-bit fields, the SYSTEMTIME form that SetLocalTime takes by
        /// reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct SYSTEMTIME
        {
            public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
        }

        [DllImport("coredll.dll")]
        static extern uint SetLocalTime(ref SYSTEMTIME st);

        /// <summary>
        /// Puts the program's clock (the offset the coredll stand-in keeps in this process) back
        /// on the host's time.
        /// </summary>
        static void vReset_clock()
        {
            // The host's current time is written back, which undoes the year set in the date test;
            // wDayOfWeek is left 0.
            DateTime dt = DateTime.Now;
            SYSTEMTIME st = new SYSTEMTIME();
            st.wYear = (ushort)dt.Year;
            st.wMonth = (ushort)dt.Month;
            st.wDay = (ushort)dt.Day;
            st.wHour = (ushort)dt.Hour;
            st.wMinute = (ushort)dt.Minute;
            st.wSecond = (ushort)dt.Second;
            st.wMilliseconds = (ushort)dt.Millisecond;
            SetLocalTime(ref st);
        }

        #endregion helpers
    }
}
