/*
 * Maps search-configuration value objects from the core layer into the admin tool's ATConfig
 * types, and also maps periods. CreateATConfigVO copies the scalar fields and reduces the
 * referenced type and period to a key and an Id. It stores the XML data as its outer XML text.
 * Each org unit, user and group entry goes through the smaller factory methods below. Every method
 * returns null for a null input.
 */
using welvolor.dalnetix.Core.Values.SearchConfig;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.TerritoryManager;
using System;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.Periods;
using TelsaVio.Core.Values;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class TerritoryManagerFactory
    {
        public static ATConfigVO CreateATConfigVO(SearchConfigVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            ATConfigVO atConfigVO = new ATConfigVO
            {
                Id = proxyObject.Id,
                Name = proxyObject.Caption,
                Description = proxyObject.Description,
                IsForPrint = proxyObject.VersionForPrint,
                ShowAllExpenses = proxyObject.ShowAllExpenses,
                IsReadOnly = proxyObject.IsReadOnly,
                Priority = proxyObject.Priority,
            };

            // Data exposes OuterXml, so it is an XML node; its serialized markup is stored, and
            // XmlData stays unset when there is no data.
            if (proxyObject.Data != null)
            {
                atConfigVO.XmlData = proxyObject.Data.OuterXml;
            }

            if (proxyObject.Type != null)
            {
                // The type is kept as its TypeKey, not its Id.
                atConfigVO.Type = proxyObject.Type.TypeKey;
            }

            if (proxyObject.Period != null)
            {
                atConfigVO.PeriodId = proxyObject.Period.Id;
            }

            // Org units are appended to the list ATConfigVO already holds, while users and groups
            // below replace their lists. OrgUnits must therefore be non-null on a new ATConfigVO.
            if (proxyObject.OrgUnits != null)
            {
                foreach (SearchConfigOrgUnitVO searchConfigOrgUnitVO in proxyObject.OrgUnits)
                {
                    // A null entry in OrgUnits adds a null item, because CreateATConfigOrgUnitVO
                    // returns null for it.
                    atConfigVO.OrgUnits.Add(CreateATConfigOrgUnitVO(searchConfigOrgUnitVO));
                }
            }

            // A missing or empty user list, like the group list below, leaves the ATConfigVO
            // default in place; only non-empty lists are converted.
            if (proxyObject.Users != null && proxyObject.Users.Count > 0)
            {
                // Select passes each entry to CreateATConfigUserVO, so null entries become null
                // items in the new list.
                atConfigVO.Users = proxyObject.Users.Select(CreateATConfigUserVO).ToList();
            }

            if (proxyObject.UserGroups != null && proxyObject.UserGroups.Count > 0)
            {
                atConfigVO.UserGroups = proxyObject.UserGroups.Select(CreateATConfigGroupVO).ToList();
            }

            return atConfigVO;
        }

        public static ATConfigOrgUnitVO CreateATConfigOrgUnitVO(SearchConfigOrgUnitVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            // OrgUnit and Config are read without null checks, so both must be set on each org
            // unit entry.
            return new ATConfigOrgUnitVO
            {
                Id = proxyObject.Id,
                OrgUnitId = proxyObject.OrgUnit.Id,
                ConfigId = proxyObject.Config.Id,
                Sorder = proxyObject.Sorder
            };
        }

        public static ATConfigUserVO CreateATConfigUserVO(SearchConfigUserVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            ATConfigUserVO atConfigUserVo = new ATConfigUserVO();
            atConfigUserVo.Id = proxyObject.Id;
            // Config and User are optional here; a missing one leaves its Id at the default.
            // Groups below follow the same rule.
            if (proxyObject.Config != null)
            {
                atConfigUserVo.SearchConfigId = proxyObject.Config.Id;
            }

            if (proxyObject.User != null)
            {
                atConfigUserVo.UserId = proxyObject.User.Id;
            }
            return atConfigUserVo;
        }

        public static ATConfigGroupVO CreateATConfigGroupVO(SearchConfigUserGroupVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            ATConfigGroupVO atConfigGroupVo = new ATConfigGroupVO();
            atConfigGroupVo.Id = proxyObject.Id;
            if (proxyObject.Config != null)
            {
                atConfigGroupVo.SearchConfigId = proxyObject.Config.Id;
            }

            if (proxyObject.Group != null)
            {
                atConfigGroupVo.GroupId = proxyObject.Group.Id;
            }

            return atConfigGroupVo;
        }

        public static PeriodVO CreateATPeriodVO(welvolor.dalnetix.Core.Values.PeriodVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            // The period keeps its Id and copies its name and date range unchanged.
            PeriodVO atPeriodVO = new PeriodVO(proxyObject.Id)
            {
                Name = proxyObject.Name,
                DateFrom = proxyObject.DateFrom,
                DateTo = proxyObject.DateTo
            };
            return atPeriodVO;
        }
    }
}
