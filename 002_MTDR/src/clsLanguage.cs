using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace MTDR
{
    /// <summary>
    /// Each member's numeric value indexes m_strXMLTags and m_strEnglish in clsLanguage, so members
    /// must stay in this order. A new member goes at the end, with a matching entry appended to
    /// both arrays.
    /// </summary>
    public enum eLanguageID
    {
	    AboutToChgSw,		//You are about to change the software in the MTDR system.
	    ActTDRTraceNotDisplayed,//The active TDR trace is not being displayed.
	    AddCableTypeErr,	//Error adding cable type.
	    AddChange,		//Add/Change
	    AM,			    //AM
	    ARC,			//ARC
	    ARCPlus,		//ARC Plus
	    ARCPlusDefault,     //ARC Plus Default
	    ARCReflection,	    //ARC Reflection
	    Arm,			//Arm
	    ARMED,			//ARMED
	    Auto,			//Auto
	    AutoName,       //Auto Name
	    AvailDiskSpace, //Available disk space
	    Average,		//Average
	    AvgAbbrev,      //Avg
	    Back,			//Back
	    Black,			//Black
	    Blue,			//Blue
	    CableID,        //Cable ID
	    CableType,      //Cable Type
	    CableTypes,     //Cable Types
	    Cancel,			//Cancel
	    CfgFileReadErr,	    //Error reading configuration file.
	    CfgFileWriteErr,    //Error writing configuration file.
	    ChangeNotSaved,	    //You have made changes and not save them.  Do you want to save them?
	    CI_VD,		    //Current Impulse/Voltage Decay
	    ClearAverage,	//Clear Average
	    ClearData,		//Clear Data
	    Configuration,	//Configuration
	    Confirmation,	//Confirmation
	    CopyComplete,   //Copy is complete.
	    CopyFromUSB,    //Copy From USB
	    CopyToUSB,      //Copy To USB
	    CurrentImpulse,	//Current Impulse
	    CursorOffsetActive,	//Cursor Offset Active
	    Cursors,		//Cursors
	    DART,			//D.A.R.T.
	    DataFileReadErr,    //Error reading data file
	    DataFileWriteErr,   //Error writing data file
	    Date,			//Date
	    DateFormat,     //Date Format
	    DateTime,       //Date/Time
	    Default,        //Default
	    Delete,			//Delete
	    Description,    //Description
	    Disarm,			//Disarm
	    DistanceUnits,	//Distance Units
	    ErrCreating,    //Error creating
	    ErrOpening,		//Error opening
	    Error,			//ERROR
	    ErrReading,     //Error reading
	    ErrStartUpdPgm, //Can't start the MTDR Update program.
	    ErrUpdatingUpdPgm,  //Error updating the Update program.
	    ErrWriting,     //Error writing
	    ErrWritingUpdFile,  //Error writing update file.
        Exit,			//Exit
	    ExitPgm,		//Exit into Windows
	    Feet,			//feet
	    FeetAbbrev,		//ft
	    FieldsEmpty,	//Some fields have not been filled in.
	    File,			//File
	    FileName,       //File Name
        FilterTraces,   //Trace Filter
	    FixedRanges,	//Fixed Ranges
	    FtperUSec,		//ft/us
	    Gain,			//Gain
	    Green,			//Green
	    HasBeenChangedTo,	//has been changed to
	    HasBeenDeleted,	//has been deleted.
	    IndexOutOfRange,//Index is out of range.
	    Information,	//Information
	    Insulation,		//Insulation
	    InvertSurgePulse,	//Invert Surge Pulse
	    InvertTDR,		//Invert TDR
	    InvertVoltageDecay,	//Invert Voltage Decay
	    JobInfo,		//Job Information
	    JobInfoChangedSave, //The Job Information has been changed, do you want to save it?
	    JobInfoReport,	//Job Information/Report
	    JobNumber,		//Job Number
	    KM,			//km
	    KV,			//KV
	    KVNotCorrect,   //KV has an error in it.
	    Language,		//Language
	    LastFileName,   //Last Name
	    Left,			//Left
	    Load,			//Load
	    Location,		//Location
	    MeterAbbrev,	//m
	    Meters,			//meters
	    Mode,			//Mode
	    MPerUSec,		//m/us
	    NetAddr,        //Network Address
	    NewCableType,           //New Cable Type
	    NewCustomCableType,     //New Custom Cable Type
	    NewFile,		//[New file ...]
	    No,			    //No
	    NoFilesInUpdateDir, //There are no files in the update directory.
	    NoSelection,	//[No Selection]
	    NotEnoughRoom,	//Not enough room to save the file
	    NoToCancelUpdate,	//No to cancel the update.
	    NoUpdateDir,	//There is no update directory on the USB drive.
	    NoUSBDrive,		//There is no USB drive attached.
	    Ok,			//Ok
	    Pan,			//Pan
	    Percent,		//%
	    PhaseA,			//Phase A
	    PhaseB,			//Phase B
	    PhaseC,			//Phase C
	    PM,				//PM
	    Preferences,	//Preferences
	    Pulse,			//Pulse
	    Pulse_Width,	//Pulse Width
	    Range,			//Range
	    Red,			//Red
	    Reset,			//Reset
	    Right,			//Right
	    SameInputs,     //Same Inputs
	    Save,			//Save
	    Select,			//Select
	    SelectTrace,    //Select Trace
	    SeparateInputs, //Separate Inputs
	    SetCursorOffset,	//Set Cursor Offset
	    Setup,			//Setup
	    ShowTrace,      //Show Trace
	    Silver,         //Silver
	    Size,			//Size
	    SureDelete,		//Are you sure you want to delete
	    SureExitPgm,	//Are you sure you want to Exit the program into Windows?
	    SureSaveCursorOffset,   //Are you sure you want to save the cursor offset?
	    SureToDelete,   //Are you sure you want to delete
	    SureToDoThis,	//Are you sure you want to do this?
	    TDR,			//TDR
	    Test,			//Test
	    TheCableType,	//The cable type
	    TheFile,		//The file
	    Time,			//Time
	    TimeFormat,		//Time Format
	    TotalDiskSpace, //Total disk space
	    TraceNum,		//Trace #
	    Traces,			//Traces
	    TransformerID,      //Transformer ID
	    Unzoom,			//Clear
	    Update,			//Update
	    Velocity,		//Velocity
	    VelocityNotCorrect, //Velocity is not correct.
	    VelocityTooLarge,   //Velocity is too large.
	    VelocityTooSmall,   //Velocity is too small.
	    VelocityUnits,      //Velocity Units
	    VelTblReadErr,  //Error reading velocity table.
	    VelTblWriteErr,	//Error writing velocity table.
	    Version,		//Version
	    Position,		//Position
	    View,			//View
	    VoltageDecay,	//Voltage Decay
	    Vp,				//Vp
	    Vp2,		    //Vp/2
	    WantToOverwriteFile,//Do you want to overwrite the file
	    WantToUpdateList,	//Do you want to update the list?
	    Warning,		//Warning
	    Yes,			//Yes
	    YesToUpdate,	//Yes to update the software.
	    Zoom,			//Zoom
        TheString,              //The string,
        CantBeConvToDecNum,     //can't be converted to a decimal number
        SaveDefaults,           //Save Defaults
        SureSaveDefaults,       //Are you sure you want to save the current parameters as the default for {0} mode?
        LoadDefaults,           //Load Defaults
        SureLoadDefaults,       //Are you sure you want to load the default parameters for {0} mode?
        PleaseSelectTrace,      //Please select a trace.
        TDR1Phase,              //TDR 1Ph
        TDR3Phase,              //TDR 3Ph
        Show,                   //Show
        LoopOffLoopOn,          //Loop Off - Loop On
        LoopOff,                //Loop Off
        LoopOn,                 //Loop On
        SelectModel,            //Select Model
        SetStartupMode,         //Set startup mode to
        SureSetStartupMode,     //Are you sure you want to set the Startup mode to {0}?
        Defaults,               //Defaults
        NewEditDeleteCableType, //New/Edit/Delete Cable Type
        SaveDefaultCableType,   //Save Default Cable Type
        SureSaveDefaultCableType,   //Are you sure you want to save the current cable type, {0}, as the default?
        LoadDefaultCableType,       //Load Default Cable Type
        SureLoadDefaultCableType,   //Are you sure you want to load the default cable type, {0}?
        InternationalKeybrd,        //International Keyboard
        AutoFaultLocation,          //Auto Fault Location
	    AutoRangeStartup,		//Auto Range on Startup
        AutoRanging,            //Auto Ranging
        Print,                  //Print
        SelectPrinter,          //Select Printer
        IndependentARCTDRModes, //Independent ARC/TDR modes
        IndependentTDRTraces,   //Independent TDR traces
        ErrNewerFileVersion,    //The data file was created with a newer version of this program, please update the program.
        ErrReadFile             //Error reading file
    }
    /// <summary>
    /// Holds the interface text for the chosen language. It reads a per-culture XML file and falls
    /// back to the built-in English table when a tag or the file is absent.
    /// </summary>
    public class clsLanguage
    {
        private XmlDocument m_xmlLang;
        private string[] m_strLanguages;
        private string[] m_strLangFiles;
	    private const string c_strLanguageElement = "Languages";
        private string[] m_strOverloadedChars;
        private const string c_strOverloadedChars = "OverloadedChars";
        private string[] m_strMissingChars;
        private const string c_strMissingChars = "MissingChars";

        public const string c_strEnglish = "en-US";
        public const string c_strFrench = "fr-FR";
        public const string c_strGerman = "de-DE";
        public const string c_strCroatian = "hr-HR";
        public const string c_strRussian = "ru-RU";
        public const string c_strSwedish = "sv-SE";
        public const string c_strSpanish = "es-ES";

        public string[] GetLanguages { get { return m_strLanguages; } }
        public int NumLanguages { get { return m_strLanguages.Length; } }
        public string[] MissingChars { get { return m_strMissingChars; } }
        public string Language {get {return m_strLanguage;}}
        public clsLanguage()
        {}
        
        /// <summary>
        /// XML element names, one per eLanguageID member and in the same order. strGet_text looks
        /// up the element named at the member's index.
        /// </summary>
        private string[] m_strXMLTags = {"AboutToChgSw", "ActTDRTraceNotDisplayed", "AddCableTypeErr", "AddChange", "AM", "ARC", "ARCPlus", "ARCPlusDefault",
            "ARCReflection", "Arm", "ARMED", "Auto", "AutoName", "AvailDiskSpace", "Average", "AvgAbbrev", "Back", "Black", "Blue", "CableID", "CableType",
            "CableTypes", "Cancel", "CfgFileReadErr", "CfgFileWriteErr", "ChangeNotSaved", "CI_VD", "ClearAverage", "ClearData", "Configuration", "Confirmation",
            "CopyComplete", "CopyFromUSB", "CopyToUSB", "CurrentImpulse", "CursorOffsetActive", "Cursors", "DART", "DataFileReadErr", "DataFileWriteErr", "Date",
            "DateFormat", "DateTime", "Default", "Delete", "Description", "Disarm", "DistanceUnits", "ErrCreating", "ErrOpening", "Error", "ErrReading",
            "ErrStartUpdPgm", "ErrUpdatingUpdPgm", "ErrWriting", "ErrWritingUpdFile", "Exit", "ExitPgm", "Feet", "FeetAbbrev", "FieldsEmpty",
            "File", "FileName", "FilterTraces", "FixedRanges", "FtperUSec", "Gain", "Green", "HasBeenChangedTo", "HasBeenDeleted",
            "IndexOutOfRange", "Information", "Insulation", "InvertSurgePulse", "InvertTDR", "InvertVoltageDecay", "JobInfo",
            "JobInfoChangedSave", "JobInfoReport", "JobNumber", "KM", "KV", "KVNotCorrect", "Language", "LastFileName", "Left", "Load",
            "Location", "MeterAbbrev", "Meters", "Mode", "MPerUSec", "NetAddr", "NewCableType", "NewCustomCableType", "NewFile", "No",
            "NoFilesInUpdateDir", "NoSelection", "NotEnoughRoom", "NoToCancelUpdate", "NoUpdateDir", "NoUSBDrive", "Ok", "Pan", "Percent",
            "PhaseA", "PhaseB", "PhaseC", "PM", "Preferences", "Pulse", "Pulse_Width", "Range", "Red", "Reset", "Right", "SameInputs",
            "Save", "Select", "SelectTrace", "SeparateInputs", "SetCursorOffset", "Setup", "ShowTrace", "Silver", "Size", "SureDelete", "SureExitPgm",
            "SureSaveCursorOffset", "SureToDelete", "SureToDoThis", "TDR", "Test", "TheCableType", "TheFile", "Time", "TimeFormat",
            "TotalDiskSpace", "TraceNum", "Traces", "TransformerID", "Unzoom", "Update", "Velocity", "VelocityNotCorrect", "VelocityTooLarge",
            "VelocityTooSmall", "VelocityUnits", "VelTblReadErr", "VelTblWriteErr", "Version", "Position", "View", "VoltageDecay", "Vp",
            "Vp2", "WantToOverwriteFile", "WantToUpdateList", "Warning", "Yes", "YesToUpdate", "Zoom", "TheString",
            "CantBeConvToDecNum", "SaveDefaults", "SureSaveDefaults", "LoadDefaults", "SureLoadDefaults", "PleaseSelectTrace", "TDR1Phase", "TDR3Phase",
            "Show", "LoopOffLoopOn", "LoopOff", "LoopOn", "SelectModel", "SetStartupMode", "SureSetStartupMode", "Defaults", "NewEditDeleteCableType",
            "SaveDefaultCableType", "SureSaveDefaultCableType", "LoadDefaultCableType", "SureLoadDefaultCableType", "InternationalKeybrd", "AutoFaultLocation", "AutoRangeStartup", "AutoRanging", 
            "Print", "SelectPrinter", "IndependentARCTDRModes", "IndependentTDRTraces", "ErrNewerFileVersion", "ErrReadFile"};
        /// <summary>
        /// Built-in English text, also indexed by eLanguageID. It must stay the same length and
        /// order as m_strXMLTags.
        /// </summary>
        private string[] m_strEnglish = {"You are about to change the software in the MTDR system.", "The active TDR trace is not being displayed.",
	    "Error adding cable type.", "Add/Change", "AM", "ARC", "ARC Plus", "ARC Plus Default", "ARC Reflection", "Arm", "ARMED", "Auto",
        "Auto Name", "Available disk space", "Average", "Avg", "Back", "Black", "Blue", "Cable ID", "Cable Type", "Cable Types", "Cancel",
	    "Error reading configuration file.", "Error writing configuration file.",
	    "You have made changes and not save them.  Do you want to save them?", "Current Impulse/Voltage Decay", "Clear Average", "Clear Data",
	    "Configuration", "Confirmation", "Copy is complete.", "Copy From USB", "Copy To USB", "Current Impulse", "Cursor Offset Active", "Cursors", "D.A.R.T.",
	    "Error reading data file", "Error writing data file", "Date", "Date Format", "Date/Time", "Default", "Delete", "Description", "Disarm",
	    "Distance Units", "Error creating", "Error opening", "ERROR", "Error reading", "Can't start the MTDR Update program.",
	    "Error updating the Update program.", "Error writing", "Error writing update file.", "Exit", "Exit into Windows", "feet", "ft",
	    "Some fields have not been filled in.", "File", "File Name", "Trace Filter", "Fixed Ranges", "ft/us", "Gain", "Green", "has been changed to",
	    "has been deleted.", "Index is out of range.", "Information", "Insulation", "Invert Surge Pulse", "Invert TDR", "Invert Voltage Decay", "Job Information",
	    "The Job Information has been changed, do you want to save it?", "Job Information/Report", "Job Number", "km", "KV", "KV has an error in it.", "Language",
	    "Last Name", "Left", "Load", "Location", "m", "meters", "Mode", "m/us", "Network Address", "New Cable Type", "New Custom Cable Type",
	    "[New file ...]", "No", "There are no files in the update directory.", "[No Selection]", "Not enough room to save the file", 
	    "No to cancel the update.", "There is no update directory on the USB drive.", "There is no USB drive attached.", "Ok", "Pan", "%", "Phase A",
	    "Phase B", "Phase C", "PM", "Preferences", "Pulse", "Pulse Width", "Range", "Red", "Reset", "Right", "Same Inputs",
	    "Save", "Select", "Select Trace", "Separate Inputs", "Set Cursor Offset", "Setup", "Show Trace", "Silver", "Size",
	    "Are you sure you want to delete", "Are you sure you want to Exit the program into Windows?", "Are you sure you want to save the cursor offset?",
	    "Are you sure you want to delete", "Are you sure you want to do this?", "TDR", "Test", "The cable type", "The file", "Time", "Time Format",
	    "Total disk space", "Trace #", "Traces", "Transformer ID", "Clear", "Update", "Velocity", "Velocity is not correct.",
	    "Velocity is too large.", "Velocity is too small.", "Velocity Units", "Error reading velocity table.", "Error writing velocity table.",
	    "Version", "Position", "View", "Voltage Decay", "Vp", "Vp/2", "Do you want to overwrite the file", "Do you want to update the list?",
	    "Warning", "Yes", "Yes to update the software.", "Zoom", "The string,", ", can't be converted to a decimal number.", "Save Defaults",
        "Are you sure you want to save the current parameters as the default for {0} mode?", "Load Defaults", "Are you sure you want to load the default parameters for {0} mode?",
        "Please select a trace.", "TDR 1Ph", "TDR 3Ph", "Show", "Loop Off - Loop On", "Loop Off", "Loop On", "Select Model",
        "Set startup mode to", "Are you sure you want to set the Startup mode to {0}?", "Defaults", "New/Edit/Delete Cable Type",
        "Save Default Cable Type", "Are you sure you want to save the current cable type, {0}, as the default?",
        "Load Default Cable Type", "Are you sure you want to load the default cable type, {0}?", "International Keyboard",
        "Auto Fault Location", "Auto Range on Startup", "Auto Ranging", "Print", "Select Printer",
	    "Independent ARC/TDR modes", "Independent TDR traces", "The data file was created with a newer version of this program, please update the program.",
        "Error reading file"};
        
        private string m_strLanguage = c_strEnglish;
        /// <summary>
        /// Records the requested culture even when its file cannot be loaded, so Language reports
        /// what was asked for, not what was found.
        /// </summary>
        public void vRead_lang_file(string strLanguage)
        {
            m_strLanguage = strLanguage;
            try
            {
                // For "fr-FR" this gives \hard disk\Applications\MTDR\Language\fr-FR.xml.
                string strFile = @"\hard disk\Applications\MTDR\Language";
                strFile = strMake_file_name(strFile, strLanguage);
                // The document is replaced before Load. If Load throws, m_xmlLang is an empty
                // document, so strGet_text finds no tags and returns English.
                m_xmlLang = new XmlDocument();
                m_xmlLang.Load(strFile);
                vGet_languages();
                vRead_overloaded_chars();
                vRead_missing_chars();
            }
            catch
            {
                m_strLanguages = new string[1];
		        m_strLangFiles = new string[1];
		        m_strLangFiles[0] = c_strEnglish;
                m_strLanguages[0] = "English";
                m_strOverloadedChars = new string[] { "" };
                m_strMissingChars = new string[] { "" };
            }
        }

        /// <summary>
        /// A non-empty path gets a backslash separator before the culture name; an empty path
        /// yields just "&lt;culture&gt;.xml".
        /// </summary>
        private string strMake_file_name(string strPath, string strLanguage)
        {
            string strFile;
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

        /// <summary>
        /// Returns the translated text for iID, or the English text when the file lacks that tag or
        /// no file is loaded. Values past the last member return "".
        /// </summary>
        public string strGet_text(eLanguageID iID)
        {
            string strText;
            // ErrReadFile is the last member, so this bound must move if members are appended.
            if (iID <= eLanguageID.ErrReadFile)
            {
                if (m_xmlLang != null)
                {
                    XmlNodeList nl = m_xmlLang.GetElementsByTagName(m_strXMLTags[(int)iID]);
                    if (nl.Count > 0)
                    {
                        // Only the first element with this name is used when the file repeats a
                        // tag.
                        strText = nl[0].InnerText;
                    }
                    else
                    {
                        strText = m_strEnglish[(int)iID];
                    }
                }
                else
                {
                    strText = m_strEnglish[(int)iID];
                }
            }
            else
            {
                strText = "";
            }
            return strText;
        }

        /// <summary>
        /// Fills the parallel arrays m_strLangFiles and m_strLanguages by scanning the raw inner
        /// XML of the Languages element. It uses text search rather than the DOM. An entry such as
        /// &lt;Language File="fr-FR"&gt;Français&lt;/Language&gt; gives the culture "fr-FR" and the
        /// display name "Français".
        /// </summary>
        private void vGet_languages()
        {
            int iNumLang;
            int iPos;
            int iEndPos;
            int iVar;
	        string strInnerText;

            XmlNodeList nl = m_xmlLang.GetElementsByTagName(c_strLanguageElement);
            // Throws when the element is absent; vRead_lang_file catches this and falls back to
            // English.
            strInnerText = nl.Item(0).InnerXml;

            // The first pass only counts "<Language" occurrences to size both arrays.
            iVar = 0;            
	        iNumLang = 0;
            while ((iPos = strInnerText.IndexOf("<Language",iVar))>= 0)
            {
                iNumLang++;
                iVar = iPos + 1;
            }
            m_strLanguages = new string[iNumLang];
            m_strLangFiles = new string[iNumLang];

            iVar = 0;            
	        iNumLang = 0;
            while ((iPos = strInnerText.IndexOf("<Language",iVar))>= 0)
            {
                //get file letters
                iVar = iPos + 1;
                // The first quoted value after "File" is taken as the culture; the text between
                // the next '>' and '<' is the display name.
                if ((iPos = strInnerText.IndexOf("File",iVar))>= 0)
                {
                    iVar = iPos + 1;
                    if ((iPos = strInnerText.IndexOf('"', iVar))>= 0)
                    {
                        iVar = iPos + 1;
                        if ((iEndPos = strInnerText.IndexOf('"', iVar))>= 0)
                        {
                            m_strLangFiles[iNumLang] = strInnerText.Substring(iVar, iEndPos-iVar);
                            iVar = iEndPos + 1;
                            //get language name
                            if ((iPos = strInnerText.IndexOf('>', iVar))>= 0)
                            {
                                iVar = iPos + 1;
                                if ((iEndPos = strInnerText.IndexOf('<', iVar))>= 0)
                                {
                                    m_strLanguages[iNumLang] = strInnerText.Substring(iVar, iEndPos-iVar);
                                    iVar = iEndPos + 1;
                                }
                            }
                        }
                    }
                }
                // The index advances even when an entry does not match the pattern, leaving null
                // slots but keeping both arrays aligned by position.
                iNumLang++;
            }
        }

        /// <summary>
        /// Finds the display name for a culture and returns its position through iIndex. An unknown
        /// culture maps to index 0, the first listed language.
        /// </summary>
        public string strGet_language_for_culture(string strCulture, out int iIndex)
        {
            for (iIndex = 0; iIndex<m_strLangFiles.Length; iIndex++)
            {
                if (m_strLangFiles[iIndex] == strCulture)
                {
                    break;
                }
            }
            if (iIndex >= m_strLangFiles.Length)
            {
                iIndex = 0;
            }
            string strLang = m_strLanguages[iIndex];
            return strLang;
        }
        /// <summary>
        /// Same lookup as the overload above, without returning the index.
        /// </summary>
        public string strGet_language_for_culture(string strCulture)
        {
            int iIndex;
            string strLang;
            for (iIndex = 0; iIndex<m_strLangFiles.Length; iIndex++)
            {
                if (m_strLangFiles[iIndex] == strCulture)
                {
                    break;
                }
            }
            if (iIndex >= m_strLangFiles.Length)
            {
                iIndex = 0;
            }
            strLang = m_strLanguages[iIndex];
            return strLang;
        }
        /// <summary>
        /// An index at or beyond the end of the list maps to the first culture.
        /// </summary>
        public string strGet_culture_for_language(int iIndex)
        {
            if (iIndex >= m_strLangFiles.Length)
            {
                iIndex = 0;
            }
            string strCul = m_strLangFiles[iIndex];
            return strCul;
        }
        /// <summary>
        /// Modes without a case here get "".
        /// </summary>
        public string strGet_text_for_mode(eMode em)
        {
            string strText;
            switch (em)
            {
                case eMode.M_TDR:
                    strText = strGet_text(eLanguageID.TDR);
                    break;
                case eMode.M_CURRENT_IMPULSE:
                    strText = strGet_text(eLanguageID.CurrentImpulse);
                    break;
                case eMode.M_LOOP_OFF_ON:
                    strText = strGet_text(eLanguageID.LoopOffLoopOn);
                    break;
                case eMode.M_VOLTAGE_DECAY:
                    strText = strGet_text(eLanguageID.VoltageDecay);
                    break;
                case eMode.M_ARC:
                    strText = strGet_text(eLanguageID.ARCReflection);
                    break;
                default:
                    strText = "";
                    break;
            }

            return strText;
        }
        /// <summary>
        /// Reads the OverloadedChars list with the same text scan as vGet_languages. The Char
        /// attribute value is skipped and only the element text is stored.
        /// </summary>
        private void vRead_overloaded_chars()
        {
            try
            {
                int iNumOver;
                int iPos;
                int iVar;
                int iEndPos;
	            string strInnerText;

                XmlNodeList nl = m_xmlLang.GetElementsByTagName(c_strOverloadedChars);
                // A missing element throws here; the catch below leaves a single "" entry, which
                // strGet_overloaded_chars treats as "no list".
                strInnerText = nl.Item(0).InnerXml;

                iVar = 0;            
	            iNumOver = 0;
                while ((iPos = strInnerText.IndexOf("<Overload", iVar))>= 0)
                {
                    iNumOver++;
                    iVar = iPos + 1;
                }
                m_strOverloadedChars = new string[iNumOver];

                iVar = 0;            
	            iNumOver = 0;
                while ((iPos = strInnerText.IndexOf("<Overload", iVar))>= 0)
                {
                    iVar = iPos + 1;
                    if ((iPos = strInnerText.IndexOf("Char", iVar))>= 0)
                    {
                        iVar = iPos + 1;
                        if ((iPos = strInnerText.IndexOf('"', iVar))>= 0)
                        {
                            iVar = iPos + 1;
                            if ((iEndPos = strInnerText.IndexOf('"', iVar))>= 0)
                            {
                                iVar = iEndPos + 1;
                                if ((iPos = strInnerText.IndexOf('>', iVar))>= 0)
                                {
                                    iVar = iPos + 1;
                                    if ((iEndPos = strInnerText.IndexOf('<', iVar))>= 0)
                                    {
                                        m_strOverloadedChars[iNumOver] = strInnerText.Substring(iVar, iEndPos-iVar);
                                        iVar = iEndPos + 1;
                                    }
                                }
                            }
                        }
                    }
                    iNumOver++;
                }
            }
            catch
            {
                m_strOverloadedChars = new string[1];
                m_strOverloadedChars[0] = "";
            }
        }

        /// <summary>
        /// Returns the first stored entry whose first character equals the first character of
        /// strChar, or "" when none matches. strChar must be non-empty.
        /// </summary>
        public string strGet_overloaded_chars(string strChar)
        {
            string strRet = "";
            // An empty list, or one whose first entry is "", is treated as having no overloads.
            if (m_strOverloadedChars != null && m_strOverloadedChars.Length > 0 && m_strOverloadedChars[0] != "")
            {
                foreach (string str in m_strOverloadedChars)
                {
                    if (strChar[0] == str[0])
                    {
                        strRet = str;
                        break;
                    }
                }
            }
            return strRet;
        }
        /// <summary>
        /// Reads MissingChars as a comma-separated list; "a,b" gives {"a", "b"}. When the element
        /// is absent or unreadable, the list is a single "".
        /// </summary>
        private void vRead_missing_chars()
        {
            XmlNodeList nl;
            bool bGot;

            try
            {
                nl = m_xmlLang.GetElementsByTagName(c_strMissingChars);
                if (nl.Count > 0)
                {
                    string strInnerTexts = nl[0].InnerText;
                    m_strMissingChars = strInnerTexts.Split(new char[] { ',' });
                    bGot = true;
                }
                else
                {
                    bGot = false;
                }
            }
            catch
            {
                bGot = false;
            }
            if (!bGot)
            {
                m_strMissingChars = new string[1];
                m_strMissingChars[0] = "";
            }
        }

        /// <summary>
        /// Returns true when the culture name resolves. It also returns true when the exception
        /// message is exactly "PlatformNotSupportedException"; any other failure gives false.
        /// </summary>
        public bool bIs_culture_supported(string strCulture)
        {
            try
            {
                CultureInfo ci = CultureInfo.GetCultureInfo(strCulture);
                return true;
            }
            catch (Exception e)
            {
                if (e.Message == "PlatformNotSupportedException")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
