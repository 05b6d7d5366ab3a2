/*
 * Maps core report value objects (reports, report server settings, report groups, group items,
 * lists, list items and list privileges) into the admin tool's report view objects. Each method
 * copies scalar fields directly. Referenced objects are flattened into their ids, keys or names,
 * and those fields keep their defaults when the reference is null. The report mapping also runs
 * ReportGeneratorHelper over the copied description and format XML, so its steps depend on being
 * done in order.
 */
using System;

using Welvolor.Dalnetix.AdminTool.VO.ReportManagement;
using Welvolor.Dalnetix.AdminTool.BLHelper;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using CoreReport = welvolor.dalnetix.Core.Values.Report;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public static class ReportFactory
    {
        public static ReportVO CreateATReportVO(CoreReport.StandardReportVO proxyObject)
        {
            // Below, a null URL, path, description or data string becomes an empty string, while
            // Type and RSSetting are optional and are only copied when present.
            ReportVO proxyVo = new ReportVO(proxyObject.Id) {
                Key = proxyObject.Key,
                MimeType = proxyObject.MimeType,
                Name = proxyObject.Name
            };

            if (proxyObject.Type != null)
            {
                proxyVo.ReportTypeId = proxyObject.Type.Id;
                proxyVo.ReportTypeKey = proxyObject.Type.TypeKey;
                proxyVo.ReportTypeName = proxyObject.Type.TypeName;
            }

            proxyVo.ReportUrl = proxyObject.ReportUrl != null ? proxyObject.ReportUrl : string.Empty;
            proxyVo.RSReportPath = proxyObject.RSReportPath != null ? proxyObject.RSReportPath : string.Empty;
            if (proxyObject.RSSetting != null)
            {
                proxyVo.RsId = proxyObject.RSSetting.Id;
            }

            proxyVo.XmlDescription = proxyObject.DescInfo.XMLTextDescriptions != null ? proxyObject.DescInfo.XMLTextDescriptions : string.Empty;
            // ParseDescription receives the VO itself, so XmlDescription must be assigned before
            // this call.
            ReportGeneratorHelper.ParseDescription(proxyVo);
            proxyVo.XmlFormat = proxyObject.XmlFormat;
            proxyVo.Format = ReportGeneratorHelper.ParseFormat(proxyVo.XmlFormat);
            // UseFormat is true only for a non-empty XmlFormat. A null or empty format string
            // leaves UseFormat false even if Format later gains a zoom.
            proxyVo.UseFormat = !String.IsNullOrEmpty(proxyVo.XmlFormat);

            // set default zoom from database
            if (proxyObject.DefaultZoom != null && proxyObject.DefaultZoom != string.Empty)
            {
                // A non-empty DefaultZoom overrides the parsed zoom, and a fresh FormatVO holds it
                // when ParseFormat gave null. For example, an empty XmlFormat with DefaultZoom
                // "100" yields UseFormat false and Format.Zoom "100".
                if (proxyVo.Format == null)
                {
                    proxyVo.Format = new FormatVO();
                }

                proxyVo.Format.Zoom = proxyObject.DefaultZoom;
            }

            proxyVo.Data = proxyObject.Data != null ? proxyObject.Data : string.Empty;
            proxyVo.IsSubreport = proxyObject.IsSubreport;
            proxyVo.RefreshTime = proxyObject.AutorefreshTime;
            return proxyVo;
        }

        public static RSSettingVO CreateATRSSettingVO(CoreReport.RSSettingVO proxyObject)
        {
            return new RSSettingVO(proxyObject.Id) {
                Name = proxyObject.Name,
                DomainEncoded = proxyObject.DomainEncoded,
                PwdEncoded = proxyObject.PwdEncoded,
                ServerUrl = proxyObject.ServerUrl,
                UserEncoded = proxyObject.UserEncoded
            };
        }

        public static ReportGroupVO CreateATReportGroupVO(CoreReport.ReportGroupVO proxyObject)
        {
            return new ReportGroupVO(proxyObject.Id) {
                DisplayDetail = proxyObject.IsDetailDisplayed,
                Name = proxyObject.Name
            };
        }

        public static ReportGroupItemVO CreateATReportGroupItemVO(CoreReport.ReportGroupItemVO proxyObject)
        {
            ReportGroupItemVO proxyVo = new ReportGroupItemVO(proxyObject.Id) {
                
            };

            // The report and group references are optional; when either is null, its id, name and
            // key fields keep their defaults.
            if (proxyObject.Report != null)
            {
                proxyVo.ReportId = proxyObject.Report.Id;
                proxyVo.ReportName = proxyObject.Report.Name;
                proxyVo.ReportKey = proxyObject.Report.Key;
            }
                        
            if (proxyObject.ReportGroup != null)
            {
                proxyVo.ReportGroupId = proxyObject.ReportGroup.Id;
            }

            proxyVo.SOrder = proxyObject.SOrder;

            return proxyVo;
        }

        public static ReportListVO CreateATReportListVO(CoreReport.ReportListVO proxyObject)
        {
            // Unlike the report mapping, only the parsed Format is set here; there is no UseFormat
            // flag and no default zoom.
            return new ReportListVO(proxyObject.Id) {
                Name = proxyObject.Name,
                XmlFormat = proxyObject.XmlFormat,
                Format = ReportGeneratorHelper.ParseFormat(proxyObject.XmlFormat)
            };
        }

        public static ReportListItemVO CreateATReportListItemVO(CoreReport.ReportListItemVO proxyObject)
        {
            ReportListItemVO proxyVo = new ReportListItemVO(proxyObject.Id) {                
            };

            // Only the ids of the referenced group and list are kept, and SOrder is copied
            // unchanged.
            if (proxyObject.ReportGroup != null)
            {
                proxyVo.ReportGroupId = proxyObject.ReportGroup.Id;
            }

            if (proxyObject.ReportList != null)
            {
                proxyVo.ReportListId = proxyObject.ReportList.Id;
            }

            proxyVo.SOrder = proxyObject.SOrder;

            return proxyVo;
        }
        
        public static ReportListPrivilegeVO CreateATReportListPrivilegeVO(CoreReport.ReportListPrivilegeVO proxyObject)
        {
            ReportListPrivilegeVO proxyVo = new ReportListPrivilegeVO(proxyObject.Id) {
            };

            // The list and role are reduced to their ids, and a null reference leaves the matching
            // id at its default.
            if (proxyObject.ReportList != null)
            {
                proxyVo.ListId = proxyObject.ReportList.Id;
            }

            if (proxyObject.Role != null)
            {
                proxyVo.RoleId = proxyObject.Role.Id;
            }

            return proxyVo;
        }
    }
}
