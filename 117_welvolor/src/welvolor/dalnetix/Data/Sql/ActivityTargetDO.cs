/*
 * Maps rows of the ACTIVITYTARGET table, which link an activity to a person or an institution with
 * a sort order, into ActivityTargetVO objects and back into save parameters. Two readers cover the
 * same columns: populateVO walks a whole DataRow, and PopulateColumn handles one column at a time.
 * GetTargetForActivity runs a lookup procedure and builds the target from each returned row. It
 * also builds the full person or institution, using the other data objects to read their columns
 * from the same row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    public class ActivityTargetDO : BaseDOgeneric<ActivityTargetDO, ActivityTargetVO>
    {

        #region BaseDO implemetation
        protected override int TableNo
        {
          get { return (int)Tabel.T0204_ACTIVITYTARGET; }
        }

        protected override string TableName
        {
          get { return "ACTIVITYTARGET"; }
        }
        /// <summary>
        /// Skips DBNull cells so the casts below never see them, and when asked lets
        /// populateBaseValueObject fill the shared base fields first. Its column cases mirror
        /// PopulateColumn, so a new column has to be added to both.
        /// </summary>
        public void populateVO(ActivityTargetVO vo, DataRow dr, bool populateBaseVO)
        {
          foreach (DataColumn c in dr.Table.Columns)
          {
            if (dr[c] != DBNull.Value)
            {
              if (populateBaseVO)
                populateBaseValueObject(vo, c, dr);

              switch (c.ColumnName)
              {
                case "ID_0204":
                  vo.Id = (Guid)dr[c];
                  break;
                case "ID_0200_ACTIVITY":
                  vo.Activity = new ActivityVO((Guid)dr[c]);
                  break;
                case "ID_0010_PERSON":
                  vo.Person = new PersonVO((Guid)dr[c]);
                  break;
                 case "ID_0012_INSTITUTION":
                   vo.Institution = new InstitutionVO((Guid)dr[c]);
                   break;
                 case "SORDER_0204":
                    vo.Sorder = (int)dr[c];
                  break;
                default:
                  break;
              }
            }
          }
        }
        protected override List<SqlParameter> PrepareSaveParameters(ActivityTargetVO values)
        {
          return new List<SqlParameter>
                 {
                     SqlHelper.createSqlParameter("@ID_0204", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                     SqlHelper.createSqlParameter("@ID_0200_ACTIVITY", SqlDbType.UniqueIdentifier, getParameterValue(values.Activity)),
                     SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(values.Person)),
                     SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(values.Institution)),
                     SqlHelper.createSqlParameter("@SORDER_0204", SqlDbType.Int, values.Sorder)
                 };
        }

        public List<ActivityTargetVO> GetTargetForActivity(ActivityVO pActivity)
        {
          List<ActivityTargetVO> items = new List<ActivityTargetVO>();
          SqlParameter[] parameters = { SqlHelper.createSqlParameter("@ID_0200_ACTIVITY", SqlDbType.UniqueIdentifier, getParameterValue(pActivity)) };
          DataSet dst = SqlHelper.ExecuteDataset("proc_T0204_ACTIVITYTARGET_find_for_Activity", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

          // Reads only the first result table. Each row is expected to carry the target columns
          // together with the person, institution, workplace and address columns.
          foreach (DataRow dr in dst.Tables[0].Rows)
          {
            ActivityTargetVO vo = new ActivityTargetVO();
            populateVO(vo, dr, true);

            PersonVO p = new PersonVO();

            PersonDO.Instance.populateVO(p, dr, false);

            InstitutionVO inst = new InstitutionVO();
            InstitutionDO.Instance.populateVO(inst, dr, false, true);

            // The address is attached to the workplace and the workplace to the person, so the
            // person holds one workplace built from this row.
            WorkplaceVO w = new WorkplaceVO();
            WorkplaceDO.Instance.populateVO(w, dr);
            
            AddressVO a = new AddressVO();
            AddressDO.Instance.populateVO(a, dr);
            w.Address = a;

            p.Workplaces.Add(w);
            // If the person is not new after being populated from the row, it replaces the id-only
            // person. Otherwise the institution read from the row replaces vo.Institution, and
            // vo.Person stays as populateVO left it.
            if (!p.IsNew)
            vo.Person = p;
            else
            vo.Institution = inst;

            items.Add(vo);
          }
          return items;
        }

        public override void PopulateColumn(ActivityTargetVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0204":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0200_ACTIVITY":
                    vo.Activity = new ActivityVO((Guid)value);
                    break;
                case "ID_0010_PERSON":
                    vo.Person = new PersonVO((Guid)value);
                    break;
                case "ID_0012_INSTITUTION":
                    vo.Institution = new InstitutionVO((Guid)value);
                    break;
                case "SORDER_0204":
                    vo.Sorder = (int)value;
                    break;
            }
        }

        #endregion

    }
}
