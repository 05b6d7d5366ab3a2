/*
 * Describes a mobile report customer with login hashes and an owned list of links. Clone copies
 * the customer and deep-copies its links, setting each link's CustomerId to the copy's Id. This
 * keeps the copied tree consistent whether or not identities are kept.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.MobileReport
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    [EntityLocalizableKey("Mobile Report Customer")]
    public class MRCustomerVO : BEVO
    {
        public MRCustomerVO()
        {
            Id = Guid.NewGuid();
            Active = true;
        }

        public MRCustomerVO(Guid pId)
        {
            Id = pId;
            Active = true;
        }

        #region ToDTO mapping

        public string Name { get; set; }
        public string User { get; set; }
        public string UserHash { get; set; }
        public string PasswordHash { get; set; }
        public string Corporate { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// Derived rather than stored: true only when PasswordHash is non-null and non-empty, so
        /// null and an empty string both read as no password.
        /// </summary>
        public bool HasPassword
        {
            get { return PasswordHash != null && PasswordHash.Length > 0; }
        }
        public int Order { get; set; }
        public bool Shared { get; set; }
        /// <summary>
        /// May be null. Clone then leaves the copy's Links null instead of creating an empty list.
        /// </summary>
        public List<MRLinkVO> Links { get; set; }


        #endregion
        #region IHaveClone implementation

        /// <summary>
        /// pCloneId applies to the customer and to each link alike, so with false every link in the
        /// copy also gets a fresh Id from its constructor.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            MRCustomerVO obj = new MRCustomerVO();
            if (pCloneId)
            {
                obj.Id = Id;
            }

            obj.Name = Name;
            obj.User = User;
            obj.UserHash = UserHash;
            obj.PasswordHash = PasswordHash;
            obj.Corporate = Corporate;
            obj.Active = Active;
            obj.Order = Order;
            obj.Shared = Shared;
            // Each link is copied and bound to the copy's Id, so changes to the copy's links leave
            // the source.
            if (Links != null)
            {
                obj.Links = new List<MRLinkVO>();
                foreach (MRLinkVO link in Links)
                {
                    MRLinkVO l = (MRLinkVO)link.Clone(pCloneId);
                    l.CustomerId = obj.Id;
                    obj.Links.Add(l);
                }
            }
	        
            return obj;
        }
        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
