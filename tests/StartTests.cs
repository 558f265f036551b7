/*
 * Checks two start-ups: one with no configuration (vInstall(null)) and one with a configuration
 * text. The first picks the model by knob on the model form, then checks the written
 * MTDRConfig.txt and the graph title. The second checks that the main screen's labels, gain and
 * start mode follow the installed values. Each script is a local iterator passed to Device.vRun;
 * strTitle is captured by the iterator, so the title it stores can be checked after vRun returns.
 */
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MTDR.Tests
{
    public class StartTests
    {
        [Fact]
        public void First_start_asks_for_the_model_and_writes_the_config()
        {
            Device.vInstall(null);
            string strTitle = null;
            Device.vRun(delegate { return First_start(); });
            IEnumerable First_start()
            {
                // With no configuration, the model form must be on top before any key is sent.
                Assert.Equal("frmSelectModel", Device.Top.Name);
                // MTDR300 (three TDR traces), then OK.
                Device.vKey(Keys.Left, Keys.Return, Keys.Left, Keys.Return);
                yield return null;
                yield return null;
                // Main is only checked after both yields, once the keys have been taken.
                Assert.NotNull(Device.Main);
                strTitle = Device.Main.m_grphCtrl.GraphTitle;
            }
            // The file is read after vRun returns, so the script has already run to its end.
            Assert.Contains("TDR_1ph_3ph=3", File.ReadAllText(Device.c_strDir + "MTDRConfig.txt"));
            Assert.Contains("ARC", strTitle);
        }

        [Fact]
        public void Later_start_shows_the_values_of_the_config()
        {
            Device.vInstall("Velocity=66.00\nDistanceUnits=1\nVelocityUnits=2\nVp/2=True\n" +
                "DefCableType=XLPE,15.0,1/0,66.00\nStartupMode=3\nGainIndexLpOffOn=7\n");
            Device.vRun(delegate { return Later_start(); });
            IEnumerable Later_start()
            {
                frmMTDR frm = Device.Main;
                // 66 % of the speed of light in m/us, halved for Vp/2.
                Assert.StartsWith("98.9", Device.strText(frm, "lblVelocity"));
                Assert.Equal("Vp/2", Device.strText(frm, "lblVp"));
                Assert.Equal("XLPE,15.0,1/0", Device.strText(frm, "lblCableType"));
                // StartupMode=3 in the text must yield the loop off/on mode.
                Assert.Equal(eMode.M_LOOP_OFF_ON, Program.s_eMode);
                // The expected text is built from fGain(7), the GainIndexLpOffOn value, so the
                // test does not depend on the gain table.
                Assert.Equal(Program.s_clsData.fGain(7).ToString("N1"), Device.strText(frm, "lblGain"));
                Assert.Equal("Arm", Device.strText(frm, "btnTest"));
                yield break;
            }
        }
    }
}
