/*
 * Loads and stores standard report definitions through stored procedures. Each finder and list
 * method maps result rows through populateVO. populateVO also parses two XML columns, a format
 * block and a block of localized descriptions, into nested objects on StandardReportVO. save
 * rebuilds those same XML shapes with composeAttributes and composeDescription, sends every field
 * to one procedure and reads the ID back from an in/out parameter. XML parse errors are logged
 * rather than thrown, so a report can load with only part of its format or description data filled
 * in.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Microsoft.Data.SqlClient;

using System.Xml;
using System.Drawing;
using System.Globalization;
using Serilog;

using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Report;


namespace welvolor.dalnetix.Data.Sql.Report
{
    public class StandardReportDO : BaseDO
    {
        private static StandardReportDO _instance = null;

        /// <summary>
        /// The constructor is private, so this property is the way to get an instance; it is
        /// created on first read.
        /// </summary>
        public static StandardReportDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StandardReportDO();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The parse methods write their failures to this logger instead of passing them to the
        /// caller.
        /// </summary>
        private static readonly ILogger log = Log.ForContext<StandardReportDO>();

        private StandardReportDO()
            : base()
        {
        }

        #region populateVO

        /// <summary>
        /// Only columns present and non-null are copied. The two XML columns are stored raw and
        /// also parsed into their nested objects.
        /// </summary>
        public void populateVO(StandardReportVO vo, DataRow dr, bool populateBaseVO = false)
        {
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    switch (dc.ColumnName)
                    {
                        case "ID_9400":
                            vo.Id = (Guid)dr[dc];
                            break;
                        // The linked setting and type are built from their id alone; their other
                        // fields are not read here.
                        case "ID_9401_RSSETTING":
                            vo.RSSetting = new RSSettingVO((Guid)dr[dc]);
                            break;
                        case "ID_0023_REPORTTYPE":
                            vo.Type = new ReportTypeVO((Guid)dr[dc]);
                            break;
                        case "KEY_9400":
                            vo.Key = dr[dc].ToString();
                            break;
                        case "NAME_9400":
                            vo.Name = dr[dc].ToString();
                            break;
                        case "DESC_9400":
                            vo.Description = dr[dc].ToString();
                            break;
                        case "REPORTURL_9400":
                            vo.ReportUrl = dr[dc].ToString();
                            break;
                        case "RSREPORTPATH_9400":
                            vo.RSReportPath = dr[dc].ToString();
                            break;
                        // Needs pReport.Format to exist, since parseAttributes writes into it
                        // without creating it.
                        case "ATTRIBS_9400":
                            vo.XmlFormat = dr[dc].ToString();
                            parseAttributes(dr[dc].ToString(), vo);
                            break;
                        // DescInfo is created first because parseDescription adds entries to its
                        // collections.
                        case "DESCRIPTION_9400":
                            if (vo.DescInfo == null)
                                vo.DescInfo = new StandardReportVO.DescriptionInfo();
                            vo.DescInfo.XMLTextDescriptions = dr[dc].ToString();
                            parseDescription(dr[dc].ToString(), vo);
                            break;
                        case "MIMETYPE_9400":
                            vo.MimeType = dr[dc].ToString();
                            break;
                        case "DATA_9400":
                            vo.Data = dr[dc].ToString();
                            break;
                        case "IS_SUBREPORT_9400":
                            vo.IsSubreport = (bool)dr[dc];
                            break;
                        case "DEFAULTZOOM_9400":
                            vo.DefaultZoom = dr[dc].ToString();
                            break;
                        case "ZIPDATA_9400":
                            // Direct casts here need the column to come back as binary, and for
                            // the next case as int.
                            vo.ZipData = (Byte[])dr[dc];
                            break;
                        case "AUTOREFRESH_IN_SECONDS_9400":
                            vo.AutorefreshTime = (int)dr[dc]; 
                            break;
                    }
                }
            }

            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Expects &lt;data&gt;&lt;format italic bold underline fontsizediff forecolor backcolor
        /// image-mime-type/&gt;&lt;image size="n"&gt;base64&lt;/image&gt;&lt;/data&gt;.
        /// </summary>
        private void parseAttributes(string pXmlText, StandardReportVO pReport)
        {
            // Empty or whitespace-only text leaves Format as it is.
            if (pXmlText.Trim().Equals(""))
                return;

            XmlDocument doc = new XmlDocument();

            try
            {
                doc.LoadXml(pXmlText);
                XmlNode node = doc.SelectSingleNode("/data");
                // A missing data element makes node null, so this line throws; the catch below
                // logs it and none of the format fields are set.
                XmlNode subNode = node.SelectSingleNode("format");

                pReport.Format.Italic = XmlHelper.getNodeYesNoAttributeValue(subNode, "italic");
                pReport.Format.Bold = XmlHelper.getNodeYesNoAttributeValue(subNode, "bold");
                pReport.Format.Underline = XmlHelper.getNodeYesNoAttributeValue(subNode, "underline");
                pReport.Format.FontSizeDiff = XmlHelper.getNodeIntAttributeValue(subNode, "fontsizediff");

				// Each color has its own try, so an unreadable color becomes Color.Empty without
				// stopping the rest of the parse.
				try
				{
					pReport.Format.ForeColor = ColorTranslator.FromHtml(XmlHelper.getNodeStringAttributeValue(subNode, "forecolor"));
				}
				catch
				{
					pReport.Format.ForeColor = Color.Empty;
				}

				try
				{                    
					pReport.Format.BackColor = ColorTranslator.FromHtml(XmlHelper.getNodeStringAttributeValue(subNode, "backcolor"));
				}
				catch
				{
					pReport.Format.BackColor = Color.Empty;
				}

                pReport.Format.Italic = XmlHelper.getNodeYesNoAttributeValue(subNode, "italic");
                pReport.Format.IconMimeType = XmlHelper.getNodeStringAttributeValue(subNode, "image-mime-type");
                subNode = node.SelectSingleNode("image");

                // The icon is decoded only when an image element exists and its size attribute is
                // above zero.
                if (subNode != null && XmlHelper.getNodeIntAttributeValue(subNode, "size") > 0)
                {
                    pReport.Format.Icon = Convert.FromBase64String(XmlHelper.getNodeValue(subNode));
                }
            }
            catch (Exception e)
            {
                // Fields assigned before the failure keep their values; the raw XML is logged with
                // the report name and id.
                log.Error(e, "Error parsing ATTRIB for STANDARDREPORT (name: {0}, id: {1})\nXml: {2}", pReport.Name, pReport.Id, pXmlText);
            }
        }

        /// <summary>
        /// Writes the XML shape that parseAttributes reads. Flags are written only when true,
        /// colors only when not Color.Empty and the mime type only when non-empty, so unset values
        /// produce no attribute.
        /// </summary>
        private string composeAttributes(StandardReportVO pReport)
        {
            // compose the XML

            XmlDocument doc = new XmlDocument();

            XmlNode node = doc.CreateElement("data");
            doc.AppendChild(node);

            XmlNode subNode = doc.CreateElement("format");
            node.AppendChild(subNode);

            if (pReport.Format.Italic)
                XmlHelper.setNodeAttribute(subNode, "italic", pReport.Format.Italic);
            if (pReport.Format.Underline)
                XmlHelper.setNodeAttribute(subNode, "underline", pReport.Format.Underline);
            if (pReport.Format.Bold)
                XmlHelper.setNodeAttribute(subNode, "bold", pReport.Format.Bold);

            if (!pReport.Format.ForeColor.Equals(System.Drawing.Color.Empty))
                XmlHelper.setNodeAttribute(subNode, "forecolor", ColorTranslator.ToHtml(pReport.Format.ForeColor));

            if (!pReport.Format.BackColor.Equals(System.Drawing.Color.Empty))
                XmlHelper.setNodeAttribute(subNode, "backcolor", ColorTranslator.ToHtml(pReport.Format.BackColor));

            if (!string.IsNullOrEmpty(pReport.Format.IconMimeType))
                XmlHelper.setNodeAttribute(subNode, "image-mime-type", pReport.Format.IconMimeType);

            if (pReport.Format.Icon != null)
            {
                subNode = doc.CreateElement("image");

                // size holds the byte length, e.g. a 3-byte icon gives size="3" and a 4-character
                // base64 payload, which keeps the parser's size > 0 check true.
                XmlHelper.setNodeAttribute(subNode, "size", pReport.Format.Icon.Length);

                node.AppendChild(subNode);
                XmlHelper.setNodeSubNodeCDataValue(node, "image", Convert.ToBase64String(pReport.Format.Icon));
            }

            // Returns only the element markup, with no XML declaration.
            return doc.InnerXml;
        }

        /// <summary>
        /// Expects &lt;data&gt;&lt;descriptions&gt;&lt;desc
        /// lang=".."&gt;text&lt;/desc&gt;&lt;/descriptions&gt;&lt;notes&gt;&lt;note
        /// lang=".."&gt;text&lt;/note&gt;&lt;/notes&gt;&lt;documentationPath&gt;..&lt;/documentationPath&gt;&lt;/data&gt;.
        /// </summary>
        private void parseDescription(string pXmlText, StandardReportVO pReport)
        {
            if (pXmlText.Trim().Equals(""))
                return;

            XmlDocument doc = new XmlDocument();

            try
            {
                doc.LoadXml(pXmlText);
                XmlNode node = doc.SelectSingleNode("/data");
                XmlNode subNode = node.SelectSingleNode("descriptions");

                foreach (XmlNode n in subNode.SelectNodes("desc"))
                {
                    // "en-US" is passed as the fallback language. new CultureInfo throws on an
                    // unknown culture name, which ends the parse through the catch.
                    string lang = XmlHelper.getNodeStringAttributeValue(n, "lang", "en-US");
                    string desc = XmlHelper.getNodeValue(n, "");

                    pReport.DescInfo.Descriptions.Add(new CultureInfo(lang), desc);
                }

                // A missing descriptions or notes element makes the SelectNodes call throw, so
                // later sections are skipped and the error is logged.
                subNode = node.SelectSingleNode("notes");

                foreach (XmlNode n in subNode.SelectNodes("note"))
                {
                    string lang = XmlHelper.getNodeStringAttributeValue(n, "lang", "en-US");
                    string note = XmlHelper.getNodeValue(n, "");

                    pReport.DescInfo.Notes.Add(new CultureInfo(lang), note);
                }

                subNode = node.SelectSingleNode("documentationPath");
                // The empty string is passed as the fallback when the path element is absent.
                pReport.DescInfo.DocumentationPath = XmlHelper.getNodeValue(subNode, "");
            }
            catch (Exception e)
            {
                log.Error(e, "Error parsing DESCRIPTION for STANDARDREPORT (name: {0}, id: {1})\nXml: {2}", pReport.Name, pReport.Id, pXmlText);
            }
        }

        /// <summary>
        /// Writes the shape parseDescription reads, using CultureInfo.Name such as "de-DE" as each
        /// lang attribute. Needs pReport.DescInfo to be set.
        /// </summary>
        private string composeDescription(StandardReportVO pReport)
        {
            // compose the XML

            XmlDocument doc = new XmlDocument();

            XmlNode node = doc.CreateElement("data");
            doc.AppendChild(node);

            // The descriptions and notes elements are written even when empty, so the parser finds
            // both on read-back.
            XmlNode subNode = doc.CreateElement("descriptions");
            node.AppendChild(subNode);

            foreach (KeyValuePair<CultureInfo, string> desc in pReport.DescInfo.Descriptions)
            {
                XmlNode y = doc.CreateElement("desc");
                XmlHelper.setNodeAttribute(y, "lang", desc.Key.Name);
                y.InnerText = desc.Value;
                subNode.AppendChild(y);
            }

            subNode = doc.CreateElement("notes");
            node.AppendChild(subNode);

            foreach (KeyValuePair<CultureInfo, string> desc in pReport.DescInfo.Notes)
            {
                XmlNode y = doc.CreateElement("note");
                XmlHelper.setNodeAttribute(y, "lang", desc.Key.Name);
                y.InnerText = desc.Value;
                subNode.AppendChild(y);
            }

            // The documentation path element is written only when there is a path.
            if (!string.IsNullOrEmpty(pReport.DescInfo.DocumentationPath))
                XmlHelper.setNodeSubNodeValue(node, "documentationPath", pReport.DescInfo.DocumentationPath);

            return doc.InnerXml;
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Looks up by vo.Id. It returns false with the VO untouched when there is no row,
        /// otherwise it fills the VO from the first row.
        /// </summary>
        public bool find(StandardReportVO vo)
        {
            SqlParameter[] arParms = new SqlParameter[] { 
                SqlHelper.createSqlParameter("@ID_9400", SqlDbType.UniqueIdentifier, vo.Id), 
            };

            DataSet result = SqlHelper.ExecuteDataset("proc_T9400_STANDARDREPORT_find", arParms, CommandType.StoredProcedure);

            if (result.Tables[0].Rows.Count == 0)
                return false;

            populateVO(vo, result.Tables[0].Rows[0], true);

            return true;
        }

        /// <summary>
        /// The report key is looked up together with the report list site key. The result is a new
        /// loaded VO, or null when there is no row.
        /// </summary>
        public StandardReportVO findByKey(string pReportKey, string pReportListSiteKey)
        {
            SqlParameter[] arParms = new SqlParameter[] { 
                SqlHelper.createSqlParameter("@KEY_9400", SqlDbType.NVarChar, pReportKey),
                SqlHelper.createSqlParameter("@KEY_0023_REPORTLISTSITE", SqlDbType.NVarChar, pReportListSiteKey)
            };

            DataSet result = SqlHelper.ExecuteDataset("proc_T9400_STANDARDREPORT_find_by_ReportKey", arParms, CommandType.StoredProcedure);

            if (result.Tables[0].Rows.Count == 0)
                return null;

            DataRow dr = result.Tables[0].Rows[0];
            StandardReportVO vo = new StandardReportVO();
            populateVO(vo, dr, true);

            return vo;
        }

        /// <summary>
        /// Same as findByKey, but matched on the report URL.
        /// </summary>
        public StandardReportVO findByReportUrl(string pReportUrl, string pReportListSiteKey)
        {
            SqlParameter[] arParms = new SqlParameter[] { 
                SqlHelper.createSqlParameter("@REPORTURL_9400", SqlDbType.NVarChar, pReportUrl),
                SqlHelper.createSqlParameter("@KEY_0023_REPORTLISTSITE", SqlDbType.NVarChar, pReportListSiteKey)
            };

            DataSet result = SqlHelper.ExecuteDataset("proc_T9400_STANDARDREPORT_find_by_ReportUrl", arParms, CommandType.StoredProcedure);

            if (result.Tables[0].Rows.Count == 0)
                return null;

            DataRow dr = result.Tables[0].Rows[0];
            StandardReportVO vo = new StandardReportVO();
            populateVO(vo, dr, true);

            return vo;
        }

        /// <summary>
        /// pReportGroup must not be null, since its Id is read. No rows give an empty list.
        /// </summary>
        public List<StandardReportVO> list(ReportGroupVO pReportGroup)
        {
            List<StandardReportVO> list = new List<StandardReportVO>();
            SqlParameter[] arParms = new SqlParameter[] {
                SqlHelper.createSqlParameter("@ID_9402_REPORTGROUP", SqlDbType.UniqueIdentifier, pReportGroup.Id) 
            };

            DataSet result = SqlHelper.ExecuteDataset("proc_T9400_STANDARDREPORT_find_for_ReportGroup", arParms, CommandType.StoredProcedure);

            foreach (DataRow dr in result.Tables[0].Rows)
            {
                StandardReportVO vo = new StandardReportVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }

            return list;
        }

        /// <summary>
        /// Unlike the other list methods, this one returns null instead of an empty list when
        /// nothing is found, so callers must check for null.
        /// </summary>
        public List<StandardReportVO> list(ReportListVO reportList, ReportTypeVO reportType)
        {
            SqlParameter[] arParms = new SqlParameter[] {
                SqlHelper.createSqlParameter("@ID_9404_REPORTLIST", SqlDbType.UniqueIdentifier, getParameterValue(reportList)),
                SqlHelper.createSqlParameter("@ID_0023_REPORTTYPE", SqlDbType.UniqueIdentifier, getParameterValue(reportType)),
            };

            DataSet result = SqlHelper.ExecuteDataset("proc_T9400_STANDARDREPORT_find_for_ReportList", arParms, CommandType.StoredProcedure);

            if (result == null || result.Tables.Count == 0 || result.Tables[0].Rows.Count == 0)
                return null;

            List<StandardReportVO> list = new List<StandardReportVO>();

            foreach (DataRow dr in result.Tables[0].Rows)
            {
                StandardReportVO vo = new StandardReportVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }

            return list;
        }

        /// <summary>
        /// Runs the list procedure without parameters; no rows give an empty list.
        /// </summary>
        public List<StandardReportVO> list()
        {
            List<StandardReportVO> list = new List<StandardReportVO>(); ;
            DataSet result = SqlHelper.ExecuteDataset("proc_T9400_STANDARDREPORT_list", null, CommandType.StoredProcedure);

            foreach (DataRow dr in result.Tables[0].Rows)
            {
                StandardReportVO vo = new StandardReportVO();
                this.populateVO(vo, dr, true);
                list.Add(vo);
            }

            return list;
        }

        public bool delete(StandardReportVO pVO, UserVO pChangeUser)
        {
            int retVal = 0;

            // An empty login name is sent as NULL; pChangeUser.LoginName itself must not be null.
            SqlParameter[] arParms = new SqlParameter[] { 
                SqlHelper.createSqlParameter("@ID_9400", SqlDbType.UniqueIdentifier, pVO.Id), 
                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName) 
            };

            retVal = SqlHelper.ExecuteNonQuery("proc_T9400_STANDARDREPORT_delete", arParms, CommandType.StoredProcedure);

            return true;
        }

        /// <summary>
        /// pVO.Type, Format and DescInfo must all be set, because their members are read while the
        /// parameters are built; a null RSSetting is sent as NULL.
        /// </summary>
        public bool save(StandardReportVO pVO, UserVO pChangeUser)
        {
            List<SqlParameter> pList = new List<SqlParameter>();

            // The ID is in/out and is read back from index 0 after the call, so it has to stay the
            // first parameter added.
            pList.Add(SqlHelper.createSqlParameter("@ID_9400", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            pList.Add(SqlHelper.createSqlParameter("@ID_9401_RSSETTING", SqlDbType.UniqueIdentifier, pVO.RSSetting == null ? null : pVO.RSSetting.Id));
            pList.Add(SqlHelper.createSqlParameter("@ID_0023_REPORTTYPE", SqlDbType.UniqueIdentifier, pVO.Type.Id));
            pList.Add(SqlHelper.createSqlParameter("@KEY_9400", SqlDbType.NVarChar, 200, pVO.Key));
            pList.Add(SqlHelper.createSqlParameter("@NAME_9400", SqlDbType.NVarChar, 500, pVO.Name));
            pList.Add(SqlHelper.createSqlParameter("@DESC_9400", SqlDbType.NVarChar, -1, pVO.Description));
            pList.Add(SqlHelper.createSqlParameter("@ATTRIBS_9400", SqlDbType.Xml, -1, composeAttributes(pVO))); // xml
            pList.Add(SqlHelper.createSqlParameter("@REPORTURL_9400", SqlDbType.NVarChar, -1, pVO.ReportUrl));
            pList.Add(SqlHelper.createSqlParameter("@RSREPORTPATH_9400", SqlDbType.NVarChar, -1, pVO.RSReportPath));
            pList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            pList.Add(SqlHelper.createSqlParameter("@DESCRIPTION_9400", SqlDbType.Xml, -1, composeDescription(pVO)));
            pList.Add(SqlHelper.createSqlParameter("@MIMETYPE_9400", SqlDbType.NVarChar, 200, pVO.MimeType));
            pList.Add(SqlHelper.createSqlParameter("@DATA_9400", SqlDbType.Xml, -1, pVO.Data));
            pList.Add(SqlHelper.createSqlParameter("@DEFAULTZOOM_9400", SqlDbType.NVarChar, 20, pVO.DefaultZoom));
            pList.Add(SqlHelper.createSqlParameter("@ZIPDATA_9400", SqlDbType.VarBinary, pVO.ZipData));
            pList.Add(SqlHelper.createSqlParameter("@AUTOREFRESH_IN_SECONDS_9400", SqlDbType.Int, pVO.AutorefreshTime));

            SqlParameter[] arParms = pList.ToArray();

            int records = SqlHelper.ExecuteNonQuery("proc_T9400_STANDARDREPORT_save", arParms, CommandType.StoredProcedure);

            // After the call this holds the ID of the saved row, which the procedure may have just
            // created.
            pVO.Id = (Guid)arParms[0].Value;

            return true;
        }

        /// <summary>
        /// Reads the first column of the first row. It returns 0 when there is no row or the value
        /// does not parse as an int; a NULL cell comes back as DBNull, whose ToString is empty, so
        /// TryParse fails and 0 is returned.
        /// </summary>
        public int GetCRC(StandardReportVO vo)
        {
            SqlParameter[] arParms = new SqlParameter[] { 
                SqlHelper.createSqlParameter("@ID_9400", SqlDbType.UniqueIdentifier, vo.Id), 
            };

            DataSet result = SqlHelper.ExecuteDataset("proc_T9400_STANDARDREPORT_getCRC", arParms, CommandType.StoredProcedure);

            if (result.Tables[0].Rows.Count == 0)
                return 0;

            var value = result.Tables[0].Rows[0][0];
            if (value == null)
                return 0;

            int resultInt = 0;
            int.TryParse(value.ToString(), out resultInt);

            return resultInt;
        }

        #endregion
    }
}
