/*
 * Loads link records and their audience relations through stored procedures; nothing here writes
 * to the database. populateVO is the single row mapper for find, findForUserAndKey and listAll. It
 * copies plain columns directly, parses the validity dates from text, and turns the LOCALIZEDNAMES
 * column from XML into a list of LinkLocalization through one shared XmlSerializer. loadDetail
 * reads three result sets from one procedure and attaches user, org-unit and person-type relations
 * to an existing link object.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Xml.Serialization;
using System.IO;

namespace welvolor.dalnetix.Data.Sql
{
    /// <summary>
    /// A single shared instance is reached through Instance; the private constructor prevents other
    /// instances.
    /// </summary>
    public class HPlinkDO : BaseDO
    {
        #region Singleton implementation
        private static HPlinkDO _instance = null;
        public static HPlinkDO Instance
        {
            get
            {
                // Creates the object on first access and returns the same one afterwards.
                if (_instance == null)
                {
                    _instance = new HPlinkDO();
                }

                return _instance;
            }
        }

        private HPlinkDO()
        { }
        #endregion

        #region Private methods

        /// <summary>
        /// populateBaseVO defaults to false, so callers that omit it get IsLoaded false; find and
        /// findForUserAndKey pass true, while listAll does not.
        /// </summary>
        private void populateVO(HPlinkVO vo, DataRow dr, bool populateBaseVO = false)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                // DBNull cells are skipped here, so properties for null columns keep their earlier
                // values.
                if (dr[column] == DBNull.Value) continue;
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, column, dr);
                }

                switch (column.ColumnName)
                {
                    case "ID_0902":
                        vo.Id = (Guid)dr[column];
                        break;
                    case "NAME_0902":
                        vo.Name = dr[column].ToString();
                        break;
                    case "URL_0902":
                        vo.Url = dr[column].ToString();
                        break;
                    case "ID_0023_LINKTYPE":
                        vo.LinkType = dr[column].Equals(DBNull.Value) ? null : new HPLinkTypeVO((Guid)dr[column]);
                        break;
                    case "ICON_0902":
                        vo.IconArray = dr[column].Equals(DBNull.Value) ? null : (byte[])dr[column];
                        break;
                    case "AUTHOR_0902":
                        vo.Author = dr[column].ToString();
                        break;
                    case "SUBMITTER_0902":
                        vo.Submitter = dr[column].ToString();
                        break;
                    case "PUBLISHED_0902":
                        vo.Published = (bool)dr[column];
                        break;
                    // The cell is turned into text and read back with DateTime.Parse, both under
                    // the current culture, instead of being cast directly.
                    case "VALIDFROM_0902":
                        vo.ValidFrom = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
                        break;
                    case "VALIDTO_0902":
                        vo.ValidTo = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
                        break;
                    case "SORDER_0902":
                        // The cast needs the column to arrive as a SQL int; any other numeric type
                        // throws InvalidCastException.
                        vo.Sorder = (int)dr[column];
                        break;
                    case "LOCALIZEDNAMES_0902":
                        // The text is read as XML for a list of LinkLocalization; malformed XML
                        // throws, and the exception leaves populateVO for the caller.
                        vo.Localization = loadLocalization(dr[column].ToString());
                        break;
                    case "ID_9400_STANDARDREPORT":
                        vo.StandardReportId = (System.Guid)dr[column];
                        break;
                    case "AUTOLOGON_0902":
                        // Goes through getBooleanValue rather than the direct cast that
                        // PUBLISHED_0902 uses.
                        vo.AutoLogon = getBooleanValue(dr[column]);
                        break;
                    default:
                        break;
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Expects at least three tables in fixed order: user relations, org-unit relations and
        /// person-type relations. Each relation gets pVO.Id as its owner, and the three new lists
        /// replace whatever pVO held.
        /// </summary>
        public bool loadDetail(HPlinkVO pVO)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0902", SqlDbType.UniqueIdentifier, pVO.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0902_LINK_find_with_detail", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Returns false only when all three tables are empty; a link with only org-unit
            // relations still returns true, with empty user and person-type lists.
            if (ds.Tables[0].Rows.Count == 0 && ds.Tables[1].Rows.Count == 0 && ds.Tables[2].Rows.Count == 0) return false;

            List<HPUserRelationVO> users = new List<HPUserRelationVO>();
            List<HPOrgUnitRelationVO> orgUnits = new List<HPOrgUnitRelationVO>();
            List<HPPersonTypeRelationVO> personTypes = new List<HPPersonTypeRelationVO>();

            foreach(DataRow drUser in ds.Tables[0].Rows)
            {
                HPUserRelationVO voU = new HPUserRelationVO();
                // Identifiers are parsed from the cell's text with the Guid constructor rather
                // than cast.
                voU.Id = new Guid(drUser["ID_0904"].ToString());
                voU.HPObjectId = pVO.Id;
                voU.UserId = new Guid(drUser["ID_0090_USER"].ToString());
                users.Add(voU);
            }

            foreach (DataRow drUnit in ds.Tables[1].Rows)
            {
                HPOrgUnitRelationVO voO = new HPOrgUnitRelationVO();
                voO.Id = new Guid(drUnit["ID_0905"].ToString());
                voO.HPObjectId = pVO.Id;
                voO.OrgUnitId = new Guid(drUnit["ID_0100_ORGUNIT"].ToString());
                orgUnits.Add(voO);
            }

            foreach (DataRow drPType in ds.Tables[2].Rows)
            {
                HPPersonTypeRelationVO voP = new HPPersonTypeRelationVO();
                voP.Id = new Guid(drPType["ID_0903"].ToString());
                voP.HPObjectId = pVO.Id;
                voP.PersonTypeId = new Guid(drPType["ID_0023_BEITYPE"].ToString());
                personTypes.Add(voP);
            }

            pVO.Users = users;
            pVO.OrgUnits = orgUnits;
            pVO.UserTypes = personTypes;

            return true;
        }

        /// <summary>
        /// Returns an empty list, never null, when no link matches; each link is filled with base
        /// fields, so IsLoaded is true.
        /// </summary>
        public List<HPlinkVO> findForUserAndKey(UserVO voU, String pTypeKey)
        {
            List<HPlinkVO> pVOs = new List<HPlinkVO>();

            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, voU.Id);
            // The type key goes as a string parameter of size 20.
            parameters[1] = SqlHelper.createSqlStringParameter("@KEY_0023", 20, pTypeKey);            

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0902_LINK_find_for_user_and_key", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                HPlinkVO pVO = new HPlinkVO();
                this.populateVO(pVO, dr, true);             
                pVOs.Add(pVO);


            }
            return pVOs;
        }

        /// <summary>
        /// Maps rows without base fields, so every returned link has IsLoaded false; an empty
        /// result gives an empty list.
        /// </summary>
        public List<HPlinkVO> listAll()
        {
            var retList = new List<HPlinkVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0902_LINK_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new HPlinkVO();
                this.populateVO(vo, dr);
                retList.Add(vo);
            }

            return retList;
        }
        
        /// <summary>
        /// Fills the caller's object from the first row found by its Id, including base fields, and
        /// reports whether a row existed.
        /// </summary>
        public bool find(HPlinkVO pVO)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0902", SqlDbType.UniqueIdentifier, pVO.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0902_LINK_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0) return false;

            populateVO(pVO, ds.Tables[0].Rows[0], true);

            return true;
        }
#endregion

    #region Serializers

    /// <summary>
    /// Built once and shared by every call to loadLocalization.
    /// </summary>
    private static readonly XmlSerializer LinkLocalizationSerializer = new XmlSerializer(typeof(List<HPlinkVO.LinkLocalization>));

        /// <summary>
        /// The XML root must describe a list of LinkLocalization, or deserialization fails.
        /// </summary>
        private static List<HPlinkVO.LinkLocalization> loadLocalization(String xmlData)
        {
            var reader = new StringReader(xmlData);
            return (List<HPlinkVO.LinkLocalization>)LinkLocalizationSerializer.Deserialize(reader);
        }

        #endregion
    }
}
