/*
 * Maps user-profile rights, groups, items and values from welvolor.dalnetix.Core.Values, and
 * binary data from TelsaVio.Core.Values, into the admin tool's VO types. Each public static method
 * takes one source object, returns null for null, and otherwise builds a new VO that keeps the
 * source Id. Referenced objects are reduced either to an Id or to a shallow VO holding only Id and
 * Name. CreateUPRightVO relies on two private helpers that collapse the source's boolean flags
 * into single enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.Warehouse;
using Welvolor.Dalnetix.AdminTool.VO.UserProfiles;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using welvolor.dalnetix.Core.Values;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class UserProfilesFactory
    {
        /// <summary>
        /// Group, Role and UPGroup become shallow VOs holding only Id and Name, and each is left
        /// unset when its source is null.
        /// </summary>
        public static UPRightVO CreateUPRightVO(welvolor.dalnetix.Core.Values.UserProfileRightVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            UPRightVO atObject = new UPRightVO(proxyObject.Id);

            if (proxyObject.Group != null)
            {
                atObject.UserGroup = new ATGroupVO(proxyObject.Group.Id);
                atObject.UserGroup.Name = proxyObject.Group.Name;
            }
            if (proxyObject.Role != null)
            {
                atObject.Role = new ATRoleVO(proxyObject.Role.Id);
                atObject.Role.Name = proxyObject.Role.Name;
            }

            // The write flag becomes one read/write level, and the three access flags become one
            // access scope, through the helpers at the end of the class.
            atObject.Right = mapBooleansToReadWrite(proxyObject);
            atObject.AccessTarget = mapBooleansToGeneralAccess(proxyObject);

            if (proxyObject.UPGroup != null)
            {
                atObject.UPGroup = new UPGroupVO(proxyObject.UPGroup.Id);
                atObject.UPGroup.Name = proxyObject.UPGroup.Name;
            }

            return atObject;
        }

        public static UPGroupVO CreateUPGroupVO(welvolor.dalnetix.Core.Values.UserProfileGroupVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            UPGroupVO atObject = new UPGroupVO(proxyObject.Id);

            atObject.Name = proxyObject.Name;
            atObject.Description = proxyObject.Description;
            atObject.SortOrder = proxyObject.Sorder;

            if (proxyObject.ProductGroup != null)
            {
                atObject.ProductGroupId = proxyObject.ProductGroup.Id;
            }
            if (proxyObject.GroupType != null)
            {
                atObject.GroupTypeId = proxyObject.GroupType.Id;
            }
            return atObject;
        }

        /// <summary>
        /// Copies an item definition. Its list values and dependency lists arrive as delimited
        /// strings and are split into lists here.
        /// </summary>
        public static UPItemVO CreateUPItemVO(welvolor.dalnetix.Core.Values.UserProfileItemVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            UPItemVO atObject = new UPItemVO(proxyObject.Id);

            atObject.Name = proxyObject.Name;
            if (proxyObject.Type != null)
            {
                atObject.DataType = new TypeVO(proxyObject.Type.Id);
            }
            atObject.DateValidFrom = proxyObject.ValidFrom;
            atObject.DateValidTo = proxyObject.ValidTo;

            // A null or empty default is stored as String.Empty, so the VO's DefaultValue is never
            // null.
            if (String.IsNullOrEmpty(proxyObject.DefaultValue))
            {
                atObject.DefaultValue = String.Empty;
            }
            else
            {
                atObject.DefaultValue = proxyObject.DefaultValue;
            }
            
            atObject.Description = proxyObject.Description;
            atObject.Encrypted = proxyObject.Encrypted;
            atObject.ShowInDetail = proxyObject.ShowInDetail;
            if (proxyObject.UPGroup != null)
            {
                atObject.GroupId = proxyObject.UPGroup.Id;
            }
            if (proxyObject.ListValues != null)
            {
                // ListValues is '|'-delimited and every segment is added, empty ones included:
                // "a||b" yields "a", "", "b".
                string[] template = proxyObject.ListValues.Split(new Char[] { '|' });
                foreach (string s in template)
                {
                    if (s != null)
                        atObject.ListValues.Add(s);
                }
            }
            atObject.LogHistory = proxyObject.LogHistory;
            // Predecessor and Parent are shallow UPItemVOs with only Id and Name, not full
            // mappings of those items.
            if (proxyObject.Predacessor != null)
            {
                atObject.Predecessor = new UPItemVO(proxyObject.Predacessor.Id);
                atObject.Predecessor.Name = proxyObject.Predacessor.Name;
            }
            atObject.SortOrder = proxyObject.Sorder;
            atObject.Key = proxyObject.Key;
            atObject.ShowNote = proxyObject.ShowNote;
            atObject.IsDynamic = proxyObject.IsDynamic;
            atObject.DynamicSQL = proxyObject.DynamicSQL;

            if (!String.IsNullOrEmpty(proxyObject.DependentUserProfiles))
            {
                // Semicolon-separated Guid strings. An empty segment, such as from a trailing ';',
                // is skipped; a malformed one makes new Guid throw a FormatException.
                atObject.DependOnUserProfiles = proxyObject.DependentUserProfiles.Split(';', StringSplitOptions.RemoveEmptyEntries)
                                                .Select(userProfile => new Guid(userProfile)).ToList();
            }
            // Parsed the same way as the user-profile dependencies above, with the same handling
            // of empty and malformed segments.
            if (!String.IsNullOrEmpty(proxyObject.DependentProfiles))
            {
                atObject.DependOnProfiles = proxyObject.DependentProfiles.Split(';', StringSplitOptions.RemoveEmptyEntries)
                                                .Select(profile => new Guid(profile)).ToList();
            }
            if (!String.IsNullOrEmpty(proxyObject.DependentModules))
            {
                // Module names stay strings and, unlike the two Guid lists, empty segments are
                // kept: "a;;b" yields "a", "", "b".
                atObject.DependOnModules = new List<string>(proxyObject.DependentModules.Split(';'));
            }
            if (proxyObject.Parent != null)
            {
                atObject.Parent = new UPItemVO(proxyObject.Parent.Id);
                atObject.Parent.Name = proxyObject.Parent.Name;
            }
            atObject.Formula = proxyObject.Formula;
            if (proxyObject.FormulaTarget != null)
            {
                atObject.FormulaTargetId = proxyObject.FormulaTarget.Id;
            }
            return atObject;
        }

        public static UPValueVO CreateUPValueVO(welvolor.dalnetix.Core.Values.UserProfileValueVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            UPValueVO atObject = new UPValueVO(proxyObject.Id);

            // UPItem is read without a check and must be present; the other references are
            // optional.
            atObject.ItemId = proxyObject.UPItem.Id;
            if (proxyObject.Owner != null)
            {
                atObject.OwnerId = proxyObject.Owner.Id;
            }
            
            // A null CarId becomes Guid.Empty.
            atObject.CarId = proxyObject.CarId ?? Guid.Empty;

            if (proxyObject.Period != null)
            {
                atObject.PeriodId = proxyObject.Period.Id;
            }
            atObject.Value = proxyObject.Value;
            if (proxyObject.Product != null)
            {
                atObject.ProductId = proxyObject.Product.Id;
            }
            // ActivityDetailId and ReportId are assigned only when they have a value; otherwise
            // the VO keeps its own initial value.
            if (proxyObject.ActivityDetailId.HasValue)
            {
                atObject.ActivityDetailId = proxyObject.ActivityDetailId;
            }
            if (proxyObject.ReportId.HasValue)
            {
                atObject.ReportId = proxyObject.ReportId;
            }
            return atObject;
        }

        /// <summary>
        /// Type is read directly and must be non-null; Extension maps to Filext.
        /// </summary>
        public static BinaryDataVO CreateBinaryDataVO(TelsaVio.Core.Values.BinaryDataVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            BinaryDataVO atObject = new BinaryDataVO(proxyObject.Id)
            {
                Data = proxyObject.Data,
                Description = proxyObject.Description,
                FileTypeId = proxyObject.Type.Id,
                Filext = proxyObject.Extension,
                Name = proxyObject.Name
            };

            return atObject;
        }

        /// <summary>
        /// There is no level for no access here: any right without Right_write becomes Read.
        /// </summary>
        private static UPReadWrite mapBooleansToReadWrite(welvolor.dalnetix.Core.Values.UserProfileRightVO proxyObject)
        {
            if (proxyObject.Right_write)
                return UPReadWrite.Write;
            else
                return UPReadWrite.Read;
        }

        /// <summary>
        /// Flags are tested in the order All, Subord, My, so the first set flag in that order wins.
        /// For example, AccessAll false, AccessSubOrd true and AccessOnlyMy true gives Subord. None
        /// is returned only when all three are false.
        /// </summary>
        private static UPAccessType mapBooleansToGeneralAccess(welvolor.dalnetix.Core.Values.UserProfileRightVO proxyObject)
        {
            if (proxyObject.AccessAll)
                return UPAccessType.All;
            else if (proxyObject.AccessSubOrd)
                return UPAccessType.Subord;
            else if (proxyObject.AccessOnlyMy)
                return UPAccessType.My;
            else 
                return UPAccessType.None;
        }
    }
}
