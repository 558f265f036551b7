/*
 * Reports whether the fixed USB storage path can be listed, and exposes that path and an update
 * folder name as constants.
 */
using System.IO;

namespace MTDR
{
    class clsUSB
    {
        public const string c_strUSBName = "\\USB Storage\\";
        public string USBDrive
        { 
            get
            {
                return c_strUSBName;
            }
        }

        public const string m_strUpdateDir = "Update";

        public bool bIsUSBDrive()
        {
            try
            {
                // Listing files is only a probe: any exception it throws counts as no USB drive.
                Directory.GetFiles(c_strUSBName);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
