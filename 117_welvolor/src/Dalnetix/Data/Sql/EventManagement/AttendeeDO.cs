/*
 * Maps rows of the event attendee table to AttendeeVO objects and back, on top of the generic base
 * data object. PopulateColumn turns one column value into a property, and PrepareSaveParameters
 * builds the stored procedure parameters for a save. ListForEvent runs a list procedure whose rows
 * carry both attendee and person columns, and it fills an attendee and its person from each row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;
using Welvolor.Dalnetix.Common;
using Microsoft.Data.SqlClient;

using dalnetix.Core.Values.EventManagement;

using TelsaVio.Core.Values;

using TelsaVio.Data.Sql;
using Serilog;
using BaseDO = TelsaVio.Data.Sql.BaseDO;

namespace dalnetix.Data.Sql.EventManagement
{
    public class AttendeeDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<AttendeeDO, AttendeeVO>
    {
        /// <summary>
        /// Each column name here ends in the table number padded to four digits, so 230 gives the
        /// suffix _0230 in ID_0230 and NOTE_0230.
        /// </summary>
        protected override int TableNo => 230;
        protected override string TableName => "EVENTATTENDEE";

        /// <summary>
        /// Foreign keys become value objects that hold only the Guid, such as an EventVO built from
        /// ID_0220_EVENT. Column names not listed in the switch are ignored.
        /// </summary>
        public override void PopulateColumn(AttendeeVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0230": vo.Id = (Guid)value; break;
                case "ID_0220_EVENT": vo.Event = new EventVO((Guid)value); break;
                case "ID_0010_PERSON": vo.Person = new PersonVO((Guid)value); break;
                case "ID_0023_ATTENDEESTATUS": vo.RequestState = new AttendeeRequestStateVO((Guid)value); break;
                case "PLANNEDPRICE_0230": vo.PlannedPrice = (decimal)value; break;
                case "NOTE_0230":
                    // A failure of any kind while parsing sets Note to null rather than stopping
                    // the row, so a malformed note never blocks reading the attendee.
                    try
                    {
                        vo.Note = XDocument.Parse(value.ToString());
                    }
                    catch
                    {
                        vo.Note = null;
                    }
                    break;
                case "ID_0090_OWNER": vo.Owner = new UserVO((Guid)value); break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(AttendeeVO values)
        {
            // Parameter names are the column names with an @ prefix. The note is sent as SQL Xml
            // and the planned price as Money.
            return [
                SqlHelper.createSqlParameter("@ID_0230", SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_0220_EVENT", SqlDbType.UniqueIdentifier, getParameterValue(values.Event)),
                SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(values.Person)),
                SqlHelper.createSqlParameter("@ID_0023_ATTENDEESTATUS", SqlDbType.UniqueIdentifier, getParameterValue(values.RequestState)),
                SqlHelper.createSqlParameter("@PLANNEDPRICE_0230", SqlDbType.Money, values.PlannedPrice),
                SqlHelper.createSqlParameter("@NOTE_0230", SqlDbType.Xml, values.Note),
                SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(values.Owner)),
            ];
        }
        public List<AttendeeVO> ListForEvent(EventVO @event, UserVO owner = null)
        {
            List<SqlParameter> sqlParameters = [
                SqlHelper.createSqlParameter("@ID_0220_EVENT", SqlDbType.UniqueIdentifier, getParameterValue(@event)),
                SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(owner)),
            ];

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0230_EVENTATTENDEE_listForEvent", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0)
                return [];

            List<AttendeeVO> result = [];
            foreach (DataRow dataRow in ds.Tables[0].Rows)
            {
                // The same row is read twice, once for attendee columns and once by PersonDO for
                // person columns, so the procedure must return both sets side by side.
                AttendeeVO vo = PopulateVO(dataRow, false);
                // Replaces the EventVO that held only the id from ID_0220_EVENT with the caller's
                // object, so every attendee in the result shares that instance.
                vo.Event = @event;
                PersonVO personVO = new PersonVO();
                PersonDO.Instance.populateVO(personVO, dataRow, false);
                vo.Person = personVO;

                result.Add(vo);
            }
            return result;
        }
    }
}
