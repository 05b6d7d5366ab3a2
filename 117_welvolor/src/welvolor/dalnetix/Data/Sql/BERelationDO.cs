/*
 * Writes relations between two entities through proc_T0022_BERELATION_save. The generic populate
 * and save hooks throw here, so rows are written only through the explicit methods, each of which
 * builds its own parameters and runs one command. Both SaveParentInsitution overloads link a child
 * to a parent institution with a fixed relation type and PRIMARY_0022 set to 0. One of them finds
 * the parent from an institution id number, and the other takes the parent id directly. Save lets
 * the caller choose the id, the relation type and the primary value.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System.Data;

namespace welvolor.dalnetix.Data.Sql
{
    public class BERelationDO : BaseDOgeneric<BERelationDO, BERelationVO>
    {
        protected override int TableNo => 22;

        protected override string TableName => "BERELATION";

        public override void PopulateColumn(BERelationVO vo, string columnName, object value)
        {
            // Any base method that fills a VO from a row, such as Find, List or SyncSave with a
            // DataRow, throws here as soon as it reaches a non-null column.
            throw new NotSupportedException();
        }

        protected override List<SqlParameter> PrepareSaveParameters(BERelationVO values)
        {
            // The base Save, SaveAsync and SyncSave methods call this first, so for this type they
            // throw before any command runs.
            throw new NotSupportedException();
        }

        public void SaveParentInsitution(string idno, Guid childId, string changeUser, int idnoNo = 1)
        {
            var pa = new[]
            {
                SqlHelper.createSqlParameter("@parentIdno", SqlDbType.VarChar, idno),
                SqlHelper.createSqlParameter("@childId", SqlDbType.UniqueIdentifier, childId),
                SqlHelper.createSqlParameter("@changeUser", SqlDbType.VarChar, 50, changeUser),
            };

            // The lookup column depends on idnoNo, so idnoNo = 2 queries IDNO2_0012. If no
            // institution matches, @parentId stays null and is passed to the procedure as the
            // parent.
            SqlHelper.ExecuteNonQuery($@"declare @parentId uniqueidentifier
                    select @parentId = ID_0012 from T0012_INSTITUTION where IDNO{idnoNo}_0012 = @parentIdno
                    exec proc_T0022_BERELATION_save @ID_0001_A = @parentId, @ID_0001_B = @childId,
                     @PRIMARY_0022 = 0, @CHANGEUSER_0001 = @changeUser, @KEY_0020_RELTYPE = 'ACHAINPROVIDERBMEMBE'", pa, CommandType.Text, COMMAND_TIMEOUT);
        }

        public void SaveParentInsitution(Guid parentId, Guid childId, string changeUser)
        {
            var pa = new[]
            {
                SqlHelper.createSqlParameter("@parentId", SqlDbType.UniqueIdentifier, parentId),
                SqlHelper.createSqlParameter("@childId", SqlDbType.UniqueIdentifier, childId),
                SqlHelper.createSqlParameter("@changeUser", SqlDbType.VarChar, 50, changeUser),
            };

            SqlHelper.ExecuteNonQuery($@"
                    exec proc_T0022_BERELATION_save @ID_0001_A = @parentId, @ID_0001_B = @childId,
                     @PRIMARY_0022 = 0, @CHANGEUSER_0001 = @changeUser, @KEY_0020_RELTYPE = 'ACHAINPROVIDERBMEMBE'", pa, CommandType.Text, COMMAND_TIMEOUT);
        }

        public void Save(Guid? id, Guid parentId, Guid childId, string key, string changeUser, int primary = 0)
        {
            var pa = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter(
                    "@ID_0022",
                    SqlDbType.UniqueIdentifier,
                    id
                ),
                SqlHelper.createSqlParameter(
                    "@ID_0001_A",
                    SqlDbType.UniqueIdentifier,
                    parentId
                ),
                SqlHelper.createSqlParameter(
                    "@ID_0001_B",
                    SqlDbType.UniqueIdentifier,
                    childId
                ),
                SqlHelper.createSqlParameter(
                    "@KEY_0020_RELTYPE",
                    SqlDbType.VarChar,
                    50,
                    key
                ),
                SqlHelper.createSqlParameter(
                    "@PRIMARY_0022",
                    SqlDbType.Int,
                    primary
                ),
                SqlHelper.createSqlParameter(
                    "@CHANGEUSER_0001",
                    SqlDbType.VarChar,
                    50,
                    changeUser
                )
            };

            SqlHelper.ExecuteNonQuery($"proc_{TableFullName}_save", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
    }
}
