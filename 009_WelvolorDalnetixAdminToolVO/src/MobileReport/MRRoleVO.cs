/*
 * Describes one mobile report role with its users and its customer, held both as an Id and as an
 * object. The constructors set the Id and make the role active. Clone copies the fields but shares
 * the Users list and the Customer object.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.MobileReport
{
    //
    // Summary:
    //     Mobile Report Role VO Databean
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNamePropertyAttribute("Id")]
    [EntityLocalizableKeyAttribute("Mobile Report Role")]
    public class MRRoleVO : BEVO
    {
        public string Name { get; set; }

        public List<MRUserVO> Users { get; set; }

        public string Corporate { get; set; }

        public Guid CustomerId { get; set; }

        public MRCustomerVO Customer { get; set; }

        public bool Active { get; set; }

        public bool Shared { get; set; }

        /// <summary>
        /// With pCloneId false, the constructor's new Guid stays as the clone's Id.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            MRRoleVO mRRoleVO = new MRRoleVO();
            if (pCloneId)
            {
                mRRoleVO.Id = Id;
            }

            mRRoleVO.Name = Name;
            // These are reference copies. The clone and the original hold the same Users list and
            // Customer object, so edits through either show in both.
            mRRoleVO.Users = Users;
            mRRoleVO.Active = Active;
            mRRoleVO.Corporate = Corporate;
            mRRoleVO.CustomerId = CustomerId;
            mRRoleVO.Customer = Customer;
            mRRoleVO.Shared = Shared;

            return mRRoleVO;
        }

        public MRRoleVO()
        {
            base.Id = Guid.NewGuid();
            Active = true;
        }

        public MRRoleVO(Guid pId)
        {
            base.Id = pId;
            Active = true;
        }
    }
}
