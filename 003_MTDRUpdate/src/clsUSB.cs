using System.IO;

namespace MTDRUpdate
{
    /// <summary>
    /// Checks whether the USB storage folder can be read.
    /// </summary>
    class clsUSB
    {
        public const string c_strUSBName = "\\USB Storage\\";

        /// <summary>
        /// Returns true if listing the folder succeeds and false on any exception.
        /// </summary>
        public bool bIsUSBDrive()
        {
            try
            {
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
