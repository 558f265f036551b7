using System;
using System.Collections;
using System.IO;

namespace MTDR
{
	/// <summary>
	/// Holds the cable velocity table in memory, loaded from the table file at construction;
	/// entries are CABLE_TYPE structs kept in an untyped ArrayList.
	/// </summary>
	public class clsCableType
	{
		#region constants
		/// <summary>
		/// File name is used as spelled; renaming it would stop existing tables from loading.
		/// </summary>
		private const string c_strVelTableFile = "VelolcityTbl.txt";
		private const char c_cSeparator = ',';

		//Used to read previous format that wasn't a CSV
		private const char c_cOldSeparator = '\t';  

		/// <summary>
		/// Velocity used when no cable type applies; same units as fVelocity in the table.
		/// </summary>
		public const float c_fDefVelocity = 55f;
        #endregion //constants
    
  		/// <summary>
		/// Properties
		/// </summary>
		
		public string ErrMsg
		{
			get { return m_strErr; }
		}
		//number of cable types
		public int NumCableTypes
		{
			get { return m_ct.Count; }
		}

		/// <summary>
		/// Member variables
		/// </summary>
		private string m_strErr="";
		/// <summary>
		/// Holds boxed CABLE_TYPE structs, so edits must write the struct back into the list.
		/// </summary>
		private ArrayList m_ct = new ArrayList();

        public clsCableType()  //constructor
		{
			//read cable table from file VelolcityTbl.txt
			eRead();
			
		}
		//read all cable types from file
		public eErrors eRead()
		{
			eErrors	e;
			string	strLine;

			StreamReader srFile = null;
			try
			{
				// Cleared before opening so a failed read leaves an empty table rather than a
				// stale one.
				m_ct.Clear();
				srFile = new StreamReader(Program.c_strMTDRDir + c_strVelTableFile);
				while((strLine = srFile.ReadLine()) != null) 
				{
					// Lines that do not parse to a valid entry are skipped silently, so blank or
					// partial lines cost nothing.
					CABLE_TYPE c = ctParse_line(strLine);
					if(c.bValid)
					{
						m_ct.Add(c);
					}
				}  
				// Sorted after loading so the list order does not depend on the file order.
				vSort();
				e = eErrors.ERR_NONE;
			}
			catch 
			{ 
				// Any failure, including a missing file or a bad number in a line, lands here;
				// entries added before the failure stay in the list.
				e = eErrors.ERR_FILE_READ;
				m_strErr = Program.s_clsLang.strGet_text(eLanguageID.VelTblReadErr);
			} //end try-catch (IO)
			
			if(srFile != null)
				srFile.Close();
			
			return e;

		}
        public eErrors eWrite()
        {
            eErrors e = eErrors.ERR_NONE;
            StreamWriter swFile = null;
            try
            {
                // Overwrites the whole file; every entry is written in the comma format, so an old
                // tab-format file is converted on first save.
                swFile = new StreamWriter(Program.c_strMTDRDir + c_strVelTableFile);
                for (int n = 0; n < m_ct.Count; n++)
                    swFile.WriteLine(strGet_formatted_cable_type(n));
            }
            catch
            {
                e = eErrors.ERR_FILE_WRITE;
                m_strErr = Program.s_clsLang.strGet_text(eLanguageID.VelTblWriteErr);
            }
            if (swFile != null)
                swFile.Close();

            return e;
        }
		//given a string from file, parse string for 
		//dynamic pipe type
		public CABLE_TYPE ctParse_line(string strLine)
		{
			// Result stays invalid unless every field up to velocity was found.
			CABLE_TYPE	ct = new CABLE_TYPE();
			ct.bValid = false;

			//file is comma delimited
			if(strLine.IndexOf(c_cSeparator) >= 0)
			{
				// Comma format: insulation, kV, size, velocity. An empty kV field means 0, e.g.
				// "XLPE,,1/0,52.00" gives kV 0.
				String[]	arrTokens = strLine.Split(c_cSeparator);
				if(arrTokens.Length >0) //at least insulation designator
				{
					ct.strInsulation = arrTokens[0];
					if(arrTokens.Length>1) //at least kv
					{
						if(arrTokens[1] != "")
							ct.fKV = Program.s_clsUtils.fConvert_to_single(arrTokens[1]);
						else
							ct.fKV = 0F;

						if(arrTokens.Length>2) //at least size
						{
							ct.strSize = arrTokens[2];
							if(arrTokens.Length>3) //hey - we could get a velocity
							{
								ct.fVelocity = Program.s_clsUtils.fConvert_to_single(arrTokens[3]);
								ct.bValid = true;
							}
						}
					}
				}
			}
			//file is tab delimited; a blank line holds no entry
			else if (strLine.Trim() != "")
			{
				// Tab format: the first field is a type flag; 0 means insulation, kV, size,
				// velocity follow, anything else means insulation then velocity only.
				String[]	arrTokens = strLine.Split(c_cOldSeparator);
				if(arrTokens.Length >0) //at least the polarity indicator
				{
					// A non-numeric first field throws here and aborts the whole read in eRead.
					int	iType = Convert.ToInt32(arrTokens[0]);
					if(arrTokens.Length>1) //at least insulation designator
					{
						ct.strInsulation = arrTokens[1];
						if(iType == 0) //cable type
						{
							if(arrTokens.Length>2) //at least kv
							{
								ct.fKV = Program.s_clsUtils.fConvert_to_single(arrTokens[2]);
								if(arrTokens.Length>3) //at least size
								{
									ct.strSize = arrTokens[3];
									if(arrTokens.Length>4) //hey - we could get a velocity
									{
										ct.fVelocity = Program.s_clsUtils.fConvert_to_single(arrTokens[4]);
										ct.bValid = true;
									}
								}
							}
						}
						else  //velocity
						{
							if(arrTokens.Length>2) //at least velocity
							{
								ct.fVelocity = Program.s_clsUtils.fConvert_to_single(arrTokens[2]);
								ct.bValid = true;
							}					
						}
					}
				}
			}
			return ct;
		}

		public CABLE_TYPE ctGet_CableType(int iIndex)
		{
			CABLE_TYPE	ct;
            // Out-of-range index returns an invalid entry instead of throwing.
            if (iIndex < m_ct.Count && iIndex >= 0)
				ct = (CABLE_TYPE)m_ct[iIndex];
			else
			{
				ct = new CABLE_TYPE();
				ct.bValid = false;
			}

			return ct;
		}
        public string strGet_formatted_cable_type(int iIndex)
        {
            string	strCable;
			//if the index slot contains a cable type then get
			//the string for it
            if (iIndex < m_ct.Count && iIndex >= 0)
                strCable = strGet_formatted_cable_type((CABLE_TYPE)m_ct[iIndex]);
            else
                strCable = "";

            return strCable;
        }
		//take the type and convert it to a comma delineated string that
		//we can save in a file
		public string strGet_formatted_cable_type(CABLE_TYPE ct)
		{
			string	strType;
            // Writes kV with one decimal and velocity with two, with '.' under any culture, e.g.
            // kV 15 and velocity 52.5 give "XLPE,15.0,1/0,52.50".
            if (bIs_valid(ct))
                strType = ct.strInsulation + c_cSeparator + ct.fKV.ToString("N1", System.Globalization.CultureInfo.InvariantCulture) + c_cSeparator
                + ct.strSize + c_cSeparator + ct.fVelocity.ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
            else
                strType = "";

            return strType;
		}
		//given a velocity type format the string
		//for display
		public string strCable_type(CABLE_TYPE ct)
		{
			string	strType;
			if(bIs_valid(ct))
			{
				// With kV equal to 0 only the insulation is shown, so velocity-only entries
				// display as a single name.
				if(Program.s_clsUtils.bFloat_equal((float)0.0,ct.fKV,1))
				{
					strType = ct.strInsulation;
				}
				else
				{
					strType = ct.strInsulation + "," + ct.fKV.ToString("N1") + "," + ct.strSize;
				}
			}
			else
			{
				strType = "";
			}
			return strType;
		}
		public bool bAdd(string strInsulation, string strKV, string strSize,float fVelocity)
		{
			CABLE_TYPE 	v;
			bool		bFlag=false;

			//insulation & size are required
			v.strInsulation = strInsulation;

			if(strKV != "")
				v.fKV = Program.s_clsUtils.fConvert_to_single(strKV);
			else
				v.fKV = 0F;

            v.strSize = strSize;

			v.fVelocity = fVelocity;
			v.bValid = true;

			try
			{
				// Appended unsorted; call vSort to restore insulation order.
				m_ct.Add(v);
				
				bFlag = true;
			}
		    catch //out of memory?
			{ 
				m_strErr = Program.s_clsLang.strGet_text(eLanguageID.AddCableTypeErr);
				bFlag = false;
			} 

			return bFlag;
		}

		public bool bChange(int iIndex, string strInsulation, string strKV, string strSize,float fVelocity)
		{
			bool		bFlag;

            if (iIndex < m_ct.Count && iIndex >= 0)
			{
				// Unboxed copy; the assignment back into the list below is what stores the change.
				CABLE_TYPE 	v = (CABLE_TYPE)m_ct[iIndex];

				//insulation & size are required
				v.strInsulation = strInsulation;
				v.fVelocity = fVelocity;

				if(strKV != "")
					v.fKV = Program.s_clsUtils.fConvert_to_single(strKV);
				else
					v.fKV = 0F;

				v.strSize = strSize;
				m_ct[iIndex] = v;
				bFlag = true;
			}
			else
			{
				bFlag = false;
				// Failure here leaves the list unchanged and sets the error text.
				m_strErr = Program.s_clsLang.strGet_text(eLanguageID.IndexOutOfRange);
			}

			return bFlag;
		}


		//sort the velocity list by insulation
		public void vSort()
		{
			// Orders by insulation only using String.Compare, which follows the current culture;
			// entries with equal insulation keep their relative order since only strictly greater
			// pairs swap.
			int	i;
			bool bFlag = false;

			//simple bubble sort
			while (!bFlag)
			{
				// Repeats passes until one makes no swap.
				bFlag = true;
				for (i = 0; i < m_ct.Count-1; i++)
				{
					CABLE_TYPE a = (CABLE_TYPE)m_ct[i];
					CABLE_TYPE b = (CABLE_TYPE)m_ct[i+1];
					
					if(String.Compare(a.strInsulation,b.strInsulation) > 0) 
					{
						bFlag = false;
						m_ct[i] = b;
						m_ct[i+1] = a;
					}
				}
			}
		}

		public bool bDelete(int iIndex)
		{
			bool ret;

            if (iIndex < m_ct.Count && iIndex >= 0)
			{
				ret = true;

				m_ct.RemoveAt(iIndex);
			}
			else
			{
				ret = false;
				m_strErr = Program.s_clsLang.strGet_text(eLanguageID.IndexOutOfRange);
			}
			return ret;
		}
		public void vSet_valid(ref CABLE_TYPE ct,bool bValid)
		{
			ct.bValid = bValid;
		}
		public bool bIs_valid(CABLE_TYPE ct)
		{
			return ct.bValid;
		}

		/// <summary>
		/// Returns Count when no match is found, so callers must check the result against
		/// NumCableTypes.
		/// </summary>
		public int iGet_ct_index(string strInsulation, string strKV, string strSize, 
                                 string strVelocity)
		{
			int	i;
			float fKV;

			if(strKV != "")
				fKV = Program.s_clsUtils.fConvert_to_single(strKV);
			else
				fKV = 0F;

			float	fVel = Program.s_clsUtils.fConvert_to_single(strVelocity);

            for (i = 0; i < m_ct.Count; i++)
			{
				CABLE_TYPE c = (CABLE_TYPE)m_ct[i];
				
				// kV and velocity are compared through bFloat_equal with 1 as its last argument,
				// so text such as "15" matches a stored 15.0.
				if(strInsulation == c.strInsulation && strSize == c.strSize && 
					Program.s_clsUtils.bFloat_equal(fKV,c.fKV,1) &&
					Program.s_clsUtils.bFloat_equal(fVel,c.fVelocity,1))
					break;
			}

			return i;
		}
		public float fGet_velocity(CABLE_TYPE ct)
		{
			return ct.fVelocity;
		}

        #region structures
        public struct CABLE_TYPE
		{
			public bool		bValid; 
			public string	strInsulation;
			public float	fKV;
			public string	strSize;
			public float	fVelocity;
		}
        #endregion //structures
	}
}
