/*
 * Reads and writes report lists, storing each list's display format as XML in the ATTRIBS_9404
 * column. populateVO copies the id and name; for the attribute column it keeps the raw text in
 * XmlFormat and parses it into Format. save rebuilds that XML from Format with composeAttributes
 * and reads back the id the procedure returns. Other methods find lists by id or site key, list
 * all lists, delete a list, and query role privileges. One shared object is reached through
 * Instance, and XML that fails to parse is logged through a logger tied to this class.
 */
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Reflection;
using System.Xml;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Report;
using Serilog;

namespace welvolor.dalnetix.Data.Sql.Report
{
    public class ReportListDO : BaseDO
    {
        /// <summary>
        /// Logger tagged with this class, used only to record attribute XML that fails to parse.
        /// </summary>
        private static readonly ILogger log = Log.ForContext(MethodBase.GetCurrentMethod().DeclaringType);

        #region VARIABLE DECLARATION
        //Used for singleton of this class
        private static ReportListDO _instance = null;

        /// <summary>
        /// Creates the object on first access and returns that same object afterwards.
        /// </summary>
        public static ReportListDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReportListDO();
                return _instance;
            }
        }
        #endregion VARIABLE DECLARATION

        #region CONSTRUCTORS

        public ReportListDO()
            : base()
        { }

        #endregion CONSTRUCTORS

        #region METHODS

        #region PROTECTED OR PUBLIC METHODS

        /// <summary>
        /// Fill the object with its attributes
        /// </summary>
        /// <param name="vo">The object with the attributes to be filled</param>
        /// <param name="dr">The data row having the attribute values</param>
        /// <returns>Not any value</returns>
        public void populateVO(ReportListVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }



        public void populateVO(ReportListVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            foreach (DataColumn col in dr.Table.Columns)
            {
                // Every DBNull column is skipped, so a null attribute column leaves both XmlFormat
                // and Format untouched.
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_9404":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "NAME_9404":
                            vo.Name = dr[col].ToString();
                            break;
                        case "ATTRIBS_9404":
                            // The raw XML is stored before parsing, so XmlFormat keeps the stored
                            // text even when parsing fails and Format is only partly filled.
                            vo.XmlFormat = dr[col].ToString();
                            // Parse errors are logged with the list's name and id. If ATTRIBS_9404
                            // comes before NAME_9404 in the column order, those may not be set yet
                            // when the message is written.
                            parseAttributes(dr[col].ToString(), vo);
                            break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Reads the format flags, colours and optional icon into pReportList.Format, from a data
        /// root element with a format child and an optional image child. Any exception is logged
        /// and swallowed, so fields set before the failure keep their new values and the rest keep
        /// their old ones.
        /// </summary>
        private void parseAttributes(string pXmlText, ReportListVO pReportList)
        {
            // Blank or whitespace-only text leaves Format untouched.
            if (pXmlText.Trim().Equals("")) return;
            XmlDocument xmlOptions = new XmlDocument();
            try
            {
                xmlOptions.LoadXml(pXmlText);
                XmlNode root = xmlOptions.SelectSingleNode("/data");
                // A document without a data root makes root null, so this line throws and the
                // outer catch logs the error.
                XmlNode format = root.SelectSingleNode("format");
                pReportList.Format.Italic = XmlHelper.getNodeYesNoAttributeValue(format, "italic");
                pReportList.Format.Bold = XmlHelper.getNodeYesNoAttributeValue(format, "bold");
                pReportList.Format.Underline = XmlHelper.getNodeYesNoAttributeValue(format, "underline");
                try 
                { 
                    // Each colour has its own try, so a colour that FromHtml cannot read falls
                    // back to Color.Empty without stopping the rest of the parse.
                    pReportList.Format.ForeColor = System.Drawing.ColorTranslator.FromHtml(XmlHelper.getNodeStringAttributeValue(format, "forecolor")); 
                } 
                catch { pReportList.Format.ForeColor = System.Drawing.Color.Empty; }
                try 
                { 
                    pReportList.Format.BackColor = System.Drawing.ColorTranslator.FromHtml(XmlHelper.getNodeStringAttributeValue(format, "backcolor")); 
                } 
                catch { pReportList.Format.BackColor = System.Drawing.Color.Empty; }
                pReportList.Format.Italic = XmlHelper.getNodeYesNoAttributeValue(format, "italic");
                XmlNode image = root.SelectSingleNode("image");
                // The icon is decoded only when the image node exists and its size attribute is
                // above zero; otherwise Icon keeps its earlier value. Text that is not valid
                // Base64 throws a FormatException, which the outer catch logs.
                if (image != null && XmlHelper.getNodeIntAttributeValue(image, "size") > 0)
                {
                    pReportList.Format.Icon = Convert.FromBase64String(XmlHelper.getNodeValue(image));
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, "Error parsing ATTRIB for REPORTLIST (name: {0}, id: {1})\nXml: {2}", pReportList.Name, pReportList.Id, pXmlText);
            }
        }


        /// <summary>
        /// Builds the XML stored in ATTRIBS_9404, writing only values that differ from the
        /// defaults. A flag attribute appears only when it is true, a colour only when it is not
        /// Color.Empty, and the image node only when Icon is set. For example, a bold list with
        /// ForeColor Color.FromArgb(255, 0, 0) gets a bold attribute and forecolor "#FF0000" on the
        /// format node, and no image node.
        /// </summary>
        private string composeAttributes(ReportListVO pReportList)
        {
            XmlDocument xmlAtt = new XmlDocument();
            XmlNode rootNode = xmlAtt.CreateElement("data");
            xmlAtt.AppendChild(rootNode);
            XmlNode formatNode = xmlAtt.CreateElement("format");
            rootNode.AppendChild(formatNode);
            if (pReportList.Format.Italic)
                XmlHelper.setNodeAttribute(formatNode, "italic", pReportList.Format.Italic);
            if (pReportList.Format.Underline)
                XmlHelper.setNodeAttribute(formatNode, "underline", pReportList.Format.Underline);
            if (pReportList.Format.Bold)
                XmlHelper.setNodeAttribute(formatNode, "bold", pReportList.Format.Bold);
            if (!pReportList.Format.ForeColor.Equals(System.Drawing.Color.Empty))
                XmlHelper.setNodeAttribute(formatNode, "forecolor", System.Drawing.ColorTranslator.ToHtml(pReportList.Format.ForeColor));
            if (!pReportList.Format.BackColor.Equals(System.Drawing.Color.Empty))
                XmlHelper.setNodeAttribute(formatNode, "backcolor", System.Drawing.ColorTranslator.ToHtml(pReportList.Format.BackColor));
            if (pReportList.Format.Icon != null)
            {
                XmlNode imageNode = xmlAtt.CreateElement("image");
                // The size attribute holds the icon's byte count, which parseAttributes checks is
                // above zero before decoding. A 3-byte icon, for example, gets size 3 and a
                // 4-character Base64 body.
                XmlHelper.setNodeAttribute(imageNode, "size", pReportList.Format.Icon.Length);
                rootNode.AppendChild(imageNode);
                // The Base64 body is written through XmlHelper using the root node and the child
                // name image, after the image node has been appended above.
                XmlHelper.setNodeSubNodeCDataValue(rootNode, "image", Convert.ToBase64String(pReportList.Format.Icon));
            }
            // No XML declaration is ever added, so InnerXml returns just the data element and its
            // children.
            return xmlAtt.InnerXml;
        }

        /// <summary>
        /// Fills vo in place from the row found by its id. Returns false, leaving vo unchanged,
        /// when no row matches.
        /// </summary>
        public bool find(ReportListVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[] { SqlHelper.createSqlParameter("@ID_9404", SqlDbType.UniqueIdentifier, vo.Id) };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9404_REPORTLIST_find", parameters, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0)
                return false;

            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }


        /// <summary>
        /// Returns a new VO for the report list tied to the site key, or null when no row matches.
        /// Only the first row is used.
        /// </summary>
        public ReportListVO findBySiteKey(string pReportListSiteKey)
        {
            SqlParameter[] parameters = new SqlParameter[] { SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.VarChar, pReportListSiteKey) };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9404_REPORTLIST_find_by_ReportListSite_key", parameters, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            ReportListVO reportListTemp = new ReportListVO();
            populateVO(reportListTemp, ds.Tables[0].Rows[0], true);
            return reportListTemp;
        }


        /// <summary>
        /// Returns every report list with its base fields filled. An empty result gives an empty
        /// list.
        /// </summary>
        public List<ReportListVO> listAll()
        {
            List<ReportListVO> reportlistList = new List<ReportListVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9404_REPORTLIST_list", null, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ReportListVO reportlist = new ReportListVO();
                populateVO(reportlist, dr, true);
                reportlistList.Add(reportlist);
            }

            return reportlistList;
        }

        /// <summary>
        /// Deletes the list by id and returns true whenever the procedure call returns; the result
        /// carries no other outcome.
        /// </summary>
        public bool delete(ReportListVO pVO, TelsaVio.Core.Values.UserVO pChangeUser)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(SqlHelper.createSqlParameter("@ID_9404", SqlDbType.UniqueIdentifier, pVO.Id));
            paramList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));
            SqlHelper.ExecuteNonQuery("proc_T9404_REPORTLIST_delete", paramList.ToArray(), CommandType.StoredProcedure);
            return true;
        }

        /// <summary>
        /// Inserts or updates the list through a single procedure. The attribute XML is rebuilt
        /// from Format by composeAttributes, so XmlFormat itself is never sent.
        /// </summary>
        public bool save(ReportListVO pVO, TelsaVio.Core.Values.UserVO pChangeUser)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            // This parameter must stay at index 0: after the call, the id written back by the
            // procedure is read from paramList[0].Value into pVO.Id.
            paramList.Add(SqlHelper.createSqlParameter("@ID_9404", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            paramList.Add(SqlHelper.createSqlParameter("@NAME_9404", SqlDbType.NVarChar, 300, pVO.Name));
            paramList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));
            paramList.Add(SqlHelper.createSqlParameter("@ATTRIBS_9404", SqlDbType.Xml, -1, composeAttributes(pVO)));

            SqlHelper.ExecuteNonQuery("proc_T9404_REPORTLIST_save", paramList.ToArray(), CommandType.StoredProcedure);

            //populate newly created id
            pVO.Id = (Guid)paramList[0].Value;
            return true;
        }
        #endregion PROTECTED OR PUBLIC METHODS

        #region PRIVATE METHODS

        #endregion PRIVATE METHODS
        #endregion METHODS


        #region REPORTLIST_PRIVILEGES

        /// <summary>
        /// Returns true when ExecuteNonQuery on the privilege procedure reports a nonzero count for
        /// this role and list pair. Both VOs pass through BaseDO.getParameterValue before they are
        /// sent.
        /// </summary>
        public bool HasPrivilege(RoleVO role, ReportListVO reportList)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(role)));
            paramList.Add(SqlHelper.createSqlParameter("@ID_9404_REPORTLIST", SqlDbType.UniqueIdentifier, getParameterValue(reportList)));
            return SqlHelper.ExecuteNonQuery("proc_9407_REPORTLIST_PRIVILEGE_find", paramList.ToArray(), CommandType.StoredProcedure) != 0;
        }

        /// <summary>
        /// Returns the lists a role has a privilege for, or null when the result has no table or no
        /// rows, so callers must check for null rather than an empty list. Rows are filled without
        /// base fields, so these VOs have IsLoaded false.
        /// </summary>
        public List<ReportListVO> ListWithPrivilege(RoleVO role)
        {
            SqlParameter parameter = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(role));

            DataSet ds = SqlHelper.ExecuteDataset("proc_9407_REPORTLIST_PRIVILEGE_list_for_Role", new SqlParameter[] { parameter }, CommandType.StoredProcedure);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;
            else
            {
                List<ReportListVO> newList = new List<ReportListVO>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ReportListVO listVO = new ReportListVO();
                    populateVO(listVO, dr);
                    newList.Add(listVO);
                }
                return newList;
            }
        }
        #endregion REPORTLIST_PRIVILEGES
    }
}
