/*
 * Fills in, defaults and copies the values of an electronic form (FormDto) and its supplier data.
 * ProcessValues writes person or institution data into well-known CF_ fields, reuses earlier
 * values or evaluates default expressions, and stores a typed copy of each value. Write goes the
 * other way: it copies template-flagged field values back onto the form's own supplier, address,
 * bank and signature properties. A translation list, built once per instance, maps a key to one or
 * more field addresses for Translate and TranslateAndSetValue. PrepareForNotification runs
 * configured SQL queries and adds the placeholder values they return to the processor context.
 */
using PRIVONOR.Eforms.Contract;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Business;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Contract;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using Dalnetix.Templates.Service.Contract;
using Dalnetix.Templates.Service.Contract.Dto;
using Serilog;
using Spring.Expressions;
using System.Data;
using System.Globalization;
using System.Text;
using PRIVONOR.Eforms.ET;
using Dalnetix.Common.Service.Contract.ET;

namespace PRIVONOR.Eforms
{
    /// <summary>
    /// Implements IFormValueProcessor. Most members are virtual or protected, so a derived
    /// processor can replace single steps while keeping the order that ProcessValues and Write set.
    /// </summary>
    public class FormValueProcessor : IFormValueProcessor
    {
        /// <summary>
        /// Static logger tagged with this class. Debug output below is guarded by IsEnabled, so its
        /// arguments are only built when debug logging is on.
        /// </summary>
        static readonly ILogger Log = Serilog.Log.ForContext<FormValueProcessor>();
        protected readonly IEformService _eformService;
        /// <summary>
        /// Unlike the other dependencies, this is a settable property. Only
        /// GetPlaceholderValuesByPrintTemplateSQLQuery uses it, so it must be set before
        /// PrepareForNotification asks for placeholders.
        /// </summary>
        public ISQLRunnerDao _sQLRunnerDao { get; set; }
        protected readonly ICoValueDao _coValueDao;
        private PrintTemplateSettingsProvider _printTemplateSettingsProvider;

        public FormValueProcessor(IEformService eform, ICoValueDao coValueDao, PrintTemplateSettingsProvider printTemplateSettingsProvider, ISQLRunnerDao sQLRunnerDao)
        {
            _eformService = eform;
            _coValueDao = coValueDao;
            _printTemplateSettingsProvider = printTemplateSettingsProvider;
            _sQLRunnerDao = sQLRunnerDao;
        }

        /// <summary>
        /// Merged copy of Dictionary plus the module translations. It is filled on the first
        /// GetDictionary call and then returned unchanged for the lifetime of this instance.
        /// </summary>
        private List<Tuple<string, string>> _combinedDictionary = null;
        /// <summary>
        /// Parsed expressions keyed by the expression text without its leading '='. The map is
        /// static, so every instance and thread shares it, and it is only read or written under its
        /// own lock.
        /// </summary>
        static Dictionary<string, IExpression> Expressions = new Dictionary<string, IExpression>();

        /// <summary>
        /// Base translation pairs of (key, field address). Each address is resolved by GetValue, so
        /// it is either "Group.Key" or a bare key. GetDictionary copies these pairs before it adds
        /// the module translations.
        /// </summary>
        protected List<Tuple<string, string>> Dictionary { get; set; } = new List<Tuple<string, string>>() { new Tuple<string, string>("X", "x.y") };

        /// <summary>
        /// The merged list is built only once, from the module settings of the first dto's TypeId.
        /// Later calls reuse it even for forms of another type. Module translations are appended
        /// after the base pairs.
        /// </summary>
        protected virtual List<Tuple<string, string>> GetDictionary(FormDto dto)
        {
            if (_combinedDictionary == null)
            {
                lock (Dictionary)
                {
                    _combinedDictionary = new List<Tuple<string, string>>();

                    _combinedDictionary.AddRange(Dictionary);

                    var moduleSettings = _eformService.GetModuleSettings(dto.TypeId);

                    if (moduleSettings != null && moduleSettings.Translations != null)
                    {
                        foreach (var t in moduleSettings.Translations)
                        {
                            if (_combinedDictionary.FirstOrDefault(x => x.Item1.Equals(t.Item1, StringComparison.InvariantCultureIgnoreCase)) == null)
                            {
                                _combinedDictionary.Add(t);
                            }
                            else
                            {
                                // Remove drops only an entry equal in both items. An identical
                                // pair is therefore moved to the end. A pair with the same key but
                                // another address is kept, the new pair is added beside it, and
                                // Translate then returns both.
                                _combinedDictionary.Remove(t);
                                _combinedDictionary.Add(t);
                            }
                        }
                    }
                }
            }

            return _combinedDictionary;
        }

        /// <summary>
        /// Runs before saving. It first makes sure a new form with a person supplier has a Person,
        /// then copies write-through fields onto the form's own properties.
        /// </summary>
        public virtual void Write(FormDto dto, FormValueProcessorContext context)
        {
            FillPersonFromSupplier(dto);

            WrithroughContract(dto);
        }

        /// <summary>
        /// Acts only on unsaved forms (empty Id). When the supplier is a person with a real
        /// SupplierId and no Person with an Id is attached, it sets a stub PersonSimpleDto that
        /// carries only that Id. Existing forms and institution suppliers are left unchanged.
        /// </summary>
        protected virtual void FillPersonFromSupplier(FormDto dto)
        {
            if (dto.Id == Guid.Empty)
            {
                if ((dto.SupplierType == ProviderType.Person) &&
                    (dto.SupplierId != null) && (dto.SupplierId != Guid.Empty) &&
                    ((dto.Person == null) || (dto.Person.Id == Guid.Empty)))
                {
                    dto.Person = new PersonSimpleDto() { Id = dto.SupplierId.Value };
                }
            }
        }

        /// <summary>
        /// Looks up the template for the form's type, state and owner and flattens the fields of
        /// all its groups. Each form value whose Id matches a field goes to WritethroughCF; values
        /// without a matching field are ignored.
        /// </summary>
        protected virtual void WrithroughContract(FormDto dto)
        {
            var template = _eformService.GetTemplate(dto.TypeId, dto.StateId, dto.OwnerId);

            var formFields = template.Groups.SelectMany(x => x.Fields).ToList();

            if (formFields.Count == 0)
                return;

            foreach (var item in dto.Values)
            {
                var target = formFields.Find(x =>
                {
                    return x.Id == item.Id;
                });

                if (target != null)
                {
                    WritethroughCF(dto, item, target);
                }
            }
        }

        /// <summary>
        /// When a context has both a person and an institution, only the institution data is
        /// filled. Each value is then resolved in turn. Because ProcessValue gets a null context
        /// here, the database-target handling in HandleSpecialFieldType does not run from this
        /// method.
        /// </summary>
        public virtual FormDto ProcessValues(FormDto dto, FormValueProcessorContext context)
        {
            if ((context.Person != null) && (context.Institution == null))
            {
                FillPerson(dto, context.Person, context.Key);
            }
            else if (context.Institution != null)
            {
                FillInstitution(dto, context.Institution, context.Key);
            }

            foreach (FormFieldValueDto valueDto in dto.Values)
            {
                if (valueDto.LoadFromPrevious == true)
                {
                    if (context.Person != null || context.Institution != null)
                    {
                        // The owner is the person's Id when a person is set, otherwise the
                        // institution's Id. Only the first entry that ListPreviousFieldValues
                        // returns for this owner and field Id is used.
                        var owner = context.Person?.Id ?? context.Institution.Id;

                        var previousValue = _coValueDao.ListPreviousFieldValues(owner, valueDto.Id).FirstOrDefault();

                        // A previous value counts only when it is non-empty. It is then copied
                        // with its typed form, and continue skips the default expression. An empty
                        // or missing previous value falls back to default handling like any other
                        // field.
                        if (string.IsNullOrEmpty(previousValue?.Value) == false)
                        {
                            valueDto.Value = previousValue.Value;
                            SetTypedValue(valueDto, previousValue.Value);
                            continue;
                        }
                        else
                        {
                            ProcessValue(dto, valueDto, null);
                        }
                    }
                    else
                    {
                        ProcessValue(dto, valueDto, null);
                    }
                }
                else
                {
                    ProcessValue(dto, valueDto, null);
                }
            }

            return dto;
        }

        /// <summary>
        /// Changes the given instance in place and returns it. A default applies only when
        /// DefaultValue is set and Value is still empty, so a value that was entered or loaded
        /// earlier is not overwritten here.
        /// </summary>
        public virtual FormFieldValueDto ProcessValue(FormDto dto, FormFieldValueDto valueDto, FormValueProcessorContext context)
        {
            if (context != null && context.Type == ProviderType.CustomField)
            {
                HandleSpecialFieldType(valueDto);
            }

            if (string.IsNullOrEmpty(valueDto.DefaultValue))
            {
                return valueDto;
            }

            if (!string.IsNullOrEmpty(valueDto.Value))
            {
                return valueDto;
            }

            // The raw result goes to SetTypedValue, so a DateTime result can fill DateValue while
            // Value holds its ToString text. A failed expression yields "", which is not null, so
            // Value becomes an empty string.
            object defaultValue = GetDefaultValueByExpressionEvaluator(dto, valueDto.DefaultValue);
            if (defaultValue != null)
            {
                valueDto.Value = defaultValue.ToString();
                SetTypedValue(valueDto, defaultValue);
            }

            return valueDto;
        }



        /// <summary>
        /// Normalises the three database-backed field types so that Value holds ids and Label holds
        /// display names looked up in TargetsFromDatabase.ET. When the structured TargetsValue list
        /// has entries, it takes priority over the text in Value.
        /// </summary>
        private static void HandleSpecialFieldType(FormFieldValueDto valueDto)
        {
            if ("person_from_database".Equals(valueDto.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                TargetFromDatabaseInfoDto targetFromDatabase = null;

                if (valueDto.TargetsValue != null && valueDto.TargetsValue.Any())
                {
                    targetFromDatabase = valueDto.TargetsValue.First();
                }
                else if (!string.IsNullOrEmpty(valueDto.Value))
                {
                    // Without TargetsValue, Value must be a Guid string here, or Guid.Parse throws
                    // FormatException. The name given to this constructor is not used, because
                    // Label comes from the lookup below.
                    targetFromDatabase = new TargetFromDatabaseInfoDto(TargetTypeEnum.Person, Guid.Parse(valueDto.Value), "N/A");
                }

                if (targetFromDatabase != null)
                {
                    valueDto.Value = targetFromDatabase.Id.ToString();
                    // Value is rewritten as the Guid's standard text form. Label gets the
                    // DisplayName that the enumeration table returns for (Person, id).
                    valueDto.Label = TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Person, targetFromDatabase.Id)].DisplayName;
                }
            }
            else if ("institution_from_database".Equals(valueDto.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                TargetFromDatabaseInfoDto targetFromDatabase = null;

                if (valueDto.TargetsValue != null && valueDto.TargetsValue.Any())
                {
                    targetFromDatabase = valueDto.TargetsValue.First();
                }
                else if (!string.IsNullOrEmpty(valueDto.Value))
                {
                    targetFromDatabase = new TargetFromDatabaseInfoDto(TargetTypeEnum.Institution, Guid.Parse(valueDto.Value), "N/A");
                }

                if (targetFromDatabase != null)
                {
                    valueDto.Value = targetFromDatabase.Id.ToString();
                    // Same as the person case, but looked up with the Institution target type.
                    valueDto.Label = TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Institution, targetFromDatabase.Id)].DisplayName;
                }
            }
            else if ("targets_from_database".Equals(valueDto.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                List<TargetFromDatabaseInfoDto> targetsFromDatabase = null;

                if (valueDto.TargetsValue != null && valueDto.TargetsValue.Any())
                {
                    targetsFromDatabase = valueDto.TargetsValue.ToList();
                }
                else if (!string.IsNullOrEmpty(valueDto.Value))
                {
                    targetsFromDatabase = new List<TargetFromDatabaseInfoDto>();

                    // Value text holds tokens separated by ';', each prefixed P_ for a person or
                    // I_ for an institution. For example, "P_<guid>;I_<guid>" gives one person and
                    // one institution. A token with neither prefix, or whose remainder is not a
                    // Guid, is dropped. Replace removes every occurrence of the prefix, not only a
                    // leading one.
                    var targets = valueDto.Value.Split(";");

                    foreach (var target in targets)
                    {
                        var targetId = Guid.Empty;
                        TargetFromDatabaseInfoDto targetInfo = null;
                        if (target.Contains("P_"))
                        {
                            targetInfo = new TargetFromDatabaseInfoDto();
                            targetInfo.TargetType = TargetTypeEnum.Person;
                            if (Guid.TryParse(target.Replace("P_", ""), out targetId))
                            {
                                targetInfo.Id = targetId;

                                targetsFromDatabase.Add(targetInfo);
                            }
                        }
                        else if (target.Contains("I_"))
                        {
                            targetInfo = new TargetFromDatabaseInfoDto();
                            targetInfo.TargetType = TargetTypeEnum.Institution;
                            if (Guid.TryParse(target.Replace("I_", ""), out targetId))
                            {
                                targetInfo.Id = targetId;

                                targetsFromDatabase.Add(targetInfo);
                            }
                        }
                    }
                }

                // Returns here only when neither TargetsValue nor Value had content. A list that
                // ended up empty goes on instead, and Value and Label both become empty strings.
                if (targetsFromDatabase == null)
                {
                    return;
                }

                var valueBuilder = new StringBuilder();
                var labelBuilder = new StringBuilder();

                // Both strings are built in the same order, so the n-th label belongs to the n-th
                // id. For example, person A and institution B give Value "P_A;I_B" and Label
                // "NameA;NameB". The separator test looks only at valueBuilder, and both builders
                // get a separator together, so they stay aligned.
                foreach (var targetInfo in targetsFromDatabase)
                {
                    if (valueBuilder.Length > 0)
                    {
                        valueBuilder.Append(";");
                        labelBuilder.Append(";");
                    }

                    if (targetInfo.TargetType == TargetTypeEnum.Person)
                    {
                        var target = TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Person, targetInfo.Id)];
                        valueBuilder.Append($"P_{target.Id}");
                        labelBuilder.Append(target.DisplayName);
                    }
                    else if (targetInfo.TargetType == TargetTypeEnum.Institution)
                    {
                        var target = TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Institution, targetInfo.Id)];
                        valueBuilder.Append($"I_{target.Id}");
                        labelBuilder.Append(target.DisplayName);
                    }
                }

                valueDto.Value = valueBuilder.ToString();
                valueDto.Label = labelBuilder.ToString();
            }
        }


        /// <summary>
        /// Returns null only for empty input. Text without a leading '=' is a literal default and
        /// comes back unchanged as a string. Text that starts with '=' is parsed and evaluated as a
        /// Spring.NET expression.
        /// </summary>
        protected virtual object GetDefaultValueByExpressionEvaluator(FormDto dto, string coFieldDefaultValue)
        {
            if (string.IsNullOrEmpty(coFieldDefaultValue))
            {
                return null;
            }

            object value = coFieldDefaultValue;

            if (value.ToString().StartsWith("="))
            {
                try
                {
                    // TrimStart removes all leading '=' characters, so "==x" and "=x" share one
                    // cached expression "x".
                    string expressionString = value.ToString().TrimStart('=');

                    IExpression expression;
                    // Parsing and inserting happen under the lock because the cache is a static
                    // Dictionary shared across threads. Evaluation happens outside the lock.
                    lock (Expressions)
                    {
                        if (!Expressions.TryGetValue(expressionString, out expression))
                        {
                            expression = Expression.Parse(expressionString);
                            Expressions.Add(expressionString, expression);
                        }
                    }

                    // The form itself is the root object, so the expression can reach its
                    // properties directly. These three entries are passed as variables: IsForm
                    // marks the form context, and the two delegates expose ExpressionHelper
                    // lookups.
                    IDictionary<string, object> expressionContext = new Dictionary<string, object>();

                    expressionContext["IsForm"] = true;
                    expressionContext["GetEmail"] = new GetEmailDelegate(ExpressionHelper.GetEmail);
                    expressionContext["GetProfile"] = new GetProfileDelegate(ExpressionHelper.GetProfile);

                    value = expression.GetValue(dto, expressionContext);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Default value expression");
                    value = "";
                }
            }
            return value;
        }

        /// <summary>
        /// Writes one debug line per value, ordered by group and then key. Nothing is sorted when
        /// debug logging is off.
        /// </summary>
        protected virtual void PrintValues(FormDto dto)
        {
            if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
            {
                dto.Values.OrderBy(x => x.GroupKey).ThenBy(x => x.Key).ToList().ForEach(x =>
                {
                    Log.Debug("{Group}.{Key}", x.GroupKey, x.Key);
                });
            }
        }

        /// <summary>
        /// Makes the person the form's supplier and copies the name, address and birth date into
        /// CF_ fields and the form's own properties. Each address part is written under both the
        /// short and the long key, so a field named either way is filled. Keys the form lacks are
        /// skipped by SetValue. Without an address, the address properties keep their previous
        /// values.
        /// </summary>
        protected virtual void FillPerson(FormDto dto, PersonSimpleDto person, string key)
        {
            dto.Person = person;

            dto.Supplier = person.PrintName;
            dto.SupplierId = person.Id;
            dto.SupplierType = ProviderType.Person;

            SetValue(dto, "CF_SUPPL_NAME", dto.Supplier);

            if (person.Address != null)
            {
                SetValue(dto, "CF_SUPPL_ADDRESS_STR", person.Address.Line1);
                SetValue(dto, "CF_SUPPL_ADDRESS_STREET", person.Address.Line1);
                dto.Street = person.Address.Line1;

                SetValue(dto, "CF_SUPPL_ADDRESS_CIT", person.Address.City);
                SetValue(dto, "CF_SUPPL_ADDRESS_CITY", person.Address.City);
                dto.City = person.Address.City;

                SetValue(dto, "CF_SUPPL_ADDRESS_ZIP", person.Address.Zip);
                dto.Zip = person.Address.Zip;

                dto.Address = person.Address.PrintName;
                dto.AddressId = person.Address.Id;
            }

            if (person.BirthDate.HasValue)
            {
                // SetValue turns the birth date into text by interpolation, so the field's text
                // follows the current culture. DateOfBirth keeps the DateTime itself.
                SetValue(dto, "CF_SUPPL_BIRTHDATE", person.BirthDate.Value);
                dto.DateOfBirth = person.BirthDate.Value;
            }
        }

        /// <summary>
        /// Same mapping as FillPerson but for an institution, except that Person is cleared and
        /// there is no birth date. With no address, the method returns after the name and leaves
        /// the earlier street, city, zip and address values on the form.
        /// </summary>
        protected virtual void FillInstitution(FormDto dto, InstitutionDto inst, string contextKey)
        {
            dto.Person = null;

            dto.Supplier = inst.PrintName;
            dto.SupplierId = inst.Id;
            dto.SupplierType = ProviderType.Institution;

            SetValue(dto, "CF_SUPPL_NAME", dto.Supplier);

            if (inst.Address == null)
            {
                return;
            }

            SetValue(dto, "CF_SUPPL_ADDRESS_STR", inst.Address.Line1);
            SetValue(dto, "CF_SUPPL_ADDRESS_STREET", inst.Address.Line1);
            dto.Street = inst.Address.Line1;

            SetValue(dto, "CF_SUPPL_ADDRESS_CIT", inst.Address.City);
            SetValue(dto, "CF_SUPPL_ADDRESS_CITY", inst.Address.City);
            dto.City = inst.Address.City;

            SetValue(dto, "CF_SUPPL_ADDRESS_ZIP", inst.Address.Zip);
            dto.Zip = inst.Address.Zip;

            dto.Address = inst.Address.PrintName;
            dto.AddressId = inst.Address.Id;
        }

        /// <summary>
        /// Writes through GetValue's lookup, so an unknown key does nothing. Interpolation turns
        /// null into "" and formats numbers and dates with the current culture.
        /// </summary>
        protected virtual void SetValue(FormDto dto, string key, object value)
        {
            var pair = GetValue(dto, key);
            if (pair != null)
            {
                pair.Value = $"{value}";
            }
        }

        /// <summary>
        /// A key with exactly one dot, such as "Group.Key", must match both GroupKey and Key. Any
        /// other key, including one with two dots, is compared whole against Key alone. Matching
        /// ignores case, the first match wins, and null means no field matched.
        /// </summary>
        public virtual FormFieldValueDto GetValue(FormDto dto, string key)
        {
            var keys = key.Split('.');

            FormFieldValueDto target;
            if (keys.Count() == 2)
            {
                target = dto.Values.FirstOrDefault(x => keys[0].Equals(x.GroupKey, StringComparison.InvariantCultureIgnoreCase) &&
                    keys[1].Equals(x.Key, StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                target = dto.Values
                .FirstOrDefault(x => key.Equals(x.Key, StringComparison.InvariantCultureIgnoreCase));
            }
            return target;
        }

        /// <summary>
        /// Acts only when LoadPrintPlaceholders is set. An EmailTemplateId entry in the context is
        /// read through its text and must be Guid-formatted, or the Guid constructor throws. TryAdd
        /// keeps any entry the context already has under the same placeholder name.
        /// </summary>
        public virtual void PrepareForNotification(FormDto dto, FormValueProcessorContext context)
        {
            if (context.LoadPrintPlaceholders)
            {
                context.TryGetValue("EmailTemplateId", out object emailTemplateValue);

                Guid? emailTemplateId = emailTemplateValue != null ? new Guid(emailTemplateValue.ToString()) : null;

                var placeholders = GetPlaceholderValuesByPrintTemplateSQLQuery(dto.Id, emailTemplateId);

                foreach (var item in placeholders)
                {
                    context.TryAdd(item.Key, item.Value);
                }

            }
        }

        /// <summary>
        /// Copies one value onto the form property chosen by the field's write-through type. A
        /// field with no type is looked up with Guid.Empty. A null lookup result, or a key outside
        /// the switch, changes nothing.
        /// </summary>
        protected void WritethroughCF(FormDto contract, FormFieldValueDto value, FormFieldDto field)
        {
            var writeThroughType = AbstractEnumerationTable<FormWriteThroughTypes,
                DramerexTypeDto>.ET[field.WriteThroughTypeId ?? Guid.Empty];

            if (writeThroughType != null)
            {
                switch (writeThroughType.Key)
                {
                    case "CF_SUPPL_NAME":
                        // The name is written only when non-empty. Database-backed types hold ids
                        // in Value, so their Label is used instead, which holds display names
                        // joined by ';' when there are several targets.
                        if (!string.IsNullOrEmpty(value.Value))
                        {
                            if ("targets_from_database".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase) ||
                                "person_from_database".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase) ||
                                "institution_from_database".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
                            {
                                contract.Supplier = value.Label;
                            }
                            else
                            {
                                contract.Supplier = value.Value;
                            }
                        }
                        break;

                    // The address, bank and account cases copy Value even when it is empty or
                    // null, which clears the property.
                    case "CF_SUPPL_ADDRESS_STR":
                    case "CF_SUPPL_ADDRESS_STREET":
                        contract.Street = value.Value;
                        break;

                    case "CF_SUPPL_ADDRESS_CIT":
                    case "CF_SUPPL_ADDRESS_CITY":
                        contract.City = value.Value;
                        break;

                    case "CF_SUPPL_ADDRESS_ZIP":
                        contract.Zip = value.Value;
                        break;

                    case "CF_SUPPL_BIRTHDATE":
                        // The birth date value is stored in Rc as plain text, without parsing.
                        contract.Rc = value.Value;
                        break;

                    case "CF_SUPPL_BANK_CODE":
                        contract.Bank = value.Value;
                        break;


                    case "CF_SUPPL_ACCOUNT_NO":
                        contract.AccountNumber = value.Value;
                        break;

                    case "CF_SIGNATURE_DATE":
                        DateTime cfDate;

                        // Parsed with the current culture. Text that does not parse leaves
                        // SignatureDate as it was.
                        if (DateTime.TryParse(value.Value, out cfDate))
                        {
                            contract.SignatureDate = cfDate;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sets every field that the dictionary maps key to and returns them in dictionary order.
        /// Key matching here is exact and case-sensitive, unlike the merge in GetDictionary. An
        /// address that matches no field is still added to the result as null; Translate filters
        /// such entries out.
        /// </summary>
        public IList<FormFieldValueDto> TranslateAndSetValue(FormDto dto, string key, object value)
        {
            var dict = GetDictionary(dto);

            var targetLabels = dict?.Where(x => x.Item1.Equals(key)).Select(x => x.Item2);

            var result = new List<FormFieldValueDto>();

            foreach (var label in targetLabels)
            {
                this.SetValue(dto, label, value);

                result.Add(GetValue(dto, label));
            }

            return result;
        }

        /// <summary>
        /// Read-only counterpart of TranslateAndSetValue. It returns the existing fields mapped
        /// from key and skips addresses that match no field, so an unknown key gives an empty list.
        /// </summary>
        public virtual IList<FormFieldValueDto> Translate(FormDto dto, string key)
        {
            var dict = GetDictionary(dto);

            var targetLabels = dict?.Where(x => x.Item1.Equals(key)).Select(x => x.Item2);

            var result = new List<FormFieldValueDto>();

            foreach (var label in targetLabels)
            {
                FormFieldValueDto target = GetValue(dto, label);

                if (target != null)
                {
                    result.Add(target);
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the typed companion property of a value from the raw object and leaves Value
        /// itself untouched. A null input or an unlisted type changes nothing.
        /// </summary>
        public virtual void SetTypedValue(FormFieldValueDto adto, object dval, CultureInfo cultureInfo = null)
        {
            if (dval == null)
            {
                return;
            }

            // set typed property for better SQL performance
            if ("date".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase) && dval is DateTime)
            {
                // Only an actual DateTime fills DateValue. A date given as text, such as a loaded
                // previous value, leaves DateValue unchanged. ToUtcKind is applied before storing.
                adto.DateValue = ((DateTime)dval).ToUtcKind();
            }
            else if ("double".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase) || "integer".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                decimal numValue;

                if (dval is String)
                {
                    // Commas become dots before parsing, so "1,5" parses as 1.5 under the default
                    // invariant culture. Text that is not a number makes Convert.ToDecimal throw
                    // FormatException out of this method.
                    numValue = Convert.ToDecimal(((string)dval).Replace(",", "."), cultureInfo ?? CultureInfo.InvariantCulture);
                }
                else
                {
                    numValue = Convert.ToDecimal(dval, cultureInfo ?? CultureInfo.InvariantCulture);
                }

                adto.NumericValue = numValue;
            }
            else if ("multivalue".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase)
                || "valuelist".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                // Selections are separated by '|', so "a|b" gives the entries "a" and "b". A new
                // list replaces any earlier one. Empty text leaves SelectedValues as it was.
                if (!string.IsNullOrEmpty(dval.ToString()))
                {
                    adto.SelectedValues = new List<string>();

                    foreach (var vi in dval.ToString().Split('|'))
                    {
                        adto.SelectedValues.Add(vi);
                    }
                }
            }
        }

        /// <summary>
        /// Prefixes the template name with today's local date in yyyyMMdd form and an underscore;
        /// the form itself is not used.
        /// </summary>
        public virtual string GenerateAttchName(FormDto dto, string template)
        {
            return DateTime.Today.ToString("yyyyMMdd") + "_" + template;
        }

        private Dictionary<string, string> GetPlaceholderValuesByPrintTemplateSQLQuery(Guid contractId, Guid? emailTemplateId)
        {
            const string contractPlaceholderKey = "Contract";

            Dictionary<string, string> result = new Dictionary<string, string>();

            List<PrintTemplateSettingDto.DatabaseQuery> databaseQueries = new List<PrintTemplateSettingDto.DatabaseQuery>();

            if (_printTemplateSettingsProvider.Settings.TemplatesToQueryAssignment.ContainsKey(contractPlaceholderKey))
            {
                // try to get EmailTemplateId placeholders
                databaseQueries = _printTemplateSettingsProvider.Settings.TemplatesToQueryAssignment[contractPlaceholderKey]
                .Where(i => i.TemplateAssignmentKind == PrintTemplateSettingDto.TemplateAssignmentKind.Email
                        && (i.TemplateId == null || (emailTemplateId.HasValue && i.TemplateId == emailTemplateId))
                        && i.DatabaseQuery.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.PlaceholderValues)
                .OrderBy(i => i.TemplateId == null)
                .Select(i => i.DatabaseQuery).ToList();

            }

            // get general placeholders
            if ((databaseQueries == null || databaseQueries.Count == 0)
                && _printTemplateSettingsProvider.Settings.TemplatesToQueryAssignment.ContainsKey(contractPlaceholderKey))
            {
                // Fallback when no email query matched: every assignment without a TemplateId is
                // used, whatever its kind or return type.
                databaseQueries = _printTemplateSettingsProvider.Settings.TemplatesToQueryAssignment[contractPlaceholderKey]
                    .Where(i => i.TemplateId == null)
                    .Select(i => i.DatabaseQuery).ToList();
            }

            if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
            {
                Log.Debug("GetPlaceholderValuesByPrintTemplateSQLQuery ContractId:'{ContractId}' EmmailTemplateId:'{EmailTemplateId}' PlaceholderCount:'{PlaceholdersCount}'", contractId, emailTemplateId, databaseQueries?.Count.ToString() ?? "");
            }

            var parameters = new Dictionary<string, Tuple<Type, object>>()
            {
                { "@contractId",  new Tuple<Type,object>(typeof(Guid), contractId) },
            };

            foreach (var item in databaseQueries)
            {
                if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
                {
                    Log.Debug("Executing sql: '{Sql}' with parameters '{parameters}", item.Sql, parameters.Select(x => $"{x.Key}:{x.Value.Item2.ToString()}"));
                }

                // Each row is mapped to a PlaceholderValueWithReplace, and its FormatedValue text
                // becomes the stored value.
                var placeholderValues = _sQLRunnerDao.ToList<PlaceholderValueWithReplace>(item.Sql, parameters);

                if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
                {
                    Log.Debug("SQLRunnerDao result list: {Count} items", placeholderValues?.Count() ?? -1);
                }

                foreach (var placeholderValue in placeholderValues)
                {
                    // The first value for a placeholder wins, so a template-specific query that
                    // ran earlier overrides a general one with the same placeholder, and later
                    // duplicates are dropped. If the Contract key is absent, no query runs and the
                    // result is empty.
                    if (!result.ContainsKey(placeholderValue.Placeholder))
                    {
                        var value = placeholderValue.FormatedValue();
                        result.Add(placeholderValue.Placeholder, value);
                        Log.Debug("Placeholder: '{Placeholder}' Value:'{Value}'", placeholderValue.Placeholder, value);
                    }
                }
            }

            return result;
        }

    }
}
