/*
 * Flat list row for a coupled contact: display and sort names, type, address and person details,
 * with PersonId nullable while Id is a plain Guid.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.TerritoryManagement.Contract.Dto;
using System;

namespace WebClient.Mobile.Models.Contact
{
    public class CoupledListItemModel
    {
        public Guid Id { get; set; }
        public string PrintName { get; set; }
        public string SortName { get; set; }
        public string Type { get; set; }
        public string Address { get; set; }
        public string PersonTypeName { get; set; }
        public Guid? PersonId { get; set; }
        public string Specialization { get; set; }
        public string InstitutionName { get; set; }
    }

}
