/*
 * Maps the table that links entry types, entry descriptions and user profile groups to
 * EDEntryTypeUPGroupVO. BaseDOgeneric drives the shared load and save flow, and this class
 * supplies the table number and name, the mapping of each column and the save parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary
{
    public class EDEntryTypeUPGroupDO : BaseDOgeneric<EDEntryTypeUPGroupDO, EDEntryTypeUPGroupVO>
    {
        protected override int TableNo { get { return 3018; } }

        protected override string TableName { get { return "EDENTRYTYPE_UPGROUP"; } }

        /// <summary>
        /// Each reference column yields a key-only VO, and names not listed are ignored.
        /// </summary>
        public override void PopulateColumn(EDEntryTypeUPGroupVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_3018":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0023_EDENTRYTYPE":
                    vo.EntryType = new EntryTypeVO((Guid)value);
                    break;
                case "ID_3006_EDENTRYDESCRIPTION":
                    vo.EntryDescription = new EntryDescriptionVO((Guid)value);
                    break;
                case "ID_0140_UPGROUP":
                    vo.ProfileGroup = new UserProfileGroupVO((Guid)value);
                    break;
            }
        }

        /// <summary>
        /// The Id goes in as InputOutput, so a value the procedure writes back can be read after
        /// execution. The three references go through getParameterValue, which is given the
        /// referenced object rather than its Id.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(EDEntryTypeUPGroupVO values)
        {
            return new List<SqlParameter>()
            {
                SqlHelper.createSqlParameter("@ID_3018", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0023_EDENTRYTYPE", SqlDbType.UniqueIdentifier, getParameterValue(values.EntryType)),
                SqlHelper.createSqlParameter("@ID_3006_EDENTRYDESCRIPTION", SqlDbType.UniqueIdentifier, getParameterValue(values.EntryDescription)),
                SqlHelper.createSqlParameter("@ID_0140_UPGROUP", SqlDbType.UniqueIdentifier, getParameterValue(values.ProfileGroup))
            };
        }
    }
}
