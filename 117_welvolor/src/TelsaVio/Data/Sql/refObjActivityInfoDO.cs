/*
 * Fills RefObjActivityInfoVO objects with the last and planned activity for a referenced object
 * and owner. The lookup sends both ids to a stored procedure and maps the first returned row
 * column by column. The IsLoaded flag records whether that full mapping, including base fields,
 * took place.
 */
using System;
using System.Data;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
	public class RefObjActivityInfoDO : BaseDO
	{
		#region Constructor, Static

		private static RefObjActivityInfoDO _instance;

		public static RefObjActivityInfoDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new RefObjActivityInfoDO();

				return _instance;
			}
		}

		#endregion

		#region Database button code

		public void populateVO(RefObjActivityInfoVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// Base-object fields are passed one non-null column at a time to populateBaseValueObject,
		/// and only when populateBaseVO is true. Because IsLoaded is set from the flag, the
		/// two-argument overload always leaves IsLoaded false.
		/// </summary>
		public void populateVO(RefObjActivityInfoVO vo, DataRow dr, bool populateBaseVO)
		{
			foreach (DataColumn dc in dr.Table.Columns)
			{
				if (dr[dc] != DBNull.Value)
				{
					if (populateBaseVO)
						populateBaseValueObject(vo, dc, dr);

					if (String.Compare(dc.ColumnName, "ID") == 0)
					{
						vo.Id = (Guid)dr[dc];
					}
					else if (String.Compare(dc.ColumnName, "LAST_DATE") == 0)
					{
						// The date goes through ToString and DateTime.Parse, so it depends on the
						// current culture's date format round-tripping.
						vo.DateLast = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
					}
					else if (String.Compare(dc.ColumnName, "LAST_ID") == 0)
					{
						vo.IdLast = (Guid)dr[dc];
					}
					else if (String.Compare(dc.ColumnName, "PLAN_DATE") == 0)
					{
						vo.DatePlan = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
					}
					else if (String.Compare(dc.ColumnName, "PLAN_ID") == 0)
					{
						vo.IdPlan = (Guid)dr[dc];
					}
				}
			}

			vo.IsLoaded = populateBaseVO;
		}

		/// <summary>
		/// Both ReferencedObject and Owner must be non-null because their Ids are read directly. It
		/// returns false and leaves the VO untouched when no row matches; otherwise it fills the VO
		/// from the first row, with base fields and IsLoaded set to true.
		/// </summary>
		public bool getInfoForRefObjAndOwner(RefObjActivityInfoVO vo)
		{
			SqlParameter[] prms = new SqlParameter[2];
			prms[0] = SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, vo.ReferencedObject.Id);
			prms[1] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, vo.Owner.Id);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_get_Info_for_RefBE", prms, CommandType.StoredProcedure);

			if (ds.Tables[0].Rows.Count == 0)
				return false;

			populateVO(vo, ds.Tables[0].Rows[0], true);

			return true;
		}

		#endregion
	}

}
