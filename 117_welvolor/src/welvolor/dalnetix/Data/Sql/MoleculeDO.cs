/*
 * Maps rows of the MOLECULE table to MoleculeVO objects and builds the save parameters for one, on
 * top of the generic base data-object class. PopulateColumn handles one column at a time, and
 * PrepareSaveParameters sends the same five fields back.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System.Data;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class MoleculeDO : BaseDOgeneric<MoleculeDO, MoleculeVO>
    {
        protected override int TableNo
        {
            get { return 602; }
        }

        protected override string TableName
        {
            get { return "MOLECULE"; }
        }

        public override void PopulateColumn(MoleculeVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0602": vo.Id = (Guid)value; break;
                // The direct (string) cast requires a string, so a DBNull reaching this column
                // throws InvalidCastException instead of yielding null or an empty string.
                case "NAME_0602": vo.Name = (string)value; break;
                case "DESCR_0602": vo.Description = (string)value; break;

                case "INN_0602": vo.InternationalNonproprietaryName = (string)value; break;

                case "IDNO1_0602": vo.Idno1 = (string)value; break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(MoleculeVO values)
        {
            // Unlike the ID parameters in the other classes here, @ID_0602 is input only, so the
            // procedure cannot return an identifier through it. Lengths are 250, 1000, 200 and 50
            // characters.
            List<SqlParameter> parameterList = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0602", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@NAME_0602", SqlDbType.NVarChar, 250, values.Name),
                SqlHelper.createSqlParameter("@DESCR_0602", SqlDbType.NVarChar, 1000, values.Description),
                SqlHelper.createSqlParameter("@INN_0602", SqlDbType.NVarChar, 200, values.InternationalNonproprietaryName),
                SqlHelper.createSqlParameter("@IDNO1_0602", SqlDbType.NVarChar, 50, values.Idno1)
            };

            return parameterList;
        }
    }
}
