/*
 * Extension methods that turn distributor-related domain entities (distributors, their institution
 * codes, chain codes and stock records) into service DTOs. Each method builds a fresh DTO and
 * copies fields one by one. Related entities are mostly reduced to their ids, and a few methods
 * embed full nested DTOs instead. The methods share no state, and none of them depends on another
 * having been called first.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Common.Dto.Helper;

namespace Dalnetix.TOrder.Service.Dto.Helper
{
    public static class DistributorExt
    {
        public static DistributorDto CreateDto(this Distributor obj)
        {
            var dto = new DistributorDto();
            dto.Id = obj.Id;

            dto.Name = obj.Name;
            dto.Key = obj.Key;
            // Only a stub holding the parent's id is built, so the mapping never recurses up the
            // distributor hierarchy and the parent's other fields stay unset.
            dto.Parent = obj.Parent is null ? null : new DistributorDto(obj.Parent.Id);
            dto.Idno1 = obj.Idno1;
            dto.Idno2 = obj.Idno2;
            dto.Idno3 = obj.Idno3;
            dto.Idno4 = obj.Idno4;
            dto.Idno5 = obj.Idno5;
            dto.Idno6 = obj.Idno6;
            dto.Idno7 = obj.Idno7;
            dto.Idno8 = obj.Idno8;
            dto.Idno9 = obj.Idno9;
            dto.ToValidFrom = obj.ToValidFrom;
            dto.ToValidTo = obj.ToValidTo;
            dto.SalesDataId = obj.SalesDataId;

            return dto;
        }

        /// <summary>
        /// Distributor must be non-null because its Id and Name are read directly. Institution is
        /// optional, and InstitutionId stays null when it is absent.
        /// </summary>
        public static DistribInstCodeDto CreateDto(this DistributorInstitutionCode obj)
        {
            var dto = new DistribInstCodeDto();

            dto.Id = obj.Id;
            dto.InstitutionId = obj.Institution?.Id;
            dto.DistributorId = obj.Distributor.Id;
            dto.Code = obj.CustomerCode;
            dto.DistributorName = obj.Distributor.Name;
            // Only the first identifier, IdNo1, goes into the DTO.
            dto.IdNo = obj.IdNo1;
            dto.ValidFrom = obj.ValidFrom;
            dto.ValidTo = obj.ValidTo;
            dto.Approved = obj.Approved;

            return dto;
        }

        public static DistribInstCodeChainDto CreateDto(this DistributorInstitutionCodeChain obj)
        {
            var dto = new DistribInstCodeChainDto();

            dto.Id = obj.Id;
            dto.DistributorId = obj.Distributor.Id;
            dto.Code = obj.CustomerCode;
            dto.Chain = obj.Chain;           

            return dto;
        }

        /// <summary>
        /// This variant leaves out validity and approval but embeds the full institution DTO.
        /// </summary>
        public static DistribInstCodeDto CreateInstDto(this DistributorInstitutionCode obj)
        {
            var dto = new DistribInstCodeDto();

            dto.Id = obj.Id;
            dto.DistributorId = obj.Distributor.Id;
            dto.Code = obj.CustomerCode;
            dto.DistributorName = obj.Distributor.Name;
            dto.InstitutionId = obj.Institution?.Id;
            if (obj.Institution is not null)
            {
                dto.Institution = obj.Institution.CreateDto();
                // The address is mapped separately and set onto the nested institution DTO.
                // Institution.Address is read without a null check, so an institution given here
                // must have an address.
                dto.Institution.Address = obj.Institution.Address.CreateDto();
            }

            return dto;
        }

        /// <summary>
        /// This variant adds the distributor key and the validity window. The institution is
        /// embedded through its own CreateDto, with no separate address mapping here.
        /// </summary>
        public static DistribInstCodeWithValidityDto CreateDtoWithValidity(this DistributorInstitutionCode obj)
        {
            var dto = new DistribInstCodeWithValidityDto();

            dto.Id = obj.Id;
            dto.DistributorId = obj.Distributor.Id;
            dto.Code = obj.CustomerCode;
            dto.DistributorName = obj.Distributor.Name;
            dto.DistributorKey = obj.Distributor.Key;
            dto.ValidFrom = obj.ValidFrom;
            dto.ValidTo = obj.ValidTo;
            dto.Institution = obj.Institution?.CreateDto();

            return dto;
        }

        public static StockInfoDto CreateDto(this StockInfo obj)
        {
            var dto = new StockInfoDto();
            dto.Id = obj.Id;
            // A missing distributor becomes Guid.Empty rather than null, so the DTO always carries
            // a Guid. Product is required.
            dto.DistributorId = obj.Distributor?.Id ?? System.Guid.Empty;
            dto.ProductId = obj.Product.Id;
            dto.Stock = obj.Stock;
            dto.Date = obj.Date;
            dto.Batch = obj.Batch;
            dto.ExpiryDate = obj.ExpiryDate;
            
            return dto;
        }
    }
}
