/*
 * Holds a per-user license record with a Discount and an Exclude flag. DateValidFrom and
 * DateValidTo only read and write the inherited ValidFrom and ValidTo. Clone(bool) forwards to
 * Clone(bool, Guid) with the current UserId, so both copy paths run through the overload. The
 * overload also lets a caller attach the copy to a different user.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class LicenseVO : BEVO
    {
        public LicenseVO()
        {
            Id = Guid.NewGuid();
        }
        public LicenseVO(Guid pId)
        {
            Id = pId;
        }
        [SynchronizationAttribute]
        public Guid UserId { get; set; }
        [SynchronizationAttribute]
        public decimal Discount { get; set; }
        public DateTime? DateValidFrom
        {
            get { return ValidFrom; }
            set { ValidFrom = value; }
        }
        public DateTime? DateValidTo
        {
            get { return ValidTo; }
            set { ValidTo = value; }
        }
        [SynchronizationAttribute]
        public bool Exclude { get; set; }
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, UserId);
        }
        public LicenseVO Clone(bool pCloneId, Guid pUserId)
        {
            LicenseVO loClone = new LicenseVO();
            // Without pCloneId the copy keeps the new Guid its constructor assigned, while
            // Discount, Exclude and both validity dates are always copied.
            if (pCloneId)
            {
                loClone.Id = Id;
            }
            loClone.UserId = pUserId;
            loClone.Discount = this.Discount;
            loClone.Exclude = this.Exclude;
            loClone.ValidFrom = this.ValidFrom;
            loClone.ValidTo = this.ValidTo;
            return loClone;
        }
    }
}
