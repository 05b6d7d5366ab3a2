/*
 * Converts contract domain objects (contracts, notes, entries, fields, values, commissions,
 * templates and group boxes) into DTOs, copies edited DTO data back onto a contract, formats
 * contract numbers for display, and evaluates default-value formulas. Conversion is recursive: a
 * contract's CreateDto converts its owner, person, state, type and parent contract, and value and
 * commission conversion in turn convert whole contracts. PopulateFromDto goes the other way and
 * builds stub domain objects that carry only ids, plus names and keys for state and type. Formula
 * evaluation shares one static cache of parsed expressions across all callers.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.StateMachine.Helper.Dto;

using Spring.Expressions;

namespace Dalnetix.Contract.Service.Dto.Helper
{
    public static class ContractExt
    {
        /// <summary>
        /// Keyed by the formula text after its leading '=' characters are removed. Entries are only
        /// added, never removed, and the dictionary is read and written only under a lock in
        /// GetDefaultValueByExpressionEvaluator.
        /// </summary>
        private static Dictionary<string, IExpression> Expressions = new Dictionary<string, IExpression>();

        public static ContractDto CreateDto(this ContractDomain contract)
        {
            return contract.CreateDto<ContractDto>();
        }

        /// <summary>
        /// The new() constraint supplies an empty instance, so a caller can get a derived DTO type
        /// filled with the base contract fields.
        /// </summary>
        public static TContractDto CreateDto<TContractDto>(this ContractDomain contract)
            where TContractDto : ContractDto, new()
        {
            return contract.CreateDto(new TContractDto());
        }

        /// <summary>
        /// Fills the given instance and returns that same object. A caller can therefore pass a
        /// derived or pre-filled DTO, and only the fields listed here are overwritten.
        /// </summary>
        public static TContractDto CreateDto<TContractDto>(this ContractDomain contract, TContractDto dto) where TContractDto : ContractDto
        {
            dto.Id = contract.Id;
            dto.Owner = contract.Owner?.CreateDto();
            dto.Person = contract.Person?.CreateDto();
            dto.Adddate = contract.Adddate.Value;
            dto.Number = contract.Number;
            dto.Supplier = contract.Supplier;
            dto.StateName = contract.State?.Name;
            dto.TypeName = contract.Type?.Name;
            dto.State = contract.State?.CreateDto();
            dto.Type = contract.Type?.CreateDto();
            // Each ancestor is converted in turn, so the nesting depth of the result follows the
            // length of the parent chain.
            dto.ParentContract = contract.ParentContract == null ? null : contract.ParentContract.CreateDto();

            return dto;
        }

        public static ContractNoteDto CreateDto(this ContractNote obj)
        {
            ContractNoteDto dto = new ContractNoteDto();
            NoteExt.PopulateBase(obj, dto);
            // Unlike State, Contract is dereferenced without a null check, so a note must have a
            // contract.
            dto.Contract = obj.Contract.CreateDto();
            dto.ContractState = obj.State?.CreateDto();
            return dto;
        }

        public static ContractDto CreateDtoWithCustomDisplayNumber(this ContractDomain contract, string customDisplayNumber)
        {
            var contractDto = contract.CreateDto();
            // The supplied text goes into CustomDisplayName; every other field comes from the
            // normal conversion.
            contractDto.CustomDisplayName = customDisplayNumber;
            return contractDto;
        }

        public static ContractEntryDto CreateDto(this CoEntry entry)
        {

            var dto = new ContractEntryDto()
            {
                Id = entry.Id,
                Number = entry.Number,
                Amount = entry.Amount,
                Currency = entry.Currency,
                CostCenter = entry.CostCenter?.CreateDto(),
                AmountDescription = entry.AmountDescription,
            };
            return dto;
        }

        public static ContractFieldDto CreateDto(this CoField entry)
        {

            // The method group CreateDto resolves by element type to the CoFieldGroupBox and
            // CoFieldValueList overloads. Those overloads build id-only stubs for the field, so
            // the conversion does not loop back into the field. Both collections must be non-null.
            var res = new ContractFieldDto()
            {
                Id = entry.Id,
                DisplayName = entry.DisplayName,
                PlaceHolder = entry.PlaceHolder,
                Type = entry.Type,
                ValidationType = entry.ValidationType?.CreateDto(),
                LoadFromPrevious = entry.LoadFromPrevious,
                Sorder = entry.Sorder,
                DefaultValue = entry.DefaultValue,
                Key = entry.Key,
                WriteThroughType = entry.WriteThroughType?.CreateDto(),
                IsMandatory = entry.IsMandatory,
                LogHistory = entry.LogHistory,
                HistoryItemCount = entry.HistoryItemCount,
                HistoryInMonths = entry.HistoryInMonths,
                FieldGroupboxs = entry.FieldGroupboxs.Select(CreateDto).ToList(),
                ValueList = entry.ValueList.Select(CreateDto).ToList()
            };
            return res;
        }

        public static ContractValueDto CreateDto(this CoValue entry)
        {
            // Contract, Field and Type are converted without null checks. Converting a single
            // value converts its whole contract, including that contract's parent chain.
            var dto = new ContractValueDto()
            {
                Id = entry.Id,
                Contract = entry.Contract.CreateDto(),
                Field = entry.Field.CreateDto(),
                Label = entry.Label,
                Value = entry.Value,
                Type = entry.Type.CreateDto()
            };
            return dto;
        }

        public static ContractCommissionDto CreateDto(this ContractCommission commission)
        {
            // Both contracts are labelled through CommissionCustomDisplayName, so each must have
            // Person, Type and State set.
            var dto = new ContractCommissionDto()
            {
                Id = commission.Id,
                SourceContract = commission.SourceContract.CreateDtoWithCustomDisplayNumber(commission.SourceContract.CommissionCustomDisplayName()),
                ProfitingContract = commission.ProfitingContract.CreateDtoWithCustomDisplayNumber(commission.ProfitingContract.CommissionCustomDisplayName()),
                CommissionType = commission.CommissionType.CreateDto(),
                Date = commission.Date,
                CommissionBase = commission.CommissionBase,
                Amount = commission.Amount,
                Currency = commission.Currency,
                SystemCalculated = commission.SystemCalculated,
                Note = commission.Note
            };
            return dto;
        }

        public static ContractTemplateDto CreateDto(this ContractTemplate o)
        {
            return new ContractTemplateDto
            {
                Id = o.Id,
                Name = o.Name,
                Sorder = o.Sorder,
                Type = o.Type?.CreateDto(),
                Data = o.Data,
                ManufacturerId = o.ManufacturerId
            };
        }

        /// <summary>
        /// Formats the stored number for display. A number longer than 10 characters, ignoring
        /// trailing spaces, gets dashes at positions 4 and 12, so "20241234567890" becomes
        /// "2024-1234567-890". A shorter number gets one dash at position 7, so "1234567890"
        /// becomes "1234567-890". An empty number, or one shorter than 7 characters, is returned
        /// as is.
        /// </summary>
        public static string DisplayNumber(this ContractDomain contract)
        {
            if (contract.Number != string.Empty)
            {
                // The length test uses the trimmed number, but the inserts work on the untrimmed
                // one. A trimmed length of at least 11 guarantees that the second Insert at index
                // 12 is in range after the first dash is added.
                if (contract.Number.TrimEnd().Length > 10)
                {
                    return contract.Number.Insert(4, "-").Insert(12, "-");
                }
                else
                {
                    // The >= 7 check keeps Insert(7) in range. At exactly seven characters the
                    // dash lands at the end, so "1234567" becomes "1234567-".
                    return contract.Number.Length >= 7 ? contract.Number.Insert(7, "-") : contract.Number;
                }

            }
            else
            {
                // An empty number is returned as is. The comparison is with string.Empty only, so
                // Number must not be null, because the other branch calls TrimEnd on it.
                return contract.Number;
            }
        }

        public static string DisplayNumberWithoutYear(this ContractDomain contract)
        {
            // The length check uses the trimmed number, but the last ten characters are taken from
            // the untrimmed number. For example, "20241234567890" becomes "1234567890" and then
            // "1234567-890".
            if (contract.Number != string.Empty && contract.Number.TrimEnd().Length >= 10)
            {
                return contract.Number.Substring(contract.Number.Length - 10).Insert(7, "-");
            }
            else
            {
                return contract.Number;
            }
        }

        public static string NumberWithoutYear(this ContractDomain contract)
        {
            if (contract.Number != string.Empty && contract.Number.TrimEnd().Length >= 10)
            {
                // Trailing spaces are removed before the last ten characters are taken, so
                // "20241234567890 " gives "1234567890". Numbers whose trimmed length is under ten
                // are returned untouched, including any trailing spaces.
                return contract.Number.TrimEnd().Substring(contract.Number.TrimEnd().Length - 10);
            }
            else
            {
                return contract.Number;
            }
        }

        public static string SequenceNumber(this ContractDomain contract)
        {
            // The non-short-circuit & evaluates both sides, so TrimEnd runs even on an empty
            // number. The substring is taken from the untrimmed end, so "2024123" gives "123".
            if (contract.Number != string.Empty & contract.Number.TrimEnd().Length >= 3)
            {
                return contract.Number.Substring(contract.Number.Length - 3);
            }
            else
            {
                return contract.Number;
            }
        }

        public static decimal Amount(this ContractDomain contract)
        {
            // Sums the amounts of all entries; a contract with no entries gives 0.
            return contract.Entries.Sum(e => e.Amount);
        }

        /// <summary>
        /// Applies the same dash layout as DisplayNumber to the related contract number. A null,
        /// empty or shorter than 7 characters value is returned unchanged.
        /// </summary>
        public static string DisplayRelNumber(this ContractDomain contract)
        {
            if (string.IsNullOrEmpty(contract.RelatedContractNo))
                return contract.RelatedContractNo;
            else
            {
                if (contract.RelatedContractNo.TrimEnd().Length > 10)
                {
                    return contract.RelatedContractNo.Insert(4, "-").Insert(12, "-");
                }
                else
                {
                    return contract.RelatedContractNo.Length >= 7 ? contract.RelatedContractNo.Insert(7, "-") : contract.RelatedContractNo;
                }

            }
        }

        public static string CommissionCustomDisplayName(this ContractDomain contract)
        {

            // FirstOrDefault after Select returns null both when no value has this key and when
            // the first matching value is null. Either case triggers the fallback key below.
            string cspNO = contract.Values.Where(v => v.Field.Key == "CF_M_CSP").Select(v => v.Value).FirstOrDefault();
            if (cspNO == null)
            {
                cspNO = contract.Values.Where(v => v.Field.Key == "DCF_PARENT").Select(v => v.Value).FirstOrDefault();
            }

            // The " 00:00" time suffix is stripped from the day value, and a null value stays null
            // through the null-conditional call.
            string suffix = contract.Values.Where(v => v.Field.Key == "CF_M_DAY").Select(v => v.Value?.Replace(" 00:00", "")).FirstOrDefault();
            // Person, Type and State are dereferenced without checks. Only the looked-up values
            // may be missing.
            string accountantName = contract.Person.SortName;
            string martName = contract.Type.Name;
            string stateName = contract.State.Name;
            string cspNumber = contract.Number;

            // There are always six segments joined by dashes. Missing lookups interpolate as empty
            // text, so a contract without CSP or day values gives "name--" followed by the type,
            // state and number.
            return $"{accountantName}-{cspNO}-{suffix}-{martName}-{stateName}-{cspNumber}";
        }

        /// <summary>
        /// Reference properties are replaced only when the DTO supplies them, and then only by
        /// stubs that carry ids, plus names and keys for state and type; nothing is loaded. The
        /// plain fields from Number to Bank are always overwritten, including with null.
        /// </summary>
        public static void PopulateFromDto(this ContractDomain co, ContractDto dto)
        {
            if (dto.State != null)
                co.State = new DramerexType(dto.State.Id)
                {
                    Name = dto.State.Name,
                    Key = dto.State.Key
                };

            if (dto.Type != null)
                co.Type = new DramerexType(dto.Type.Id)
                {
                    Name = dto.Type.Name,
                    Key = dto.Type.Key
                };

            if (dto.Person != null)
            {
                co.Person = new Person() { Id = dto.Person.Id };
                // Setting a person also makes it the supplier: SupplierId takes the person's id
                // and SupplierType is set to 10.
                co.SupplierId = co.Person.Id;
                co.SupplierType = 10;
            }

            if (dto.Owner != null)
                co.Owner = new User(dto.Owner.Id);

            if (dto.ParentContract != null)
                co.ParentContract = new ContractDomain() { Id = dto.ParentContract.Id };


            co.Number = dto.Number;
            co.Supplier = dto.Supplier;
            co.Street = dto.Street;
            co.City = dto.City;
            co.Zip = dto.Zip;
            co.SignatureDate = dto.SignatureDate;
            co.Rc = dto.Rc;
            co.AccountNumber = dto.AccountNumber;
            co.Bank = dto.Bank;


            // Values are replaced wholesale by a new list only when the DTO carries a list. A null
            // list leaves the existing values in place, while an empty list clears them.
            if (dto.Values != null)
            {
                co.Values = new List<CoValue>();
                foreach (var item in dto.Values)
                {
                    var value = item.CreateDomain(co);
                    co.Values.Add(value);
                }
            }
        }

        /// <summary>
        /// The value points back to the given contract. Field becomes a stub with only its id and
        /// key, and Type a stub with only its id, so val.Field and val.Type must be non-null.
        /// </summary>
        public static CoValue CreateDomain(this ContractValueDto val, ContractDomain co)
        {
            return new CoValue()
            {
                Id = val.Id,
                Label = val.Label,
                Value = val.Value,
                Contract = co,

                Field = new CoField()
                {
                    Id = val.Field.Id,
                    Key = val.Field.Key,
                },

                Type = new DramerexType()
                {
                    Id = val.Type.Id,
                }


            };
        }

        public static ContractFieldValueListDto CreateDto(this CoFieldValueList domain)
        {


            // Field is reduced to an id-only stub, which keeps field-to-list-to-field conversion
            // from recursing.
            var res = new ContractFieldValueListDto()
            {
                Id = domain.Id,
                Field = domain.Field == null ? null : new ContractFieldDto() { Id = domain.Field.Id },
                Label = domain.Label,

                Value = domain.Value,
               
            };
            return res;
        }

        public static ContractFieldGroupBoxDto CreateDto(this CoFieldGroupBox domain)
        {


            // Both ends of the link are id-only stubs, so converting a field or a group box
            // through these links stops here.
            var res = new ContractFieldGroupBoxDto()
            {
                Id = domain.Id,
                Field = domain.Field == null ? null : new ContractFieldDto() { Id = domain.Field.Id },
                GroupBox = domain.GroupBox == null ? null : new ContractGroupBoxDto() { Id = domain.GroupBox.Id },

                Sorder = domain.Sorder,
            };
            return res;
        }



        public static ContractGroupBoxDto CreateDto(this CoGroupBox domain)
        {


            // The links are converted with id-only stubs. A null Visibility stays null, but
            // FieldGroupboxes must be non-null.
            var res = new ContractGroupBoxDto()
            {
                Id = domain.Id,
                FieldGroupboxes = domain.FieldGroupboxes.Select(CreateDto).ToList(),
                Key = domain.Key,
                Name = domain.Name,
                Visibility = domain.Visibility?.Select(CreateDto).ToList(),
            };
            return res;
        }

        public static ContractGroupBoxVisibilityDto CreateDto(this CoGroupBoxVisibility domain)
        {
            // CoType and StateRight are converted only when present and are otherwise left null.
            return new ContractGroupBoxVisibilityDto()
            {
                Id = domain.Id,
                Column = domain.Column,
                ColumnSpan = domain.ColumnSpan,
                Row = domain.Row,
                RowSpan = domain.RowSpan,
                CoType = domain.CoType?.CreateDto(),
                StateRight = domain.StateRight?.CreateDto(),
                
            };
        }



        public static ContractGroupBoxDto CreatDtoRoot(this CoGroupBox domain)
        {
            // Unlike CreateDto, each field is converted in full, and each link's GroupBox points
            // back at res. The result is therefore an object cycle that anything walking the graph
            // by reference must tolerate.
            var res = new ContractGroupBoxDto()
            {
                Id = domain.Id,
                Key = domain.Key,
                Name = domain.Name,
                Visibility = domain.Visibility?.Select(CreateDto).ToList(),
                FieldGroupboxes = new List<ContractFieldGroupBoxDto>()
            };

            foreach (var item in domain.FieldGroupboxes)
            {
                res.FieldGroupboxes.Add(new ContractFieldGroupBoxDto()
                {
                    Id = item.Id,
                    Field = item.Field.CreateDto(),
                    Sorder = item.Sorder,
                    GroupBox = res
                });
            }
            return res;
        }

        /// <summary>
        /// A value starting with '=' is treated as a Spring.NET expression evaluated against the
        /// contract DTO as root object, for example "=Number" yields contractDto.Number. Any other
        /// text is returned unchanged. The input is converted with ToString outside the try block,
        /// so it must not be null.
        /// </summary>
        public static object GetDefaultValueByExpressionEvaluator(this ContractDto contractDto, string coFieldDefaultValue)
        {
            object defaultValue = coFieldDefaultValue;
          
            if (defaultValue.ToString().StartsWith("="))
            {
                try
                {
                    // TrimStart removes every leading '=', so "=X" and "==X" share one cache
                    // entry.
                    string expression = defaultValue.ToString().TrimStart('=');
                    IExpression expressionContext;
                    // Parsed expressions are cached by their text in a static dictionary shared by
                    // all callers, so each distinct formula is parsed once. The dictionary is a
                    // plain Dictionary, so TryGetValue and Add are done together under a lock on
                    // the dictionary.
                    lock (Expressions)
                    {
                        if (!Expressions.TryGetValue(expression, out expressionContext))
                        {
                            expressionContext = Expression.Parse(expression);
                            // Add runs only after a successful parse. A formula that fails to
                            // parse is never cached and is parsed again on every call.
                            Expressions.Add(expression, expressionContext);
                        }
                    }
                   
                    // A new variables dictionary is built for each call, so evaluations never
                    // share variable state. Expressions see IsForm as false and can call GetEmail.
                    IDictionary<string, object> variables = new Dictionary<string, object>();
                    variables["IsForm"] = false;
                    variables["GetEmail"] = new GetEmailDelegate(GetEmail);
                    defaultValue = expressionContext.GetValue(contractDto, variables);
                }
                catch
                {
                    // Any parse or evaluation failure is swallowed, and the default becomes an
                    // empty string.
                    defaultValue = "";
                }
            }

            return defaultValue;
        }

        private static string GetEmail(object ctx)
        {
            // A context that is not a ContractDto, or that has no person or address, yields an
            // empty string.
            AddressDto addr = (ctx as ContractDto)?.Person?.Address;
           
            string result = string.Empty;
            if (addr == null)
                return result;
            // The home email takes priority over the work email. If both are empty, the result
            // stays empty.
            if (!string.IsNullOrEmpty(addr.EmailHome))
            {
                result = addr.EmailHome;
            }
            else if (!string.IsNullOrEmpty(addr.EmailWork))
            {
                result = addr.EmailWork;
            }

            return result;
        }
    }
}
