/*
 * Reads machine state groups from the database and turns each result row into a
 * MachineStateGroupVO. List runs a stored procedure with a fixed partial key and hands every row
 * to populateVO, which copies the recognised columns and, when asked, the base value-object
 * columns as well. One shared instance is exposed through Instance; it is created on first read or
 * replaced through the setter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Core.Values.StateMachine;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.StateMachine
{
    public class MachineStateGroupDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the getter first runs or a caller
        /// assigns one.
        /// </summary>
        private static MachineStateGroupDO _instance;

        public MachineStateGroupDO()
        {
        }

        public static MachineStateGroupDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MachineStateGroupDO();
                }

                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// This shortcut maps only the group's own columns, so the object ends with IsLoaded set to
        /// false.
        /// </summary>
        public void populateVO(MachineStateGroupVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(MachineStateGroupVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                // Null columns are skipped, so the Guid cast never sees DBNull and the matching
                // property keeps its previous value.
                if (dr[column] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, column, dr);
                    }

                    switch (column.ColumnName)
                    {
                        case "ID_0024":
                            vo.Id = (Guid) dr[column];
                            break;
                        case "NAME_0024":
                            vo.StateGroupName = dr[column].ToString();
                            break;
                        case "KEY_0024":
                            vo.StateGroupKey = dr[column].ToString();
                            break;
                    }
                }
            }

            // IsLoaded follows the flag, not the row contents: a call with false marks the object
            // as not loaded even when every column was copied.
            vo.IsLoaded = populateBaseVO;
        }

        public List<MachineStateGroupVO> List()
        {
            List<MachineStateGroupVO> list = new();
            List<SqlParameter> lparam = new();
            // The partial key is fixed to STATEMACHINE in a 500-character VarChar parameter, so
            // callers cannot change which groups the procedure matches.
            lparam.Add(SqlHelper.createSqlParameter("@PARTIALKEY_0024", SqlDbType.VarChar, 500, "STATEMACHINE"));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0024_BEITYPEGROUP_list_by_partial_key", lparam.ToArray(),
                CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                MachineStateGroupVO vo = new();
                populateVO(vo, dr, true);
                list.Add(vo);
            }

            return list;
        }
    }
}
