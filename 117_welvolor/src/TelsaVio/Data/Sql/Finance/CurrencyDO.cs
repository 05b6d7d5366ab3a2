/*
 * Reads currency rows from the currency list procedure and turns each row into a CurrencyVO.
 * listAll runs the procedure through SqlHelper and builds a new object for every row of the first
 * table with populateVO. The copying skips DBNull columns, ignores columns it does not know, and
 * marks each object as loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values.Finance;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql.Finance
{
    public class CurrencyDO : BaseDO
    {
        #region Ctors

        /// <summary>
        /// Null until Instance is first read; after that it holds the shared object.
        /// </summary>
        private static CurrencyDO _instance;
        public static CurrencyDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CurrencyDO();
                }

                return _instance;
            }
        }

        public CurrencyDO()
        {
        }

        #endregion

        /// <summary>
        /// A DBNull column leaves the matching property at its previous value.
        /// </summary>
        public void populateVO(CurrencyVO vo, DataRow dr)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_3600":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "NAME_3600":
                            vo.Name = dr[col].ToString();
                            break;
                        case "CODE_3600":
                            vo.Code = dr[col].ToString();
                            break;
                        case "ABBREV_3600":
                            vo.Abbreviation = dr[col].ToString();
                            break;
                        case "PRIMARYFROM_3600":
                            // Convert.ToDateTime accepts a DateTime value or a string that can be
                            // parsed as a date.
                            vo.PrimaryFrom = Convert.ToDateTime(dr[col]);
                            break;
                        case "PRIMARYTO_3600":
                            vo.PrimaryTo = Convert.ToDateTime(dr[col]);
                            break;
                        case "SECONDARYFROM_3600":
                            vo.SecondaryFrom = Convert.ToDateTime(dr[col]);
                            break;
                        case "SECONDARYTO_3600":
                            vo.SecondaryTo = Convert.ToDateTime(dr[col]);
                            break;
                    }
                }
            }

            // Set whether or not any column matched.
            vo.IsLoaded = true;
        }

        /// <summary>
        /// Returns an empty list, not null, when the procedure yields no rows.
        /// </summary>
        public List<CurrencyVO> listAll()
        {
            var al = new List<CurrencyVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3600_CURRENCY_list");

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var nvo = new CurrencyVO();
                this.populateVO(nvo, dr);
                al.Add(nvo);
            }

            return al;
        }

    }
}
