/*
 * Reads the links between data checks and translations as DataCheckTranslationVO records. Each
 * record holds only the ids of the data check and the translation it joins. Saving such a record
 * is refused.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Dalnetix.WinClient.DataCheck.Value;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Data
{
    public class DataCheckTranslationDO : BaseDOgeneric<DataCheckTranslationDO, DataCheckTranslationVO>
    {
        protected override string TableName { get { return "DATACHECK_TRAN"; } }
        protected override int TableNo { get { return 191; } }
        
        public override void PopulateColumn(DataCheckTranslationVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0191":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0190_DATACHECK":
                    // Only the ids are set on the new DataCheckVO and TranslationVO. Nothing else
                    // about them is loaded here.
                    vo.DataCheck = new DataCheckVO() { Id =(Guid)value };
                    break;
                case "ID_0040_TRANSLATION":
                    vo.Translation = new TranslationVO() { Id=(Guid)value };
                    break;
            }
        }

        /// <summary>
        /// Any attempt to save this type ends in NotSupportedException.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(DataCheckTranslationVO value)
        {
            throw new NotSupportedException("Saving data check translations is not supported.");
        }
    }
}
