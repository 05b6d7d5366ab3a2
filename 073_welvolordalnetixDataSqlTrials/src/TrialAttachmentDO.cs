/*
 * Maps rows of the trial attachment table (0309) into TrialAttachmentVO objects and runs its two
 * list procedures. Both list methods call a stored procedure, return an empty list when it gives
 * no rows, and pass each row to populateVO with base fields included. populateVO switches on the
 * column name, so extra columns in a row are ignored. The constructor is private, so Instance is
 * the way to get an object, and its setter can replace the shared one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Trials;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Trials {
    public class TrialAttachmentDO : BaseDO {
        private static TrialAttachmentDO _instance = null;

        private TrialAttachmentDO() { }

        /// <summary>
        /// Created lazily on first read. The setter replaces the shared instance for all later
        /// callers.
        /// </summary>
        public static TrialAttachmentDO Instance {
            get {
                if (_instance == null) {
                    _instance = new TrialAttachmentDO();
                }
                return _instance;
            }
            set {
                _instance = value;
            }
        }


        /// <summary>
        /// Maps without base fields, which leaves IsLoaded false.
        /// </summary>
        public void populateVO(TrialAttachmentVO vo, DataRow dr) {
            populateVO(vo, dr, false);
        }

        public void populateVO(TrialAttachmentVO vo, DataRow dr, bool populateBaseVO) {
            foreach (DataColumn column in dr.Table.Columns) {
                // DBNull columns are skipped, leaving those properties at their previous values.
                if (dr[column] != System.DBNull.Value) {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, column, dr);

                    switch (column.ColumnName) {
                        case "ID_0309":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "ID_9140_BINARYDATA":
                            vo.BinaryDataId = (Guid)dr[column];
                            break;
                        case "ID_0305_CLINICALTRIAL":
                            // The trial is only an id shell; its other fields stay unset here.
                            vo.Trial = new dalnetix.Core.Values.Trials.TrialVO((Guid)dr[column]);
                            break;
                        case "NAME_0309":
                            vo.Name = dr[column].ToString();
                            break;
                        case "TYPE_0309":
                            vo.Ext = dr[column].ToString();
                            break;
                        case "SIZE_0309":
                            // Size is parsed from the value's text, so any integer column type
                            // works: a stored 2048 becomes 2048L. Non-numeric text throws
                            // FormatException.
                            vo.Size = long.Parse(dr[column].ToString());
                            break;
                        case "ORDER_0309":
                            // byte.Parse accepts only 0 to 255; an order of 300 throws
                            // OverflowException.
                            vo.Order = byte.Parse(dr[column].ToString());
                            break;
                    }
                }
            }

            vo.IsLoaded = populateBaseVO;
        }

        public List<TrialAttachmentVO> List() {
            List<TrialAttachmentVO> results = new List<TrialAttachmentVO>();
            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0309_TRIALATTACHMENT_list", null, CommandType.StoredProcedure, CommandTimeout); ;
            // Returns an empty list, not null, when no data set, table or row came back.
            if (dSet == null || dSet.Tables.Count == 0 || dSet.Tables[0].Rows.Count == 0) return results;
            foreach (DataRow row in dSet.Tables[0].Rows) {
                TrialAttachmentVO result = new TrialAttachmentVO();
                populateVO(result, row, true);
                results.Add(result);
            }
            return results;
        }

        public List<TrialAttachmentVO> ListForTrial(dalnetix.Core.Values.Trials.TrialVO pTrial) {
            List<TrialAttachmentVO> results = new List<TrialAttachmentVO>();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The trial object goes through getParameterValue to fill the trial id parameter.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));
            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0309_TRIALATTACHMENT_list_for_trial", sqlParameters.ToArray(), CommandType.StoredProcedure, CommandTimeout);
            if (dSet == null || dSet.Tables.Count == 0 || dSet.Tables[0].Rows.Count == 0) return results;
            foreach (DataRow row in dSet.Tables[0].Rows) {
                TrialAttachmentVO result = new TrialAttachmentVO();
                populateVO(result, row, true);
                results.Add(result);
            }
            return results;
        }

    }
}
