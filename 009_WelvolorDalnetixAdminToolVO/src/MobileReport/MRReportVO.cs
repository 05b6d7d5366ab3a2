/*
 * Describes one mobile report with its path, image text, category, type, order and the roles
 * allowed to use it. Both constructors set the Id and mark the report active. Clone copies each
 * value field and shares the Roles list.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.MobileReport;

namespace Welvolor.Dalnetix.AdminTool.VO.MobileReport
{
    //
    // Summary:
    //     Mobile Report VO Databean
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNamePropertyAttribute("Id")]
    [EntityLocalizableKeyAttribute("Mobile Report Report")]
    public class MRReportVO : BEVO
    {
        public string Name { get; set; }

        public string Key { get; set; }

        public string Path { get; set; }

        public bool IsDike { get; set; }

        public List<MRRoleVO> Roles { get; set; }

        public Guid CategoryId { get; set; }

        public string Image64 { get; set; }


        public Guid TypeId { get; set; }

        public string Corporate { get; set; }

        public bool Active { get; set; }

        public int Order { get; set; }

        public bool Shared { get; set; }

        /// <summary>
        /// The parameterless constructor already draws a fresh Guid. So a clone made with pCloneId
        /// false gets a new Id, not an empty one.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            MRReportVO mRReportVO = new MRReportVO();
            if (pCloneId)
            {
                mRReportVO.Id = Id;
            }

            mRReportVO.Name = Name;
            mRReportVO.Key = Key;
            mRReportVO.Path = Path;
            mRReportVO.IsDike = IsDike;
            // Only the list reference is copied, so adding or removing roles on the clone changes
            // the original as well.
            mRReportVO.Roles = Roles;
            mRReportVO.Active = Active;
            mRReportVO.Corporate = Corporate;
            mRReportVO.Order = Order;
            mRReportVO.Image64 = Image64;
            mRReportVO.CategoryId = CategoryId;
            mRReportVO.Shared = Shared;
            mRReportVO.TypeId = TypeId;

            return mRReportVO;
        }

        public MRReportVO()
        {
            base.Id = Guid.NewGuid();
            Active = true;
        }

        /// <summary>
        /// Use this constructor when the Id is already known; Active still defaults to true.
        /// </summary>
        public MRReportVO(Guid pId)
        {
            base.Id = pId;
            Active = true;
        }
    }
}
