/*
 * Maps core period, period-assignment, target-group and target-group-assignment objects into the
 * admin tool's Periods value objects. It also builds, from the session, the user recorded as
 * making changes. Each method is a standalone copy with no shared state. Most of them dereference
 * nested objects without checks, so callers must supply complete proxies.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Periods;
using welvolor.dalnetix.Core.Values;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using TelsaVio.Core.Values;
using PeriodVO = Welvolor.Dalnetix.AdminTool.VO.Periods.PeriodVO;
using PeriodAssignmentVO = Welvolor.Dalnetix.AdminTool.VO.Periods.PeriodAssignmentVO;
using TargetGroupAssignmentVO = Welvolor.Dalnetix.AdminTool.VO.Periods.TargetGroupAssignmentVO;
using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
using UserVO = TelsaVio.Core.Values.UserVO;


namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public static class PeriodFactory
    {
        /// <summary>
        /// Only LoginName is set, formed by prefixing the session login with "AT_", so a login of
        /// "admin" gives "AT_admin". session and its User must be non-null.
        /// </summary>
        public static UserVO CreateChangeUser(SessionVO session)
        {
            UserVO ret = new UserVO();
            ret.LoginName = "AT_" + session.User.Login;

            return ret;
        }

        /// <summary>
        /// A null proxy yields null. The period type is rebuilt as an admin-tool TypeVO from Id and
        /// TypeName, plus Key and the validity dates. Without a PeriodType, both PeriodType and
        /// PeriodTypeName stay unset.
        /// </summary>
        public static PeriodVO CreateATPeriodVO(welvolor.dalnetix.Core.Values.PeriodVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            PeriodVO prv = new PeriodVO();
            prv.Id = proxyObject.Id;
            prv.Name = proxyObject.Name;
            prv.DateFrom = proxyObject.DateFrom;
            prv.DateTo = proxyObject.DateTo;
            prv.AssignmentsCount = proxyObject.AssignmentsCount;

            if (proxyObject.PeriodType != null)
            {
                TypeVO periodType = new TypeVO(proxyObject.PeriodType.Id, proxyObject.PeriodType.TypeName);
                // PeriodTypeName is taken from the proxy's own PeriodTypeName, not from the nested
                // type's TypeName, and it is copied only inside this branch.
                prv.PeriodTypeName = proxyObject.PeriodTypeName;
                periodType.Key = proxyObject.PeriodType.TypeKey;
                periodType.ValidFrom = proxyObject.PeriodType.ValidFrom;
                periodType.ValidTo = proxyObject.PeriodType.ValidTo;
                prv.PeriodType = periodType;
            }

            return prv;
        }

        /// <summary>
        /// Keeps only the ids. OrgUnit and Period must be non-null on the proxy.
        /// </summary>
        public static PeriodAssignmentVO CreatePeriodAssignmentVO(welvolor.dalnetix.Core.Values.PeriodAssignmentVO proxyPeriodAssignment)
        {
            PeriodAssignmentVO prnPrA = new PeriodAssignmentVO();
            prnPrA.Id = proxyPeriodAssignment.Id;
            prnPrA.OrgUnitId = proxyPeriodAssignment.OrgUnit.Id;
            prnPrA.PeriodId = proxyPeriodAssignment.Period.Id;

            return prnPrA;

        }

        /// <summary>
        /// The item's Caption becomes the target group's Name. Period is optional, and without it
        /// PeriodId stays at its default.
        /// </summary>
        public static TargetGroupVO CreateTargetGroupVO(DynFldItemVO proxyTg)
        {
            TargetGroupVO tg = new TargetGroupVO();
            tg.Id = proxyTg.Id;
            if (proxyTg.Period != null)
            {
                tg.PeriodId = proxyTg.Period.Id;
            }
            tg.Name = proxyTg.Caption;
            tg.DateValidFrom = proxyTg.ValidFrom;
            tg.DateValidTo = proxyTg.ValidTo;

            return tg;
        }

        public static TargetGroupAssignmentVO CreateTargetGroupAssignmentVO(welvolor.dalnetix.Core.Values.TargetGroupAssignmentVO proxyTgAssignment)
        {
            TargetGroupAssignmentVO tgVO = new TargetGroupAssignmentVO();
            tgVO.Id = proxyTgAssignment.Id;
            // DateTime.MinValue marks an unset editability bound and is not copied, so
            // EditableFrom and EditableTo keep the target's defaults. Any other date is copied as
            // is.
            if (proxyTgAssignment.EditableFrom != DateTime.MinValue)
            {
                tgVO.EditableFrom = proxyTgAssignment.EditableFrom;
            }
            if (proxyTgAssignment.EditableTo != DateTime.MinValue)
            {
                tgVO.EditableTo = proxyTgAssignment.EditableTo;
            }
            tgVO.OrgUnitId = proxyTgAssignment.OrgUnit.Id;
            tgVO.TargetGroupId = proxyTgAssignment.TargetGroup.Id;

            return tgVO;
        }


        /// <summary>
        /// Handles the bounds the same way as the org-unit assignment above, but the assignment is
        /// keyed by user. User and TargetGroup must be non-null.
        /// </summary>
        public static TargetGroupUserAssignmentVO CreateTargetGroupUserAssignmentVO(TargetGroupUserEditabilityVO proxyTgAssignment)
        {
            TargetGroupUserAssignmentVO tgVO = new TargetGroupUserAssignmentVO();
            tgVO.Id = proxyTgAssignment.Id;
            if (proxyTgAssignment.EditableFrom != DateTime.MinValue)
            {
                tgVO.EditableFrom = proxyTgAssignment.EditableFrom;
            }
            if (proxyTgAssignment.EditableTo != DateTime.MinValue)
            {
                tgVO.EditableTo = proxyTgAssignment.EditableTo;
            }
            tgVO.UserId = proxyTgAssignment.User.Id;
            tgVO.TargetGroupId = proxyTgAssignment.TargetGroup.Id;

            return tgVO;
        }

    }
}
