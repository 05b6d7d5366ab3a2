/*
 * Update request reporting a sale missing for an institution: products, volume, date, distributor
 * and approved distributor codes.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class MissingSalesUpdateRequest : UpdateRequest
    {
        public List<string> Products { get; set; }
        public decimal MissingVolume { get; set; }
        public Institution Institution { get; set; }
        public DateTime? DateOfSale { get; set; }
        public string DistributorName { get; set; }
        public string ValidApprovedDistributorCodes { get; set; }

        /// <summary>
        /// Base fields come from base.Create(). Products is copied into a new list, so it must be
        /// non-null and later edits to either list stay separate, while Institution is shared by
        /// reference.
        /// </summary>
        public override UpdateRequest Create()
        {
            var request = base.Create();
            return new MissingSalesUpdateRequest
            {
                Action = request.Action,
                Applicant = request.Applicant,
                Id = request.Id,
                Note = request.Note,
                CreateDate = request.CreateDate,
                ServerTime = request.ServerTime,
                Status = request.Status,
                DateOfSale = DateOfSale,
                DistributorName = DistributorName,
                Institution = Institution,
                MissingVolume = MissingVolume,
                Products = new List<string>(Products),
                ValidApprovedDistributorCodes = ValidApprovedDistributorCodes

            };
        }
    }
}
