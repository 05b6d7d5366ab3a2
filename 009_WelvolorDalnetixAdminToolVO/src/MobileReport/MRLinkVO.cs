/*
 * Represents one path entry that belongs to a mobile report customer through CustomerId. Clone
 * copies every field, CustomerId included, and the copy gets a new identity unless pCloneId is
 * true.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.MobileReport
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    [EntityLocalizableKey("Mobile Report User")]
    public class MRLinkVO : BEVO
    {
        public MRLinkVO()
        {
            Id = Guid.NewGuid();
            Active = true;
        }

        public MRLinkVO(Guid pId)
        {
            Id = pId;
            Active = true;
        }

        #region ToDTO mapping

        public string Path { get; set; }
        /// <summary>
        /// Holds the owning customer's Id. MRCustomerVO.Clone overwrites it on each copied link so
        /// that it points at the copied customer.
        /// </summary>
        public Guid CustomerId { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public string Corporate { get; set; }
        public int Order { get; set; }


        #endregion
        #region IHaveClone implementation

        /// <summary>
        /// A plain copy still points at the source's customer. A caller moving the copy under
        /// another customer has to reset CustomerId afterwards.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            MRLinkVO obj = new MRLinkVO();
            if (pCloneId)
            {
                obj.Id = Id;
            }

            obj.Path = Path;
            obj.CustomerId = CustomerId;
	        obj.Name = Name;
            obj.Corporate = Corporate;
            obj.Active = Active;
            obj.Order = Order;
	        
            return obj;
        }
        #endregion
    }
}
