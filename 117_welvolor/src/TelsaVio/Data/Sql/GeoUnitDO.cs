/*
 * Reads geographic units, their types, their tree links and their links to business entities from
 * stored procedures, and it also saves unit records and deletes unit links. Each read runs a
 * procedure through SqlHelper, reads only the first result table, and turns each row into a value
 * object with one of the populate methods. Those methods match columns by name and skip DBNull
 * values. Type keys are upper-case strings in the database and the GeoUnitType enum in objects,
 * and the two Map methods convert between them. Save calls ListGeoUnitTypes to turn the enum back
 * into a type row id, so every save also reads the whole type table.
 */
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Data.Sql
{
    public class GeoUnitDO : BaseDO
    {
        /// <summary>
        /// Created on the first read of Instance and reused after that. The constructor is private,
        /// so Instance is the only way to get an object.
        /// </summary>
        private static GeoUnitDO _instance;
        public static GeoUnitDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GeoUnitDO();
                }
                return _instance;
            }
        }

        private GeoUnitDO() : base() { }

        /// <summary>
        /// Turns a database type key into the enum. The match ignores case, so "district" gives
        /// District, and any unknown key, such as "FOO", gives NotSpecified. A null key would throw
        /// at ToUpper. The callers here pass dr[dc].ToString() only after the DBNull check, so they
        /// never pass null.
        /// </summary>
        private static GeoUnitVO.GeoUnitType MapGeoUnitTypeKey(string pTypeKey)
        {
            switch (pTypeKey.ToUpper())
            {
                case "COUNTRY": return GeoUnitVO.GeoUnitType.Country;
                case "DISTRICT": return GeoUnitVO.GeoUnitType.District;
                case "REGION": return GeoUnitVO.GeoUnitType.Region;
                case "MINIBRICK": return GeoUnitVO.GeoUnitType.Minibrick;
                case "PROVINCE": return GeoUnitVO.GeoUnitType.Province;
                default: return GeoUnitVO.GeoUnitType.NotSpecified;
            }
        }

        /// <summary>
        /// Reverse of MapGeoUnitTypeKey for the five known types. For example, Region gives
        /// "REGION" and maps back to Region. NotSpecified and any other value give "OTHER", and
        /// MapGeoUnitTypeKey turns "OTHER" into NotSpecified.
        /// </summary>
        private static string MapGeoUnitTypeEnum(GeoUnitVO.GeoUnitType pTypeEnum)
        {
            switch (pTypeEnum)
            {
                case GeoUnitVO.GeoUnitType.Country: return "COUNTRY";
                case GeoUnitVO.GeoUnitType.District: return "DISTRICT";
                case GeoUnitVO.GeoUnitType.Region: return "REGION";
                case GeoUnitVO.GeoUnitType.Minibrick: return "MINIBRICK";
                case GeoUnitVO.GeoUnitType.Province: return "PROVINCE";
                default: return "OTHER";
            }
        }

        /// <summary>
        /// Fills a link object and its nested unit and person from one joined row. The validity and
        /// id columns use the 0113 names, and the relation type column is read by name. GeoUnit and
        /// Person are created only when they are null, so objects the caller already attached are
        /// filled in place. Both nested calls read the same row, so the row must carry the unit and
        /// person columns together.
        /// </summary>
        public void populateVO(BEGeoUnitVO vo, DataRow dr, bool populateBaseVO = false)
        {
            populateValidity(vo, dr, "0113");
            populateId(vo, dr, "ID_0113");
            vo.RelType = new RelTypeVO((Guid)getColumnValue(dr, "ID_0020_RELTYPE"));
            if (vo.GeoUnit == null) { vo.GeoUnit = new GeoUnitVO(); }
            // The GeoUnitVO overload always replaces GeoUnit.ParentGeoUnit with a new object, even
            // when GeoUnit already existed.
            populateVO(vo.GeoUnit, dr, populateBaseVO);
            if (vo.Person == null) { vo.Person = new PersonVO(); }
            PersonDO.Instance.populateVO(vo.Person, dr, populateBaseVO);
        }

        /// <summary>
        /// Column-driven fill for plain link rows. The person, unit and relation type get only
        /// their ids, so their other fields stay at their defaults. IsLoaded ends up equal to
        /// populateBaseVO, so a call with false marks the object as not loaded even when columns
        /// were copied.
        /// </summary>
        private void populateBEGeoUnitVO(BEGeoUnitVO vo, DataRow dr, bool populateBaseVO = false)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO) { populateBaseValueObject(vo, dc, dr); }

                    switch (dc.ColumnName)
                    {
                        case "ID_0113": vo.Id = (Guid)dr[dc]; break;
                        case "ID_0001_BE": vo.Person = new PersonVO((Guid)dr[dc]); break;
                        case "ID_0110_GEOUNIT": vo.GeoUnit = new GeoUnitVO((Guid)dr[dc]); break;
                        case "ID_0020_RELTYPE": vo.RelType = new RelTypeVO((Guid)dr[dc]); break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills a type row. TypeKey keeps the database spelling, and Save compares it to the
        /// upper-case enum string with exact equality.
        /// </summary>
        private void populateVO(GeoUnitTypeVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO) { populateBaseValueObject(vo, dc, dr); }

                    switch (dc.ColumnName)
                    {
                        case "ID_0111": vo.Id = (Guid)dr[dc]; break;
                        case "NAME_0111": vo.TypeName = dr[dc].ToString(); break;
                        case "KEY_0111": vo.TypeKey = dr[dc].ToString(); break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        public void populateVO(GeoUnitVO vo, DataRow dr, bool populateBaseVO = false)
        {
            // The parent is replaced before the loop so the PARENT_ columns below always have an
            // object to write into. A row without parent columns still leaves a non-null parent
            // that has no data.
            vo.ParentGeoUnit = new GeoUnitVO();

            foreach (DataColumn dc in dr.Table.Columns)
            {
                // DBNull columns are skipped, so fields for null columns keep whatever value the
                // object already had.
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO) { populateBaseValueObject(vo, dc, dr); }

                    switch (dc.ColumnName)
                    {
                        case "ID_0110": vo.Id = (Guid)dr[dc]; break;
                        case "NAME_0110": vo.GeoUnitName = dr[dc].ToString(); break;
                        case "IDNO1_0110": vo.IdNo1 = dr[dc].ToString(); break;
                        case "IDNO2_0110": vo.IdNo2 = dr[dc].ToString(); break;
                        case "IDNO3_0110": vo.IdNo3 = dr[dc].ToString(); break;
                        // Either column name sets Type. If a row has both, the one later in column
                        // order wins.
                        case "KEY_0111":
                        case "KEY_0111_GEOUNITTYPE":
                            vo.Type = MapGeoUnitTypeKey(dr[dc].ToString());
                            break;

                        // The cast requires the column to hold an int; any other numeric type
                        // throws.
                        case "SORDER_0110": vo.Sorder = (int)dr[dc]; break;
                        case "PARENT_ID_0110": vo.ParentGeoUnit.Id = (Guid)dr[dc]; break;
                        case "PARENT_NAME_0110": vo.ParentGeoUnit.GeoUnitName = dr[dc].ToString(); break;
                        case "PARENT_IDNO1_0110": vo.ParentGeoUnit.IdNo1 = dr[dc].ToString(); break;
                        case "PARENT_IDNO2_0110": vo.ParentGeoUnit.IdNo2 = dr[dc].ToString(); break;
                        case "PARENT_IDNO3_0110": vo.ParentGeoUnit.IdNo3 = dr[dc].ToString(); break;
                        case "PARENT_KEY_0111":
                        case "PARENT_KEY_0111_GEOUNITTYPE":
                            vo.ParentGeoUnit.Type = MapGeoUnitTypeKey(dr[dc].ToString());
                            break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Root, parent and child come from the row as id-only GeoUnitVO references, so their names
        /// and types are not loaded here.
        /// </summary>
        private void populateVO(GeoUnitTreeVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO) { populateBaseValueObject(vo, dc, dr); }

                    switch (dc.ColumnName)
                    {
                        case "ID_0112": vo.Id = (Guid)dr[dc]; break;
                        case "ID_0110_ROOT": vo.Root = new GeoUnitVO((Guid)dr[dc]); break;
                        case "ID_0110_PARENT": vo.Parent = new GeoUnitVO((Guid)dr[dc]); break;
                        case "ID_0110_CHILD": vo.Child = new GeoUnitVO((Guid)dr[dc]); break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// The enum is converted to its key string for the procedure. NotSpecified is sent as
        /// "OTHER".
        /// </summary>
        public List<GeoUnitVO> List(GeoUnitVO.GeoUnitType type)
        {
            List<GeoUnitVO> lst = new List<GeoUnitVO>();

            SqlParameter par = SqlHelper.createSqlParameter("@KEY_0111", SqlDbType.NVarChar, 20, MapGeoUnitTypeEnum(type));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0110_GEOUNIT_list_by_TYPE", new SqlParameter[] { par }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                GeoUnitVO vo = new GeoUnitVO();
                // Passing true copies the base fields and sets IsLoaded on each unit.
                populateVO(vo, dr, true);
                lst.Add(vo);
            }
            return lst;
        }

        public List<GeoUnitVO> ListAll()
        {
            List<GeoUnitVO> lst = new List<GeoUnitVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0110_GEOUNIT_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                GeoUnitVO vo = new GeoUnitVO();
                populateVO(vo, dr, true);
                lst.Add(vo);
            }
            return lst;
        }

        /// <summary>
        /// Returns one pair per row. Item1 is the ID_0010_PERSON value and Item2 is the ID_0090
        /// value, in that order. The relation key is sent as NVarChar of length 20.
        /// </summary>
        public List<System.Tuple<Guid, Guid>> getItemsWithRelationKey(Guid idGeoUnit, string relationKey)
        {
            List<System.Tuple<Guid, Guid>> lst = new List<System.Tuple<Guid, Guid>>();

            SqlParameter[] pars = new SqlParameter[2];
            pars[0] = SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, idGeoUnit);
            pars[1] = SqlHelper.createSqlParameter("@KEY_0020", SqlDbType.NVarChar, 20, relationKey);
            try
            {
                DataSet ds = SqlHelper.ExecuteDataset("proc_T0110_GEOUNIT_get_with_relation_key", pars, CommandType.StoredProcedure, COMMAND_TIMEOUT);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Indexing the row directly throws if either column is missing, and the Guid
                    // casts throw if either value is DBNull.
                    lst.Add(new System.Tuple<Guid, Guid>((Guid)dr["ID_0010_PERSON"], (Guid)dr["ID_0090"]));
                }
                return lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a non-generic ArrayList whose items are BEGeoUnitVO objects. The person in each
        /// item is built from the argument rather than from the row, so it holds only the requested
        /// id.
        /// </summary>
        public ArrayList getListForRelatedItem(Guid pRelItemId)
        {
            ArrayList arr = new ArrayList();

            SqlParameter[] pars = new SqlParameter[1];
            pars[0] = SqlHelper.createSqlParameter("@ID_0001_BE", SqlDbType.UniqueIdentifier, pRelItemId);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0113_BEGEOUNIT_list_by_BE", pars, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                BEGeoUnitVO vo = new BEGeoUnitVO();
                populateId(vo, dr, "ID_0113");
                // Validity is read with the 0001 column prefix here, while populateVO for links
                // uses 0113.
                populateValidity(vo, dr, "0001");
                vo.RelType = new RelTypeVO((Guid)getColumnValue(dr, "ID_0020_RELTYPE"));
                vo.GeoUnit = new GeoUnitVO();
                populateVO(vo.GeoUnit, dr, true);
                vo.Person = new PersonVO(pRelItemId);
                arr.Add(vo);
            }
            return arr;
        }

        /// <summary>
        /// Each row becomes a separate link object carrying one person with exactly one org unit.
        /// Rows that share a person are not merged.
        /// </summary>
        public List<BEGeoUnitVO> listGeoUnitsWithPersons(OrgUnitVO pBU, List<PersonTypeVO> pTypes)
        {
            List<BEGeoUnitVO> lst = new List<BEGeoUnitVO>();

            string persTypeIds = string.Empty;

            if (pTypes != null)
            {
                foreach (PersonTypeVO pt in pTypes)
                {
                    // Each id adds 36 characters plus a comma. For example, two ids give "a,b,"
                    // before the trim and "a,b" after it. A null or empty pTypes list sends an
                    // empty string.
                    persTypeIds += pt.Id.ToString() + ",";
                }
            }

            persTypeIds = persTypeIds.TrimEnd(',');


            SqlParameter[] pars = new SqlParameter[2];
            // pBU must not be null, because its Id is read here.
            pars[0] = SqlHelper.createSqlParameter("@ID_0100_BU", SqlDbType.UniqueIdentifier, pBU.Id);
            // The list is declared as VarChar 8000. At 37 characters per id, 216 ids take 7991
            // characters and fit, while 217 ids take 8028 characters and exceed the declared size.
            pars[1] = SqlHelper.createSqlParameter("@ID_0023_PERSONTYPE_LIST", SqlDbType.VarChar, 8000, persTypeIds);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0113_BEGEOUNIT_list_person_and_geoUnit_details_for_BU_and_persTypeList", pars, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                BEGeoUnitVO vo = new BEGeoUnitVO();

                populateId(vo, dr, "ID_0113");
                vo.RelType = new RelTypeVO((Guid)getColumnValue(dr, "ID_0020_RELTYPE"));

                vo.GeoUnit = new GeoUnitVO();
                populateVO(vo.GeoUnit, dr, true);
                // The person id, names and type come from named columns through getColumnValue
                // instead of PersonDO, so only these fields are set on the person.
                vo.Person = new PersonVO((Guid)getColumnValue(dr, "ID_0001_BE"));
                vo.Person.FirstName = getColumnValue(dr, "FNAME_0010").ToString();
                vo.Person.LastName = getColumnValue(dr, "LNAME_0010").ToString();
                vo.Person.Type = new PersonTypeVO((Guid)getColumnValue(dr, "ID_0023"));
                vo.Person.Type.TypeName = getColumnValue(dr, "NAME_0023").ToString();

                var temp = new BEOrgUnitVO();
                temp.OrgUnit = new OrgUnitVO((Guid)getColumnValue(dr, "ID_0100"));
                temp.OrgUnit.OrgUnitName = getColumnValue(dr, "NAME_0100").ToString();

                vo.Person.OrgUnits.Add(temp);

                lst.Add(vo);
            }
            return lst;
        }

        /// <summary>
        /// Lists every link row with id-only references, through populateBEGeoUnitVO rather than
        /// the joined populateVO.
        /// </summary>
        public List<BEGeoUnitVO> ListGeoUnitsWithPerson()
        {
            List<BEGeoUnitVO> lst = new List<BEGeoUnitVO>();       

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0113_BEGEOUNIT_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                BEGeoUnitVO vo = new BEGeoUnitVO();
                populateBEGeoUnitVO(vo, dr, true);
                lst.Add(vo);
            }
            return lst;
        }

        /// <summary>
        /// pManager must not be null, because its Id is read for the parameter.
        /// </summary>
        public List<GeoUnitVO> listUsersGeoUnitsForManager(PersonVO pManager)
        {
            List<GeoUnitVO> lst = new List<GeoUnitVO>();

            SqlParameter[] pars = new SqlParameter[1];
            pars[0] = SqlHelper.createSqlParameter("@ID_0010_MANAGER", SqlDbType.UniqueIdentifier, pManager.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0110_GeoUnit_list_users_GE_for_manager", pars, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                GeoUnitVO vo = new GeoUnitVO();
                populateVO(vo, dr, true);
                lst.Add(vo);
            }
            return lst;
        }

        public List<GeoUnitTypeVO> ListGeoUnitTypes()
        {
            List<GeoUnitTypeVO> lst = new List<GeoUnitTypeVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0111_GEOUNITTYPE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                GeoUnitTypeVO vo = new GeoUnitTypeVO();
                populateVO(vo, dr, true);
                lst.Add(vo);
            }
            return lst;
        }

        /// <summary>
        /// Returns the tree as flat root, parent and child rows. The nesting is left to the caller.
        /// </summary>
        public List<GeoUnitTreeVO> ListGeoUnitTree()
        {
            List<GeoUnitTreeVO> lst = new List<GeoUnitTreeVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0112_GEOUNITTREE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                GeoUnitTreeVO vo = new GeoUnitTreeVO();
                populateVO(vo, dr, true);
                lst.Add(vo);
            }
            return lst;
        }

        /// <summary>
        /// The link id parameter is sent as null, so the procedure receives the entity id, the unit
        /// id and the fixed relation key "GEOUNITLOC". pVO can be any value object with an Id.
        /// </summary>
        public bool deleteBeGeoUnitLink(IValueObject pVO, GeoUnitVO pGeoUnit, UserVO pChangeUser)
        {
            int idx = 0;
            SqlParameter[] pars = new SqlParameter[5];

            pars[idx++] = SqlHelper.createSqlParameter("@ID_0113", SqlDbType.UniqueIdentifier, null);
            pars[idx++] = SqlHelper.createSqlParameter("@ID_0001_BE", SqlDbType.UniqueIdentifier, pVO.Id);
            pars[idx++] = SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, pGeoUnit.Id);
            pars[idx++] = SqlHelper.createSqlParameter("@KEY_0020_RELTYPE", SqlDbType.VarChar, 20, "GEOUNITLOC");
            // An empty login name is sent as null. The Equals call requires LoginName to be
            // non-null.
            pars[idx++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            // The count returned by ExecuteNonQuery is stored in idx but not read, so the method
            // returns true in every case that reaches the end.
            idx = SqlHelper.ExecuteNonQuery("proc_T0113_BEGEOUNIT_delete", pars, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        public bool Save(GeoUnitVO pGeoUnit, UserVO pChangeUser)
        {
            // Loads all type rows on every save so the unit's enum can be turned into the matching
            // type id.
            List<GeoUnitTypeVO> g = ListGeoUnitTypes();
            List<SqlParameter> pars = new List<SqlParameter>();

            pars.Add(SqlHelper.createSqlParameter("@ID_0110", SqlDbType.UniqueIdentifier, pGeoUnit.Id));
            // The match compares TypeKey exactly with the upper-case enum string. If no type row
            // matches, FirstOrDefault passes null to getParameterValue.
            pars.Add(SqlHelper.createSqlParameter("@ID_0111_GEOUNITTYPE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(g.FirstOrDefault(x => x.TypeKey == MapGeoUnitTypeEnum(pGeoUnit.Type)))));
            // The name is written from DisplayName, while reads fill GeoUnitName from NAME_0110.
            pars.Add(SqlHelper.createSqlParameter("@NAME_0110", SqlDbType.NVarChar, 250, pGeoUnit.DisplayName));
            pars.Add(SqlHelper.createSqlParameter("@IDNO1_0110", SqlDbType.NVarChar, 50, pGeoUnit.IdNo1));
            pars.Add(SqlHelper.createSqlParameter("@IDNO2_0110", SqlDbType.NVarChar, 50, pGeoUnit.IdNo2));
            pars.Add(SqlHelper.createSqlParameter("@IDNO3_0110", SqlDbType.NVarChar, 50, pGeoUnit.IdNo3));
            pars.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0110_GEOUNIT_save", pars, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // The id is read back from the first parameter's Value after execution. The cast
            // requires that Value to hold a Guid at that point.
            pGeoUnit.Id = (Guid)(pars[0].Value);

            return true;
        }
    }
}
