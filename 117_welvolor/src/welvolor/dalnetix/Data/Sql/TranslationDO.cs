/*
 * Maps rows of the TRANSLATION table, each holding a key, a value and a language code, to
 * TranslationVO in both directions. PopulateColumn fills a VO from named result columns, and
 * PrepareSaveParameters builds the matching stored-procedure parameters. GetListForActivityDetail
 * fetches the translations tied to one activity detail Guid and builds one VO per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    public class TranslationDO : BaseDOgeneric<TranslationDO, TranslationVO>
    {
        protected override int TableNo
        {
            get { return 40; }
        }

        protected override string TableName
        {
            get { return "TRANSLATION"; }
        }

        public override void PopulateColumn(TranslationVO vo, string columnName, object value)
        {
            // All three text columns are cast straight to string, so a DBNull.Value in any of them
            // would throw. Columns not listed are skipped.
            switch (columnName)
            {
                case "ID_0040":
                    vo.Id = (Guid)value;
                    break;
                case "KEY_0040":
                    vo.Key = (string)value;
                    break;
                case "VALUE_0040":
                    vo.Value = (string)value;
                    break;
                case "LANGUAGE_0040":
                    vo.Language = (string)value;
                    break;
            }

        }

        protected override List<SqlParameter> PrepareSaveParameters(TranslationVO values)
        {
            // KEY_0040 is sized at 100 characters and LANGUAGE_0040 at 6, while VALUE_0040 is
            // passed without a size.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0040", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@KEY_0040", SqlDbType.NVarChar, 100, values.Key),
                SqlHelper.createSqlParameter("@VALUE_0040", SqlDbType.NVarChar, values.Value),
                SqlHelper.createSqlParameter("@LANGUAGE_0040", SqlDbType.NVarChar, 6, values.Language)
            };
        }

        public List<TranslationVO> GetListForActivityDetail(Guid guid)
        {
            List<TranslationVO> voList = new List<TranslationVO>();

            var _sqlParams = new SqlParameter[]
                              {
                                SqlHelper.createSqlParameter("@ID_0205_ACTIVITYDETAIL", SqlDbType.UniqueIdentifier, guid)
                              };

            var _resultActType = SqlHelper.ExecuteDataset("proc_T0040_TRANSLATION_GetListForActivityDetail", _sqlParams, CommandType.StoredProcedure);
            // Tables[0] is read without a count check, so the procedure must return at least one
            // result set. With zero rows, the early return gives the same empty list the loop
            // would give.
            if (_resultActType.Tables[0].Rows.Count == 0) return voList;

            // Each row becomes a new VO, added in the order the procedure returns the rows.
            foreach (DataRow dr in _resultActType.Tables[0].Rows)
            {
                TranslationVO vo = new TranslationVO();
                PopulateVO(vo, dr, true);
                voList.Add(vo);
            }

            return voList;
        }
    }
}
