/*
 * Keeps a configuration and its event logs in in-memory DataTables: product settings, four
 * block-pricing period grids with a day-of-week schedule, vend and vee groups and their product
 * selection, meter coupling, and five logs. The constructor only creates empty schemas. The Fill
 * methods then load default rows, and ReadProdBlock, UpdateProdBlock and GetBlockDowRow index
 * those rows, so the matching Fill calls must come first. The Get methods return the live tables,
 * so callers' edits change the state this class reads. Caught SystemExceptions are reported
 * through ErrEv, and the method returns a default value instead of throwing.
 */
using System;
using System.Data;

namespace Jalbevel
{
	public class clsData
	{
	#region Events

		/// <summary>
		/// Raised with each caught exception wrapped in clsDataEvArgs. It is the only way those
		/// failures surface, since the catching methods return 0, null or nothing.
		/// </summary>
		public event EventHandler<clsDataEvArgs> ErrEv;

		/// <summary>
		/// Takes the exception from the catch blocks below. With no subscriber the error is
		/// dropped.
		/// </summary>
		private void OnError(SystemException e)
		{
			// copy to a local so the null check and the call see the same delegate
			EventHandler<clsDataEvArgs> handler = ErrEv;
			if (handler != null)
				handler(this, new clsDataEvArgs(e));
		}

	#endregion

	#region Data Tables

		private DataTable m_dtVV; // Vend and Vee ckeckboxes
		private DataTable m_dtMtrCouple; // meter coupling info
		private DataTable m_dtProdInfo; // product data
		private DataTable m_dtBlockProd1; // block pricing products Period 1
		private DataTable m_dtBlockProd2; // block pricing products Period 2
		private DataTable m_dtBlockProd3; // block pricing products Period 3
		private DataTable m_dtBlockProd4; // block pricing products Period 4
		private DataTable m_dtBlockDow; // block pricing days of week
		private DataTable m_dtPwrLog; // power recovery log
		private DataTable m_dtDoorLog; // door log
		private DataTable m_dtTmpLog; // temperature log
		private DataTable m_dtCoolLog; // cooling fault log
		private DataTable m_dtSysIntLog; // system interupt log
		/// <summary>
		/// Eight-row product selection grid, filled by FillVVProdSel with every flag false.
		/// </summary>
		private DataTable m_dtVVProd1; // vend and vee products

	#endregion

	#region Construction / Destruction

		public clsData()
		{
			// create the data tables		
			BuildBlockInfo();
			BuildProdInfo();
			BuildVVData();
			BuildLogInfo();
			BuildMtrCouple();
		}

		/// <summary>
		/// Runs on the finalizer thread, so any Dispose failure is reported through ErrEv rather
		/// than thrown.
		/// </summary>
		~clsData()
		{
			// destroy the tables
			try
			{
				m_dtVV.Dispose();
				m_dtProdInfo.Dispose();
				m_dtBlockProd1.Dispose();
				m_dtBlockProd2.Dispose();
				m_dtBlockProd3.Dispose();
				m_dtBlockProd4.Dispose();
				m_dtBlockDow.Dispose();
				m_dtPwrLog.Dispose();
				m_dtDoorLog.Dispose();
				m_dtTmpLog.Dispose();
				m_dtCoolLog.Dispose();
				m_dtSysIntLog.Dispose();
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

	#endregion

	#region Built DataTables

		/// <summary>
		/// Column order is relied on elsewhere: RowId, NumericId and AlphaId are indexes 0 to 2,
		/// and Col1 to Col10 are indexes 3 to 12, which FillBlockInfo writes by position.
		/// </summary>
		private void AddBlockInfoCols(DataTable t)
		{
			try
			{
				t.Columns.Add("RowId", typeof(System.Int16));
				t.Columns.Add("NumericId", typeof(System.String));
				t.Columns.Add("AlphaId", typeof(System.String));
				t.Columns.Add("Col1", typeof(System.Boolean));
				t.Columns.Add("Col2", typeof(System.Boolean));
				t.Columns.Add("Col3", typeof(System.Boolean));
				t.Columns.Add("Col4", typeof(System.Boolean));
				t.Columns.Add("Col5", typeof(System.Boolean));
				t.Columns.Add("Col6", typeof(System.Boolean));
				t.Columns.Add("Col7", typeof(System.Boolean));
				t.Columns.Add("Col8", typeof(System.Boolean));
				t.Columns.Add("Col9", typeof(System.Boolean));
				t.Columns.Add("Col10", typeof(System.Boolean));
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		/// <summary>
		/// Not wrapped in its own try, so failures are caught by BuildBlockInfo. Start and End are
		/// indexes 0 and 1, and blSun to blSat are indexes 2 to 8, matching enuBlockDow and the
		/// loop in FillBlockDowInfo.
		/// </summary>
		private void AddBlockDowCols(DataTable t)
		{
			t.Columns.Add("Start", typeof(System.DateTime));
			t.Columns.Add("End", typeof(System.DateTime));
			t.Columns.Add("blSun", typeof(System.Boolean));
            t.Columns.Add("blMon", typeof(System.Boolean));
            t.Columns.Add("blTue", typeof(System.Boolean));
            t.Columns.Add("blWed", typeof(System.Boolean));
            t.Columns.Add("blThur", typeof(System.Boolean));
            t.Columns.Add("blFri", typeof(System.Boolean));
            t.Columns.Add("blSat", typeof(System.Boolean));
		}

		/// <summary>
		/// Each of the four periods gets its own table with the same schema, so one period's flags
		/// can change without touching the others.
		/// </summary>
		private void BuildBlockInfo()
		{
			try
			{
				m_dtBlockProd1 = new DataTable();
				this.AddBlockInfoCols(m_dtBlockProd1);
				m_dtBlockProd2 = new DataTable();
				this.AddBlockInfoCols(m_dtBlockProd2);
				m_dtBlockProd3 = new DataTable();
				this.AddBlockInfoCols(m_dtBlockProd3);
				m_dtBlockProd4 = new DataTable();
				this.AddBlockInfoCols(m_dtBlockProd4);
				m_dtBlockDow = new DataTable();
				this.AddBlockDowCols(m_dtBlockDow);
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		private void BuildMtrCouple()
		{
			try
			{
				m_dtMtrCouple = new DataTable();
				m_dtMtrCouple.Columns.Add("LinkId", typeof(Int32));
				m_dtMtrCouple.Columns.Add("FirstIdx", typeof(Int32));
				m_dtMtrCouple.Columns.Add("LastIdx", typeof(Int32));
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		/// <summary>
		/// m_dtVV holds one row per group. m_dtVVProd1 is a separate grid whose RowId is a string
		/// column, unlike the Int16 RowId of the block tables.
		/// </summary>
		private void BuildVVData()
		{
			try
			{
				m_dtVV = new DataTable();
				m_dtVV.Columns.Add("GroupID", typeof(Int32));
				m_dtVV.Columns.Add("Discount", typeof(float));
				m_dtVV.Columns.Add("Prod1Idx", typeof(Int32));
				m_dtVV.Columns.Add("Prod2Idx", typeof(Int32));
				m_dtVVProd1 = new DataTable();
				m_dtVVProd1.Columns.Add("RowId", typeof(System.String));
				m_dtVVProd1.Columns.Add("NumericId", typeof(System.String));
				m_dtVVProd1.Columns.Add("AlphaId", typeof(System.String));
				m_dtVVProd1.Columns.Add("blCol1", typeof(System.Boolean));
				m_dtVVProd1.Columns.Add("blCol2", typeof(System.Boolean));
				m_dtVVProd1.Columns.Add("blCol3", typeof(System.Boolean));
				m_dtVVProd1.Columns.Add("blCol4", typeof(System.Boolean));
				m_dtVVProd1.Columns.Add("blCol5", typeof(System.Boolean));
				m_dtVVProd1.Columns.Add("blCol6", typeof(System.Boolean));
				m_dtVVProd1.Columns.Add("blCol7", typeof(System.Boolean));
				m_dtVVProd1.Columns.Add("blCol8", typeof(System.Boolean));
				m_dtVVProd1.Columns.Add("blCol9", typeof(System.Boolean));
				m_dtVVProd1.Columns.Add("blCol10", typeof(System.Boolean));
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		private void BuildProdInfo()
		{
			try
			{
				m_dtProdInfo = new DataTable();
				m_dtProdInfo.Columns.Add("AlphaId", typeof(System.String));
				m_dtProdInfo.Columns.Add("NumericId", typeof(System.String));
				m_dtProdInfo.Columns.Add("ProdName", typeof(System.String));
				m_dtProdInfo.Columns.Add("Price", typeof(float));
				m_dtProdInfo.Columns.Add("DelaySale", typeof(System.Boolean));
				m_dtProdInfo.Columns.Add("DelayStop", typeof(float));
				m_dtProdInfo.Columns.Add("MtrLink", typeof(System.String));
				m_dtProdInfo.Columns.Add("MtrCouple", typeof(System.String));
				m_dtProdInfo.Columns.Add("HS_Exempt", typeof(System.Boolean));
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		/// <summary>
		/// Power and door logs carry an Event text, temperature and cooling logs do not, and the
		/// system interrupt log stores error codes as strings in column names that contain spaces.
		/// </summary>
		private void BuildLogInfo()
		{
			try
			{
				m_dtPwrLog = new DataTable();
				m_dtPwrLog.Columns.Add("Number", typeof(System.Int32));
				m_dtPwrLog.Columns.Add("Event", typeof(System.String));
				m_dtPwrLog.Columns.Add("Time", typeof(System.DateTime));
				m_dtPwrLog.Columns.Add("Degrees_F", typeof(System.Int32));
				m_dtPwrLog.Columns.Add("Degrees_C", typeof(System.Int32));

				m_dtDoorLog = new DataTable();
				m_dtDoorLog.Columns.Add("Number", typeof(System.Int32));
				m_dtDoorLog.Columns.Add("Event", typeof(System.String));
				m_dtDoorLog.Columns.Add("Time", typeof(System.DateTime));
				m_dtDoorLog.Columns.Add("Degrees_F", typeof(System.Int32));
				m_dtDoorLog.Columns.Add("Degrees_C", typeof(System.Int32));

				m_dtTmpLog = new DataTable();
				m_dtTmpLog.Columns.Add("Number", typeof(System.Int32));
				m_dtTmpLog.Columns.Add("Time", typeof(System.DateTime));
				m_dtTmpLog.Columns.Add("Degrees_F", typeof(System.Int32));
				m_dtTmpLog.Columns.Add("Degrees_C", typeof(System.Int32));

				m_dtCoolLog = new DataTable();
				m_dtCoolLog.Columns.Add("Number", typeof(System.Int32));
				m_dtCoolLog.Columns.Add("Time", typeof(System.DateTime));
				m_dtCoolLog.Columns.Add("Degrees_F", typeof(System.Int32));
				m_dtCoolLog.Columns.Add("Degrees_C", typeof(System.Int32));

				m_dtSysIntLog = new DataTable();
				m_dtSysIntLog.Columns.Add("Number", typeof(System.Int32));
				m_dtSysIntLog.Columns.Add("Time", typeof(System.DateTime));
				m_dtSysIntLog.Columns.Add("Err Code", typeof(System.String));
				m_dtSysIntLog.Columns.Add("Sub Err Code", typeof(System.String));
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

	#endregion
	
	#region Access

		/// <summary>
		/// Returns the field itself, so rows a caller changes or adds become this object's data.
		/// </summary>
		public DataTable GetMtrCoupling()
		{
			return m_dtMtrCouple;
		}

		public DataTable GetVVData()
		{
			return m_dtVV;
		}

		public DataTable GetVVProdSel()
		{
			return m_dtVVProd1;
		}

		/// <summary>
		/// Periods 2, 3 and 4 map to their tables, and any other value, including 0, 1 or a
		/// negative, falls to period 1. The null return is reached only through the catch.
		/// </summary>
		public DataTable GetBlockProd(int iPeriod)
		{
			try
            {
            	switch (iPeriod)
            	{
            		case 2:
            			return m_dtBlockProd2;
            		case 3:
            			return m_dtBlockProd3;
            		case 4:
            			return m_dtBlockProd4;
            		default:
            			return m_dtBlockProd1;
            	}
            }
            catch (SystemException e)
            {
				OnError(e);
			}
			return null;
		}

		public DataTable GetBlockDow()
		{
			try
            {
            	return m_dtBlockDow;
            }
            catch (SystemException e)
            {
				OnError(e);
			}
			return null;
		}

		/// <summary>
		/// The index is the zero-based row, 0 to 3 after FillBlockDowInfo, unlike the one-based
		/// period of GetBlockProd. An out-of-range value throws to the caller because nothing here
		/// catches it.
		/// </summary>
		public DataRow GetBlockDowRow(int iPeriod)
		{
			return m_dtBlockDow.Rows[iPeriod];
		}

		/// <summary>
		/// Values 2 to 8 equal the column indexes of blSun to blSat in the day-of-week table, so a
		/// row can be indexed with a cast: (int)enuBlockDow.Monday is 3, which is blMon.
		/// </summary>
		public enum enuBlockDow : int
		{
			Sunday = 2,
			Monday = 3,
			Tuesday = 4,
			Wednesday = 5,
			Thursday = 6,
			Firday = 7,
			Staturday = 8
		}

		public DataTable GetProdInfo()
		{
			return m_dtProdInfo;
		}

		public DataTable GetSysIntLog()
		{
			return m_dtSysIntLog;
		}

		public DataTable GetDoorLog()
		{
			return m_dtDoorLog;
		}

		public DataTable GetCoolLog()
		{
			return m_dtCoolLog;
		}

		public DataTable GetPwrLog()
		{
			return m_dtPwrLog;
		}

		public DataTable GetTempLog()
		{
			return m_dtTmpLog;
		}

		// Append log records
		public void AppendPwrLogRec(Int32 Num, System.String Ev, DateTime EvDt, Int32 TempF, Int32 TempC)
		{
			try
			{
				// Rows.Add() with no values attaches a row holding defaults before the fields are
				// set, so a failing assignment leaves a partly filled row in the log.
				DataRow r = m_dtPwrLog.Rows.Add();
				r["Number"] = Num;
				r["Event"] = Ev;
				r["Time"] = EvDt;
				r["Degrees_F"] = TempF;
				r["Degrees_C"] = TempC;
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		public void AppendDoorLogRec(Int32 Num, System.String Ev, DateTime EvDt, Int32 TempF, Int32 TempC)
		{
			try
			{
				DataRow r = m_dtDoorLog.Rows.Add();
				r["Number"] = Num;
				r["Event"] = Ev;
				r["Time"] = EvDt;
				r["Degrees_F"] = TempF;
				r["Degrees_C"] = TempC;
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		public void AppendTempLogRec(Int32 Num, DateTime EvDt, Int32 TempF, Int32 TempC)
		{
			try
			{
				DataRow r = m_dtTmpLog.Rows.Add();
				r["Number"] = Num;
				r["Time"] = EvDt;
				r["Degrees_F"] = TempF;
				r["Degrees_C"] = TempC;
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		public void AppendCoolLogRec(Int32 Num, DateTime EvDt, Int32 TempF, Int32 TempC)
		{
			try
			{
				DataRow r = m_dtCoolLog.Rows.Add();
				r["Number"] = Num;
				r["Time"] = EvDt;
				r["Degrees_F"] = TempF;
				r["Degrees_C"] = TempC;
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

	#endregion

		// Clear the data log tables
		public void ClearDataLogs()
		{
			m_dtTmpLog.Clear();
			m_dtSysIntLog.Clear();
			m_dtDoorLog.Clear();
			m_dtPwrLog.Clear();
			m_dtCoolLog.Clear();
		}

		/// <summary>
		/// Packs one product's settings into bits: periods 1 to 4 give bits 1, 2, 4 and 8 when the
		/// product's flag is set, and 128 is added when HS_Exempt is false. On a caught error the
		/// bits gathered so far are returned.
		/// </summary>
		public Int32 ReadProdBlock(Int32 iProdIdx)
		{
			Int32 iRtn = 0;
			try
			{
				// The flat index is split ten per row, in the same row-major order FillProdInfo
				// uses. For example, index 23 gives row 2 and Col4.
				Int32 iRowId = iProdIdx / 10;
				Int32 iCol = (iProdIdx % 10) + 1;

				Int32 iPer = 1;
				Int32 iBit = 1;
				while (iPer <= 4)
				{
					DataTable dt = this.GetBlockProd(iPer);
					// An empty table or a DBNull cell throws here. OnError then reports it, and
					// iRtn keeps only the earlier periods' bits.
					if ((bool)dt.Rows[iRowId][String.Format("Col{0}", iCol)] == true)
						iRtn |= iBit;
					iPer++;
					iBit *= 2;
				}
				// The same flat index addresses m_dtProdInfo directly, since FillProdInfo creates
				// its 80 rows in the same order. For example, if periods 1 and 3 are set and the
				// product is not exempt, the result is 1 + 4 + 128 = 133.
				if ((bool)m_dtProdInfo.Rows[iProdIdx]["HS_Exempt"] == false)
					iRtn |= 128;
			}
			catch (SystemException e)
			{
				OnError(e);
			}
			return iRtn;
		}

		/// <summary>
		/// row is zero-based and col is the one-based ColN suffix. A col outside 1 to 10 names a
		/// missing column, which throws and is reported through ErrEv.
		/// </summary>
		public void UpdateProdBlock(Int32 iPeriod, Int32 row, Int32 col, bool val)
		{
			try
			{
				DataTable dt = this.GetBlockProd(iPeriod);
				dt.Rows[row][String.Format("Col{0}", col)] = val;
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		/// <summary>
		/// Clears first, so repeated calls do not add duplicates. Builds eight rows, with RowId 1
		/// to 8, NumericId "1" to "8" and AlphaId 'A' to 'H'.
		/// </summary>
		public void FillBlockInfo(int iPeriod)
		{
			try
			{
				DataTable dt = this.GetBlockProd(iPeriod);
				dt.Clear();
				for (int i = 0; i < 8; i++)
				{
					DataRow r = dt.NewRow();
					r["RowId"] = i + 1;
					r["AlphaId"] = Convert.ToChar(65 + i);
					r["NumericId"] = String.Format("{0}", i + 1);
					// Positions 3 to 12 are Col1 to Col10, so every product starts enabled in this
					// period.
					for (int j = 3; j < 13; j++)
						r[j] = true;
					dt.Rows.Add(r);
				}
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		/// <summary>
		/// Builds 80 rows, eight letters by ten slots, whose order defines the flat index that
		/// ReadProdBlock uses.
		/// </summary>
		public void FillProdInfo()
		{
			try
			{
				m_dtProdInfo.Clear();
            
				for (int i = 0; i < 8; i++)
				{
					string strNum = "";
					for (int j = 1; j <= 10; j++)
					{
						DataRow r = m_dtProdInfo.NewRow();

						// The tenth slot takes suffix "0" in AlphaId while NumericId keeps j - 1.
						// For example, i = 1 and j = 10 give AlphaId "B0" and NumericId "19", and
						// i = 1 and j = 1 give "B1" and "10".
						if (j == 10)
						{
							strNum = "0";
							r["NumericId"] = String.Format("{0}{1}", i + 1, j - 1);
						}
						else
						{
							strNum = String.Format("{0}", Convert.ToChar(j + 48));
							r["NumericId"] = String.Format("{0}{1}", i + 1, j - 1);
						}
						r["AlphaId"] = String.Format("{0}{1}", Convert.ToChar(i + 65), strNum);
						r["ProdName"] = "";
						r["Price"] = 655.00f;
						r["DelaySale"] = false;
						r["DelayStop"] = 0.0f;
						r["MtrLink"] = "255";
						r["MtrCouple"] = "255";
						// With HS_Exempt false, ReadProdBlock sets bit 128 for every product by
						// default.
						r["HS_Exempt"] = false;
                    
						m_dtProdInfo.Rows.Add(r);
					}
				}
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		/// <summary>
		/// Forty rows with LinkId 1 to 40, each with fixed FirstIdx and LastIdx defaults.
		/// </summary>
		public void FillMtrCouple()
		{
			try
			{
				m_dtMtrCouple.Clear();
				for (int i = 1; i <= 40; i++)
				{
					DataRow r = m_dtMtrCouple.NewRow();
					r["LinkId"] = i;
					r["FirstIdx"] = 255;
					r["LastIdx"] = 255;
					m_dtMtrCouple.Rows.Add(r);
				}
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		public void FillVVInfo()
		{
			try
			{
				m_dtVV.Clear();
				for (int i = 1; i < 11; i++)
				{
					DataRow r = m_dtVV.NewRow();
					// The string and double values are converted by the column types, Int32 and
					// float, when assigned.
					r["GroupID"] = String.Format("{0}", i);
					r["Discount"] = 205.6;
					r["Prod1Idx"] = 255;
					r["Prod2Idx"] = 255;
					m_dtVV.Rows.Add(r);
				}
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		/// <summary>
		/// Builds one row per period, four in all, addressed by GetBlockDowRow as 0 to 3.
		/// </summary>
		public void FillBlockDowInfo()
		{
			try
			{
				m_dtBlockDow.Clear();
				for (int i = 0; i < 4; i++)
				{
					DataRow r = m_dtBlockDow.NewRow();
					// The time text is converted to the column's DateTime type on assignment.
					r["Start"] = "00:00";
					r["End"] = "00:00";
					for (int j = 2; j < 9; j++)
						r[j] = false;
					m_dtBlockDow.Rows.Add(r);
				}
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		/// <summary>
		/// Unlike the block grids, the selection grid starts with every flag cleared.
		/// </summary>
		public void FillVVProdSel()
		{
			try
			{
				m_dtVVProd1.Clear();
				for (int i = 1; i <= 8; i++)
				{
					DataRow r = m_dtVVProd1.NewRow();
					r["RowId"] = i;
					r["NumericId"] = Convert.ToChar(48 + i);
					r["AlphaId"] = Convert.ToChar(65 + (i - 1));
					AssignVVProdRow(r, false);
					m_dtVVProd1.Rows.Add(r);
				}
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}

		/// <summary>
		/// Has its own catch, so a failure partway through is reported here, and FillVVProdSel
		/// still adds the row with any unset flags left at their defaults.
		/// </summary>
		private void AssignVVProdRow(System.Data.DataRow r, bool value)
		{
			try
			{
				r["blCol1"] = value;
				r["blCol2"] = value;
				r["blCol3"] = value;
				r["blCol4"] = value;
            	r["blCol5"] = value;
            	r["blCol6"] = value;
            	r["blCol7"] = value;
            	r["blCol8"] = value;
            	r["blCol9"] = value;
            	r["blCol10"] = value;
			}
			catch (SystemException e)
			{
				OnError(e);
			}
		}
	}
}
