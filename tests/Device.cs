using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace MTDR.Tests
{
    /// <summary>
    /// Runs MTDR through its own entry point with the device folder laid out as the install does,
    /// and turns the knob for a test script: a timer inside the program's message loops runs one
    /// step of the script per tick and sends keys to the form on top, as the knob would.
    /// </summary>
    static class Device
    {
        public const string c_strDir = "/hard disk/Applications/MTDR/";
        public const string c_strUSB = "/USB Storage/";

        static Exception s_ex;

        /// <summary>
        /// Installs the shipped data files and the given configuration (null: none, a first start).
        /// </summary>
        public static void vInstall(string strConfig)
        {
            if (Directory.Exists(c_strDir + "Data"))
            {
                Directory.Delete(c_strDir + "Data", true);
            }
            Directory.CreateDirectory(c_strDir + "Language");
            foreach (string strFile in new string[] { "VelolcityTbl.txt", "Language/en-US.xml", "Language/ru-RU.xml" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data/")  + strFile, c_strDir + strFile, true);
            }
            File.Delete(c_strDir + "MTDRConfig.txt");
            if (strConfig != null)
            {
                File.WriteAllText(c_strDir + "MTDRConfig.txt", strConfig);
            }
            Environment.SetEnvironmentVariable("SX_GPIO_WAVEFORM", null);
        }

        /// <summary>
        /// The form on top: the dialog open at the moment, else the main form.
        /// </summary>
        public static Form Top
        {
            get { return Application.OpenForms[Application.OpenForms.Count - 1]; }
        }

        public static frmMTDR Main
        {
            get { return (frmMTDR)Application.OpenForms["frmMTDR"]; }
        }

        /// <summary>
        /// Turns (Left, Right) or presses (Return) the knob; posted so a dialog the key opens runs
        /// in the program's loop while the script goes on.
        /// </summary>
        public static void vKey(params Keys[] keys)
        {
            Form frm = Top;
            MethodInfo mi = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            frm.BeginInvoke((MethodInvoker)delegate
            {
                foreach (Keys k in keys)
                {
                    mi.Invoke(frm, new object[] { new KeyEventArgs(k) });
                }
            });
        }

        /// <summary>
        /// Starts MTDR as Program.Main does and runs the script, one step per tick, then closes
        /// every form so Main returns. A failure inside the program or the script is rethrown.
        /// </summary>
        public static void vRun(Func<IEnumerable> script)
        {
            s_ex = null;
            IEnumerator steps = null;
            Timer tmr = new Timer();
            tmr.Interval = 100;
            bool bClosing = false;
            tmr.Tick += delegate
            {
                // One form a tick from the top, so each dialog's own loop ends before the form
                // under it closes; posted, so a question the closing form asks gets the next tick.
                if (bClosing)
                {
                    if (Application.OpenForms.Count > 0)
                    {
                        Form frmTop = Top;
                        frmTop.BeginInvoke((MethodInvoker)frmTop.Close);
                    }
                    return;
                }
                // The main form's constructor pumps messages before any form is shown.
                if (Application.OpenForms.Count == 0 || !Top.Visible)
                {
                    return;
                }
                try
                {
                    if (steps == null)
                    {
                        steps = script().GetEnumerator();
                    }
                    if (s_ex == null && steps.MoveNext())
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    s_ex = ex;
                }
                bClosing = true;
                frmMTDR.s_bCancel = true;
            };
            System.Threading.ThreadExceptionEventHandler onEx = delegate(object o, System.Threading.ThreadExceptionEventArgs e) { s_ex = e.Exception; };
            Application.ThreadException += onEx;
            tmr.Start();
            try
            {
                typeof(frmMTDR).Assembly.EntryPoint.Invoke(null, null);
            }
            finally
            {
                tmr.Dispose();
                Application.ThreadException -= onEx;
            }
            if (s_ex != null)
            {
                throw new Exception("MTDR run failed", s_ex);
            }
        }

        /// <summary>
        /// Steps until bDone holds and one step more, so a dialog's loop has returned before the
        /// script goes on (or ends and the harness closes the forms).
        /// </summary>
        public static IEnumerable Until(Func<bool> bDone)
        {
            for (int i = 0; !bDone(); i++)
            {
                if (i == 300)
                {
                    // The dialogs are closed one a step, so each one's loop has returned before
                    // the failure ends the run and the harness closes the main form.
                    string strTop = Device.Top.Name;
                    while (Device.Top != Device.Main)
                    {
                        Device.Top.Close();
                        yield return null;
                    }
                    throw new TimeoutException("still waiting on " + strTop);
                }
                yield return null;
            }
            yield return null;
        }

        /// <summary>
        /// The text of a control of the form by its name.
        /// </summary>
        public static string strText(Form frm, string strName)
        {
            return frm.Controls.Find(strName, true)[0].Text;
        }
    }
}
