/*
 * Reads exchange rates between two currency codes, each with a validity range, and turns every row
 * into an ExchangeRateVO. listAll runs the list procedure through SqlHelper and passes each row of
 * the first table to populateVO. That method copies the non-null columns it knows and marks the
 * object as loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values.Finance;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql.Finance
{
    public class ExchangeRateDO : BaseDO
    {
        #region Ctors

        /// <summary>
        /// Null until Instance is first read; after that it holds the shared object.
        /// </summary>
        private static ExchangeRateDO _instance;
        public static ExchangeRateDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ExchangeRateDO();
                }

                return _instance;
            }
        }

        public ExchangeRateDO()
        {
        }

        #endregion

        public void populateVO(ExchangeRateVO vo, DataRow dr)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_3601":
                            vo.Id = (Guid)dr[col];
                            break;
                        // The source and destination are kept as currency codes, not currency
                        // objects.
                        case "CODE_3600_SRC":
                            vo.SourceCurrencyCode = dr[col].ToString();
                            break;
                        case "CODE_3600_DEST":
                            vo.DestinationCurrencyCode = dr[col].ToString();
                            break;
                        case "RATE_3601":
                            // The rate goes through text; ToString and double.Parse both use the
                            // current culture, so a value such as 1.2500 comes back as 1.25.
                            vo.Rate = double.Parse(dr[col].ToString());
                            break;
                        case "VALIDFROM_3601":
                            // Conversion is left to the inherited getDateTimeValue.
                            vo.ValidFrom = getDateTimeValue(dr[col]);
                            break;
                        case "VALIDTO_3601":
                            vo.ValidTo = getDateTimeValue(dr[col]);
                            break;
                    }
                }
            }

            vo.IsLoaded = true;
        }

        /// <summary>
        /// Returns an empty list, not null, when the procedure yields no rows, and keeps the order
        /// in which the procedure returns the rows.
        /// </summary>
        public List<ExchangeRateVO> listAll()
        {
            var al = new List<ExchangeRateVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3601_EXCHANGERATE_list");

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var nvo = new ExchangeRateVO();
                this.populateVO(nvo, dr);
                al.Add(nvo);
            }

            return al;
        }

    }
}
