/*
 * Maps DATACHECK_RUN rows to DataCheckRunVO objects and turns those objects back into
 * stored-procedure parameters. Guids pointing into the type table become SectionType and
 * DataCheckScheduleType enum values, and the run's parameters are kept as a small XML dictionary.
 * Reading goes column by column through PopulateColumn and LoadParametersDictionary; saving goes
 * through PrepareSaveParameters, which falls back to SaveParametersDictionary and GetValue when no
 * serialized XML is held. The query methods call stored procedures, and ListWithDetails stitches
 * seven result tables into a graph of runs, items, users, persons, org units and checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using Dalnetix.WinClient.DataCheck.Value;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Dalnetix.WinClient.DataCheck.Data
{
    public class DataCheckRunDO : BaseDOgeneric<DataCheckRunDO, DataCheckRunVO>
    {
        #region Constants and Fields

        protected override int TableNo
        {
            get { return 189; }
        }

        protected override string TableName
        {
            get { return "DATACHECK_RUN"; }
        }

        #endregion      

        /// <summary>
        /// Sets one VO property from one column value; column names not listed in the switch are
        /// ignored, and the casts assume non-null values of the column's type.
        /// </summary>
        public override void PopulateColumn(DataCheckRunVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0189":
                    vo.Id = (Guid)value;
                    break;

                case "ID_0090_USER":
                    vo.User = new UserVO((Guid)value);
                    break;

                case "ID_9501_CLIENT":
                    vo.SyncClientId = (Guid)value;
                    break;

                // The Guid is resolved through the connector's object cache, so the type row is
                // looked up only once per Guid. If the lookup yields nothing, Section keeps its
                // previous value; a TypeKey that is not a SectionType name makes Enum.Parse throw.
                case "ID_0023_SECTION":
                    var sectionType = SqlConnector.CnnProvider.GetObjectFromCache(
                    (Guid)value,
                        () => TypeDO.Instance.find((Guid)value, TypeVO.TypeGroup.SectionType));
                    if (sectionType != null)
                        vo.Section = (SectionType)Enum.Parse(typeof(SectionType), sectionType.TypeKey);
                    break;

                // Both forms are kept: the parsed dictionary for use in code and the raw XML
                // string, which PrepareSaveParameters writes back unchanged when it is not null.
                case "PARAMETERS_0189":
            				vo.ActualParameters = LoadParametersDictionary(value);
            				vo.SerializedParameters = (string)value;
                    break;

                case "CALCULATED_STATUS_0189":
                    vo.CalculatedStatus = DataCheckRunItemDO.String2DataCheckStatus(value.ToString());
                    break;

                // Resolved the same way as the section column, but against the schedule type group
                // and the DataCheckScheduleType enum.
                case "ID_0023_SCHEDULE_TYPE":
                    var scheduleType = SqlConnector.CnnProvider.GetObjectFromCache(
                          (Guid)value,
                          () => TypeDO.Instance.find((Guid)value, TypeVO.TypeGroup.DataCheckScheduleType));
                    if (scheduleType != null)
                        vo.ScheduleType = (DataCheckScheduleType)Enum.Parse(typeof(DataCheckScheduleType), scheduleType.TypeKey);
                    break;
            }
        }

        /// <summary>
        /// Both enum values must exist as type rows, because their Guids, not the enum values, are
        /// what gets stored; a missing row throws ArgumentOutOfRangeException before any parameter
        /// is built.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(DataCheckRunVO values)
        {
            var sectionType = TypeDO.Instance.FindByKey<SectionTypeVO>(values.Section);
            if (sectionType == null)
                throw new ArgumentOutOfRangeException("section",
                    values.Section, "DataCheckVO: Section parameter value wasn't found in database!");

            var scheduleType = TypeDO.Instance.FindByKey<DataCheckScheduleTypeVO>(values.ScheduleType);
            if (scheduleType == null)
                throw new ArgumentOutOfRangeException("schedule",
                    values.ScheduleType, "DataCheckVO: Schedule type parameter value wasn't found in database!");

            // SerializedParameters takes precedence, so ActualParameters is serialized only when
            // no XML string is held, for example on a run that has never been loaded.
            return new List<SqlParameter>
                {
                    SqlHelper.createSqlParameter("@ID_0189",
                        SqlDbType.UniqueIdentifier,
                        values.Id),

                    SqlHelper.createSqlParameter("@ID_0090_USER",
                        SqlDbType.UniqueIdentifier,
                        getParameterValue(values.User)),

                    SqlHelper.createSqlParameter("@ID_9501_CLIENT",
                        SqlDbType.UniqueIdentifier,
                        getParameterValue(values.SyncClientId)),

                    SqlHelper.createSqlParameter("@ID_0023_SECTION",
                        SqlDbType.UniqueIdentifier,
                        getParameterValue(sectionType)),

                    SqlHelper.createSqlParameter("@PARAMETERS_0189",
                        SqlDbType.Xml,
                        (values.SerializedParameters ?? SaveParametersDictionary(values.ActualParameters))),

                    SqlHelper.createSqlParameter("@ID_0023_SCHEDULE_TYPE",
                        SqlDbType.UniqueIdentifier,
                        getParameterValue(scheduleType)),
                };
        }

        /// <summary>
        /// Expects a root "dict" element whose "item" children carry "key" and "value" attributes.
        /// Every value comes back as a string, so a value saved as 5 is read back as the text '5',
        /// quotes included. A repeated key makes ToDictionary throw, and an item missing either
        /// attribute throws as well.
        /// </summary>
        private static Dictionary<string, object> LoadParametersDictionary(object value)
        {
            var loadedXml = XDocument.Parse((string)value);
            return loadedXml
                .Element("dict").Elements("item")
                .ToDictionary(i => i.Attribute("key").Value,
                              i => (object)i.Attribute("value").Value);
        }

        /// <summary>
        /// Builds the XML by plain string concatenation, escaping key and value with
        /// SecurityElement.Escape. For example, {"a": 5} gives &lt;dict&gt;&lt;item key="a"
        /// value="&amp;apos;5&amp;apos;" /&gt;&lt;/dict&gt;, and an empty dictionary gives
        /// &lt;dict&gt;&lt;/dict&gt;.
        /// </summary>
        private static string SaveParametersDictionary(Dictionary<string, object> dictionary)
        {
            return dictionary.Aggregate("<dict>",
                            (current, next) =>
                                string.Format("{0}<item key=\"{1}\" value=\"{2}\" />", current,
                                    System.Security.SecurityElement.Escape(next.Key),
                                    System.Security.SecurityElement.Escape(GetValue(next.Value))))
                + "</dict>";
        }

        /// <summary>
        /// Renders a value as SQL-literal-like text: NULL, a quoted scalar, or a comma-joined list
        /// of such values.
        /// </summary>
        private static string GetValue(object value)
        {
            // Strings are excluded first because a string is itself IEnumerable of char and would
            // otherwise be split into characters.
            var columnQuery = value is string ? null : value as IEnumerable;
            if (columnQuery != null)
            {
                // An empty collection is written as NULL rather than as an empty string.
                if (!columnQuery.Cast<object>().Any())
                    return "NULL";

                // Each element is rendered recursively and joined with commas, so the list [1, 2]
                // gives '1','2'. The separator check works because every rendered element is
                // non-empty.
                return columnQuery.Cast<object>().Aggregate(string.Empty, (current, next) =>
                                                                   string.Format("{0}{1}{2}", current,
                                                                                 (string.IsNullOrEmpty(current) ? string.Empty : ","),
                                                                                 GetValue(next)));
            }
            if (value is DBNull || value == null)
                return "NULL";

            if (value is DateTime)
            {
                // DateTime.MinValue stands for no date and is written as NULL, like DBNull and
                // null.
                if (((DateTime)value) == DateTime.MinValue)
                    return "NULL";
                return string.Format("'{0:yyyy-MM-dd HH:mm:ss}'", value);
            }
            // Any other value is quoted using its default string formatting; a quote inside the
            // value is left as is.
            return string.Format("'{0}'", value);
        }

        #region Find, GetStatus, List

        /// <summary>
        /// Filters either by user and section when run is null, or by the run's id alone. It
        /// returns null when no result tables come back, and otherwise the rows of the first table
        /// plus those of an optional second table; any further tables are ignored.
        /// </summary>
        public List<DataCheckRunVO> GetStatus(UserVO user, SectionType section, DataCheckRunVO run)
        {
            var parameters = new List<SqlParameter>();
            if (run == null)
            {
                SectionTypeVO s = TypeDO.Instance.FindByKey<SectionTypeVO>(section);
                parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(user)));
                parameters.Add(SqlHelper.createSqlParameter("@ID_0023_SECTION", SqlDbType.UniqueIdentifier, getParameterValue(s)));
            }
            else
            {
                parameters.Add(SqlHelper.createSqlParameter("@ID_0189", SqlDbType.UniqueIdentifier, getParameterValue(run)));
            }

            var dataset = SqlHelper.ExecuteDataset("proc_T0189_DATACHECK_RUN_get_Status", parameters.ToArray(), CommandType.StoredProcedure);
            // A null here means the procedure returned nothing, which is different from an empty
            // list of rows.
            if (dataset == null || dataset.Tables.Count == 0)
                return null;

            var checkRun = dataset.Tables[0].Rows.Cast<DataRow>().Select(row => PopulateVO(row)).ToList();
            if (dataset.Tables.Count > 1)
            {
                checkRun.AddRange(dataset.Tables[1].Rows.Cast<DataRow>().Select(row => PopulateVO(row)));
            }
            return checkRun;
        }

		/// <summary>
		/// Builds flat DTOs straight from the result columns without going through PopulateVO. The
		/// direct casts require every listed column to be non-null, and a missing result table
		/// makes the call throw.
		/// </summary>
		public List<DataCheckRunDto> ListDtos(DateTime from, DateTime to)
		{
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, getParameterValue(from)));
			parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, getParameterValue(to)));
			// Each parameter value is turned into a string with ToString, so quoted values written
			// by GetValue keep their quotes.
			return SqlHelper.ExecuteDataset("proc_T0189_DATACHECK_RUN_ListDto", parameters.ToArray(), CommandType.StoredProcedure).Tables[0].Rows.Cast<DataRow>().Select(row => new DataCheckRunDto
            {
                UserName = (string)row["NAME_0090"],
                Id = (Guid)row["ID_0189"],
                ClientId = (Guid)row["ID_9501_CLIENT"],
                Section = (string)row["SECTION"],
                Schedule = (string)row["SCHEDULE"],
                AddDate = (DateTime)row["ADDDATE_0001"],
                Parameters = LoadParametersDictionary(row["PARAMETERS_0189"]).Select(item => new DataCheckRunParamDto(item.Key, item.Value.ToString())).ToList(),
                OrgUnitNames = (string)row["ORG_UNIT_NAMES"],
                CalculatedStatus = (string)row["CALCULATED_STATUS_0189"]
            }).ToList();
		}

        #endregion

        /// <summary>
        /// The row range is sent only when both bounds are given; with just one bound set, both are
        /// ignored and the unpaged call is made.
        /// </summary>
        public List<DataCheckRunVO> ListWithDetails(
            DateTime dateFrom,
            DateTime dateTo, uint? rangeFrom = null, uint? rangeTo = null)
        {
            var parameters = new List<SqlParameter>();

            // The date parameters are added before the dates are checked, but nothing is executed
            // until both checks pass.
            parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, getParameterValue(dateFrom)));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, getParameterValue(dateTo)));

            // Equal dates are accepted; only a start after the end is rejected.
            if (dateFrom > dateTo)
            {
                throw new TelsaVio.Shared.BaseException("Stored procedure proc_T0189_DATACHECK_RUN_List_with_details invalid \"dateFrom, dateTo\" parameters");
            }

            DataSet ds;
            if (rangeFrom.HasValue && rangeTo.HasValue)
            {
                if (rangeFrom > rangeTo)
                {
                    throw new TelsaVio.Shared.BaseException("Stored procedure proc_T0189_DATACHECK_RUN_List_with_details invalid \"rangeFrom, rangeTo\" parameters");
                }
                else
                {
                    parameters.Add(SqlHelper.createSqlParameter("@FROM", SqlDbType.Int, getParameterValue(rangeFrom)));
                    parameters.Add(SqlHelper.createSqlParameter("@TO", SqlDbType.Int, getParameterValue(rangeTo)));
                    ds = SqlHelper.ExecuteDataset("proc_T0189_DATACHECK_RUN_List_with_details", parameters.ToList(), CommandType.StoredProcedure);
                }
            }
            else
            {
                ds = SqlHelper.ExecuteDataset("proc_T0189_DATACHECK_RUN_List_with_details", parameters.ToList(), CommandType.StoredProcedure);
            }

			// The stitching below addresses tables by position 0 to 6, so any other table count
			// yields an empty list rather than a partial graph.
			if (ds == null || ds.Tables.Count != 7)
                return new List<DataCheckRunVO>();

            // vykonavane behy
            var checkRuns = ds.Tables[0].Rows.Cast<DataRow>().Select(row => Instance.PopulateVO(row)).ToList();

            //hash pre runCheckStatus
            var calculatedStatuses = new Dictionary<Guid, DataCheckStatus>();
            // Statuses are read again from the raw rows and applied after linking, overriding
            // whatever CalculatedStatus each run already carries. A repeated run id makes Add
            // throw.
            foreach (DataRow row in ds.Tables[0].Rows.Cast<DataRow>())
            {
                    var calculatedStatusId = row["ID_0189"];
                    var calculatedStatus = DataCheckRunItemDO.String2DataCheckStatus((string)row["CALCULATED_STATUS_0189"]);
                    calculatedStatuses.Add((Guid)calculatedStatusId, calculatedStatus);
            }

            // polozky vykonavanych behov
            var runs = ds.Tables[1].Rows.Cast<DataRow>().Select(row => DataCheckRunItemDO.Instance.PopulateVO(row, false)).ToList();

            // pouzivatelia programu
            Func<DataRow, UserVO> PopulateUser = (DataRow userDataRow) =>
                {
                    var user = new UserVO();
                    UserDO.Instance.populateVO(user, userDataRow, false);
                    return user;
                };
            var users = ds.Tables[2].Rows.Cast<DataRow>().Select(row => PopulateUser(row)).ToList();
            // nacitanie osobnych informacii o pouzivatelovi
            Func<DataRow, PersonVO> PopulatePerson = (DataRow orgUnitDataRow) =>
            {
                var person = new PersonVO();
                PersonDO.Instance.populateVO(person, orgUnitDataRow, false);
                return person;
            };
            var persons = ds.Tables[3].Rows.Cast<DataRow>().Select(row => PopulatePerson(row)).ToList();
            // datacheck
            var datachecks = ds.Tables[4].Rows.Cast<DataRow>().Select(row => DataCheckDO.Instance.PopulateVO(row, false)).ToList();
            // org unity k pouzivatelovi pomocou BEUSER
            Func<DataRow, OrgUnitVO> PopulateOrgunit = (DataRow orgUnitDataRow) =>
                {
                    var orgUn = new OrgUnitVO();
                    OrgUnitDO.Instance.populateVO(orgUn, orgUnitDataRow);
                    return orgUn;
                };

            // Groups the org-unit rows by the person id in column ID_0010, so one person can have
            // several org units.
            var userOrdUnits = new Dictionary<Guid, List<OrgUnitVO>>();
            foreach (DataRow row in ds.Tables[5].Rows.Cast<DataRow>())
            {
                var personId = row["ID_0010"];
                var orgUnit = PopulateOrgunit(row);
                if (userOrdUnits.ContainsKey((Guid)personId))
                {
                    userOrdUnits[(Guid)personId].Add(orgUnit);
                }
                else
                {
                    var orgUnits = new List<OrgUnitVO>();
                    orgUnits.Add(orgUnit);
                    userOrdUnits.Add((Guid)personId, orgUnits);
                }
            }

			// Table 6 holds the data rows of the run items, which are linked to their item below
			// by RunItem.Id.
			List<DataCheckRunItemDataVO> dataCheckRunItemDatas = ds.Tables[6].Rows.Cast<DataRow>().Select(row => DataCheckRunItemDataDO.Instance.PopulateVO(row, false)).ToList();

            // Replaces the id-only references on each run with the full objects loaded from the
            // other tables.
            foreach (var dataCheckRun in checkRuns)
            {
                // Items are matched by scanning the whole item list for every run, so the cost
                // grows with runs times items.
                dataCheckRun.Items = runs.Where(item => item.Run.Id == dataCheckRun.Id).ToList();
                // User becomes null when no user row matches, and SingleOrDefault throws if two
                // user rows share the id.
                dataCheckRun.User = users.Where(user => user.Id == dataCheckRun.User.Id).SingleOrDefault();
                
                if (dataCheckRun.User != null && 
                    dataCheckRun.User.Person != null)
                {
                    // Swaps the stub person for the loaded one, which may set Person to null; the
                    // next check allows for that.
                    dataCheckRun.User.Person = persons.Where(person => person.Id == dataCheckRun.User.Person.Id).SingleOrDefault();
                }

                // Each org unit is wrapped in a BEOrgUnitVO and stored as an ArrayList, which is
                // the type the Person.OrgUnits property takes here.
                if (dataCheckRun.User != null &&
                    dataCheckRun.User.Person != null &&
                    userOrdUnits.ContainsKey(dataCheckRun.User.Person.Id))
                {
                    var beUsers = new List<BEOrgUnitVO>();
                    foreach (var orgUnit in userOrdUnits[dataCheckRun.User.Person.Id])
                    {
                        var beOrgUnit = new BEOrgUnitVO();
                        beOrgUnit.OrgUnit = orgUnit;
                        beUsers.Add(beOrgUnit);
                    }
                    dataCheckRun.User.Person.OrgUnits = new ArrayList(beUsers);
                }
                // Runs missing from the status table keep the status they got from PopulateVO.
                if (calculatedStatuses.ContainsKey(dataCheckRun.Id))
                {
                    dataCheckRun.CalculatedStatus = calculatedStatuses[dataCheckRun.Id];
                }
            }

            // Items are linked after the runs; because they are the same objects already attached
            // to the runs, the runs see the filled-in checks and data too.
            foreach (var dataCheckRunItem in runs)
            {
                // A check missing from table 4 leaves DataCheck null, which later reads of
                // DataCheck.Id must allow for.
                dataCheckRunItem.DataCheck = datachecks.Where(dataCheck => dataCheck.Id == dataCheckRunItem.DataCheck.Id).SingleOrDefault();
                // Items without data rows get an empty list, never null.
                dataCheckRunItem.DataCheckDataList = dataCheckRunItemDatas.Where(data =>  data.RunItem.Id == dataCheckRunItem.Id).ToList();
            }

            return checkRuns;
        }
    }
}
