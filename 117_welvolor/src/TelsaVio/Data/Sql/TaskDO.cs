/*
 * Loads task types with their attached roles and builds the parameter list for saving a task type.
 * ListTasks runs the task list procedure, fills each row through the TaskVO PopulateVO overload,
 * then calls ListTaskRoles once and gives every task the roles whose task type id matches its own.
 * Both PopulateVO overloads walk every column of the row, skip database nulls and switch on the
 * column name, so unknown columns are ignored and null columns keep the object's prior values.
 * PopulateColumn maps the same task columns from a single value that must already have the right
 * type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
    public class TaskDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<TaskDO, TaskVO>
    {
        protected override int TableNo
        {
            get { return 958; }
        }

        protected override string TableName
        {
            get { return "TASK"; }
        }

        public List<TaskVO> ListTasks()
        {
            var listTasks = new List<TaskVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0958_TASKTYPE_DETAIL_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new TaskVO();
                PopulateVO(vo, dr, true);
                // Each task starts with an empty role list, so a task with no matching role, or a
                // run with no roles at all, still exposes a non-null list.
                vo.TaskTypeRoles = new List<TaskTypeRoleVO>();
                listTasks.Add(vo);
            }

            // Roles come from one query and are matched in memory, with each task scanning the
            // whole role list. For example, with tasks of type A and B and roles r1 (A), r2 (A)
            // and r3 (B), task A gets r1 and r2 and task B gets r3; a role whose type matches no
            // task is dropped.
            var tasktypeRoles = ListTaskRoles();
            foreach (TaskVO vo in listTasks)
            {
                // With no roles every list stays empty, so the loop stops at once.
                if (tasktypeRoles.Count==0)
                {
                    break;
                }
                vo.TaskTypeRoles.AddRange(tasktypeRoles.Where(x=>x.TaskType.Id==vo.TaskType));
            }
            return listTasks;
        }

        public List<TaskTypeRoleVO> ListTaskRoles()
        {
            var listTasks = new List<TaskTypeRoleVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0957_TASKTYPE_ROLE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new TaskTypeRoleVO();
                // Roles are read without the base fields, so each one comes back with IsLoaded
                // false.
                PopulateVO(vo, dr, false);
                listTasks.Add(vo);
            }
            return listTasks;
        }
        /// <summary>
        /// populateBaseVO controls both whether populateBaseValueObject runs for each non-null
        /// column and the final IsLoaded flag.
        /// </summary>
        public virtual void PopulateVO(TaskVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, dc, dr);
                }

                switch (dc.ColumnName)
                {
                    case "ID_0958":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "ID_0023_TASKTYPE":
                        // The task type is rebuilt from the cell's string form, so either a
                        // uniqueidentifier or a text column parses; text that is not a Guid throws
                        // FormatException.
                        vo.TaskType = new Guid(dr[dc].ToString());
                        break;
                    case "CANHAVE_SUBTASKS_0958":
                        vo.CanHaveSubTasks = (bool)dr[dc];
                        break;
                    case "SEND_NOTIFICATIONS_0958":
                        vo.SendNotifications=(bool)dr[dc];
                        break;
                    case "ASSIGNMENT_TYPE_0958":
                        vo.AssignmentType = dr[dc].ToString();
                        break;
                    case "MULTI_USER_0958":
                        vo.MultiUser = (bool)dr[dc];
                        break;
                    case "MULTI_TARGET_0958":
                        vo.MultiTarget = (bool)dr[dc];
                        break;
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        public void PopulateVO(TaskTypeRoleVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, dc, dr);
                }

                switch (dc.ColumnName)
                {
                    case "ID_0957":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "ID_0023_TASKTYPE":
                        // Task type and role become stub objects that carry only their id;
                        // ListTasks relies on TaskType.Id to match roles to tasks.
                        vo.TaskType = new TaskVO(new Guid(dr[dc].ToString()));
                        break;
                    case "ID_0096_ROLE":
                        vo.Role = new RoleVO(new Guid(dr[dc].ToString()));
                        break;
                    case "VALIDFROM_0957":
                        vo.ValidFrom = getDateTimeValue(dr[dc]);
                        break;
                    case "VALIDTO_0957":
                        vo.ValidTo = getDateTimeValue(dr[dc]);
                        break;
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Unlike PopulateVO, values are cast directly with no null check, so a DBNull, or a string
        /// where a Guid or bool is expected, throws InvalidCastException.
        /// </summary>
        public override void PopulateColumn(TaskVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0958":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0023_TASKTYPE":
                    vo.TaskType = (Guid)value;
                    break;
                case "CANHAVE_SUBTASKS_0958":
                    vo.CanHaveSubTasks = (bool)value;
                    break;
                case "SEND_NOTIFICATIONS_0958":
                    vo.SendNotifications = (bool)value;
                    break;
                case "ASSIGNMENT_TYPE_0958":
                    vo.AssignmentType=value.ToString();
                    break;
                case "MULTI_USER_0958":
                    vo.MultiUser = (bool)value;
                    break;
                case "MULTI_TARGET_0958":
                    vo.MultiTarget = (bool)value;
                    break;
            }
        }

        /// <summary>
        /// Only the id is InputOutput, so a value the procedure writes back can be read after
        /// execution; the assignment type is declared as NVarChar of size 50.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(TaskVO values)
        {			
            return new List<SqlParameter>()
			{
			    SqlHelper.createSqlParameter("@ID_0958", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
			    SqlHelper.createSqlParameter("@ID_0023_TASKTYPE", SqlDbType.UniqueIdentifier, values.TaskType),
				SqlHelper.createSqlParameter("@CANHAVE_SUBTASKS_0958", SqlDbType.Bit, values.CanHaveSubTasks),
                SqlHelper.createSqlParameter("@SEND_NOTIFICATIONS_0958", SqlDbType.Bit, values.SendNotifications),
                SqlHelper.createSqlParameter("@ASSIGNMENT_TYPE_0958", SqlDbType.NVarChar,50, values.AssignmentType),
                SqlHelper.createSqlParameter("@MULTI_USER_0958", SqlDbType.Bit, values.MultiUser),
                SqlHelper.createSqlParameter("@MULTI_TARGET_0958", SqlDbType.Bit, values.MultiTarget),
			};
        }
    }
}
