/*
 * Builds Syncfusion XlsIO worksheets from report item objects and converts report descriptions and
 * display formats to and from `<data>` XML strings. List reports reflect over the public
 * properties of the first item's type, sorted by metadata token, to write one bold header per
 * property in row HEADERS. Each item then fills one row starting at row DATA. Map reports instead
 * write a cross-table of item names against column texts, marking hits with "x". Both report paths
 * start from a sheet whose row 1 holds the report name, a timestamp and the parameters, and both
 * end in FinalizeWorkSheet, which autofits the header columns. The XML parse methods catch every
 * exception, write it to Trace and keep whatever they had already filled in.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Drawing;
using Syncfusion.XlsIO;
using System.Xml;
using Seltevan.Common.Utils;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.ReportManagement;
using Welvolor.Dalnetix.AdminTool.VO.ReportGenerator;
using ReportVO = Welvolor.Dalnetix.AdminTool.VO.ReportGenerator.ReportVO;

namespace Welvolor.Dalnetix.AdminTool.BLHelper
{
    /// <summary>
    /// Class which generates reports. It takes e.g. list of item vos and it reports all public properties to report.
    /// </summary>
    public class ReportGeneratorHelper
    {
        /// <summary>
        /// Row numbers are 1-based, as XlsIO Range[row, column] uses them. HEADERS is the header
        /// row and DATA is the first item row, so the item at list index i goes to row i + DATA;
        /// for example, the third item (i = 2) lands in row 8.
        /// </summary>
        public const int HEADERS = 5;
        public const int DATA = 6;

        /// <summary>
        /// Generates list item report
        /// </summary>
        /// <param name="pList">List item a generates report</param>
        /// <param name="pParameters">Parameters applied on report (e.g. user name = peter)</param>
        public static IWorksheet generateListReport(List<ReportItemVO> pList, ReportVO.ReportType pEnum, String pParameters)
        {
            /// empty frame
            if (pList.Count == 0)
            {
                // With no items there is no type to reflect on, so the sheet gets only its title
                // row: no header row, no data and no autofit.
                return InitEmptySheet(pEnum, pParameters);
            }

            // Headers come from the first item's runtime type. Later rows line up with them only
            // when each item's sorted property list matches that type's.
            IWorksheet sheet = InitWorkSheet(pList[0].GetType(), pEnum, pParameters);
            
            for (int i = 0; i < pList.Count; i++)
            {
                // n is the 1-based column cursor and is reset for every item. Each branch below
                // advances it exactly once per property, so the k-th sorted property (0-based)
                // always lands in column k + 1, under the header InitWorkSheet wrote for it.
                int n = 1;
                ReportItemVO item = pList[i];

                // used for sort the report columns, to keep good order for any language
                List<System.Reflection.PropertyInfo> props = new List<System.Reflection.PropertyInfo>(item.GetType().GetProperties());
                // GetProperties does not promise any order, so properties are sorted by
                // MetadataToken. InitWorkSheet uses the same sort, which keeps the data columns
                // aligned with the headers.
                props.Sort(delegate (System.Reflection.PropertyInfo a, System.Reflection.PropertyInfo b)
                {
                    return a.MetadataToken.CompareTo(b.MetadataToken);
                });

                // Holds whether the previous property handled by the plain-value branch matched
                // the value above it in its column. It starts as true, so a row's first such
                // property can already be left blank.
                bool lastItemSame = true;
                foreach (System.Reflection.PropertyInfo prop in props)
                {
                    DateTime d;
                    object value = prop.GetValue(item, null);
                    // Dates are written as ToLongDateString text, which depends on the current
                    // culture.
                    if (value is DateTime)
                    {
                        d = (DateTime)value;
                        sheet.Range[i + DATA, n++].Value = d.ToLongDateString();
                    }
                    else
                    {
                        value = prop.GetValue(item, null);
                        if (value is bool)
                        {
                            bool b = (bool)value;
                            // Booleans are written as the literal text "yes" or "no".
                            sheet.Range[i + DATA, n++].Text = (b ? "yes" : "no");
                        }
                        else
                        {
                            // A List<string> is joined with bare commas, for example ["a","b"]
                            // becomes "a,b". Other collection types fall through to ToString
                            // below.
                            List<string> propList = prop.GetValue(item, null) as List<string>;
                            if (propList != null)
                            {
                                string s = String.Join(",", propList);
                                sheet.Range[i + DATA, n++].Text = s;
                            }
                            else
                            {
                                // Compares the value's string with the nearest non-empty cell
                                // found by searching upward from this row in the same column. A
                                // null value never counts as the same.
                                bool sameAsOneAbove = ((prop.GetValue(item, null) != null) && (prop.GetValue(item, null).ToString() == GetLastValueInColumnForCell(sheet, i + DATA, n)));
                                // skipThis is true when this value repeats the one above but the
                                // previous plain-value property in the row did not repeat its own.
                                bool skipThis = (sameAsOneAbove && (!lastItemSame));

                                // The cell is left blank only when the property reports
                                // IsSpecialName, its value repeats the one above, and the previous
                                // plain-value property also repeated. For example, if column 2
                                // already matched and column 3 shows "Sales" both above and now,
                                // column 3 stays empty. The column still advances.
                                if ((prop.IsSpecialName && sameAsOneAbove) && !skipThis)
                                {
                                    n++;
                                }
                                else
                                {
                                    // Null values are written as an empty string rather than left
                                    // unset.
                                    sheet.Range[i + DATA, n++].Text = prop.GetValue(item, null)?.ToString() ?? string.Empty;
                                }

                                // Only this branch updates the flag, so DateTime, bool and list
                                // columns do not reset it.
                                lastItemSame = sameAsOneAbove;
                            }
                        }
                    }
                }
            }

            // Autofits every column whose header cell in row HEADERS is non-empty, counting from
            // column A.
            sheet = FinalizeWorkSheet(sheet);
            return sheet;
        }

        /// <summary>
        /// Generates list item report
        /// </summary>
        /// <param name="pList">List item a generates report</param>
        public static IWorksheet generateListReport(List<ReportItemVO> pList, ReportVO.ReportType pType)
        {
            // Passes an empty parameter string, so cell C1 ends up blank.
            return generateListReport(pList, pType, string.Empty);
        }

        /// <summary>
        /// Generates map report
        /// </summary>
        public static IWorksheet generateMapReport(List<MapReportColumnVO> pColumns, List<MapReportItemVO> pItems, string pParameters, ReportVO.ReportType pType)
        {
            // Starts from the title-only sheet, because map headers come from pColumns and not
            // from reflection.
            IWorksheet sheet = InitEmptySheet(pType, pParameters);

            // The backslash marks column A as the row-label column of the cross-table. It also
            // keeps A5 non-empty, so FinalizeWorkSheet's header loop, which stops at the first
            // empty header cell, reaches the column headers.
            sheet.Range[HEADERS, 1].Text = @"\";

            // Column headers start in column B, since column A holds the item names.
            int j = 2;
            foreach (MapReportColumnVO column in pColumns)
            {
                sheet.Range[HEADERS, j].Text = column.Text;
                sheet.Range[HEADERS, j].CellStyle.Font.Bold = true;
                // A note row is written under each header only for types that have a note title;
                // at present only GeoUnitsReport has one.
                if (!string.IsNullOrEmpty(GetNote1TitleForType(pType)))
                {
                    sheet.Range[HEADERS + 1, j].Text = column.Note1;
                    sheet.Range[HEADERS + 1, j].CellStyle.Font.Italic = true;
                }

                if (!string.IsNullOrEmpty(GetNote2TitleForType(pType)))
                {
                    sheet.Range[HEADERS + 2, j].Text = column.Note2;
                    sheet.Range[HEADERS + 2, j].CellStyle.Font.Italic = true;
                }

                j++;
            }

            // print items
            int i = 6;
            // Item rows start at row 6, one below HEADERS. When note titles exist, they take rows
            // 6 and 7 in column A, beside the notes under each header, and push the items down.
            // For example, GeoUnitsReport items start at row 8, while other types start at row 6.
            if (!string.IsNullOrEmpty(GetNote1TitleForType(pType)))
            {
                sheet.Range[i, 1].Text = GetNote1TitleForType(pType);
                sheet.Range[i++, 1].CellStyle.Font.Italic = true;
            }

            if (!string.IsNullOrEmpty(GetNote2TitleForType(pType)))
            {
                sheet.Range[i, 1].Text = GetNote2TitleForType(pType);
                sheet.Range[i++, 1].CellStyle.Font.Italic = true;
            }

            // Each item takes one row, with its Name in column A and then one cell per column in
            // the same order as the headers.
            foreach (MapReportItemVO item in pItems)
            {
                j = 1;
                sheet.Range[i, j++].Text = item.Name;

                foreach (MapReportColumnVO column in pColumns)
                {
                    // The match is on the column's Text, so two columns with the same text are
                    // both marked for an item that contains it.
                    if (item.Values.Contains(column.Text))
                    {
                        sheet.Range[i, j].Text = "x";
                    }
                    j++;
                }
                i++;
            }

            // Column A has its backslash, so autofit covers column A and then every column header
            // up to the first empty one.
            sheet = FinalizeWorkSheet(sheet);
            return sheet;
        }

        /// <summary>
        /// Each call creates its own ExcelEngine and a new worksheet. It writes the same title row
        /// as InitEmptySheet and then one bold header per property of pType.
        /// </summary>
        private static IWorksheet InitWorkSheet(Type pType, ReportVO.ReportType pReportType, String pParameters)
        {
            ExcelEngine engine = new ExcelEngine();
            IWorksheet sheet = engine.Excel.Worksheets.Create();
            sheet.Name = mapEnumToName(pReportType);

            sheet.Range["A1"].Text = "AdminTool " + mapEnumToName(pReportType);
            // Uses local time, formatted with the current culture.
            sheet.Range["B1"].Text = "Generated at " + DateTime.Now.ToString();
            sheet.Range["C1"].Text = pParameters;

            // The header column counter is 1-based, matching the cursor n that generateListReport
            // uses for the data cells.
            int i = 1;
            // used for sort the report columns, to keep good order for any language
            List<System.Reflection.PropertyInfo> props = new List<System.Reflection.PropertyInfo>(pType.GetProperties());
            props.Sort(delegate (System.Reflection.PropertyInfo a, System.Reflection.PropertyInfo b)
            {
                return a.MetadataToken.CompareTo(b.MetadataToken);
            });

            foreach (System.Reflection.PropertyInfo prop in props)
            {
                sheet.Range[HEADERS, i].Text = prop.Name;
                sheet.Range[HEADERS, i].CellStyle.Font.Bold = true;
                i++;
            }

            return sheet;
        }

        /// <summary>
        /// Creates a worksheet with only the title row (A1 name, B1 timestamp, C1 parameters). It
        /// serves empty list reports and is the base of map reports.
        /// </summary>
        private static IWorksheet InitEmptySheet(ReportVO.ReportType pEnum, string pParameters)
        {

            ExcelEngine engine = new ExcelEngine();
            IWorksheet sheet = engine.Excel.Worksheets.Create();
            sheet.Name = mapEnumToName(pEnum);

            sheet.Range["A1"].Text = "AdminTool " + mapEnumToName(pEnum);
            sheet.Range["B1"].Text = "Generated at " + DateTime.Now.ToString();
            sheet.Range["C1"].Text = pParameters;

            return sheet;
        }

        /// <summary>
        /// Walks row HEADERS from column 1 and stops at the first empty cell, so a gap in the
        /// header row leaves the columns after it un-fitted. It returns the same sheet instance it
        /// was given.
        /// </summary>
        private static IWorksheet FinalizeWorkSheet(IWorksheet pSheet)
        {
            for (int i = 1; !string.IsNullOrEmpty(pSheet.Range[HEADERS, i].Value); i++)
            {
                pSheet.AutofitColumn(i);
            }

            return pSheet;
        }

        /// <summary>
        /// Map enums to names
        /// </summary>
        public static string mapEnumToName(ReportVO.ReportType pType)
        {
            // Any type without a case, including values added to the enum later, falls through to
            // the generic name "Report".
            switch (pType)
            {
                case ReportVO.ReportType.UserDetailReport: return "User detail report";
                case ReportVO.ReportType.QuestionairesReport: return "Call report report";
                case ReportVO.ReportType.UserGroupReport: return "User - group assignment report";
                case ReportVO.ReportType.OrgUnitReport: return "OrgUnit - user history report";
                case ReportVO.ReportType.ProfilesReport: return "Profiles report";
                case ReportVO.ReportType.GroupsToBUReport: return "Groups to OU assignment report";
                case ReportVO.ReportType.QuestionAnswerReport: return "Questions-answers report";
                case ReportVO.ReportType.ListItemReport: return "Lists-items report";
                case ReportVO.ReportType.TerritoryManagementReport: return "Territory management report";
                case ReportVO.ReportType.CostCentersReportList: return "Cost centers report";
                // The list and map variants of the cost centers report share one display name and
                // therefore one sheet name.
                case ReportVO.ReportType.CostCentersReportMap: return "Cost centers report";
                case ReportVO.ReportType.GeoUnitsReport: return "Geo units report";
                case ReportVO.ReportType.HPManagerReport: return "HP manager report";
                case ReportVO.ReportType.BudgetReport: return "Budget report";
                case ReportVO.ReportType.CostCentersListAll: return "Cost centers list all report";
            }

            return "Report";
        }

        /// <summary>
        /// Map report type to enum
        /// </summary>
        public static ReportVO.ReportType mapTypeToEnum(Type pType)
        {
            // Matches only exact types, so a subclass of a listed VO is not recognised and falls
            // to the default.
            if (pType == typeof(UserDetailReportItemVO))
                return ReportVO.ReportType.UserDetailReport;
            if (pType == typeof(UserGroupReportItemVO))
                return ReportVO.ReportType.UserGroupReport;
            if (pType == typeof(QuestionaireReportItemVO))
                return ReportVO.ReportType.QuestionairesReport;
            if (pType == typeof(QuestionAnswerReportItemVO))
                return ReportVO.ReportType.QuestionAnswerReport;
            if (pType == typeof(TerritoryManagementReportItemVO))
                return ReportVO.ReportType.TerritoryManagementReport;
            if (pType == typeof(ProfilesReportItemVO))
                return ReportVO.ReportType.ProfilesReport;
            if (pType == typeof(OrgUnitReportItemVO))
                return ReportVO.ReportType.OrgUnitReport;
            if (pType == typeof(ListItemReportItemVO))
                return ReportVO.ReportType.ListItemReport;
            if (pType == typeof(GroupsToBUReportItemVO))
                return ReportVO.ReportType.GroupsToBUReport;
            if (pType == typeof(CostCentersReportItemVO))
                return ReportVO.ReportType.CostCentersReportList;
            if (pType == typeof(HPManagerReportItemVO))
                return ReportVO.ReportType.HPManagerReport;
            if (pType == typeof(BudgetReportItemVO))
                return ReportVO.ReportType.BudgetReport;

            // Every unmatched type, for example ReportItemVO itself, is reported as
            // QuestionAnswerReport.
            return ReportVO.ReportType.QuestionAnswerReport;
        }

        /// <summary>
        /// Map enum to type
        /// </summary>
        public static Type mapEnumToType(ReportVO.ReportType pEnum)
        {
            // Not the exact inverse of mapTypeToEnum. Report types with no case here, such as
            // CostCentersReportMap, GeoUnitsReport, HPManagerReport and BudgetReport, map to the
            // base ReportItemVO.
            switch (pEnum)
            {
                case ReportVO.ReportType.UserDetailReport:  return typeof(UserDetailReportItemVO);
                case ReportVO.ReportType.QuestionairesReport: return typeof(QuestionaireReportItemVO);
                case ReportVO.ReportType.UserGroupReport: return typeof(UserGroupReportItemVO);
                case ReportVO.ReportType.OrgUnitReport: return typeof(OrgUnitReportItemVO);
                case ReportVO.ReportType.ProfilesReport: return typeof(ProfilesReportItemVO);
                case ReportVO.ReportType.GroupsToBUReport: return typeof(GroupsToBUReportItemVO);
                case ReportVO.ReportType.QuestionAnswerReport: return typeof(QuestionAnswerReportItemVO);
                case ReportVO.ReportType.ListItemReport: return typeof(ListItemReportItemVO);
                case ReportVO.ReportType.TerritoryManagementReport: return typeof(TerritoryManagementReportItemVO);
                case ReportVO.ReportType.CostCentersReportList: return typeof(CostCentersReportItemVO);
                default: return typeof(ReportItemVO);
            }
        }

        /// <summary>
        /// Walks upward from row pi in column pj and returns the first non-empty cell Value, or an
        /// empty string if none is found. For example, with pi = 8, an empty row 8 and row 7, and
        /// "A" in row 6, it returns "A". The search starts at pi itself, so a cell that is already
        /// filled matches itself.
        /// </summary>
        private static string GetLastValueInColumnForCell(IWorksheet pSheet, int pi, int pj)
        {
            string result = string.Empty;
            for (int i = pi; i >= 0; i--)
            {
                if (!string.IsNullOrEmpty(pSheet.Range[i, pj].Value))
                {
                    result = pSheet.Range[i, pj].Value;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the title of the first note row in map reports; a non-empty result also turns on
        /// the per-column Note1 cells.
        /// </summary>
        private static string GetNote1TitleForType(ReportVO.ReportType pType)
        {
            switch (pType)
            {
                case ReportVO.ReportType.GeoUnitsReport: return "Org unit";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the title of the second note row; a non-empty result also turns on the
        /// per-column Note2 cells.
        /// </summary>
        private static string GetNote2TitleForType(ReportVO.ReportType pType)
        {
            switch (pType)
            {
                case ReportVO.ReportType.GeoUnitsReport: return "Person type";
            }

            return string.Empty;
        }



        /// <summary>
        /// Static function which parses description and moves properties into pReport description.
        /// </summary>
        /// <param name="pReport">Report to parsing</param>
        public static void ParseDescription(VO.ReportManagement.ReportVO pReport)
        {
            // Null or empty XML leaves the report unchanged.
            if (string.IsNullOrEmpty(pReport.XmlDescription))
            {
                return;
            }

            XmlDocument doc = new XmlDocument();

            // Entries are appended to pReport.Descriptions, so existing entries stay. A failure
            // such as malformed XML, or a missing data or descriptions node causing a null
            // dereference, is only traced, and any entries added before it remain.
            try
            {
                doc.LoadXml(pReport.XmlDescription);
                XmlNode mainEl = doc.SelectSingleNode(@"/data");

                XmlNode descriptions = mainEl.SelectSingleNode(@"descriptions");
                foreach (XmlNode n in descriptions.SelectNodes(@"desc"))
                {
                    // Passes "en-US" as the default argument for a desc node's lang attribute.
                    string lang = XmlHelper.getNodeStringAttributeValue(n, "lang", "en-US");
                    string description = XmlHelper.getNodeValue(n, string.Empty);
                    pReport.Descriptions.Add(new ReportDescriptionVO() { Lang = lang, Description = description });
                }

                // Reads the layout that SerializeXmlDescription writes; the notes element is not
                // read back.
                descriptions = mainEl.SelectSingleNode(@"documentationPath");
                pReport.DocumentationPath = XmlHelper.getNodeValue(descriptions, string.Empty);
            }
            catch (Exception e)
            {
                String errMessage = "Error parsing DESCRIPTION for STANDARDREPORT (name: {0}, id: {1})\nException: {2}\nXml: {3}";
                Trace.WriteLine(String.Format(errMessage, pReport.Name, pReport.Id, e.Message, pReport.XmlDescription));
            }
        }

        /// <summary>
        /// Static function which parses xml description of the format into FormatVO
        /// </summary>
        /// <param name="formatXML">Xml description of format</param>
        public static FormatVO ParseFormat(string formatXML)
        {
            // Returns null only for empty input. Otherwise a FormatVO is always returned, even
            // after a parse failure, holding whatever fields were set before the failure.
            if (string.IsNullOrEmpty(formatXML))
            {
                return null;
            }

            FormatVO format = new FormatVO();

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(formatXML);
                XmlNode mainEl = doc.SelectSingleNode(@"/data");

                XmlNode hardInfos = mainEl.SelectSingleNode(@"format");
                format.FontItalic = XmlHelper.getNodeYesNoAttributeValue(hardInfos, "italic");
                format.FontBold = XmlHelper.getNodeYesNoAttributeValue(hardInfos, "bold");
                format.FontUnderline = XmlHelper.getNodeYesNoAttributeValue(hardInfos, "underline");
                format.FontSize = XmlHelper.getNodeIntAttributeValue(hardInfos, "fontsizediff");

                // Each color is parsed in its own try block, so a missing or invalid color falls
                // back to Color.Empty's ARGB without stopping the rest. SerializeXmlFormat treats
                // that value as "no color" and omits the attribute.
                try
                {
                    format.FontColorArgb = ColorTranslator.FromHtml(XmlHelper.getNodeStringAttributeValue(hardInfos, "forecolor")).ToArgb();
                }
                catch
                {
                    format.FontColorArgb = Color.Empty.ToArgb();
                }

                try
                {
                    format.BgColorArgb = ColorTranslator.FromHtml(XmlHelper.getNodeStringAttributeValue(hardInfos, "backcolor")).ToArgb();
                }
                catch
                {
                    format.BgColorArgb = Color.Empty.ToArgb();
                }

                format.FontItalic = XmlHelper.getNodeYesNoAttributeValue(hardInfos, "italic");

                hardInfos = mainEl.SelectSingleNode(@"image");
                // The icon is Base64-decoded only when the image node exists and its size
                // attribute is above 0.
                if ((hardInfos != null) && (XmlHelper.getNodeIntAttributeValue(hardInfos, "size") > 0))
                {
                    format.Icon = Convert.FromBase64String(XmlHelper.getNodeValue(hardInfos));
                }

                // Kept in its own try block because hardInfos is null here when the XML has no
                // image node.
                try { format.IconMimeType = XmlHelper.getNodeStringAttributeValue(hardInfos, "image-mime-type"); }
                catch { format.IconMimeType = ""; }

                hardInfos = mainEl.SelectSingleNode(@"native-dashboard-icon");
                if( hardInfos != null )
                {
                    format.NativeDashboardIconName = XmlHelper.getNodeValue(hardInfos);
                }
            }
            catch (Exception e)
            {
                String errMessage = "Error parsing ATTRIB for DFITEM (name: {0}, id: {1})\nException: {2}\nXml: {3}";
                Trace.WriteLine(String.Format(errMessage, string.Empty, string.Empty, e.Message, formatXML));
            }
            return format;
        }

        /// <summary>
        /// Static helper function which serializes descriptions of the report in the new format.
        /// </summary>
        /// <param name="pReport">Report to serialize attributes</param>
        /// <returns>String with serialized attributes</returns>
        public static string SerializeXmlDescription(VO.ReportManagement.ReportVO pReport)
        {
            // Writes `<data><descriptions><desc lang="…">text</desc>…</descriptions><notes/>`
            // followed by an optional documentationPath element, which is the layout
            // ParseDescription reads back.
            XmlDocument doc = new XmlDocument();

            XmlNode data = doc.CreateElement("data");
            doc.AppendChild(data);

            XmlNode descriptions = doc.CreateElement("descriptions");
            data.AppendChild(descriptions);

            foreach (ReportDescriptionVO descItem in pReport.Descriptions)
            {
                XmlNode description = doc.CreateElement("desc");
                XmlHelper.setNodeAttribute(description, "lang", descItem.Lang);
                description.InnerText = descItem.Description;

                descriptions.AppendChild(description);
            }

            XmlNode notes = doc.CreateElement("notes");
            data.AppendChild(notes);

            // The documentationPath element is written only for a non-empty path.
            if (!String.IsNullOrEmpty(pReport.DocumentationPath))
            {
                XmlHelper.setNodeSubNodeValue(data, @"documentationPath", pReport.DocumentationPath);
            }
            // InnerXml carries no XML declaration, only the data element.
            return doc.InnerXml;
        }

        /// <summary>
        /// Static helper function which serializes format in the new format.
        /// </summary>
        /// <param name="format">FormatVO to serialize attributes</param>
        /// <returns>String with serialized attributes</returns>
        public static string SerializeXmlFormat(FormatVO format)
        {
            // Only values that differ from the defaults are written: false flags, a zero size
            // difference and Color.Empty colors are left out. ParseFormat then reads those missing
            // attributes back through its helper calls and color fallbacks.
            XmlDocument doc = new XmlDocument();

            XmlNode data = doc.CreateElement("data");
            doc.AppendChild(data);

            XmlNode hardInfos = doc.CreateElement("format");
            data.AppendChild(hardInfos);

            if (format.FontItalic)
            {
                XmlHelper.setNodeAttribute(hardInfos, "italic", format.FontItalic);
            }
            if (format.FontUnderline)
            {
                XmlHelper.setNodeAttribute(hardInfos, "underline", format.FontUnderline);
            }
            if (format.FontBold)
            {
                XmlHelper.setNodeAttribute(hardInfos, "bold", format.FontBold);
            }
            if (format.FontSize != 0)
            {
                XmlHelper.setNodeAttribute(hardInfos, "fontsizediff", format.FontSize);
            }
            // Colors are stored as HTML strings through ColorTranslator.ToHtml, which ParseFormat
            // reverses with FromHtml.
            if (!format.FontColorArgb.Equals(Color.Empty.ToArgb()))
            {
                XmlHelper.setNodeAttribute(hardInfos, "forecolor", ColorTranslator.ToHtml(Color.FromArgb(format.FontColorArgb)));
            }
            if (!format.BgColorArgb.Equals(Color.Empty.ToArgb()))
            {
                XmlHelper.setNodeAttribute(hardInfos, "backcolor", ColorTranslator.ToHtml(Color.FromArgb(format.BgColorArgb)));
            }

            if (format.Icon != null)
            {
                // The image element carries the byte count in "size", which ParseFormat requires
                // to be above 0, and the MIME type. Its Base64 content is then added as CDATA
                // through the helper on the "image" subnode.
                hardInfos = doc.CreateElement("image");

                XmlHelper.setNodeAttribute(hardInfos, "size", format.Icon.Length);
                XmlHelper.setNodeAttribute(hardInfos, "image-mime-type", format.IconMimeType);
                data.AppendChild(hardInfos);

                XmlHelper.setNodeSubNodeCDataValue(data, @"image", Convert.ToBase64String(format.Icon));
            }

            // The null-conditional check means a null or empty name writes no
            // native-dashboard-icon element.
            if (format.NativeDashboardIconName?.Length > 0)
            {
                XmlHelper.setNodeSubNodeValue(data, @"native-dashboard-icon", format.NativeDashboardIconName);
            }

            return doc.InnerXml;
        }
    }
}
