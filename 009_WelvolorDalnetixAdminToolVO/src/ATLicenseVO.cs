/*
 * Holds one license record for a user: an optional Id, a discount and an optional validity window.
 * It offers two ways to copy the record.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable]
    public class ATLicenseVO : ICloneable
    {
        public int? Id { get; set; }
        public int UserId { get; set; }
        public decimal Discount { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        /// <summary>
        /// Builds a copy for another user. The Id is copied only when pCloneId is true; otherwise
        /// it stays null.
        /// </summary>
        public ATLicenseVO Clone(bool pCloneId, int pUserId)
        {
            ATLicenseVO lAtLicense = new ATLicenseVO();
            if (pCloneId)
            {
                lAtLicense.Id = Id;
            }
            lAtLicense.UserId = pUserId;
            lAtLicense.Discount = Discount;
            lAtLicense.ValidFrom = ValidFrom;
            lAtLicense.ValidTo = ValidTo;
            return lAtLicense;
        }

        /// <summary>
        /// Copies every property unchanged, including UserId and Id.
        /// </summary>
        public object Clone()
        {
            return new ATLicenseVO
            {
                Id = Id,
                Discount = Discount,
                UserId = UserId,
                ValidFrom = ValidFrom,
                ValidTo = ValidTo
            };
        }
    }
}
