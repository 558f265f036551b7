/*
 * Supplies the user-facing strings, looked up by eLanguageID in an XML file named after the
 * language, with built-in English as the fallback. vRead_lang_file builds the path and loads the
 * document. strGet_text maps the enum value by index to a tag name and returns the inner text of
 * the first element with that tag, or else the English string at the same index. The enum, the tag
 * array and the English array are parallel, so all three must keep the same order and length.
 */
using System;
using System.Xml;

namespace MTDRUpdate
{
    /// <summary>
    /// Each member's integer value is an index into m_strXMLTags and m_strEnglish, so a new text
    /// needs a member here, before LAST, plus an entry at the same position in both arrays.
    /// </summary>
    public enum eLanguageID
    {
        Cancel = 0,
        CantStartMTDR,
        Close,
        Confirmation,
        Copied,
        Copyingfile,
        CreateDir,
        CreatingDirectory,
        Destination,
        ErrOpenFile,
        Error,
        ErrReadFile,
        ErrWriteLog,
        Information,
        LogFile,
        LogFileCreated,
        MTDRUpdate,
        No,
        Ok,
        RemoveUSB,
        SelCloseButton,
        Source,
        UpdateStatus,
        UpdateSuccess,
        Version,
        Warning,
        Yes,
        RestartSystem,

        /// <summary>
        /// LAST is not a text. Its value equals the number of texts (28), and strGet_text uses it
        /// as the upper bound of valid IDs.
        /// </summary>
        LAST
    }

    public class clsLanguage
    {
        private XmlDocument m_xmlLang;                              // Language data.
        /// <summary>
        /// Element names searched for in the loaded document; position i serves eLanguageID value
        /// i. Lookup is by name alone, so a tag may sit anywhere in the file's tree.
        /// </summary>
        private String[] m_strXMLTags = { "Cancel",
                                          "CantStartMTDR",
                                          "Close",
                                          "Confirmation",
                                          "Copied",
                                          "Copyingfile",
                                          "CreateDir",
                                          "CreatingDirectory",
                                          "Destination",
                                          "ErrOpenFile",
                                          "Error",
                                          "ErrReadFile",
                                          "ErrWriteLog",
                                          "Information",
                                          "LogFile",
                                          "LogFileCreated",
                                          "MTDRUpdate",
                                          "No",
                                          "Ok",
                                          "RemoveUSB",
                                          "SelCloseButton",
                                          "Source",
                                          "UpdateStatus",
                                          "UpdateSuccess",
                                          "Version",
                                          "Warning",
                                          "Yes",
                                          "RestartSystem"
                                        };                          // XML tags used to access the language data.
        /// <summary>
        /// Fallback text at the same positions, used for any tag the document lacks, or for every
        /// ID when no document exists.
        /// </summary>
        private String[] m_strEnglish = { "Cancel",
                                          "Can't start the MTDR program",
                                          "Close", 
                                          "Confirmation",
                                          "Copied",
                                          "Copying file",
                                          "Create Dir",
                                          "Creating directory",
                                          "Destination", 
                                          "Error opening file",
                                          "ERROR",
                                          "Error reading file",
                                          "Error writing to log file.",
                                          "Information",
                                          "Log file", 
                                          "There were errors, a log file has been created.",
                                          "MTDR Update",
                                          "No",
                                          "Ok", 
                                          "Please remove the USB drive.",
                                          "Select the Close button to restart the MTDR.",
                                          "Source",
                                          "Update Status",
                                          "The update completed successfully.",
                                          "Version",
                                          "Warning",
                                          "Yes",
                                          "Turn power off and restart the system for the changes to take effect."
        };                                                          // In case the language files are unavailable.
        /// <summary>
        /// Starts as the config default and is replaced by whatever vRead_lang_file is given, even
        /// when that file fails to load.
        /// </summary>
        private String m_strLanguage = clsConfig.c_strDefLanguage;  // Language being used.

        //=======================================================================
        public String Language
        {
            get { return m_strLanguage; }
        }

        //=======================================================================
        public clsLanguage()
        {
        }

        //=======================================================================
        // Read the language file <Language>.xml and load it into the XML document.
        public void vRead_lang_file(String strLanguage)
        {
            // Stored before the load, so Language reports the requested language whether or not
            // its file exists.
            m_strLanguage = strLanguage;
            try
            {
                // Append language.xml to file path.
                String strFile = frmMTDRUpdate.c_strMTDRDir + "Language";
                // With the folder constant and "en-US" this gives "\hard
                // disk\Applications\MTDR\Language\en-US.xml".
                strFile = strMake_file_name(strFile, strLanguage);

                // The document is assigned before Load. If Load throws, for a missing file or bad
                // XML, m_xmlLang stays an empty document, lookups find no element and the English
                // text is used. The swallowed error shows only as English text on screen.
                m_xmlLang = new XmlDocument();
                m_xmlLang.Load(strFile);
            }
            catch
            {
            }
        }

        //=======================================================================
        // Get the name of the language file and append ".xml".
        // strPath is the path where the language files are located "c:\language".
        // strLanguage is the language to append to the path.
        private String strMake_file_name(String strPath, String strLanguage)
        {
            String strFile;
            // An empty path gives a bare name such as "en-US.xml". Otherwise one backslash joins
            // path and language, so strPath should not already end in one.
            if (strPath != "")
            {
                strFile = strPath + "\\";
            }
            else
            {
                strFile = "";
            }

            strFile += strLanguage;
            strFile += ".xml";

            return strFile;
        }

        //=======================================================================
        // Get the language text indicated by iID from the XML document.
        public String strGet_text(eLanguageID iID)
        {
            String strOut;

            // Values at or above LAST get an empty string rather than an index error.
            if (iID < eLanguageID.LAST)
            {
                if (m_xmlLang != null)
                {                
                    // Only the first matching element is used, so later duplicates in the file
                    // have no effect. XML tag names match case-sensitively.
                    XmlNodeList nlXMLList = m_xmlLang.GetElementsByTagName(m_strXMLTags[(int)iID]);
                    if (nlXMLList.Count > 0)
                    {
                        strOut = nlXMLList[0].InnerText;
                    }
                    else
                    {
                        strOut = m_strEnglish[(int)iID];
                    }
                }
                else
                {
                    strOut = m_strEnglish[(int)iID];
                }
            }
            else
            {
                strOut = "";
            }

            return strOut;
        }
    }
}
