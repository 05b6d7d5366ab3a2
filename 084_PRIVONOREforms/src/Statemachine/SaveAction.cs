/*
 * Persists a form as a contract record when the process reaches a save step. A form whose Id is
 * `Guid.Empty` is treated as new: it gets a document number and is inserted. Any other form is
 * loaded by Id and updated. In both cases the form type's value processor first writes into the
 * form. After that the contract header is saved, then the field values, then the cost-center
 * entries. The header must be saved first because values and entries are looked up by the form Id
 * it yields.
 */
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Dto;
using PRIVONOR.Eforms.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.StateMachine;
using Spring.Util;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Eforms.Statemachine
{
    public class SaveAction : DalnetixAction<FormProcess>
    {
        private readonly ICoValueDao _coValueDao;
        private readonly IContractDao _contractDao;
        private readonly ICoFieldDao _coFieldDao;
        private readonly IDao<CoEntry> _coEntryDao;
        private readonly ICostCenterDao _costCenterDao;
        private readonly IDramerexTypeDao _dramerexTypeDao;
        private readonly INumberingStrategyFactory _docNumberingStrategy;
        private readonly IFormValueProcessorFactory _formValueProcessorFactory;
        private readonly EformSettingsProvider _settings;
        private readonly IEformService _eformService;

        public SaveAction(ICoValueDao coValueDao, IContractDao contractDao, IFormValueProcessorFactory formValueProcessor, ICoFieldDao coFieldDao, IDramerexTypeDao dramerexTypeDao, INumberingStrategyFactory docNumberingStrategy, Dalnetix.Core.Dao.IDao<CoEntry> coentry, ICostCenterDao costcenterdao, EformSettingsProvider settings, IEformService formService)
        {
            _coValueDao = coValueDao;
            _contractDao = contractDao;
            _formValueProcessorFactory = formValueProcessor;
            _coFieldDao = coFieldDao;
            _dramerexTypeDao = dramerexTypeDao;
            _docNumberingStrategy = docNumberingStrategy;
            _coEntryDao = coentry;
            _costCenterDao = costcenterdao;
            _settings = settings;
            _eformService = formService;
        }

        protected override Task<Welvolor.StateMachine.IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            var form = context.Form;

            // The processor is chosen by form type and must run before `Create` or `Modify`, so
            // its writes reach the saved header and values.
            var valueProcessor = FormValueProcessorFactory.Get(context.Form.TypeId, _formValueProcessorFactory);
            
            if (form.Id == Guid.Empty)
            {
                valueProcessor.Write(form, new FormValueProcessorContext());
                form = Create(form);
            }
            else
            {
                valueProcessor.Write(form, new FormValueProcessorContext());
                form = Modify(form);
            }

            return Task.FromResult<Welvolor.StateMachine.IActionResult>(Welvolor.StateMachine.AbstractAction.Done(form));
        }

        private FormDto Create(FormDto dto)
        {
            AssertUtils.ArgumentNotNull(dto, "Contract");
            ContractDomain dom = new ContractDomain();
            PopulateDomain(dto, dom);

            bool allowsEmpty;
            string number;
            // The number comes from the configured numbering strategy and is keyed by the form's
            // owner. The same number is stored on both the domain object and the DTO.
            number = _docNumberingStrategy.Get(_settings.Settings.NumberingStrategy, out allowsEmpty).GetNumber(dto.OwnerId);

            dom.Number = number;

            dom = _contractDao.SaveWithoutDocNumber(dom);
            // The new Id has to be copied back here because `SaveValues` and `SaveEntries` both
            // select existing rows by `dto.Id`.
            dto.Id = dom.Id;
            dto.Number = number;
            
            SaveValues(dto, dom);
            SaveEntries(dto, dom);

            return CreateDto(dto, ref dom);

        }

        private FormDto Modify(FormDto dto)
        {
            AssertUtils.ArgumentNotNull(dto, "Contract");
            // Loads the existing contract so the DTO fields overwrite it rather than creating a
            // new record.
            ContractDomain dom = _contractDao.Find(dto.Id, false);
            PopulateDomain(dto, dom);

            dom = _contractDao.Save(dom);

            dto.Id = dom.Id;

            SaveValues(dto, dom);
            SaveEntries(dto, dom);

            return CreateDto(dto, ref dom);

        }

        /// <summary>
        /// Copies DTO fields onto the domain object. Related objects such as state, type, person,
        /// address, owner and parent are set as instances that carry only their Id.
        /// </summary>
        private static void PopulateDomain(FormDto dto, ContractDomain dom)
        {
            FormExt.PopulateFromDto(dom, dto);
            if (dto.StateId != null)
            {
                dom.State = new DramerexType(dto.StateId.Value);
            }
            dom.Type = new DramerexType(dto.TypeId);
            if (dto.Person != null)
            {
                dom.Person = new Person { Id = dto.Person.Id };
            }
            // `SupplierId` must be set; calling `.Value` on a null `Guid?` throws
            // `InvalidOperationException`.
            dom.SupplierId = dto.SupplierId.Value;
            dom.Supplier = dto.Supplier;
            // A Person supplier maps to 10; every other provider type maps to 12.
            dom.SupplierType = dto.SupplierType == ProviderType.Person ? 10 : 12;
            // This applies only to a new form with a Person supplier. If the supplier Id is
            // non-empty and no person was given, the supplier becomes the contract's person.
            if (dto.Id == Guid.Empty && dto.SupplierType == ProviderType.Person && dto.SupplierId != null && dto.SupplierId != Guid.Empty && (dom.Person == null || dom.Person.Id == Guid.Empty))
            {
                dom.Person = new Person { Id = dto.SupplierId.Value };
            }
            dom.Street = dto.Street;
            dom.City = dto.City;
            dom.Zip = dto.Zip;
            // A null or empty `AddressId` leaves any address already on the domain object
            // untouched.
            if (dto.AddressId != null && dto.AddressId != Guid.Empty)
            {
                dom.Address = new Address { Id = dto.AddressId.Value };
            }

            dom.Owner = new User(dto.OwnerId);
            if (dto.ParentForm != null)
            {
                dom.ParentContract = new ContractDomain { Id = dto.ParentForm.Id };
            }
        }

        /// <summary>
        /// Evicts and reloads the contract by Id, then builds a DTO from it with its values and
        /// entries. The reloaded entity is handed back to the caller through `ref`.
        /// </summary>
        private FormDto CreateDto(FormDto dto, ref ContractDomain dom)
        {
            _contractDao.Evict(dom);
            dom = _contractDao.Find(dom.Id, false);
            var result = FormExt.CreateDto(dom);
            result.Populate(dom);
            foreach (var v in dom.Values)
            {
                result.Values.Add(FormExt.CreateDto(v));
            }
            foreach (var entry in dom.Entries)
            {
                result.Entries.Add(FormExt.CreateDto(entry));
            }
            result.Sort();
            return dto;
        }

        private void SaveValues(FormDto dto, ContractDomain contract)
        {
            var values = _coValueDao.ListValuesFor(dto.Id);
            foreach (var value in dto.Values)
            {

                // This keeps only the first occurrence of each field Id. For Ids [A, B, A], the
                // third item finds A's first index 0, not its own index 2, and is skipped.
                var firstValue = dto.Values.First(x => x.Id == value.Id);
                var idx = dto.Values.IndexOf(firstValue);
                if (dto.Values.IndexOf(value) != idx)
                {
                    continue;
                }

                if (!value.IsEditable)
                {
                    continue;
                }

                // Finds the stored value for this field, matching the stored value's `Field.Id`
                // against the DTO value's Id.
                var savedValue = values.FirstOrDefault(v => v.Field.Id == value.Id);
                // A value that is empty in every form and has no stored counterpart is skipped, so
                // no empty row is created. If a stored value exists, an empty value is still
                // passed on to `SaveValue`.
                if ((string.IsNullOrEmpty(value.Value) && value.NumericValue == null && value.DateValue == null 
                        && (value.SelectedValues == null || !value.SelectedValues.Any())
                        && (value.TargetsValue == null || !value.TargetsValue.Any())
                        &&  savedValue == null))
                {
                    continue;
                }

                // For plain types (string, integer, double, date), and for any value lacking a
                // label, the label is replaced by the raw value. The type match ignores case.
                if (string.IsNullOrEmpty(value.Label) || value.Type.Equals("string", StringComparison.InvariantCultureIgnoreCase) || value.Type.Equals("integer", StringComparison.InvariantCultureIgnoreCase) || value.Type.Equals("double", StringComparison.InvariantCultureIgnoreCase) || value.Type.Equals("date", StringComparison.InvariantCultureIgnoreCase))
                {
                    value.Label = value.Value;
                }

                _eformService.SaveValue(dto, value, savedValue);
            }
        }

        private void SaveEntries(FormDto dto, ContractDomain contract)
        {
            // Loads the contract's active entries so each DTO entry can be matched to an existing
            // row by cost center.
            var entries = _coEntryDao.GetActive(false).Where(x => x.Contract.Id == dto.Id).ToList();
            var currency = CurrencyTypes.ET.FirstOrDefault();
            foreach (var entry in dto.Entries)
            {
                var contractEntry = entries.FirstOrDefault(x => x.CostCenter.Id == entry.CostCenterId);
                // A new entry takes the DTO's currency. If that is missing, it falls back to the
                // first code in `CurrencyTypes.ET`.
                if (contractEntry == null)
                {
                    contractEntry = new CoEntry
                    {
                        Contract = _contractDao.Find(dto.Id, false),
                        CostCenter = _costCenterDao.Find(entry.CostCenterId, false),
                        Currency = entry.Currency ?? currency.Code
                    };
                }
                // Skips only when both amounts are zero. A new zero entry is therefore never
                // stored. An existing entry going from 50 to 0 is still saved with 0.
                if (entry.Amount == 0 && contractEntry.Amount == 0)
                {
                    continue;
                }
                contractEntry.Amount = entry.Amount;
                _coEntryDao.Save(contractEntry);
            }
        }
    }
}
