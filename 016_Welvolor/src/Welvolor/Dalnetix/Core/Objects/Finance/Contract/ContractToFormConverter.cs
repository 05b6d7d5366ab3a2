/*
 * Maps a contract business object to the FormDto used by the form layer, and maps a FormDto back
 * to a new ContractBO. The outbound direction copies header data and the person's workplace
 * address. It also copies each custom field value with its groupbox, resolved database targets and
 * parsed numeric and date forms, and optionally attachment metadata. The inbound direction
 * rebuilds a ContractVO from ids and static-list lookups, keeps only field values that carry a
 * value id, and returns attachments separately through an out parameter. CoPreconditionHandler
 * uses the outbound direction to evaluate expressions over a contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Eforms.Contract.Dto;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract;

public static class ContractToFormConverter
{
    /// <summary>
    /// Expects Type, BeSupplier, Owner and State to be set and CustomFields to be a non-null list,
    /// since each is read without a null check.
    /// </summary>
    public static FormDto Convert(ContractBO contract, bool includeAttachments = false)
    {
        PersonBO person = null;
        // The person is reloaded with its workplace so the address block below can read
        // person.Workplace. When the contract has no person, this variable stays null and the
        // Person property is null too.
        if (contract.Values.Person != null)
        {
            person = new PersonBO(contract.Values.Person);
            person.findWithWorkplace(true, false);
        }

        // SupplierType maps BeTypeNumber 10 to Person and 12 to Institution, and any other number
        // also falls back to Person. AddressId becomes Guid.Empty when the contract has no
        // address.
        var formDto = new FormDto
        {
            TypeId = contract.Values.Type.Id,
            TypeName = contract.Values.Type.TypeName,
            TypeKey = contract.Values.Type.TypeKey,
            Number = contract.Values.Number,
            Values = new List<FormFieldValueDto>(),
            Supplier = contract.Values.Supplier,
            SupplierId = contract.Values.BeSupplier.Id,
            SupplierType = contract.Values.BeSupplier.BeTypeNumber == 10 ? ProviderType.Person :
                contract.Values.BeSupplier.BeTypeNumber == 12 ? ProviderType.Institution : ProviderType.Person,
            OwnerId = contract.Values.Owner.Id,
            OwnerName = contract.Values.Owner.UserName,
            OwnerEmail = contract.Values.Owner.Email,
            OwnerPhone = contract.Values.Owner.Phone,
            Id = contract.Values.Id,
            StateId = contract.Values.State.Id,
            StateName = contract.Values.State.TypeName,
            StateKey = contract.Values.State.TypeKey,
            Person = contract.Values.Person == null
                ? null
                : new PersonSimpleDto
                {
                    Id = contract.Values.Person.Id,
                    PrintName = contract.Values.Person.PrintName,
                    Address = new AddressDto
                    {
                        Id = person.Workplace.Values.Address.Id,
                        EmailWork = person.Workplace.Values.Address.EmailWork,
                        PhoneWork1 = person.Workplace.Values.Address.PhoneWork1,
                        PhoneCell = person.Workplace.Values.Address.PhoneCell,
                        PrintName = person.Workplace.Values.Address.PrintName,
                        City = person.Workplace.Values.Address.City,
                        Zip = person.Workplace.Values.Address.Zip,
                        GeoUnit = new GeoUnitDto
                        {
                            Id = person.Workplace.Values.Address.GeoUnit.Id,
                            Name = person.Workplace.Values.Address.GeoUnit.GeoUnitName
                        }
                    }
                },
            ParentForm = contract.Values.ParentContract == null
                ? null
                : new FormDto { Id = contract.Values.ParentContract.Id },
            Adddate = contract.Values.CreatedDate,
            Adduser = contract.Values.CreatedUser,
            Changedate = contract.Values.ChangedDate,
            Changeuser = contract.Values.ChangedUser,
            Street = contract.Values.Street,
            City = contract.Values.City,
            Zip = contract.Values.Zip,
            AddressId = contract.Values.Address?.Id ?? Guid.Empty,
            Address = contract.Values.Address?.PrintName
        };
        // Groupboxes are loaded once for the contract's type and then searched for each field.
        List<CoGroupboxVO> cogroupboxes = CoGroupboxBO.listForTypes(new List<Guid> { contract.Values.Type.Id });
        foreach (var cofield in contract.CustomFields)
        {
            // Takes the first groupbox whose name the field's GroupBox contains; with no match,
            // the value keeps no group id or key.
            var cofieldgroupbox =
                cogroupboxes.Find(g => cofield.COField.GroupBox.Contains(g.Name));
            var value = new FormFieldValueDto
            {
                Id = cofield.COField.Id,
                ValueId = cofield.Id,
                Key = cofield.COField.Key,
                Type = cofield.COField.Type,
                Value = cofield.Value,
                TargetsValue = new List<TargetFromDatabaseInfoDto>(),
                ValueAdddate = cofield.CreatedDate,
                ValueAdduser = cofield.CreatedUser,
                ValueChangedate = cofield.ChangedDate,
                ValueChangeuser = cofield.ChangedUser
            };
            if (cofieldgroupbox != null)
            {
                value.GroupId = cofieldgroupbox.Id;
                value.GroupKey = cofieldgroupbox.Key;
            }
            
            // Only these three field types hold encoded references. The module setting is fetched
            // for each such field and supplies the display-name queries used to resolve them.
            if(value.Type == "targets_from_database" || value.Type == "person_from_database" || value.Type == "institution_from_database")
            {
                ContractModuleSettingDto contractModuleSettingDto =
                    ServiceLocator.Locator.Get<IContractService>("ContractService")
                        .GetSetting();
                // Each decoded target is copied with its type mapped between the two enums; any
                // type other than Person or Institution becomes Unknown.
                foreach (var targetInfo in ContractBO.CreateTargetFromDatabaseListFromValue(value.Value, contractModuleSettingDto.PersonFromDatabaseDisplayNameQuery, contractModuleSettingDto.InstitutionFromDatabaseDisplayNameQuery))
                {
                    value.TargetsValue.Add(new TargetFromDatabaseInfoDto()
                    {
                        Id = targetInfo.Id,
                        DisplayName = targetInfo.DisplayName,
                        TargetType = targetInfo.TargetType switch
                        {
                            ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Person => TargetTypeEnum.Person,
                            ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Institution =>
                                TargetTypeEnum.Institution,
                            _ => TargetTypeEnum.Unknown
                        }
                    });
                }
            }
            
            // Both parses run independently, so a value may get a numeric form, a date form, both
            // or neither; the text Value is kept unchanged either way.
            if (decimal.TryParse(value.Value, out var decValue))
                value.NumericValue = decValue;
            if (DateTime.TryParse(value.Value,out var dateValue))
                value.DateValue = dateValue.ToUtcKind();

            formDto.Values.Add(value);
        }
        
        // Attachments carry only metadata: Data is left null and FileName repeats Name.
        if (includeAttachments)
        {
            var attachments = CoAttachmentBO.ListForContract(contract.Values);
            formDto.Attachments = new List<AttachmentDto>(attachments.Select(att => new AttachmentDto()
            {
                Id = att.Id,
                BinaryDataId = att.BinaryDataId,
                Data = null,
                Name = att.Name,
                FileName = att.Name
            }));
        }
        return formDto;
    }

    /// <summary>
    /// Type and state are looked up by id in the static lists; everything else comes from the form
    /// or is built as an id-only object. The out list is always assigned, and is empty when the
    /// form has no attachments.
    /// </summary>
    public static ContractBO Convert(FormDto formDto, out List<CoAttachmentVO> attachments)
    {
        // Missing created or changed dates become default(DateTime), and a null or empty StateId
        // gives a null state. The supplier is a PersonVO or InstitutionVO chosen by SupplierType,
        // and null when the id is missing or the type is neither. An empty AddressId gives no
        // address, and ParentContractId is Guid.Empty when there is no parent form.
        var contract = new ContractVO(formDto.Id)
        {
            CreatedDate = formDto.Adddate?.ToUtcKind() ?? new DateTime(),
            CreatedUser = formDto.Adduser,
            ChangedDate = formDto.Changedate?.ToUtcKind() ?? new DateTime(),
            ChangedUser = formDto.Changeuser,
            Owner = new UserVO(formDto.OwnerId) { UserName = formDto.OwnerName, Email = formDto.OwnerEmail, Phone = formDto.OwnerPhone },
            Type = CoTypeSL.Instance.getItemById(formDto.TypeId),
            State = formDto.StateId != null && formDto.StateId != Guid.Empty ? CoStateTypeSL.Instance.getItemById(formDto.StateId.Value) : null,
            Number = formDto.Number,
            Supplier = formDto.Supplier,
            BeSupplier = 
                formDto.SupplierId == null ? null :
                formDto.SupplierType == ProviderType.Person ? new PersonVO(formDto.SupplierId.Value) :
                formDto.SupplierType == ProviderType.Institution ? new InstitutionVO(formDto.SupplierId.Value) : null,
            Street = formDto.Street,
            City = formDto.City,
            Zip = formDto.Zip,
            Address = formDto.AddressId != null && formDto.AddressId != Guid.Empty ? new AddressVO(){Id = (Guid)formDto.AddressId} : null,
            Person = formDto.Person == null ? null : new PersonVO(formDto.Person.Id) { PrintName = formDto.Person.PrintName },
            ParentContract = formDto.ParentForm == null ? null : new ContractVO(formDto.ParentForm.Id),
            ParentContractId = formDto.ParentForm == null ? Guid.Empty : formDto.ParentForm.Id,
        };
        ContractBO contractbo = new ContractBO(contract);
        contractbo.CustomFields = new List<CoFieldValueVO>();
        foreach (var field in formDto.Values)
        {
            // Values with an empty ValueId are dropped, so only values carrying a value id reach
            // CustomFields.
            if (field.ValueId != Guid.Empty)
            {
                var cofield = field.CreateVO(formDto);
                contractbo.CustomFields.Add(cofield);
            }
        }
        attachments = new List<CoAttachmentVO>();
        if (formDto.HasAttachment)
        {
            foreach (var attachmentDto in formDto.Attachments)
            {
                // A missing BinaryDataId becomes Guid.Empty. Every attachment points at the same
                // new ContractVO, not the ContractBO that is returned.
                CoAttachmentVO attachment = new() { Id = attachmentDto.Id, BinaryDataId = attachmentDto.BinaryDataId ?? default(Guid), Name = attachmentDto.Name, Contract = contract };
                attachments.Add(attachment);
            }
        }
        return contractbo;
    }
}
