/*
 * Maps workplace records between SQL Server and WorkplaceVO objects, using stored procedures for
 * most calls and parameterised text queries for a few lookups. All callers share one instance,
 * created on first use through Instance. Reads take the first table of the returned DataSet and
 * pass each DataRow to populateVO, which copies every non-null column it recognises onto the
 * object. Some reads then hand the same row to the person, institution, address or geo unit
 * mappers, so that joined columns fill the linked objects. Writes build a parameter list from the
 * object and read the stored key back from the first parameter, which is input-output.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;

namespace TelsaVio.Data.Sql
{
    public class WorkplaceDO : BaseDO
    {
        /// <summary>
        /// Holds the instance handed out by Instance; it is null until Instance is first read.
        /// </summary>
        private static WorkplaceDO _instance;
        public static WorkplaceDO Instance
        {
            get
            {
                // The first access creates the instance, and every later access returns that same
                // object.
                if (_instance == null)
                {
                    _instance = new WorkplaceDO();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Private, so the only way to get an instance is through Instance.
        /// </summary>
        private WorkplaceDO()
        {
        }

        /// <summary>
        /// Leaves base-class fields untouched and, through the three-argument overload, sets
        /// IsLoaded to false. Use it when the row is only partly about this workplace.
        /// </summary>
        public void populateVO(WorkplaceVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks the columns of the row's own table rather than a fixed list, so rows from any of
        /// the queries here can be passed. Columns the switch does not name are ignored, and a
        /// DBNull value leaves the property as it was. When populateBaseVO is true,
        /// populateBaseValueObject receives every non-null column, including those the switch also
        /// handles.
        /// </summary>
        public void populateVO(WorkplaceVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, dc, dr);
                    }
                    switch (dc.ColumnName)
                    {
                        // Either column name sets Id, so rows that carry the key under the longer
                        // name map the same way.
                        case "ID_0017":
                        case "ID_0017_WORKPLACE":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0010_PERSON":
                            // Linked objects are created holding only their key. Their other
                            // fields stay empty unless another mapper fills them from the same
                            // row, as the detailed find does.
                            vo.Person = new PersonVO((Guid)dr[dc]);
                            break;
                        case "ID_0012_INSTITUTION":
                            vo.Institution = new InstitutionVO((Guid)dr[dc]);
                            break;
                        case "ID_0014_INSTUNIT":
                            vo.InstitutionUnit = new InstitutionUnitVO((Guid)dr[dc]);
                            break;
                        case "ID_0011_ADDRESS":
                            vo.Address = new AddressVO((Guid)dr[dc]);
                            break;
                        case "ID_0015_POSITION":
                            vo.Position = new PositionVO((Guid)dr[dc]);
                            break;
                        // ToString turns whatever the column holds into text, so the three IdNo
                        // values are always strings.
                        case "IDNO01_0017":
                            vo.IdNo1 = dr[dc].ToString();
                            break;
                        case "IDNO02_0017":
                            vo.IdNo2 = dr[dc].ToString();
                            break;
                        case "IDNO03_0017":
                            vo.IdNo3 = dr[dc].ToString();
                            break;
                        case "PRIMARY_0017":
                            // Read through ToString and int.Parse, so a stored 2 becomes 2 whether
                            // the column is numeric or text. Text that is not an integer throws
                            // FormatException.
                            vo.Primary = int.Parse(dr[dc].ToString());
                            break;
                        case "SORDER_0017":
                            vo.SortOrder = int.Parse(dr[dc].ToString());
                            break;
                        // Both spellings of each specialization column set the same property.
                        case "ID_1001_SPEC1_0017":
                        case "ID_1001_SPEC1":
                            vo.Specialization1 = new SpecializationVO((Guid)dr[dc]);
                            break;
                        case "ID_1001_SPEC2_0017":
                        case "ID_1001_SPEC2":
                            vo.Specialization2 = new SpecializationVO((Guid)dr[dc]);
                            break;
                        case "ID_1001_SPEC3_0017":
                        case "ID_1001_SPEC3":
                            vo.Specialization3 = new SpecializationVO((Guid)dr[dc]);
                            break;
                        case "ID_0015_POSITION2":
                            vo.Position2 = new PositionVO((Guid)dr[dc]);
                            break;
                        case "ID_0015_POSITION3":
                            vo.Position3 = new PositionVO((Guid)dr[dc]);
                            break;
                        case "ID_0015_POSITION4":
                            vo.Position4 = new PositionVO((Guid)dr[dc]);
                            break;
                        case "ID_0015_POSITION5":
                            vo.Position5 = new PositionVO((Guid)dr[dc]);
                            break;
                        case "ID_0023_WORKING_STATUS":
                            vo.WorkingStatus = new welvolor.dalnetix.Core.Values.WorkingStatusTypeVO((Guid)dr[dc]);
                            break;
                    }
                }
            }
            // IsLoaded mirrors the flag, not how many columns were copied. A row mapped through
            // the two-argument overload is marked not loaded even if every column matched.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills the passed object in place, looking it up by vo.Id. Only the first returned row is
        /// mapped, and base fields are included, so IsLoaded becomes true.
        /// </summary>
        public bool find(WorkplaceVO vo)
        {
            SqlParameter[] args = new SqlParameter[1];
            args[0] = SqlHelper.createSqlParameter("@ID_0017", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0017_WORKPLACE_find", args, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // An empty first table means no workplace has this key. The method returns false and
            // leaves vo exactly as it was passed in.
            if (ds.Tables[0].Rows.Count == 0)
                return false;

            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }
        /// <summary>
        /// Looks the workplace up through the details procedure, which returns one joined row. That
        /// row feeds this mapper first and then the person, institution, address and geo unit
        /// mappers, so each linked object gets its basic columns.
        /// </summary>
        public bool find(WorkplaceVO vo, bool populateLinkedObjectsBasicData)
        {
            SqlParameter[] args = new SqlParameter[1];
            args[0] = SqlHelper.createSqlParameter("@ID_0017", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0017_WORKPLACE_find_with_details", args,
                                   CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
                return false;
            DataRow dr = ds.Tables[0].Rows[0];

            // Must run first, because it creates vo.Person, vo.Institution and vo.Address from
            // their key columns, and the next calls fill those objects.
            populateVO(vo, dr, true);
            PersonDO.Instance.populateVO(vo.Person, dr, false);
            InstitutionDO.Instance.populateVO(vo.Institution, dr, false);
            AddressDO.Instance.populateVO(vo.Address, dr);
            // The geo unit is filled only if the address mapper produced one.
            if (vo.Address.GeoUnit != null)
                GeoUnitDO.Instance.populateVO(vo.Address.GeoUnit, dr, false);
            return true;
        }

        /// <summary>
        /// Returns one fully loaded object per row. It returns an empty list, never null, when the
        /// DataSet is null, has no tables or has no rows.
        /// </summary>
        public List<WorkplaceVO> List()
        {
            var voList = new List<WorkplaceVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0017_WORKPLACE_list", null,
                                   CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return voList;

            foreach (DataRow o in ds.Tables[0].Rows)
            {
                WorkplaceVO vo = new WorkplaceVO();
                populateVO(vo, o, true);
                voList.Add(vo);
            }

            return voList;
        }
        /// <summary>
        /// Rows are mapped without base fields, so each object has IsLoaded false. The same row
        /// then fills the Address object created from ID_0011_ADDRESS.
        /// </summary>
        public List<WorkplaceVO> ListWithAddresses()
        {
            var voList = new List<WorkplaceVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0017_WORKPLACE_list_with_addresses", null,
                                   CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Only the tables are checked here. An empty first table still yields an empty list,
            // because the loop runs zero times.
            if (ds == null || ds.Tables.Count == 0)
                return voList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                WorkplaceVO vo = new WorkplaceVO();
                populateVO(vo, dr);
                AddressDO.Instance.populateVO(vo.Address, dr);
                voList.Add(vo);
            }

            return voList;
        }

        /// <summary>
        /// All three ids are always added as parameters. One left null is passed as a null value
        /// rather than omitted.
        /// </summary>
        public List<WorkplaceVO> ListByIds(Guid? pPersonId, Guid? pInstitutionId, Guid? pInstUnitId)
        {
            var voList = new List<WorkplaceVO>();

            var args = new List<SqlParameter>();
            args.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, pPersonId));
            args.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, pInstitutionId));
            args.Add(SqlHelper.createSqlParameter("@ID_0014_INSTUNIT", SqlDbType.UniqueIdentifier, pInstUnitId));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0017_WORKPLACE_list_for_ids_with_addresses", args,
                                   CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0)
                return voList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                WorkplaceVO vo = new WorkplaceVO();
                populateVO(vo, dr);
                AddressDO.Instance.populateVO(vo.Address, dr);
                voList.Add(vo);
            }

            return voList;
        }

        /// <summary>
        /// Same shape as List, with fully loaded objects and an empty list when there are no rows;
        /// only the procedure differs.
        /// </summary>
        public List<WorkplaceVO> ListForUsers()
        {
            var voList = new List<WorkplaceVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0017_WORKPLACE_list_for_users_AT", null,
                                   CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return voList;

            foreach (DataRow o in ds.Tables[0].Rows)
            {
                WorkplaceVO vo = new WorkplaceVO();
                populateVO(vo, o, true);
                voList.Add(vo);
            }

            return voList;
        }

        public bool save(WorkplaceVO pVO, UserVO pChangeUser)
        {
            List<SqlParameter> args = new List<SqlParameter>();
            args.Add(SqlHelper.createSqlParameter("@ID_0017", ParameterDirection.InputOutput,
                                                              SqlDbType.UniqueIdentifier, pVO.Id));
            // Person, Institution and Address are dereferenced directly, so all three must be set.
            // Position and InstitutionUnit may be null and are then sent as null.
            args.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, pVO.Person.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier,
                                                                pVO.Institution.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_0011_ADDRESS", SqlDbType.UniqueIdentifier, pVO.Address.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION", SqlDbType.UniqueIdentifier,
                                                                pVO.Position == null ? null : pVO.Position.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_0014_INSTUNIT", SqlDbType.UniqueIdentifier,
                                                                pVO.InstitutionUnit == null ? null : pVO.InstitutionUnit.Id));

            args.Add(SqlHelper.createSqlParameter("@PRIMARY_0017", SqlDbType.Int, pVO.Primary));
            // This parameter is always sent as null with a size of 4000.
            args.Add(SqlHelper.createSqlParameter("@DATA_0017", SqlDbType.NVarChar, 4000, null));

            // The sizes 100, 20 and 20 bound the parameters. The values go through the base-class
            // getParameterValue rather than being passed directly.
            args.Add(SqlHelper.createSqlParameter("@IDNO01_0017", SqlDbType.NVarChar, 100,
                                                              getParameterValue(pVO.IdNo1)));
            args.Add(SqlHelper.createSqlParameter("@IDNO02_0017", SqlDbType.NVarChar, 20,
                                                              getParameterValue(pVO.IdNo2)));
            args.Add(SqlHelper.createSqlParameter("@IDNO03_0017", SqlDbType.NVarChar, 20,
                                                              getParameterValue(pVO.IdNo3)));
            // An empty login name is sent as null rather than as an empty string.
            args.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
                                                pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            // A specialization is sent only when it exists and IsNew is false, so the key of an
            // object flagged as new is never written.
            args.Add(SqlHelper.createSqlParameter("@ID_1001_SPEC1", SqlDbType.UniqueIdentifier,
                                                  pVO.Specialization1 == null || pVO.Specialization1.IsNew ?
                                                  null : pVO.Specialization1.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_1001_SPEC2", SqlDbType.UniqueIdentifier,
                                                  pVO.Specialization2 == null || pVO.Specialization2.IsNew ?
                                                  null : pVO.Specialization2.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_1001_SPEC3", SqlDbType.UniqueIdentifier,
                                                  pVO.Specialization3 == null || pVO.Specialization3.IsNew ?
                                                  null : pVO.Specialization3.Id));
            
            // Sort order and audit columns are not sent here; only SyncSave passes them.
            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION2", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Position2)));
            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION3", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Position3)));
            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION4", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Position4)));
            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION5", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Position5)));
            args.Add(SqlHelper.createSqlParameter("@ID_0023_WORKING_STATUS", SqlDbType.UniqueIdentifier, getParameterValue(pVO.WorkingStatus)));

            SqlHelper.ExecuteNonQuery("proc_T0017_WORKPLACE_save", args.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // args[0] is the input-output key parameter. Its value after execution must be a Guid
            // for this cast to succeed.
            pVO.Id = (Guid)args[0].Value;
            return true;
        }

        /// <summary>
        /// Sends only the key and the change user. It returns true once the call completes,
        /// whatever row count ExecuteNonQuery gives back.
        /// </summary>
        public bool setPrimary(WorkplaceVO pVO, UserVO pChangeUser)
        {
            // Used as a running index while filling args; the same variable later receives the row
            // count.
            int i = 0;
            SqlParameter[] args = new SqlParameter[2];

            args[i++] = SqlHelper.createSqlParameter("@ID_0017", SqlDbType.UniqueIdentifier, pVO.Id);
            args[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
                                        pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            i = SqlHelper.ExecuteNonQuery("proc_T0017_WORKPLACE_set_primary", args,
                                                CommandType.StoredProcedure, COMMAND_TIMEOUT);
            
            return true;
        }

        /// <summary>
        /// Returns false when the procedure's scalar is null or DBNull. Otherwise it returns true
        /// only if the value is the integer 1; the cast needs an int. The timeout is the literal
        /// 300, not COMMAND_TIMEOUT.
        /// </summary>
        public bool IsPrimary(WorkplaceVO vo)
        {
            SqlParameter param = SqlHelper.createSqlParameter("@ID_0017", SqlDbType.UniqueIdentifier, vo.Id);

            var result = SqlHelper.ExecuteScalar("proc_T0017_WORKPLACE_is_primary", new SqlParameter[] { param }, CommandType.StoredProcedure, 300, false);
            if (result == null || result is DBNull)
                return false;
            return (int)result == 1;
        }   

        /// <summary>
        /// Both workplaces are required, and a null argument throws ArgumentNullException before
        /// any database call. Each is passed whole to getParameterValue to produce its key
        /// parameter.
        /// </summary>
        public void MergeWith(WorkplaceVO liveWpl, WorkplaceVO deadWpl)
        {
            if (liveWpl == null)
                throw new ArgumentNullException("liveWpl", "Live workplace has to be specified");
            if (deadWpl == null)
                throw new ArgumentNullException("deadWpl", "Die workplace has to be specified");

            var args = new List<SqlParameter>();
            args.Add(SqlHelper.createSqlParameter("@ID_0017_WORKPLACE_TO_LIVE", SqlDbType.UniqueIdentifier, getParameterValue(liveWpl)));
            args.Add(SqlHelper.createSqlParameter("@ID_0017_WORKPLACE_TO_DIE", SqlDbType.UniqueIdentifier, getParameterValue(deadWpl)));
            SqlHelper.ExecuteNonQuery("proc_T0017_WORKPLACE_merge_duplicit", args.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);            
            
        }


        /// <summary>
        /// Maps the row with base fields into a new object and saves it. On any exception the row
        /// is attached to ex.Data under "Params", and the bare throw rethrows the same exception
        /// with its stack trace kept.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                WorkplaceVO vo = new WorkplaceVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Like save, but it also sends sort order, the creation and change audit fields, flag and
        /// origin, all taken from the object. The change user comes from pVO.ChangedUser rather
        /// than from a separate user.
        /// </summary>
        public bool SyncSave(WorkplaceVO pVO)
        {
            List<SqlParameter> args = new List<SqlParameter>();
            args.Add(SqlHelper.createSqlParameter("@ID_0017", ParameterDirection.InputOutput, 
                                                          SqlDbType.UniqueIdentifier, pVO.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, pVO.Person.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier,
                                                            pVO.Institution.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_0011_ADDRESS", SqlDbType.UniqueIdentifier, pVO.Address.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION", SqlDbType.UniqueIdentifier,
                                                            pVO.Position == null ? null : pVO.Position.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_0014_INSTUNIT", SqlDbType.UniqueIdentifier,
                                                            pVO.InstitutionUnit == null ? null : pVO.InstitutionUnit.Id));

            args.Add(SqlHelper.createSqlParameter("@PRIMARY_0017", SqlDbType.Int, pVO.Primary));
            args.Add(SqlHelper.createSqlParameter("@DATA_0017", SqlDbType.NVarChar, 4000, null));

            // Empty strings are sent as null. Here the values are compared directly instead of
            // going through getParameterValue.
            args.Add(SqlHelper.createSqlParameter("@IDNO01_0017", SqlDbType.NVarChar, 100,
                                                          pVO.IdNo1.Equals("") ? null : pVO.IdNo1));
            args.Add(SqlHelper.createSqlParameter("@IDNO02_0017", SqlDbType.NVarChar, 20,
                                                          pVO.IdNo2.Equals("") ? null : pVO.IdNo2));
            args.Add(SqlHelper.createSqlParameter("@IDNO03_0017", SqlDbType.NVarChar, 20,
                                                          pVO.IdNo3.Equals("") ? null : pVO.IdNo3));
            args.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
                                                          pVO.ChangedUser));
            args.Add(SqlHelper.createSqlParameter("@ID_1001_SPEC1", SqlDbType.UniqueIdentifier,
                                                  pVO.Specialization1 == null || pVO.Specialization1.IsNew ?
                                                  null : pVO.Specialization1.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_1001_SPEC2", SqlDbType.UniqueIdentifier,
                                                  pVO.Specialization2 == null || pVO.Specialization2.IsNew ?
                                                  null : pVO.Specialization2.Id));
            args.Add(SqlHelper.createSqlParameter("@ID_1001_SPEC3", SqlDbType.UniqueIdentifier,
                                                  pVO.Specialization3 == null || pVO.Specialization3.IsNew ?
                                                  null : pVO.Specialization3.Id));
            
            args.Add(SqlHelper.createSqlParameter("@SORDER_0017", SqlDbType.Int, pVO.SortOrder));
            args.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, getParameterValue(pVO.CreatedDate)));
            args.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
            args.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, getParameterValue(pVO.ChangedDate)));
            // The origin is turned into a one-character value by the object's own
            // convertOriginToChar.
            args.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            args.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));

            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION2", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Position2)));
            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION3", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Position3)));
            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION4", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Position4)));
            args.Add(SqlHelper.createSqlParameter("@ID_0015_POSITION5", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Position5)));
            args.Add(SqlHelper.createSqlParameter("@ID_0023_WORKING_STATUS", SqlDbType.UniqueIdentifier, getParameterValue(pVO.WorkingStatus)));

            // Like save, the key comes back through the first, input-output parameter.
            SqlHelper.ExecuteNonQuery("proc_T0017_WORKPLACE_save_sync", args, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)args[0].Value;
            return true;
        }

        public IEnumerable<WorkplaceVO> ListByIdno(string idno1 = null, string idno2 = null, string idno3 = null, string institutionUnitIndo1 = null)
        {
            var args = new List<SqlParameter>();
            var query = new System.Text.StringBuilder("select * from vw_T0017_WORKPLACE w " +
                                                        "join vw_T0011_ADDRESS a on a.ID_0011 = w.ID_0011_ADDRESS" +
                                                      " where 1 = 1");
            if (idno1 != null)
            {
                args.Add(SqlHelper.createSqlParameter("@idno1", SqlDbType.NVarChar, idno1));
                query.Append(" and IDNO01_0017 = @idno1");
            }

            if (idno2 != null)
            {
                args.Add(SqlHelper.createSqlParameter("@idno2", SqlDbType.NVarChar, idno2));
                query.Append(" and IDNO02_0017 = @idno2");
            }

            if (idno3 != null)
            {
                args.Add(SqlHelper.createSqlParameter("@idno3", SqlDbType.NVarChar, idno3));
                query.Append(" and IDNO03_0017 = @idno3");
            }

            if (institutionUnitIndo1 != null)
            {
                args.Add(SqlHelper.createSqlParameter("@unitIdno1", SqlDbType.NVarChar, institutionUnitIndo1));
                // Keeps only workplaces whose unit row in T0014_INSTUNIT has IDNO1_0014 equal to
                // the parameter. The check is matched to the outer row through ID_0014_INSTUNIT.
                query.Append(" and exists(select 1 from T0014_INSTUNIT where IDNO1_0014 = @unitIdno1 and ID_0014 = ID_0014_INSTUNIT)");
            }

            var ds = SqlHelper.ExecuteDataset(query.ToString(), args, CommandType.Text, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new WorkplaceVO();
                populateVO(vo, dr);
                // The address is filled from the joined address columns without base fields.
                AddressDO.Instance.populateVO(vo.Address, dr, false);
                yield return vo;
            }

        }

        /// <summary>
        /// Returns the lowest primary value as Key and the highest as Value across the person's
        /// workplaces. For example, values 1, 3 and 2 give the pair (1, 3).
        /// </summary>
        public KeyValuePair<int, int> GetMinMaxWorkplacePrimary(Guid personId)
        {
            var param = SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, personId);
            var ds = SqlHelper.ExecuteDataset(@"select min(PRIMARY_0017) as Min, max(PRIMARY_0017) as Max
                                                from T0017_WORKPLACE 
                                                where ID_0010_PERSON = @ID_0010", new SqlParameter[] { param }, CommandType.Text, COMMAND_TIMEOUT);
            var row = ds.Tables[0].Rows[0];
            // With no matching rows both aggregates come back NULL together, so checking Min alone
            // is enough. The default pair (0, 0) is returned in that case.
            if (row["Min"] is DBNull)
                return new KeyValuePair<int, int>();
            return new KeyValuePair<int, int>((int)row["Min"], (int)row["Max"]);
        }

        /// <summary>
        /// Changes only addresses, never the workplace rows themselves. An address is set inactive
        /// and saved only while it is still active, so addresses that are already inactive are not
        /// written again. Every workplace in the list must have a non-null Address.
        /// </summary>
        public void Deactivate(IEnumerable<WorkplaceVO> list, UserVO changeUser)
        {
            foreach (var wpl in list)
            {
                if (wpl.Address.Active)
                {
                    wpl.Address.Active = false;
                    AddressDO.Instance.save(wpl.Address, changeUser);
                }
            }
        }
    }
}
