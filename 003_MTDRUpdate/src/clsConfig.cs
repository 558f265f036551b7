/*
 * Reads the language setting from a key=value text file in the MTDR folder, keeping the default
 * "en-US" otherwise. bRead scans the lines in order, splits each at its first "=" with
 * vParse_input, and stops at the first line whose key is exactly "Language". Any exception while
 * opening or reading makes it return false and leaves the language as it was.
 */
using System;
using System.IO;

namespace MTDRUpdate
{
    public class clsConfig
    {
        private const String c_strConfigFile = "MTDRConfig.txt";            // Config text file name.
        private const String c_strSeparator = "=";                          // Used to separate identifiers.

        public const String c_strDefLanguage = "en-US";                     // Default language       
        private const String c_strLanguage = "Language";                    // Language tag

        private String m_strLanguage = c_strDefLanguage;                    // Language being used.

        //=======================================================================
        public String Language
        {
            get { return m_strLanguage; }
            set { m_strLanguage = value; }
        }

        //=======================================================================
        public clsConfig()
        {
        }

        //=======================================================================
        // Read the config text file.
        public bool bRead()
        {
            String strIn;
            String strID;
            String strValue;

            StreamReader srFileRead = null;
            bool bSuccess = true;

            try
            {
                // The path is the form's MTDR folder constant plus the file name, so the file must
                // sit directly in that folder; a missing file throws into the catch below.
                srFileRead = new StreamReader(frmMTDRUpdate.c_strMTDRDir + c_strConfigFile);

                while ((strIn = srFileRead.ReadLine()) != null)
                {
                    // Get the language setting.
                    vParse_input(strIn, out strID, out strValue);

                    // Keys are compared as written, with no trimming or case folding, so "Language
                    // = fr-FR" yields the key "Language " and is ignored.
                    if (strID == c_strLanguage)
                    {
                        m_strLanguage = strValue;
                        break;
                    }
                }
            }
            catch
            {
                bSuccess = false;
            }

            // The reader is closed outside the try, so it is released after a full scan, an early
            // break or a failed read alike.
            if (srFileRead != null)
            {
                srFileRead.Close();
            }

            return bSuccess;
        }

        //=======================================================================
        // Parse the input string using the separator character.
        private void vParse_input(String strIn, out String strID, out String strValue)
        {
            // Search for sep.
            strID = "";
            strValue = "";

            int i;
            // Only a separator after position 0 splits the line: "Language=fr-FR" gives "Language"
            // and "fr-FR", and "a=b=c" gives "a" and "b=c". "=x" or a line without "=" leaves both
            // outputs empty.
            if ((i = strIn.IndexOf(c_strSeparator)) > 0)
            {
                strID = strIn.Substring(0, i);
                strValue = strIn.Substring(i + 1);
            }
        }
    }
}
