/*
 * Declares the enumerations shared across the program: error codes returned by operations such as
 * the velocity table read and write, navigation targets, measurement modes, and time and date
 * formats.
 */
using System;

namespace MTDR
{
    #region  enums
    /// <summary>
    /// ERR_NONE comes first, so it has value 0, and a default eErrors means no error.
    /// </summary>
    public enum eErrors:int {ERR_NONE,ERR_READ_FIFO,ERR_FIFO_FULL_TIMEOUT,
							ERR_WRITE_AMPLIFIER,ERR_CREATE_FILE_MSM0,
							ERR_WRITE_RANGE_REGISTER,ERR_WRITE_CLOCK_REGISTER,
							ERR_WRITE_RX_REGISTER,ERR_WRITE_PHASE_REGISTER,
							ERR_WRITE_PUSLE_WIDTH_REGISTER,ERR_WRITE_START_REGISTER,
							ERR_WRITE_RESET_REGISTER,ERR_FIFO_CONTROL_REGISTER,
							ERR_WRITE_GAIN_REGISTER,ERR_INVALID_DATA_FRAME,
							ERR_READ_FIFO_FULL_EMPTY,ERR_FILL_FIFO,
							ERR_READ_TEST_SWITCHES_REGISTER,ERR_FILE_WRITE,
							ERR_CONFIG_FILE_READ,ERR_FILE_READ,ERR_GET_NET_ADDR};

		/// <summary>
		/// LAST equals the number of members before it; here it is 7.
		/// </summary>
		public enum eNavigate:int {NAV_NONE,NAV_FIELDS,NAV_RIGHT_CURSOR,NAV_LEFT_CURSOR,
			    	               NAV_ARM,NAV_TEST,NAV_TRACE,LAST};

        public enum eMode:int {M_ARC, M_TDR, M_CURRENT_IMPULSE, M_LOOP_OFF_ON, M_VOLTAGE_DECAY, LAST};


        public enum eTimeFmt:int {T24_00,T12_00,LAST}
		public enum eDateFmt:int {DD_MM_YYYY,MM_DD_YYYY,LAST}



    #endregion //enums
}
