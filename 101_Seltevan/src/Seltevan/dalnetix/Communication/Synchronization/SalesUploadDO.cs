/*
 * Reads and saves sales upload records through stored procedures, turning result rows into
 * SalesUploadBO objects by column name. Callers go through the lazily created Instance. findByType
 * and list each run a procedure, take its first table and pass every row through populateBO. Save
 * sends the object's fields as parameters and copies the id the procedure returns through the
 * InputOutput parameter back onto the same object.
 */
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace Seltevan.dalnetix.Communication.Synchronization
{
    public class SalesUploadDO
    {
        /// <summary>
        /// Created on the first read of Instance and then reused for every later call.
        /// </summary>
        private static SalesUploadDO _instance;

        public static SalesUploadDO Instance {
            get { return _instance ?? (_instance = new SalesUploadDO()); }
        }

        /// <summary>
        /// Matches each column by exact name and copies its value into the matching property.
        /// DBNull columns are skipped, so those properties keep their defaults. Unknown column
        /// names fall to default and are ignored, so a result set with extra or fewer columns still
        /// loads.
        /// </summary>
        private static void populateBO(SalesUploadBO bo, DataRow dr)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    switch (dc.ColumnName)
                    {
                        case "ID_5014":
                            bo.Id = Convert.ToInt32(dr[dc]);
                            break;
                        case "ID_3800_PERIOD":
                            // A direct cast, so the column must hold a Guid or an
                            // InvalidCastException is thrown.
                            bo.PeriodId = (Guid?)dr[dc];
                            break;
                        case "UPLOADDATE_5014":
                            bo.UploadDate = Convert.ToDateTime(dr[dc]);
                            break;  
                        case "UPLOADUSER_5014":
                            bo.UploadUser = dr[dc].ToString();
                            break;
                        case "GENERATEDATE_5014":
                            bo.GenerateDate = Convert.ToDateTime(dr[dc]);
                            break;
                        case "STATUS_5014":
                            // The status is stored as the enum member's name. Enum.Parse is
                            // case-sensitive here and throws ArgumentException on text that
                            // matches no member.
                            bo.UploadStatus = (welvolor.dalnetix.Communication.Messages.SalesUploadStatus)Enum.Parse(typeof(welvolor.dalnetix.Communication.Messages.SalesUploadStatus), dr[dc].ToString());
                            break;
                        case "ERROR_MESSAGE_5014":
                            bo.ErrorMessage = dr[dc].ToString();
                            break;
                        case "ID_0110_GEOUNIT":
                            bo.GeounitId = (Guid?)dr[dc];
                            break;
                        case "DATEFROM_5014":
                            bo.DateFrom = Convert.ToDateTime(dr[dc]);
                            break;
                        case "DATETO_5014":
                            bo.DateTo = Convert.ToDateTime(dr[dc]);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Filters by status name, not by number. Returns null when the procedure yields no data
        /// set or no table, and an empty list when the table has no rows.
        /// </summary>
        public List<SalesUploadBO> findByType(welvolor.dalnetix.Communication.Messages.SalesUploadStatus status)
        {
            SqlParameter[] _params = new SqlParameter[1];

            // Enum.GetName returns null for a value that is not a defined member, so such a status
            // is sent as a null parameter value.
            _params[0] = SqlHelper.createSqlParameter("@STATUS_5014", SqlDbType.VarChar, 20, Enum.GetName(typeof(welvolor.dalnetix.Communication.Messages.SalesUploadStatus), status));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T5014_SALESUPLOAD_find", _params, CommandType.StoredProcedure);

            if (ds == null || ds.Tables.Count == 0)
            {
                return null;
            }

            var salesUploads = new List<SalesUploadBO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var uploadBo = new SalesUploadBO();

                populateBO(uploadBo, dr);

                salesUploads.Add(uploadBo);
            }

            return salesUploads;
        }

        public List<SalesUploadBO> list()
        {

            // No parameters are passed; the rows come back in whatever order the procedure returns
            // them.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T5014_SALESUPLOAD_list", null, CommandType.StoredProcedure);

            if (ds == null || ds.Tables.Count == 0)
            {
                return null;
            }

            var salesUploads = new List<SalesUploadBO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var uploadBo = new SalesUploadBO();

                populateBO(uploadBo, dr);

                salesUploads.Add(uploadBo);
            }

            return salesUploads;
        }

        /// <summary>
        /// Id goes in and out through the same parameter. After the call its value is read from
        /// _params[0], so the Id parameter must stay first in the list.
        /// </summary>
        internal void Save(SalesUploadBO upload)
        {
            List<SqlParameter> _params = new List<SqlParameter>();

            _params.Add(SqlHelper.createSqlParameter("@ID_5014", ParameterDirection.InputOutput, SqlDbType.Int, upload.Id));
            _params.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, upload.PeriodId));
            _params.Add(SqlHelper.createSqlStringParameter("@UPLOADUSER_5014", 250, upload.UploadUser));
            _params.Add(SqlHelper.createSqlParameter("@UPLOADDATE_5014", SqlDbType.DateTime, upload.UploadDate));

            // GenerateDate, ErrorMessage and GeounitId are added only when set. When they are
            // absent, the procedure receives no argument for them at all.
            if (upload.GenerateDate != null)
            {
   _params.Add(SqlHelper.createSqlParameter("@GENERATEDATE_5014", SqlDbType.DateTime, upload.GenerateDate));
            }

            _params.Add(SqlHelper.createSqlParameter("@STATUS_5014", SqlDbType.VarChar, 20, Enum.GetName(typeof(welvolor.dalnetix.Communication.Messages.SalesUploadStatus), upload.UploadStatus)));

            if (!string.IsNullOrEmpty(upload.ErrorMessage))
                _params.Add(SqlHelper.createSqlParameter("@ERROR_MESSAGE_5014", SqlDbType.NVarChar, upload.ErrorMessage));

            if (upload.GeounitId != null)
                _params.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, upload.GeounitId.Value));

            _params.Add(SqlHelper.createSqlParameter("@DATEFROM_5014", SqlDbType.DateTime, BaseDO.getParameterValue(upload.DateFrom)));
            _params.Add(SqlHelper.createSqlParameter("@DATETO_5014", SqlDbType.DateTime, BaseDO.getParameterValue(upload.DateTo)));

            SqlHelper.ExecuteNonQuery("proc_T5014_SALESUPLOAD_save", _params, CommandType.StoredProcedure);

            // Id is overwritten only when the procedure set a real value. A null or DBNull output
            // leaves the object's Id unchanged.
            if (_params[0].Value != null && _params[0].Value != DBNull.Value)
                upload.Id = Convert.ToInt32(_params[0].Value);
        }
    }
}
