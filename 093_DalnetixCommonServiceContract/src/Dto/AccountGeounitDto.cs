/*
 * Link record pairing one account id with one geographic unit id.
 */
using Dalnetix.Core.Dto;
using System;


namespace Dalnetix.Common.Service.Contract.Dto
{
    public class AccountGeounitDto: ObjectWithIdDto
    {
        public Guid AccountId { get; set; }
        public Guid GeounitId { get; set; }
    }
}
