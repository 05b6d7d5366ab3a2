/*
 * Turns a loaded contract business object into the ContractDto the form works with, copying owner,
 * person, state, type, custom field values and entries. Conversion can load more data as it goes:
 * the person's chosen workplace is loaded when needed, and a parent contract is loaded, linked and
 * then converted by the same method. The result nests the parent's DTO, which nests its own parent
 * in turn. A second helper hands field default-value expressions to a converted DTO for
 * evaluation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using dalnetix.Client.Presentation.Details;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Security.Service.Contract.DTO;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractFRM : AppBaseForm,IObjectSelector
    {
        /// <summary>
        /// Konvertuje ContractBO na ContractDto
        /// </summary>
        private ContractDto ConvertContractValueBOToDto(ContractBO bo)
        {
            // A null business object gives a null DTO, so nothing below has to guard against a
            // missing contract.
            if (bo == null) return null;

            ContractDto dto = new ContractDto();
            dto.Id = bo.Values.Id;

            if (bo.Values.Owner != null)
            {
                // The owner DTO is created only when an owner exists. PersonalNo and StartDate
                // become null when the owner has no Details.
                dto.Owner = new UserDto()
                {
                    Id = bo.Values.Owner.Id,
                    Login = bo.Values.Owner.LoginName,
                    Name = bo.Values.Owner.UserName,
                    PersonId = bo.Values.Owner.Person.Id,
                    Email = bo.Values.Owner.Email,
                    PersonalNo = bo.Values.Owner.Details?.PersonalNo,
                    Phone = bo.Values.Owner.Phone,
                    AddDate = bo.Values.Owner.CreatedDate,
                    StartDate = bo.Values.Owner.Details?.StartDate
                };
            }

            if (bo.Values.Person != null)
            {
                // Sorting by descending Primary puts primary workplaces (true) ahead of the others
                // (false), so the primary one is picked if any exists. Otherwise the first
                // workplace in list order is used, and with no workplaces the result is null.
                WorkplaceVO workplace = bo.Values.Person.Workplaces.OrderByDescending(w => w.Primary).FirstOrDefault();

                if (workplace != null && !workplace.IsLoaded)
                {
                    // The chosen workplace is loaded before its Address is read for the person DTO
                    // below. A workplace that is already loaded is left as it is.
                    new WorkplaceBO(workplace).ensureLoaded();
                }

                // Gender maps Male to "M", Female to "F", and Unknown or any other value to null.
                // PersonTypeId falls back to Guid.Empty when the person has no type. Address stays
                // null when there is no workplace or it has no address.
                dto.Person = new PersonSimpleDto
                {
                    Id = bo.Values.Person.Id,
                    FirstName = bo.Values.Person.FirstName,
                    MiddleName = bo.Values.Person.MiddleName,
                    LastName = bo.Values.Person.LastName,
                    SortName = bo.Values.Person.SortName,
                    PrintName = bo.Values.Person.PrintName,
                    Idno1 = bo.Values.Person.IdNo1,
                    Idno2 = bo.Values.Person.IdNo2,
                    Idno3 = bo.Values.Person.IdNo3,
                    Gender = bo.Values.Person.Gender == PersonVO.PersonGender.Unknown ? null : bo.Values.Person.Gender == PersonVO.PersonGender.Male ? "M" : bo.Values.Person.Gender == PersonVO.PersonGender.Female ? "F" : null,
                    Ico = bo.Values.Person.Ico,
                    PersonTypeName = bo.Values.Person.Type?.TypeName,
                    PersonTypeKey = bo.Values.Person.Type?.TypeKey,
                    PersonTypeId = bo.Values.Person.Type== null ? Guid.Empty : bo.Values.Person.Type.Id,
                    Title1 = bo.Values.Person.TitleBefore,
                    Title2 = bo.Values.Person.TitleAfter,
                    BirthDate = bo.Values.Person.BirthDate,
                    BirthNumber = bo.Values.Person.BirthNumber,
                    AddDate = bo.Values.Person.CreatedDate,
                   Address = workplace?.Address != null ? DtoHelper.CreateDto(workplace.Address) : null
                };
            }


            dto.Adddate = bo.Values.CreatedDate;
            dto.Number = bo.Values.Number;
            dto.Supplier = bo.Values.Supplier;
            // The display names are null when State or Type is missing. The full type DTOs below
            // are likewise built only when the value is present.
            dto.StateName = bo.Values.State?.DisplayName;
            dto.TypeName = bo.Values.Type?.DisplayName;

            if (bo.Values.State != null)
            {
                dto.State = new Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto()
                {
                    Id = bo.Values.State.Id,
                    Key = bo.Values.State.TypeKey,
                    Name = bo.Values.State.TypeName,
                    Sorder = bo.Values.State.SortNo
                };
            }
            if (bo.Values.Type != null)
            {
                dto.Type = new Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto()
                {
                    Id = bo.Values.Type.Id,
                    Key = bo.Values.Type.TypeKey,
                    Name = bo.Values.Type.TypeName,
                    Sorder = bo.Values.Type.SortNo
                };
            }
            // The contract amount is taken from the business object itself, not from Values, and
            // cast to decimal for the DTO.
            dto.TotalAmount = (decimal)bo.Amount;


            // Picks the newest history entry whose Id equals the current state's Id. For example,
            // matching entries dated on the 1st and the 5th give the 5th. With no States, or no
            // match, StateChangeDate is left unset.
            CoStateVO stateVO = bo.Values.States?.OrderByDescending(s => s.Date).FirstOrDefault(s => s.Id == bo.Values.State?.Id);
            if (stateVO != null)
            {
                dto.StateChangeDate = stateVO.Date;
            }

            // Values is always a list, even an empty one, so consumers can iterate it without a
            // null check.
            dto.Values = new List<ContractValueDto>();
            
            if (bo.CustomFields != null)
            {
                foreach (welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueVO item in bo.CustomFields)
                {
                    // Each value points back to the same dto through Contract, so the DTO graph
                    // contains a cycle. The field's ValidationType is copied without its sort
                    // order. The value's Type carries only an Id.
                    ContractValueDto v = new ContractValueDto
                    {
                        Id = item.Id,
                        Contract = dto,
                        Field = new ContractFieldDto()
                        {
                            Id = item.COField.Id,
                            DisplayName = item.COField.DisplayName,
                            DefaultValue = item.COField.DefaultValue,
                            Key = item.COField.Key,
                            LoadFromPrevious = item.COField.LoadFromPrevious,
                            IsMandatory = item.COField.IsMandatory,
                            PlaceHolder = item.COField.PlaceHolder,
                            Type = item.COField.Type,
                            ValidationType = item.COField.ValidationType != null
                            ? new Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto
                            {
                                Id = item.COField.ValidationType.Id,
                                Key = item.COField.ValidationType.TypeKey,
                                Name = item.COField.ValidationType.TypeName
                            }
                            : null,
                            ValueList = item.COField.ValueListItems.Select(x => new ContractFieldValueListDto
                            {
                                Label = x.Label,
                                Value = x.Value
                            }).ToList()
                        },
                        Value = item.Value,
                        Label = item.Label,
                        Type = new DramerexTypeDto() { Id = item.IdCoType },
                    };
                    dto.Values.Add(v);
                }
            }

            // Entries come from DisplayEntries, not some other entry collection.
            dto.Entries = new List<ContractEntryDto>();
            foreach (CoEntryVO coEntryVO in bo.Values.DisplayEntries)
            {
                // The cost center DTO is null when an entry has none. When the cost center has no
                // group, the group id becomes Guid.Empty and the group name and number become
                // null.
                dto.Entries.Add(new ContractEntryDto()
                {
                    Id = coEntryVO.Id,
                    Amount = (decimal)coEntryVO.Amount,
                    Currency = coEntryVO.Currency,
                    AmountDescription = coEntryVO.AmountDesc,
                    CostCenter = coEntryVO.CostCenter != null ? new CostCenterDto()
                    {
                        Id = coEntryVO.CostCenter.Id,
                        Name = coEntryVO.CostCenter.DisplayName,
                        No = coEntryVO.CostCenter.No,
                        CcGroupId = coEntryVO.CostCenter.Group == null ? Guid.Empty : coEntryVO.CostCenter.Group.Id,
                        CcGroupName = coEntryVO.CostCenter.Group == null ? null : coEntryVO.CostCenter.Group.DisplayName,
                        CcGroupNo = coEntryVO.CostCenter.Group == null ? null : coEntryVO.CostCenter.Group.No,
                    } : null,
                    Number = coEntryVO.No,
                    DueDate = coEntryVO.DueDate,
                });
            }

            // The parent is converted only when it exists and its Id differs from this contract's.
            // This stops a contract that names itself as parent from recursing forever.
            dto.ParentContract = null;
            if (bo.Values.ParentContract != null && bo.Values.ParentContract.Id != bo.Values.Id)
            {
                // The parent is wrapped in a fresh business object, then loaded and linked before
                // use, because its referenced data may not be present yet.
                ContractBO parentBO = new ContractBO(bo.Values.ParentContract);
                parentBO.ensureLoaded();
                parentBO.linkReferencedObjects();
                // When the parent has no custom fields, they are rebuilt from the groupboxes
                // visible to the data owner user's roles. The groupbox list is queried with the
                // parent's values. A null CustomFields does not match, because null == 0 is false.
                if (parentBO.CustomFields?.Count == 0)
                {
                    var groupboxVisibilityList = CoGroupboxVisibilityBO.ListGroupboxesForContract(parentBO.Values, AppSession.Instance.DataOwnerUser.Roles);
                    parentBO.CustomFields =
                        groupboxVisibilityList.SelectMany(x => x.CoGroupbox.CoFields).ToList();
                }

                // The recursive call repeats this whole conversion for the parent, so each
                // ancestor up the chain is loaded and converted in turn.
                dto.ParentContract = ConvertContractValueBOToDto(parentBO);
            }

            return dto;
        }

        /// <summary>
        /// Passes a field's default-value expression to the contract DTO, which evaluates it and
        /// returns the result unchanged. The caller must supply an already converted ContractDto.
        /// </summary>
        private object GetDefaultValueByExpressionEvaluator(string coFieldDefaultValue, ContractDto contractDto) 
        {
            return contractDto.GetDefaultValueByExpressionEvaluator(coFieldDefaultValue);
        }
    }
}
