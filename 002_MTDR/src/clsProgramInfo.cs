/*
 * Returns a version string for the program that owns a form. It forms a type name from a program
 * name and the form's Name, then reads the version out of that type's assembly name; if the type
 * can't be found, it returns the program and form names instead.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace MTDR
{
    class clsProgramInfo
    {
        Form m_frm;
        string m_strProgName;

        public clsProgramInfo(Form frm, string strName)
        {
            m_frm = frm;
            m_strProgName = strName;
        }

        public string strVersion()
        {
            string str = "";
	        string strProg;
            int iPos;

            if (m_strProgName == "")
            {
                // An empty name falls back to the app domain's name with its last extension cut
                // off, e.g. "MTDR.exe" becomes "MTDR"; a dot at index 0 is left in place.
                strProg = AppDomain.CurrentDomain.FriendlyName;
                if ((iPos = strProg.LastIndexOf('.'))>0)
                {
                   strProg = strProg.Substring(0,iPos);
                }
            }
            else
            {
                strProg = m_strProgName;
            }
            Type typForm = Type.GetType(strProg + "." + m_frm.Name);
            if (typForm != null)
            {
                str = typForm.Assembly.FullName;
                if ((iPos = str.IndexOf("Version")) >= 0)
                {
                    str = str.Substring(iPos + 8);
                    if ((iPos = str.IndexOf(",")) >= 0)
                    {
                        str = str.Substring(0, iPos);
                    }
                }
            }
            else
            {
                str = strProg + ", " + m_frm.Name;
            }
            return str;
        }
    }
}
