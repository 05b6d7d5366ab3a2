/*
 * Reads relation types (table 0020) from the database into RelTypeVO objects. A lazily created
 * shared instance maps each DataRow column by exact, case-sensitive name, and getList loads every
 * row from the list procedure.
 */
using System;
using System.Data;

using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using System.Collections;

namespace TelsaVio.Data.Sql 
{
	public class RelTypeDO : BaseDO
	{
		#region Constructor, Static, Public
		public RelTypeDO()
		{
		}

		private static RelTypeDO _instance;
		
		/// <summary>
		/// The instance is created on first access and reused for every later call.
		/// </summary>
		public static RelTypeDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new RelTypeDO();

				return _instance;
			}
		}
		#endregion

		#region Database button code

		public void populateVO(RelTypeVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// Columns holding DBNull are skipped, so the matching properties keep whatever value the
		/// VO already had. Base fields are filled only when populateBaseVO is true.
		/// </summary>
		public void populateVO(RelTypeVO vo, DataRow dr, bool populateBaseVO)
		{
			if (populateBaseVO)
				base.populateBaseVO(vo, dr);

			foreach (DataColumn dc in dr.Table.Columns)
			{
				if (dr[dc] != DBNull.Value)
				{
					if (String.Compare(dc.ColumnName, "ID_0020") == 0)
					{
						vo.Id = (Guid)dr[dc];
					}
					else if (String.Compare(dc.ColumnName, "KEY_0020") == 0)
					{
						vo.Key = dr[dc].ToString();
					}
					else if (String.Compare(dc.ColumnName, "NAME_0020") == 0)
					{
						vo.Name = dr[dc].ToString();
					}
				}
			}
		}


        /// <summary>
        /// Returns an untyped ArrayList, so callers must cast each element back to RelTypeVO.
        /// </summary>
        public static ArrayList getList()
        {
            ArrayList list = new ArrayList();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0020_RELTYPE_list", null, CommandType.StoredProcedure);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                RelTypeVO vo = new RelTypeVO();
                Instance.populateVO(vo, dr);
                list.Add(vo);
            }

            return list;
        }

		#endregion
	}
}
