/*
 * Builds admin-tool value objects for profile groups, profile items, group rights and display
 * formats from two sources: raw DataRow records and the client-side DynFld objects. The methods
 * are static and keep no state, and most return null for a null source. The object-based group
 * conversion calls the right and format conversions, and the item conversion calls the format
 * conversion, so changes to those helpers reach both parents. DBNull columns are skipped. MinValue
 * and MaxValue dates become null or stay unassigned rather than being copied.
 */
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using TelsaVio.Core.Values;
using System;
using System.Data;
using System.Collections;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class ProfilesEditorFactory
    {
        /// <summary>
        /// Reads one group record by column name. ID_0060, ID_0002_BETYPE and SORDER_0060 are cast
        /// with no DBNull check, so those columns must hold values. The parent, the validity dates
        /// and the key are only assigned when the column is not DBNull.
        /// </summary>
        public static DFGroupVO CreateATDFGroupVO(DataRow proxyRow)
        {
            if (proxyRow == null) return null;
            DFGroupVO vo = new DFGroupVO((Guid)proxyRow["ID_0060"]);
            vo.Name = proxyRow["NAME_0060"].ToString();
            if (proxyRow["ID_0060_PARENT"] != DBNull.Value)
                vo.ParentId = (Guid)proxyRow["ID_0060_PARENT"];
            // A type value of 10 sets IsForPerson and 12 sets IsForInstitution, while any other
            // value sets neither flag. Neither flag is ever set back to false here.
            if ((int)proxyRow["ID_0002_BETYPE"] == 10) vo.IsForPerson = true;
            if ((int)proxyRow["ID_0002_BETYPE"] == 12) vo.IsForInstitution = true;
            // The flag is compared after ToUpper, so "a" also counts as active. A DBNull flag
            // turns into an empty string and reads as inactive.
            vo.Active = proxyRow["FLAG_0060"].ToString().ToUpper() == "A";
            vo.SortOrder = (int)proxyRow["SORDER_0060"];
            if (proxyRow["VALIDFROM_0060"] != DBNull.Value)
                vo.DateValidFrom = (DateTime)proxyRow["VALIDFROM_0060"];
            if (proxyRow["VALIDTO_0060"] != DBNull.Value)
                vo.DateValidTo = (DateTime)proxyRow["VALIDTO_0060"];
            if (proxyRow["KEY_0060"] != DBNull.Value)
                vo.KEY = (string)proxyRow["KEY_0060"];
            return vo;
        }

        /// <summary>
        /// Only re-applies the person and institution flags from the row's type column, and every
        /// other property of vo stays as it was. Because the flags are only ever set to true, a
        /// flag that is already true is never cleared. Neither argument is checked for null.
        /// </summary>
        public static void UpdateATDFGroupVO(DFGroupVO vo, DataRow proxyRow)
        {
            if ((int)proxyRow["ID_0002_BETYPE"] == 10) vo.IsForPerson = true;
            if ((int)proxyRow["ID_0002_BETYPE"] == 12) vo.IsForInstitution = true;
        }

        /// <summary>
        /// Builds an item from a row in the same way as the group version. The DATATYPE_0061 text
        /// must name a member of DynFldValueType, otherwise Enum.Parse throws.
        /// </summary>
        public static DFItemVO CreateATDFItemVO(DataRow proxyRow)
        {
            if (proxyRow == null) return null;
            DFItemVO vo = new DFItemVO((Guid)proxyRow["ID_0061"]);
            vo.Name = proxyRow["NAME_0061"].ToString();
            if (proxyRow["KEY_0061"]!=DBNull.Value)
                vo.Keys = (string)proxyRow["KEY_0061"];
            vo.GroupId = (Guid)proxyRow["ID_0060_DFGROUP"];
            vo.Type = (DFItemVO.DynFldValueType)Enum.Parse(typeof(DFItemVO.DynFldValueType), proxyRow["DATATYPE_0061"].ToString());

            // Active defaults to true when the row's table has neither flag column. FLAG_0061 is
            // preferred over FLAG_0001 when both exist.
            vo.Active = true;
            if (proxyRow.Table.Columns.Contains("FLAG_0061"))
                vo.Active = proxyRow["FLAG_0061"].ToString().ToUpper() == "A";
            else if (proxyRow.Table.Columns.Contains("FLAG_0001"))
                vo.Active = proxyRow["FLAG_0001"].ToString().ToUpper() == "A";

            vo.SortOrder = (int)proxyRow["SORDER_0061"];
            if (proxyRow["VALIDFROM_0061"] != DBNull.Value)
                vo.DateValidFrom = (DateTime)proxyRow["VALIDFROM_0061"];
            if (proxyRow["VALIDTO_0061"] != DBNull.Value)
                vo.DateValidTo = (DateTime)proxyRow["VALIDTO_0061"];
            if (proxyRow["REFRESHFROM_0061"] != DBNull.Value)
                vo.RefreshFrom = (DateTime)proxyRow["REFRESHFROM_0061"];
            if (proxyRow["REFRESHTO_0061"] != DBNull.Value)
                vo.RefreshTo = (DateTime)proxyRow["REFRESHTO_0061"];
            if (proxyRow["IS_DYNAMIC_0061"] != DBNull.Value)
                vo.IsDynamic = (bool)proxyRow["IS_DYNAMIC_0061"];
            if (proxyRow["SERVER_IS_DYNAMIC_0061"] != DBNull.Value)
                vo.ServerIsDynamic = (bool)proxyRow["SERVER_IS_DYNAMIC_0061"];
            if (proxyRow["STATIC_RUN_0061"] != DBNull.Value)
                vo.StaticRun = (DateTime)proxyRow["STATIC_RUN_0061"];
            if (proxyRow["LOGHISTORY_0061"] != DBNull.Value)
                vo.LogHistory = (bool)proxyRow["LOGHISTORY_0061"];
            // READONLY_0061 is cast to int, unlike the other flag columns here, which are cast to
            // bool.
            if (proxyRow["READONLY_0061"] != DBNull.Value)
                vo.ReadOnly = (int)proxyRow["READONLY_0061"];
            if (proxyRow["CRON_0061"] != DBNull.Value)
                vo.Cron = (string)proxyRow["CRON_0061"];
            return vo;
        }

        //------------------------ Winclient BEO VO conversions  

        public static DFGroupVO CreateATDFGroupVO(DynFldGroupVO proxyObject, ArrayList pRights)
        {
            if (proxyObject == null) return null;
            // Id is set by property after construction. It must be set before the rights loop
            // below, because that loop stamps each right with vo.Id as its group.
            DFGroupVO vo = new DFGroupVO();
            vo.Id = proxyObject.Id;
            vo.Name = proxyObject.Caption;
            vo.KEY = proxyObject.Key;
            vo.Active = proxyObject.Flag.ToUpper() == "A";
            vo.SortOrder = proxyObject.SortOrder;
            if (proxyObject.ParentGroup != null)
                vo.ParentId = proxyObject.ParentGroup.Id;
            else
                vo.ParentId = Guid.Empty;
            vo.DateValidFrom = proxyObject.ValidFrom;
            // DateTime.MinValue and MaxValue are treated as no date and become null, so neither
            // extreme value reaches the admin object.
            if (vo.DateValidFrom == System.DateTime.MinValue ||
                vo.DateValidFrom == System.DateTime.MaxValue)
                vo.DateValidFrom = null;
            vo.DateValidTo = proxyObject.ValidTo;
            if (vo.DateValidTo == System.DateTime.MinValue ||
                vo.DateValidTo == System.DateTime.MaxValue)
                vo.DateValidTo = null;

            // pRights is enumerated without a null check and each element is cast to
            // DynFldRightVO, so callers pass a list of that type, which may be empty.
            foreach (DynFldRightVO right in pRights)
            {
                DFGroupRightVO atRightVO = CreateATDFGroupRightVO(right, vo.Id);
                // Rights are de-duplicated by Id: when two entries share an Id, only the first one
                // converted is kept.
                if (!vo.Rights.Exists(delegate(DFGroupRightVO rgt) { return rgt.Id == atRightVO.Id; }))
                {
                    vo.Rights.Add(atRightVO);
                }
            }
            // Format is null when the source has no format, since the format helper returns null
            // for null input.
            vo.Format = CreateATDFFormatVO(proxyObject.Format);
            return vo;
        }
        /// <summary>
        /// The group id comes from the caller, not from the source object. The value type is mapped
        /// by enum name, so both enums must share member names or Enum.Parse throws.
        /// </summary>
        public static DFItemVO CreateATDFItemVO(DynFldItemVO proxyObject, Guid pGroupID)
        {
            if (proxyObject == null) return null;
            DFItemVO vo = new DFItemVO();
            vo.Id = proxyObject.Id;
            vo.Name = proxyObject.Caption;
            vo.Description = proxyObject.Text;
            vo.Type = (DFItemVO.DynFldValueType)Enum.Parse(typeof(DFItemVO.DynFldValueType), 
                proxyObject.ValueType.ToString());
            vo.Active = proxyObject.Flag.ToUpper() == "A";
            vo.GroupId = pGroupID;
            vo.SortOrder = proxyObject.SortOrder;
            vo.Format = CreateATDFFormatVO(proxyObject.Format);
            vo.DateValidFrom = proxyObject.ValidFrom;
            if (vo.DateValidFrom == System.DateTime.MinValue ||
                vo.DateValidFrom == System.DateTime.MaxValue)
                vo.DateValidFrom = null;
            vo.DateValidTo = proxyObject.ValidTo;
            if (vo.DateValidTo == System.DateTime.MinValue ||
                vo.DateValidTo == System.DateTime.MaxValue)
                vo.DateValidTo = null;
            vo.IsReadOnly = proxyObject.IsReadOnly;
            vo.ShowHistory = proxyObject.ShowHistory;
            if (proxyObject.Predecessor != null)
                vo.PredecessorId = proxyObject.Predecessor.Id;
            if (!String.IsNullOrEmpty(proxyObject.ListValues))
            {
                // Split keeps empty segments and only null entries are filtered out, so "a||b"
                // adds "a", "" and "b" to ListData.
                string[] listItems = proxyObject.ListValues.Split('|');
                foreach (string li in listItems)
                {
                    if (li != null)
                        vo.ListData.Add(li);
                }
            }
            vo.Keys = proxyObject.Key;
            // Keys is normalised so it is never null after conversion.
            if (vo.Keys == null)
                vo.Keys = String.Empty;
            vo.LogHistory = proxyObject.LogHistory;
            vo.HistoryInMonths = proxyObject.HistoryInMonths;
            vo.HistoryItemCount = proxyObject.HistoryItemCount;
            vo.IsDynamic = proxyObject.IsDynamic;
            vo.DynamicSQL = proxyObject.DynamicSQL;
            if (!String.IsNullOrEmpty(proxyObject.DependsOnProfiles))
            {
                // Each entry must be a valid Guid string. An empty entry, such as one left by a
                // trailing ";", is skipped.
                string[] guids = proxyObject.DependsOnProfiles.Split(';');
                foreach (string guid in guids)
                {
                    if (!String.IsNullOrEmpty(guid))
                        vo.DependsOnProfiles.Add(new Guid(guid));

                }
            }
            if (!String.IsNullOrEmpty(proxyObject.DependsOnModules))
            {
                // Unlike DependsOnProfiles, empty segments are kept here, so "m1;" adds "m1" and
                // an empty string.
                string[] modules = proxyObject.DependsOnModules.Split(';');
                foreach (string module in modules)
                {
                    if (module != null)
                        vo.DependsOnModules.Add(module);
                }
            }
            if (proxyObject.Period != null)
                vo.PeriodId = proxyObject.Period.Id;
            
            if (proxyObject.Product != null)
                vo.ProductId = proxyObject.Product.Id;
            // ProductGroupId is set to null when there is no product group. PeriodId and ProductId
            // are instead left unassigned in that case.
            vo.ProductGroupId = proxyObject.ProductGroup?.Id;

            // Refresh dates are only assigned when they are neither MinValue nor MaxValue, and
            // otherwise keep the object's default. ValidFrom and ValidTo, by contrast, are
            // explicitly set to null.
            if (proxyObject.RefreshFrom != System.DateTime.MinValue &&
                proxyObject.RefreshFrom != System.DateTime.MaxValue)
                vo.RefreshFrom = proxyObject.RefreshFrom;
            if (proxyObject.RefreshTo != System.DateTime.MinValue &&
                proxyObject.RefreshTo != System.DateTime.MaxValue)
                vo.RefreshTo = proxyObject.RefreshTo;
            // The scheduling fields are copied as they are, with no sentinel handling.
            vo.Cron = proxyObject.Cron;
            vo.LastRun = proxyObject.LastRun;
            vo.LastRunStatus = proxyObject.LastRunStatus;
            vo.NextRun = proxyObject.NextRun;
            vo.ServerIsDynamic = proxyObject.ServerIsDynamic;
            vo.StaticRun = proxyObject.StaticRun;
            return vo;
        }

        /// <summary>
        /// Fills only the org unit's id and name. Id, GroupId and the read and write flags are not
        /// set.
        /// </summary>
        public static DFGroupRightVO CreateATDFGroupRightVO(OrgUnitVO proxyObject)
        {
            if (proxyObject == null) return null;
            DFGroupRightVO vo = new DFGroupRightVO();
            vo.OrgUnitId = proxyObject.Id;
            vo.Name = proxyObject.OrgUnitName;
            return vo;
        }

        /// <summary>
        /// OrgUnit and Right are dereferenced without a null check, so a non-null source must carry
        /// both.
        /// </summary>
        public static DFGroupRightVO CreateATDFGroupRightVO(DynFldRightVO proxyObject, Guid pGroupId)
        {
            if (proxyObject == null) return null;

            DFGroupRightVO atRightVO = new DFGroupRightVO();
            atRightVO.Id = proxyObject.Id;
            atRightVO.OrgUnitId = proxyObject.OrgUnit.Id;
            atRightVO.Name = proxyObject.OrgUnit.OrgUnitName;
            atRightVO.GroupId = pGroupId;

            // Each permission maps to exactly one flag. Write sets CanWrite but not CanRead, and
            // any other Rights value leaves both flags unset.
            if (proxyObject.Right.Right == RightVO.Rights.Read)
                atRightVO.CanRead = true;
            if (proxyObject.Right.Right == RightVO.Rights.Write)
                atRightVO.CanWrite = true;

            return atRightVO;
        }

        /// <summary>
        /// FontSize takes FontSizeDifference unchanged, with no conversion. This group form has no
        /// Value field to copy.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.Common.FormatVO CreateATDFFormatVO(DynFldGroupVO.FormatInfo proxyObject)
        {
            if (proxyObject == null) return null;
            return new Welvolor.Dalnetix.AdminTool.VO.Common.FormatVO()
            {
                Icon = proxyObject.Icon,
                BgColorArgb = proxyObject.BackColorArgb,
                FontBold = proxyObject.Bold,
                FontColorArgb =proxyObject.ForeColorArgb,
                FontItalic = proxyObject.Italic,
                FontSize = proxyObject.FontSizeDifference,
                FontUnderline = proxyObject.Underline,
            };
        }

        public static System.Collections.Generic.List<Welvolor.Dalnetix.AdminTool.VO.Common.FormatVO> CreateConditionalFormats(System.Collections.Generic.List<DynFldItemVO.FormatInfo> WinClientConditionalFormats)
        {
            System.Collections.Generic.List<Welvolor.Dalnetix.AdminTool.VO.Common.FormatVO> retList = new System.Collections.Generic.List<VO.Common.FormatVO>();
            // A null or empty input yields an empty list, never null. A null entry in the input
            // yields a null element in the result, because the item format helper returns null for
            // null.
            if (WinClientConditionalFormats == null || WinClientConditionalFormats.Count == 0)
                return retList;
            foreach (DynFldItemVO.FormatInfo format in WinClientConditionalFormats)
            {
                retList.Add(CreateATDFFormatVO(format));
            }
            return retList;
        }
        /// <summary>
        /// Uses the same mapping as the group format conversion, plus Value, so each entry in the
        /// conditional-format list keeps its own value.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.Common.FormatVO CreateATDFFormatVO(DynFldItemVO.FormatInfo proxyObject)
        {
            if (proxyObject == null) return null;
            return new Welvolor.Dalnetix.AdminTool.VO.Common.FormatVO()
            {
                Icon = proxyObject.Icon,
                BgColorArgb = proxyObject.BackColorArgb,
                FontBold = proxyObject.Bold,
                FontColorArgb = proxyObject.ForeColorArgb,
                FontItalic = proxyObject.Italic,
                FontSize = proxyObject.FontSizeDifference,
                FontUnderline = proxyObject.Underline,
                Value = proxyObject.Value,
            };
        }
    }
}
