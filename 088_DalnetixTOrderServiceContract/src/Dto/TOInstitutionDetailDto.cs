/*
 * Summarizes an institution for order entry: its pharmacists and their emails, an announcement
 * count and details of its last order. The constructor starts both lists empty.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TOInstitutionDetailDto
    {
        public TOInstitutionDetailDto()
        {
            Pharmacists = new List<String>();
            PharmacistEmails = new List<String>();
        }

        public IList<String> Pharmacists { get; set; }
        public IList<String> PharmacistEmails { get; set; }
        public Int32 AnnouncementsCount { get; set; }
        public String LastOrderPharmacistName { get; set; }
        /// <summary>
        /// The last-order ids are nullable, so they can stay unset when there is no earlier order.
        /// </summary>
        public Guid? LastOrderTemplateId { get; set; }
        public Guid? LastOrderDistributorId { get; set; }
        public String LastOrderDistributorName { get; set; }
        public String LastOrderDistribInstCode { get; set; }
    }
}
