/*
 * Converts contract data-layer entities into form DTOs and back, and formats contract numbers for
 * display, all as stateless extension methods. The ContractDomain CreateDto overloads fill a
 * FormDto or a subclass from the contract's header, state, type, owner, supplier and address
 * columns, and follow the parent contract recursively. Populate adds the person and address
 * afterwards. The CoField and CoValue overloads build field DTOs: a value DTO gets the field
 * metadata first and its own value and audit data second. PopulateFromDto and CreateDomain go the
 * other way, writing edited DTO data into domain objects and looking fields up through the DAOs
 * passed in.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using System;
using System.IO;
using System.Linq;

namespace PRIVONOR.Eforms.Dto
{
    public static class FormExt
    {
        //Function to create form dto
        public static FormDto CreateDto(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain contract)
        {
            // Delegates to the generic overload with the base FormDto type; parent contracts are
            // mapped through this same path.
            return CreateDto<FormDto>(contract);
        }

        /// <summary>
        /// The new() constraint lets any FormDto subclass reuse the shared base mapping; fields the
        /// subclass adds stay at their defaults.
        /// </summary>
        public static TContractDto CreateDto<TContractDto>(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain contract) 
            where TContractDto : FormDto, new()
        {
            return contract.CreateDto(new TContractDto());
        }

        public static OrderedKeyNameDto ConvertToOrderedKeyNameDto(this FormDto form)
        {
            // The date is formatted with the current culture's short date pattern "d", so the time
            // of day is dropped; a null TypeName or StateName leaves an empty slot in the text.
            return new OrderedKeyNameDto
            {
                Id = form.Id,
                Name = $"{form.TypeName}, {form.Date:d} ({form.StateName})"
            };
        }

        /// <summary>
        /// Fills and returns the same dto instance it was given. Person and Address are not set
        /// here; Populate sets them.
        /// </summary>
        public static TContractDto CreateDto<TContractDto>(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain contract, 
            TContractDto dto)
            where TContractDto : FormDto
        {
            dto.Id = contract.Id;
            // Adddate is read with .Value, so a contract without it throws
            // InvalidOperationException; a contract without a change date leaves Changedate unset.
            // Date keeps the time of day; Adddate and Changedate are cut to midnight.
            dto.Date = contract.Adddate.Value;
            dto.Adddate = new DateTime(contract.Adddate.Value.Year, contract.Adddate.Value.Month, contract.Adddate.Value.Day);
            dto.Adduser = contract.Adduser;
            if (contract.Changedate.HasValue)
                dto.Changedate = new DateTime(contract.Changedate.Value.Year, contract.Changedate.Value.Month, contract.Changedate.Value.Day);
            dto.Changeuser = contract.Changeuser;

            dto.Number = contract.Number;
            dto.SupplierId = (Guid?)contract.SupplierId;
            dto.Supplier = contract.Supplier;

            // With no State, StateName, StateKey and StateId all stay null.
            dto.StateName = contract.State?.Name;
            dto.StateKey = contract.State?.Key;

            dto.TypeName = contract.Type?.Name;
            dto.TypeKey = contract.Type?.Key;

            dto.StateId = contract.State?.Id;

            // TypeId is only written when a type exists; otherwise it keeps whatever value the dto
            // already had.
            if (contract.Type != null) {
                dto.TypeId = contract.Type.Id;
                dto.TypeName = contract.Type.Name;                
            }

            dto.PopulateOwner(contract.Owner);

            // Only supplier type codes 10 and 12 are mapped; any other code leaves SupplierType
            // unchanged on the dto.
            if (contract.SupplierType == 10)
            {
                dto.SupplierType = ProviderType.Person;
            }
            else if (contract.SupplierType == 12)
            {
                dto.SupplierType = ProviderType.Institution;
            }

            dto.City = contract.City;
            dto.Street = contract.Street;
            dto.Zip = contract.Zip;
            // The parent goes through the base FormDto overload, which maps its own parent in
            // turn, so the whole parent chain is built. Parents get no Person or Address, because
            // Populate is not called for them.
            dto.ParentForm = contract.ParentContract == null ? null : contract.ParentContract.CreateDto();
            return dto;
        }

        public static FormDto Populate(this FormDto form, ContractDomain domain)
        {
            // The person is converted by its own CreateDto; a missing person leaves Person null.
            form.Person = domain.Person?.CreateDto();
            if (domain.Address != null)
            {
                form.Address = domain.Address.PrintName;
                form.AddressId = domain.Address.Id;
            }
            else
            {
                // Without a linked address, the text is built from the loose columns and AddressId
                // is left untouched. Null parts still keep the comma and space.
                form.Address = $"{domain.Street}, {domain.Zip} {domain.City}";
            }

            return form;
        }

        /// <summary>
        /// A null owner leaves all four owner fields as they were. The dto is returned so calls can
        /// be chained.
        /// </summary>
        public static FormDto PopulateOwner(this FormDto dto, User owner)
        {
            if (owner != null)
            {
                dto.OwnerId = owner.Id;
                dto.OwnerName = owner.Name;
                dto.OwnerPhone = owner.Phone;
                dto.OwnerEmail = owner.Email;
            }

            return dto;
        }

        public static FormDto CreateDtoWithCustomDisplayNumber(this ContractDomain contract, string customDisplayNumber)
        {            
            FormDto formDto = CreateDto(contract);
            // The parameter given as a display number is stored in CustomDisplayName.
            formDto.CustomDisplayName = customDisplayNumber;
            return formDto;
        }

        public static FormFieldDto CreateDto(this CoField entry)
        {
            // ValueList, GroupId and GroupKey are not filled here, unlike in the generic overload
            // below.
            return new FormFieldDto()
            {
                Id = entry.Id,
                DisplayName = entry.DisplayName,
                PlaceHolder = entry.PlaceHolder,
                Type = entry.Type,
                LoadFromPrevious = entry.LoadFromPrevious,
                Sorder = entry.Sorder,
                DefaultValue = entry.DefaultValue,
                Key = entry.Key,
                IsMandatory = entry.IsMandatory,
                ValidationTypeId = entry.ValidationType?.Id,
                ValidationTypeKey = entry.ValidationType?.Key,
                WriteThroughTypeId = entry.WriteThroughType?.Id,
                LogHistory = entry.LogHistory,
                HistoryItemCount = entry.HistoryItemCount,
                HistoryInMonths = entry.HistoryInMonths
            };
        }

        /// <summary>
        /// Copies the same field metadata into an existing value DTO and also maps the allowed
        /// values. The group fields are not set.
        /// </summary>
        public static TContractDto CreateDto<TContractDto>(
                this CoField entry,
                TContractDto dto)
                where TContractDto : FormFieldValueDto
        {
            dto.Id = entry.Id;
            dto.DisplayName = entry.DisplayName;
            dto.PlaceHolder = entry.PlaceHolder;
            dto.LoadFromPrevious = entry.LoadFromPrevious;
            dto.Sorder = entry.Sorder;
            dto.DefaultValue = entry.DefaultValue;
            dto.Key = entry.Key;
            dto.IsMandatory = entry.IsMandatory;
            dto.ValidationTypeId = entry.ValidationType?.Id;
            dto.ValidationTypeKey = entry.ValidationType?.Key;
            dto.WriteThroughTypeId = entry.WriteThroughType?.Id;
            dto.LogHistory = entry.LogHistory;
            dto.HistoryItemCount = entry.HistoryItemCount;
            dto.HistoryInMonths = entry.HistoryInMonths;
            dto.Type = entry.Type;
            // The method group binds to the CoFieldValueList overload. A null ValueList makes
            // Select throw ArgumentNullException.
            dto.ValueList = entry.ValueList.Select(CreateDto).ToList();
            return dto;
        }

        public static FormValueListItemDto CreateDto(
            this CoFieldValueList domain)
        {
            return new FormValueListItemDto()
            {
                Label = domain.Label,
                Value = domain.Value
            };
        }

        public static FormFieldValueDto CreateDto(this CoValue entry)
        {
            // Field must be loaded, because its metadata is copied first. After this step dto.Id
            // identifies the field, while ValueId below identifies the stored value.
            FormFieldValueDto dto = entry.Field.CreateDto(new FormFieldValueDto());            
            dto.ValueId = entry.Id;                                        
            dto.Label = entry.Label;
            dto.Value = entry.Value;
            dto.ValueAdddate = entry.Adddate;
            dto.ValueAdduser = entry.Adduser;
            dto.ValueChangedate = entry.Changedate;
            dto.ValueChangeuser = entry.Changeuser;            
            return dto;
        }

        /// <summary>
        /// Overwrites only the field definition on an existing value DTO. Value, Label, ValueId and
        /// the value audit fields are kept.
        /// </summary>
        public static void Populate(this FormFieldValueDto val, FormFieldDto dto)
        {
            val.Id = dto.Id;
            val.DisplayName = dto.DisplayName;
            val.PlaceHolder = dto.PlaceHolder;
            val.Type = dto.Type;
            val.LoadFromPrevious = dto.LoadFromPrevious;
            val.Sorder = dto.Sorder;
            val.DefaultValue = dto.DefaultValue;
            val.Key = dto.Key;
            val.IsMandatory = dto.IsMandatory;
            val.ValidationTypeId = dto.ValidationTypeId;
            val.ValidationTypeKey = dto.ValidationTypeKey;
            val.WriteThroughTypeId = dto.WriteThroughTypeId;            
            val.LogHistory = dto.LogHistory;
            val.HistoryItemCount = dto.HistoryItemCount;
            val.HistoryInMonths = dto.HistoryInMonths;
            val.GroupId = dto.GroupId;
            val.GroupKey = dto.GroupKey;
            val.ValueList = dto.ValueList;
        }

        public static ContractTemplateDto CreateDto(this ContractTemplate o)
        {
            return new ContractTemplateDto
            {
                Id = o.Id,
                Name = o.Name,
                Sorder = o.Sorder,
                Data = o.Data,
                ManufacturerId = o.ManufacturerId,
                Type = o.Type?.CreateDto()
            };
        }

        public static FormTypeDetailDto CreateDto(this CoTypeDetail o)
        {
            return new FormTypeDetailDto
            {
                Id = o.Type.Id,                
                IsForPersons = o.IsForPerson,
                IsForInstitutions = o.IsForInstitution,
                ValidFrom = o.ValidFrom,
                ValidTo = o.ValidTo,
            };
        }

        public static FormTypeDetailDto CreateFormTypeDetailDto(this DramerexType o)
        {
            return new FormTypeDetailDto
            {
                Id = o.Id,
                Key = o.Key,
                Name = o.Name,
                Sorder = o.Sorder,
            };
        }

        public static FormEntryDto CreateDto(this CoEntry o)
        {
            return new FormEntryDto
            {
                Id = o.Id,
                Amount = o.Amount,
                Currency = o.Currency,
                Number = o.Number,
                AmountDescription = o.AmountDescription,
                DueDate = o.DueDate,
                AmountFor = o.AmountFor?.Id,
                ProposedAmount = o.ProposedAmount,
                Name = o.CostCenter.Name,
                CostCenterId = o.CostCenter.Id,
                GroupId = o.CostCenter.CcGroup.Id,
                GroupKey = o.CostCenter.CcGroup.No
            };
        }

        public static FormEntryDto CreateDto(this CostCenter o)
        {
            return new FormEntryDto
            {
                Id = o.Id,
                Name = o.Name,
                CostCenterId = o.Id,
                GroupId = o.CcGroup.Id,
                GroupKey = o.CcGroup.No
            };
        }

        public static FormEntryDto CreateDto(this CostCenterDto o)
        {
            // Works like the CostCenter overload, but reads the group from the flat CcGroupId and
            // CcGroupNo fields.
            return new FormEntryDto
            {
                Id = o.Id,
                Name = o.Name,
                CostCenterId = o.Id,
                GroupId = o.CcGroupId,
                GroupKey = o.CcGroupNo
            };
        }

        public static string DisplayNumber(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain contract)
        {
            // Pads a non-empty number with dashes: longer than 10 characters after trimming gives
            // three groups (dash after the 4th character, then after the 11th original character),
            // otherwise one dash after the 7th. Example: "ABCDEFGHIJKL" becomes "ABCD-EFGHIJK-L",
            // "ABCDEFGHIJ" becomes "ABCDEFG-HIJ". An empty number or one shorter than 7 characters
            // is returned as is; a null number throws, since only string.Empty is tested.
            return contract.Number != string.Empty ?
                contract.Number.TrimEnd().Length > 10
                    ? contract.Number.Insert(4, "-").Insert(12, "-")
                    : contract.Number.Length >= 7 ? contract.Number.Insert(7, "-") : contract.Number :
                contract.Number;
        }

        public static string DisplayNumberWithoutYear(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain contract)
        {
            // The length test uses the trimmed number, but the last 10 characters are cut from the
            // untrimmed one, so trailing spaces end up in the result. Example: "XXABCDEFGHIJ"
            // gives "ABCDEFGHIJ", which becomes "ABCDEFG-HIJ". Shorter or empty numbers are
            // returned unchanged; null throws.
            return contract.Number != string.Empty && contract.Number.TrimEnd().Length >= 10 ?
                  contract.Number.Substring(contract.Number.Length - 10).Insert(7, "-") : contract.Number;
        }

        public static string NumberWithoutYear(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain contract)
        {
            // Same test as DisplayNumberWithoutYear, but it cuts from the trimmed number and adds
            // no dash. Example: "XXABCDEFGHIJ  " gives "ABCDEFGHIJ". Shorter numbers keep any
            // trailing spaces.
            return contract.Number != string.Empty && contract.Number.TrimEnd().Length >= 10 ?
                contract.Number.TrimEnd().Substring(contract.Number.TrimEnd().Length - 10) : contract.Number;
        }

        public static string SequenceNumber(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain contract)
        {
            // The non-short-circuit & evaluates both sides, so TrimEnd also runs on an empty
            // string, which is harmless because its length is 0. A null number throws. The last
            // three characters come from the untrimmed number, so "ABC12 " yields "12 ".
            return contract.Number != string.Empty & contract.Number.TrimEnd().Length >= 3 ?
                contract.Number.Substring(contract.Number.Length - 3) : contract.Number;
        }

        public static decimal Amount(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain contract)
        {
            // Adds up the Amount of every entry; a contract with no entries gives 0.
            return contract.Entries.Sum(e => e.Amount);
        }

        public static string DisplayRelNumber(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain contract)
        {
            // Same dash layout as DisplayNumber, but null and empty both pass through unchanged. A
            // shorter number of under 7 characters is returned as is.
            return string.IsNullOrEmpty(contract.RelatedContractNo) ? contract.RelatedContractNo :
                      contract.RelatedContractNo.TrimEnd().Length > 10
                          ? contract.RelatedContractNo.Insert(4, "-").Insert(12, "-")
                          : contract.RelatedContractNo.Length >= 7 ? contract.RelatedContractNo.Insert(7, "-") : contract.RelatedContractNo;
        }

        public static void PopulateFromDto(
            this Dalnetix.Contract.Dao.Contract.Domain.ContractDomain co,
            FormDto dto)
        {
            // Copies only these editable header columns. Id, state, type, owner, parent and audit
            // fields on the domain object are left untouched.
            co.Number = dto.Number;
            co.Supplier = dto.Supplier;
            co.Street = dto.Street;
            co.City = dto.City;
            co.Zip = dto.Zip;
            co.SignatureDate = dto.SignatureDate;
            co.Rc = dto.Rc;
            co.AccountNumber = dto.AccountNumber;
            co.Bank = dto.Bank;
        }

        public static CoValue CreateDomain(this FormFieldValueDto val, ContractDomain co, ICoFieldDao codao, Dalnetix.Common.Dao.Contract.IDramerexTypeDao dramerexTypeDao)
        {
            // val.Id holds the field's Id, as set by CreateDto(CoValue), and that same Id is
            // passed to both DAO lookups. ValueId becomes the value's own Id.
            return new CoValue
            {
                Id = val.ValueId,
                Label = val.Label,
                Value = val.Value,
                Contract = co,                
                Field = codao.Find(val.Id, false),
                Type = dramerexTypeDao.Find(val.Id, false)
            };
        }

        public static CoAttachmentDto CreateDto(this CoAttachment domain)
        {
            // Name also serves as FileName. The attachment type comes from the extension, which
            // Path.GetExtension returns with its leading dot, or empty when there is none. An
            // Active flag maps to Updated and any other flag maps to New. The contract is a stub
            // that carries only its Id, and Data is left null.
            return new CoAttachmentDto
            {
                Id = domain.Id,
                BinaryDataId = domain.BinaryDataId,
                Contract = new ContractDto { Id = domain.Contract.Id },
                Name = domain.Name,
                FileName = domain.Name,
                Type = AttachmentDto.GetAttachmentType(Path.GetExtension(domain.Name)),
                Status = domain.Flag == Dalnetix.Core.Domain.ObjectState.Active ? AttachmentStatus.Updated : AttachmentStatus.New,
                Added = domain.Adddate,
                Updated = domain.Changedate,
                Adduser = domain.Adduser,
                Changeuser = domain.Changeuser,
                Data = null
            };
        }
    }
}
