/*
 * Loads, builds and saves electronic forms stored as contracts, and reads and saves their notes,
 * file attachments and linked media items. Reading a form follows a fixed chain. GetForm turns the
 * stored field values into DTOs, MergeWithTemplate adds the template fields that have no stored
 * value and applies the group rights from GetTemplate, and MergeEntries adds cost-centre amount
 * rows. SaveValue and SaveValues go the other way: they turn typed DTO values back into the string
 * encodings that GetForm parses, such as "|" for multiple choices and ";" with "P_"/"I_" prefixes
 * for targets. Module settings from EformSettingsProvider are merged with FormTypeDetails.ET once
 * and then served from the cache service.
 */
using Welvolor.Helper.Compression;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;

using NHibernate.Linq;

using WebClient.Mobile.Helper;

using ObjectWithIdDto = Dalnetix.Core.Dto.ObjectWithIdDto;

namespace PRIVONOR.Eforms
{

    using System;
    using BinaryData = Dalnetix.Common.Domain.BinaryData;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
	using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

	using Dalnetix.ActivityCR.Service.Contract;
	using Dalnetix.ActivityCR.Service.Contract.Dto;
	using Dalnetix.Cache.Service.Contract;
	using Dalnetix.Common.Service;
	using Dalnetix.Common.Service.Contract.ET;
    using Dalnetix.Core.Domain;

    using global::PRIVONOR.Eforms.Contract;
    using global::PRIVONOR.Eforms.Contract.Dto;
    using global::PRIVONOR.Eforms.Dto;
    using global::PRIVONOR.Eforms.ET;
    using global::PRIVONOR.Eforms.Settings;
    using global::WebClient.Mobile.Common;

    using Spring.Util;
    using Dalnetix.Contract.Service.Contract.ET;

    /// <summary>
    /// Every collaborator comes in through the constructor and is kept in a property or readonly
    /// field. No method creates its own data access objects, so all persistence goes through the
    /// injected DAOs and services.
    /// </summary>
    public class EformService : IEformService
    {
        #region fields

        /// <summary>
        /// Passed to FormValueProcessorFactory.Get together with a form type id in
        /// MergeWithTemplate. The processor it returns fills in default values for template fields
        /// that have no stored value.
        /// </summary>
        protected readonly IFormValueProcessorFactory _formValueProcessorFactory;

        /// <summary>
        /// Used only when GetForm is eager-loading, to replace the form's person with the person
        /// from the first contact detail record.
        /// </summary>
        private readonly IPersonSearchService _personSearchService;

        #endregion

        #region IEformService Members

        /// <summary>
        /// Only stores its arguments. The transaction attributes on the note methods come from the
        /// Spring.Transaction.Interceptor namespace.
        /// </summary>
        public EformService(IContractDao contractDao, ISecurityService ss, IDao<CoFieldGroupBox> coFieldGroupBoxDao,
            ICoAttachmentDao coAttachmentDao, IBinaryDataDao binaryDataDao, ICoValueDao coValueDao,
            ICoFieldDao coFieldDao, IDramerexTypeDao dramerexTypeDao, EformSettingsProvider eformSettingsProvider,
            IFormValueProcessorFactory formValueProcessorFactory, IPersonSearchService personSearchService, 
            ICacheService cacheService, PersonHelper personHelper, InstitutionHelper institutionHelper, ISQLRunnerDao sqlRunnerDao, 
            IContractNoteDao notedao, IFileManagerService fmService,
            ICLMAttachmentDao clmAttachmentDao, IManageCLMService clmService,  IQuestionaireDao questionaireDao)
        {
            this.ContractDao = contractDao;
            this.SecurityService = ss;
            this.CoFieldGroupBoxDao = coFieldGroupBoxDao;
            this.CoAttachmentDao = coAttachmentDao;
            this.BinaryDataDao = binaryDataDao;
            this.CoValueDao = coValueDao;
            this.CoFieldDao = coFieldDao;
            this.DramerexTypeDao = dramerexTypeDao;
            this.EformSettingsProvider = eformSettingsProvider;
            this._formValueProcessorFactory = formValueProcessorFactory;
            this._personSearchService = personSearchService;
            this.CacheService = cacheService;
            this.PersonHelper = personHelper;
            this.InstitutionHelper = institutionHelper;
            this.SQLRunnerDao = sqlRunnerDao;
            this.NoteDao = notedao;
            this.FileManagerService = fmService;
            _clmAttachmentDao = clmAttachmentDao;
            this._clmService = clmService;
            _questionaireDao = questionaireDao;
        }

        /// <summary>
        /// Cache key for the merged FormConfigDto. Every call to the parameterless
        /// GetModuleSettings reads and writes this one entry.
        /// </summary>
        private readonly string _settingsCacheKey = "EformService.GetModuleSettings";

		/// <summary>
		/// Returns the module settings with one Types entry per form type known in
		/// FormTypeDetails.ET. The cached object is returned as it is, so the merge below runs only
		/// when the cache has no entry.
		/// </summary>
		public virtual FormConfigDto GetModuleSettings()
        {
            FormConfigDto cached = this.CacheService.Get<FormConfigDto>(this._settingsCacheKey);

            if (cached != null)
            {
                return cached;
            }

            // The merge below changes the object that the provider's Settings property returns,
            // and then that same object is cached.
            FormConfigDto ss = this.EformSettingsProvider.Settings;

			// A type that is known in FormTypeDetails.ET but missing from the configuration is
			// added with IsConfiguredForNative false. A type that is configured gets true.
			// GetModuleSettings(Guid) returns only the entries marked true.
			foreach (FormTypeDetailDto formType in FormTypeDetails.ET)
            {
                FormTemplateItemDto ttDto = ss.Types.FirstOrDefault(x => x.Id == formType.Id);

                if (ttDto == null)
                {
                    ss.Types.Add(new FormTemplateItemDto
                        {
                            Id = formType.Id,
                            Name = formType.Name,
                            Key = formType.Key,
                            IsConfiguredForNative = false,
                            CanSelectPerson = formType.IsForPersons,
                            CanSelectInstitution = formType.IsForInstitutions
                        });
                }
                else
                {
                    // For configured types, the name, the key and the person/institution selection
                    // flags from FormTypeDetails.ET overwrite whatever the configuration held.
                    ttDto.Name = formType.Name;
                    ttDto.Key = formType.Key;
                    ttDto.IsConfiguredForNative = true;
                    ttDto.CanSelectPerson = formType.IsForPersons;
                    ttDto.CanSelectInstitution = formType.IsForInstitutions;

	                // The UI settings carry their own copy of the selection flags, so they are set
	                // to the same values as the top-level ones.
	                if (ttDto?.UiSettings != null)
	                {
		                ttDto.UiSettings.CanSelectPerson = formType.IsForPersons;
		                ttDto.UiSettings.CanSelectInstitution = formType.IsForInstitutions;
	                }
                }
            }

            // Storing the merged object means later callers get these results without the merge
            // running again.
            this.CacheService.Add(ss, this._settingsCacheKey);

            return ss;
        }

        /// <summary>
        /// Returns null when the type is unknown, when it was only added from FormTypeDetails.ET
        /// (IsConfiguredForNative false), or when Types is null.
        /// </summary>
        public virtual FormTemplateItemDto GetModuleSettings(Guid type)
        {
            IList<FormTemplateItemDto> list = this.GetModuleSettings().Types;

            if (list == null)
            {
                return null;
            }

            return list.FirstOrDefault(x => x.Id == type && x.IsConfiguredForNative);
        }

        /// <summary>
        /// Returns the template for a form type. When a state is given, only the groups that the
        /// user's roles grant rights to for that state are kept, and IsEditable is set on the
        /// groups that any of those rights allow to be edited.
        /// </summary>
        public virtual FormTemplateDto GetTemplate(Guid type, Guid? state = null, Guid? user = null)
        {
            // Later steps replace Groups and set IsEditable on the object built here, so they
            // operate on the TypedClone result and not on the FormTemplates.ET entry directly.
            FormTemplateDto tmpl = FormTemplates.ET[type];

            if (tmpl != null)
            {
                tmpl = tmpl.TypedClone();
            }

            if (tmpl != null && state != null)
            {
                // The rights filter runs when a user id was passed or when a current user exists.
                // When neither holds, the unfiltered template is returned.
                if ((user == null && this.SecurityService.CurrentUser?.Id == null) == false)
                {
                    if (user == null)
                    {
                        user = this.SecurityService.CurrentUser.Id;
                    }

                    List<FormFieldGroupDto> groups = new List<FormFieldGroupDto>();
                    foreach (FormFieldGroupDto group in tmpl.Groups)
                    {
                        // The rights lookup key combines the state's Id from ContractStates.ET,
                        // the group id and the form type.
                        GroupBoxRightsKey rk = new GroupBoxRightsKey(ContractStates.ET[state ?? Guid.Empty].Id, group.Id, type);
                        IList<FormGroupBoxRight> rights = FormGroupBoxRights.ET[rk];

                        // Roles are looked up by the current user's login, once for each group.
                        IList<RoleDto> uroles = this.SecurityService.GetUserRoles(this.SecurityService.CurrentUser.Login);

                        // A right counts only if its RoleId matches one of the user's role ids.
                        // For example, rights for roles R1 and R2 and a user holding R2 and R3
                        // leave only the R2 right.
                        List<FormGroupBoxRight> unmasked = rights.Where(x => uroles.Any(r => r.Id.Equals(x.RoleId))).ToList();

                        // IsEditable is only ever set to true here. A group that the template
                        // already marks editable stays editable even when no matching right allows
                        // editing.
                        if (unmasked.Any(x => x.IsEditable))
                        {
                            group.IsEditable = true;
                        }

                        // A group with no matching right is left out of the result entirely, so
                        // the user does not see its fields.
                        if (unmasked.Count > 0)
                        {
                            groups.Add(group);
                        }
                    }

                    // The filtered list replaces the groups. MergeWithTemplate later drops the
                    // stored values whose group is not in this list.
                    tmpl.Groups = groups;
                }
            }

            return tmpl;
        }

        /// <summary>
        /// Loads a contract and builds its form DTO. Stored values are attached to the template
        /// groups they belong to, the template and cost-centre entries are merged in, the result is
        /// sorted, and the person, state notes and attachments are added only when the flags ask
        /// for them. Returns null when no contract is found.
        /// </summary>
        public virtual FormDto GetForm(Guid id, bool eagerload = false, bool disablerights = false, bool loadAttachments = false)
        {
            // The second argument is passed as false here and in FindAttachments. Its meaning is
            // defined by the DAO.
            ContractDomain cdom = this.ContractDao.Find(id, false);

            if (cdom != null)
            {
                FormDto fdto = cdom.CreateDto();
                FormTemplateDto template = FormTemplates.ET[fdto.TypeId];

                foreach (CoValue dval in cdom.Values)
                {
                    // Field/group pairs from the template of this form type. Only the group ids
                    // are used, to limit the group-box links below to this template.
                    List<Tuple<Guid, Guid>> fields = this.GetFields(fdto.TypeId);
                    List<Guid> groups = fields.Select(x => x.Item2).Distinct().ToList();

                    // One DTO is created for each active group-box link of the value's field
                    // inside this template. A field that sits in two groups therefore yields two
                    // values, each with its own GroupId.
                    foreach (CoFieldGroupBox field in this.CoFieldGroupBoxDao.GetActive(true).Where(x => x.Field.Id == dval.Field.Id && groups.Contains(x.GroupBox.Id)).ToList())
                    {
                        FormFieldValueDto adto = dval.CreateDto();

                        // Populate value type specific field
                        if ("date".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase) ||
                            "datetime".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // With AssumeUniversal, a stored text without a zone is read as UTC.
                            // ToUniversalTime then gives a UTC DateTime. Text that cannot be
                            // parsed leaves DateValue unset.
                            if (DateTime.TryParse(dval.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTime dt))
                            {
                                adto.DateValue = dt.ToUniversalTime();
                            }
                        }
                        else if ("double".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase) ||
                                    "integer".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A comma decimal separator is turned into a dot before parsing. For
                            // example, "1,5" becomes "1.5" and parses to 1.5. "1.234,5" becomes
                            // "1.234.5", which fails to parse and leaves NumericValue unset.
                            if (decimal.TryParse(dval.Value.Replace(",", "."), CultureInfo.InvariantCulture, out decimal de))
                            {
                                if ("integer".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // The cast truncates toward zero, so a stored "3.7" on an
                                    // integer field gives 3.
                                    adto.NumericValue = (int)de;
                                }
                                else
                                {
                                    adto.NumericValue = de;
                                }
                            }
                        }
                        else if ("multivalue".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase) ||
                                    "valuelist".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase) || "combo_workplaces".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Matches the "|" encoding that SaveValue writes for multivalue
                            // fields. For example, "a|b|c" becomes three selected values. A null
                            // stored value leaves SelectedValues null.
                            if (dval.Value != null)
                            {
                                adto.SelectedValues = new List<string>();

                                foreach (string sv in dval.Value.Split('|'))
                                {
                                    adto.SelectedValues.Add(sv);
                                }
                            }
                        }
                        else if ("targets_from_database".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase) ||
                                    "valuelist".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase) ||
                                    "person_from_database".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase) ||
                                    "institution_from_database".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Stored target values are split on ";". Person and institution fields
                            // hold bare GUIDs. Mixed target fields prefix each id with "P_" or
                            // "I_", which selects the target type.
                            if (dval.Value != null)
                            {
                                var isInstitution = "institution_from_database".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase);
                                var isPerson = "person_from_database".Equals(adto.Type, StringComparison.InvariantCultureIgnoreCase);
                                
                                adto.TargetsValue = new List<TargetFromDatabaseInfoDto>();

                                foreach ( var iterator in dval.Value.Split(';') )
                                {
                                    // The key starts as a person key with an empty id. A part that
                                    // matches none of the cases below is looked up as a person
                                    // with Guid.Empty.
                                    TargetNameFromDatabaseKeyDto key = new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Person, Guid.Empty);

                                    Guid targetId = Guid.Empty;

                                    // For bare-GUID fields, a part that does not parse leaves
                                    // targetId as Guid.Empty, and the lookup then runs with that
                                    // id.
                                    if (isPerson)
                                    {
                                        Guid.TryParse(iterator, out targetId);
                                    }
                                    else if (isInstitution)
                                    {
                                        Guid.TryParse(iterator, out targetId);

                                        key.TargetType = TargetTypeEnum.Institution;
                                    }
                                    else if(iterator.Contains("P_"))
                                    {
                                        // For example, "P_<guid>;I_<guid>" gives a person target
                                        // followed by an institution target, in stored order.
                                        key.TargetType = TargetTypeEnum.Person;
                                        Guid.TryParse(iterator.Replace("P_", ""), out targetId);
                                    }
                                    else if (iterator.Contains("I_"))
                                    {
                                        key.TargetType = TargetTypeEnum.Institution;
                                        Guid.TryParse(iterator.Replace("I_", ""), out targetId);
                                    }
                                    
                                    key.Id = targetId;
                                    
                                    // Each key is resolved against TargetsFromDatabase.ET. The
                                    // display information comes from there, not from the stored
                                    // text.
                                    var targetFromSettings = TargetsFromDatabase.ET[key];
                                    if (targetFromSettings == null)
                                    {
                                        // When the lookup finds nothing, a placeholder person
                                        // target is added with the raw part plus " N/A" as its
                                        // name, so the list keeps one item for each stored part.
                                        targetFromSettings = new TargetFromDatabaseInfoDto(TargetTypeEnum.Person, Guid.Empty, iterator + " N/A");
                                    }

                                    adto.TargetsValue.Add( targetFromSettings);
                                }
                            }
                        }

                        // Group data comes from the group-box link, so each copy of a value shared
                        // by several groups reports its own group and order within that group.
                        adto.GroupId = field.GroupBox.Id;
                        adto.GroupKey = field.GroupBox.Key;
                        adto.Sorder = field.Sorder;

                        if (template != null)
                        {
                            FormFieldGroupDto group = template.Groups.FirstOrDefault(x => x.Id == adto.GroupId);
                            // GroupOrder is taken from the sort order of the matching template
                            // group, and is 0 when the template or the group is missing.
                            adto.GroupOrder = (group != null) ? @group.Sorder : 0;
                        }

                        fdto.Values.Add(adto);
                    }
                }

                // Stored amount rows are converted first so that MergeEntries can keep them and
                // add only the cost centres that have no row yet.
                List<FormEntryDto> entrs = new List<FormEntryDto>();

                foreach (CoEntry entr in cdom.Entries)
                {
                    FormEntryDto edto = entr.CreateDto();
                    entrs.Add(edto);
                }

                // Merging must come before Sort, because it adds values for template fields that
                // have nothing stored, and those values need to be ordered too.
                this.MergeWithTemplate(fdto, fdto.TypeId, disablerights: disablerights);

                // Passes the form type as the settings key. The rows are then numbered in
                // MergeEntries' order before Sort runs.
                this.MergeEntries(fdto, fdto.TypeId, entrs);

                fdto.Sort();

                if (eagerload)
                {
                    // Populate object graph
                    fdto.Populate(cdom);
                    // The check reads the person filled in by Populate, but the lookup uses
                    // cdom.Person.Id. First() throws if the contact search returns nothing.
                    if (fdto.Person != null)
                    {
                        // Person + addresses and contact
                        ContactInformationDto con = this._personSearchService.GetContactDetail(cdom.Person.Id).First();
                        // Person
                        fdto.Person = con.Person;
                    }

                    // Notes are loaded only for the contract's current state. Null add and change
                    // dates become DateTime.MinValue.
                    if (cdom.State != null)
                    {
                        IList<ContractNote> notes = this.NoteDao.FindByContractAndState(cdom.Id, cdom.State.Id);

                        fdto.StateNotes = notes.Select(x => new NoteDto()
                        {
                            Id = x.Id,
                            TextPlain = x.TextPlain,
                            OwnerUserId = x.Owner.Id,
                            Caption = x.Caption,
                            AddDate = x.Adddate ?? DateTime.MinValue,
                            Changedate = x.Changedate ?? DateTime.MinValue,
                            NoteTypeKey = x.NoteType.Key,
                            NoteStateKey = x.State.Key,
                        }).ToList();
                    }
                }

                // HasAttachment is true only when at least one attachment was found. A null or
                // empty list gives false.
                if (loadAttachments)
                {
                    fdto.Attachments = this.FindAttachments(id);
                    fdto.HasAttachment = fdto.Attachments?.Count > 0;
                }

                return fdto;
            }

            return null;
        }

        /// <summary>
        /// Each type key and state key is resolved to its id through the ET lookups before the DAO
        /// search runs, and every contract in CurrentData is converted to a DTO.
        /// </summary>
        public virtual IList<FormDto> SearchForm(List<string> typeKeys, Guid supplierId, List<string> allowedStateKeys)
        {
            List<Guid> types = typeKeys.Select(x => FormTypeDetails.ET[x].Id).ToList();
            List<Guid> allowedStates = allowedStateKeys.Select(x => ContractStates.ET[x].Id).ToList();

            return ContractDao.Search(supplierId, allowedStates, types).CurrentData.Select(x => x.CreateDto()).ToList();
        }

        /// <summary>
        /// Lists the forms that a form of the given type may use as its parent. These are forms of
        /// the types in its ParentContractTypeKeys that belong to the supplier and are in one of
        /// ParentContractAllowedStateKeys.
        /// </summary>
        public virtual IList<OrderedKeyNameDto> GetAvailableParentForms(Guid contractTypeId, Guid supplierId)
        {
            List<OrderedKeyNameDto> possibleParentForms = new List<OrderedKeyNameDto>();
            var childFormSettings = this.GetModuleSettings().Types.FirstOrDefault(x => x.Id == contractTypeId);

			// When the type has no parent keys configured, or its settings or UI settings are
			// missing, the result is an empty list, not null.
			if (childFormSettings?.UiSettings?.ParentContractTypeKeys?.Any() == true)
			{
                var parentContractTypes = childFormSettings.UiSettings.ParentContractTypeKeys;
                var parentContractAllowedStatesKeys = childFormSettings.UiSettings.ParentContractAllowedStateKeys;

                var listOfParentforms = this.SearchForm(parentContractTypes, supplierId, parentContractAllowedStatesKeys);

                possibleParentForms.AddRange(listOfParentforms.Select(form => form.ConvertToOrderedKeyNameDto()));
            }

            return possibleParentForms;
        }

        /// <summary>
        /// Builds each subcontract of the parent through GetForm with the same flags, so each child
        /// is merged, sorted and rights-filtered the same way as a single form.
        /// </summary>
        public virtual IList<FormDto> GetChildForms(
            Guid parentContractId, 
            bool eagerload = false, 
            bool disablerights = false, 
            bool loadAttachments = false )
        {
            List<FormDto> childFormsDtoList = new List<FormDto>();

            var childContracts = this.ContractDao.FindSubcontracts(parentContractId);

            foreach (var childContract in childContracts)
            {
                // Whatever GetForm returns is added, one entry for each subcontract the DAO finds,
                // in the DAO's order.
                childFormsDtoList.Add(this.GetForm(childContract.Id, eagerload, disablerights, loadAttachments));
            }

            return childFormsDtoList;
        }

        #endregion

        /// <summary>
        /// Adds an amount row for each of the owner's cost centres in the groups that the settings
        /// enable and that has no row yet. All rows are then sorted and numbered, and the list
        /// becomes fdto.Entries. A null list is treated as empty.
        /// </summary>
        public virtual FormDto MergeEntries(FormDto fdto, Guid fdtoTypeId, List<FormEntryDto> entrs)
        {
            if (entrs == null)
            {
                entrs = new List<FormEntryDto>();
            }

            // Reads the provider's settings directly, not the cached merge from GetModuleSettings.
            FormConfigDto moduleSettings = this.EformSettingsProvider.Settings;

            var showAmountsSection = moduleSettings.DefaultSettings.ShowAmountsSection;
            var showPersonalCCInAmountsSection = moduleSettings.DefaultSettings.ShowPersonalCCInAmountsSection;
            var showProductCCInAmountsSection = moduleSettings.DefaultSettings.ShowProductCCInAmountsSection;
            var showBrandCCInAmountsSection = moduleSettings.DefaultSettings.ShowBrandCCInAmountsSection;

            var specificContractSettings = moduleSettings.Types.FirstOrDefault(x => x.Id == fdtoTypeId);

            // When the form type has UI settings, all four flags come from there and the defaults
            // are ignored, even where the type leaves a flag false.
            if (specificContractSettings?.UiSettings != null)
            {
                showAmountsSection = specificContractSettings.UiSettings.ShowAmountsSection;
                showPersonalCCInAmountsSection = specificContractSettings.UiSettings.ShowPersonalCCInAmountsSection;
                showProductCCInAmountsSection = specificContractSettings.UiSettings.ShowProductCCInAmountsSection;
                showBrandCCInAmountsSection = specificContractSettings.UiSettings.ShowBrandCCInAmountsSection;
            }

            // New rows get the code of the first currency in CurrencyTypes.ET.
            CurrencyDto currencyDto = CurrencyTypes.ET.FirstOrDefault();

            // Cost centres are looked up for the form's owner, not for the current user.
            var userCostCenters = UserCostCenters.ET[fdto.OwnerId];

            // Nothing is added unless the amounts section is shown and at least one cost-centre
            // group is enabled. Existing rows are still sorted and renumbered below.
            if (showAmountsSection && (showPersonalCCInAmountsSection || showProductCCInAmountsSection || showBrandCCInAmountsSection))
            {
                if (showPersonalCCInAmountsSection)
                {
                    foreach (CostCenterDto entry in userCostCenters.Where(x => x.CcGroupNo == CcGroupTypes.PersonalCostCenterKey))
                    {
                        FormEntryDto ent = entry.CreateDto();

                        ent.Currency = currencyDto.Code;
                        // A row is added only when no row with the same cost centre id exists yet,
                        // so stored rows and rows from an earlier group are never duplicated.
                        if (entrs.FirstOrDefault(x => x.CostCenterId == ent.CostCenterId) == null)
                        {
                            entrs.Add(ent);
                        }
                    }
                }

                if (showProductCCInAmountsSection)
                {
                    foreach (CostCenterDto entry in userCostCenters.Where(x => x.CcGroupNo == CcGroupTypes.ProductCostCenterKey))
                    {
                        FormEntryDto ent = entry.CreateDto();

                        ent.Currency = currencyDto.Code;
                        if (entrs.FirstOrDefault(x => x.CostCenterId == ent.CostCenterId) == null)
                        {
                            entrs.Add(ent);
                        }
                    }
                }

                if (showBrandCCInAmountsSection)
                {
                    foreach (CostCenterDto entry in userCostCenters.Where(x => x.CcGroupNo == CcGroupTypes.BrandCostCenterKey))
                    {
                        FormEntryDto ent = entry.CreateDto();

                        ent.Currency = currencyDto.Code;
                        if (entrs.FirstOrDefault(x => x.CostCenterId == ent.CostCenterId) == null)
                        {
                            entrs.Add(ent);
                        }
                    }
                }
            }

            // Rows are ordered by group key and then by name, and numbered from zero. For example,
            // rows A/Z, A/B and B/A become A/B=0, A/Z=1 and B/A=2.
            entrs = entrs.OrderBy(x => x.GroupKey).ThenBy(x => x.Name).ToList();

            for (int i = 0; i < entrs.Count; i++)
            {
                entrs[i].Number = i;
            }

            fdto.Entries = entrs;

            return fdto;
        }

        /// <summary>
        /// Makes sure the form has one value for every field of its rights-filtered template.
        /// Missing fields get values built from the template and the type's value processor.
        /// Existing values get the group's editability. Unless disablerights is set, values outside
        /// the visible groups are then removed.
        /// </summary>
        public virtual FormDto MergeWithTemplate(FormDto dto, Guid? tempid = null, Guid? stateFromId = null, bool disablerights = false)
        {
            // The form's own state wins over stateFromId. When both are null, GetTemplate returns
            // the groups without rights filtering.
            FormTemplateDto tdto = this.GetTemplate(dto.TypeId, dto.StateId ?? stateFromId);

            if (tdto == null)
            {
                return dto;
            }

            FormValueProcessorContext context = new FormValueProcessorContext();
            // One context object is shared by every ProcessValue call in this merge.
            IFormValueProcessor valueProcessor = FormValueProcessorFactory.Get(dto.TypeId, _formValueProcessorFactory);

            foreach (FormFieldGroupDto group in tdto.Groups)
            {
                foreach (FormFieldDto field in group.Fields)
                {
                    // A value matches only when both the group and the field id agree, so the same
                    // field in two groups is handled once per group.
                    FormFieldValueDto fval = dto.Values.FirstOrDefault(x => x.GroupId == @field.GroupId && x.Id == @field.Id);
                    if (fval == null)
                    {
                        fval = new FormFieldValueDto();

                        fval.Populate(field);

                        fval.Sorder = field.Sorder;
                        fval.GroupOrder = group.Sorder;
                        fval.IsEditable = group.IsEditable;

                        // The processor runs only for newly created values, after Populate and the
                        // ordering and editability data are set, so stored values are never
                        // processed here.
                        valueProcessor.ProcessValue(dto, fval, context);

                        dto.Values.Add(fval);
                    }
                    else
                    {
                        // Stored values take the editability of the template group they are in,
                        // which GetTemplate may have changed for the user's rights.
                        fval.IsEditable = group.IsEditable;
                    } 
                }
            }

            if (!disablerights)
            {
                // Removes the values whose group was filtered out by GetTemplate, including stored
                // values. With disablerights set, every value stays.
                dto.Values = dto.Values.Where(x => tdto.Groups.Any(g => g.Id == x.GroupId)).ToList();
            }

            return dto;
        }

        /// <summary>
        /// Flattens a template into (field id, group id) pairs, one pair for each field in each
        /// group.
        /// </summary>
        protected virtual List<Tuple<Guid, Guid>> GetFields(Guid tempid)
        {
            FormTemplateDto tmpl = FormTemplates.ET[tempid];

            List<Tuple<Guid, Guid>> fields = new List<Tuple<Guid, Guid>>();
            foreach (FormFieldGroupDto group in tmpl.Groups)
            {
                foreach (FormFieldDto field in group.Fields)
                {
                    fields.Add(Tuple.Create(field.Id, group.Id));
                }
            }

            return fields;
        }

        /// <summary>
        /// With status Renamed, only the file manager rename runs, attid must have a value, and
        /// null is returned. Every other status stores or deletes the data through
        /// SaveAttachmentInt.
        /// </summary>
        public AttachmentDto SaveAttachment(Guid? attid, Guid contractid, string name, byte[] indata, 
            string filename = null, bool deleteAttachment = false, 
            AttachmentStatus status = AttachmentStatus.Unknown)
        {
            AttachmentDto att = null;
            if (status == AttachmentStatus.Renamed)
            {
                FileManagerService.Rename(attid.Value, name);
            }
            else
            {
                att = SaveAttachmentInt(attid, contractid, name, indata, filename, deleteAttachment, status);
            }


            return att;
        }

        /// <summary>
        /// Updates or deletes an existing attachment when attid holds a non-empty id. Otherwise it
        /// creates new binary data and an attachment record on the contract. The file name falls
        /// back to the display name.
        /// </summary>
        private AttachmentDto SaveAttachmentInt(Guid? attid, Guid contractid, string name, byte[] indata, 
            string filename = null, bool deleteAttachment = false,
            AttachmentStatus status = AttachmentStatus.Unknown)
        {
            if (filename == null)
            {
                filename = name;
            }

            CoAttachment attachment;
            BinaryData binData;
            // A null or empty attachment id means a new attachment is created.
            if (attid.HasValue && attid.Value != Guid.Empty)
            {
                attachment = this.CoAttachmentDao.Find(attid.Value);

                // Both records must exist. AssertUtils raises an error instead of continuing with
                // null.
                AssertUtils.ArgumentNotNull(attachment, "CoAttachment");

                binData = this.BinaryDataDao.Find(attachment.BinaryDataId);
                AssertUtils.ArgumentNotNull(binData, "BinaryData");

                // Null input keeps the stored bytes, so a call without data can still delete the
                // attachment.
                if (indata != null)
                {
                    binData.CompressedData = ZipHelper.Compress(indata);
                }

                // Deleting removes both the attachment record and its binary data.
                if (deleteAttachment)
                {
                    CoAttachment attAttachments = this.CoAttachmentDao.Find(attid.Value);
                    this.CoAttachmentDao.Delete(attAttachments);
                    this.BinaryDataDao.Delete(binData);
                }
                else
                {
                    this.BinaryDataDao.Save(binData);
                }
            }
            else
            {
                // The binary data must be saved first, because the new attachment refers to its
                // generated Id.
                binData = new BinaryData
                {
                    FileName = filename,
                    CompressedData = ZipHelper.Compress(indata)
                };

                binData = this.BinaryDataDao.Save(binData);

                ContractDomain c = this.ContractDao.Find(contractid);

                // The new attachment record's Name is set to the file name, not to the display
                // name.
                attachment = new CoAttachment()
                {
                    BinaryDataId = binData.Id,
                    Name = filename,
                    Contract = c
                };

                this.CoAttachmentDao.Save(attachment);
            }
            return attachment.CreateDto();
        }

        /// <summary>
        /// Lists the contract's active attachments, optionally limited to names containing the
        /// given text. File name and type are then corrected from the stored binary data, and the
        /// content is included only when loadBinaryData is set.
        /// </summary>
        public IList<AttachmentDto> FindAttachments(Guid contractid, string name = null, bool loadBinaryData = false)
        {
            List<AttachmentDto> l = null;

            {
                // The name filter becomes a SQL LIKE with "%name%", so a name of "rep" matches any
                // name containing it. ToList runs the query before the projection, so
                // Path.GetExtension runs in memory.
                l = this.CoAttachmentDao.GetActive().Where(x => x.Contract.Id == contractid && (name == null || SqlMethods.Like(x.Name, $"%{name}%")))
                                            .ToList().Select(x => new AttachmentDto()
                {
                    FileName = x.Name,
                    Name = x.Name,
                    Id = x.Id,
                    Type = AttachmentDto.GetAttachmentType(Path.GetExtension(x.Name)),
                    BinaryDataId = x.BinaryDataId,
                    Added = x.Adddate,
                    Updated = x.Changedate,
                    Adduser = x.Adduser,
                    Changeuser = x.Changeuser
                }).ToList();
                foreach (AttachmentDto attachmentDto in l)
                {
                    // The binary record's file name replaces the attachment's name when the record
                    // exists. When it does not, the values from the attachment record remain.
                    BinaryData bd = this.BinaryDataDao.Find(attachmentDto.BinaryDataId.Value, false);
                    if (bd != null)
                    {
                        attachmentDto.FileName = bd.FileName;
                        attachmentDto.Type = AttachmentDto.GetAttachmentType(Path.GetExtension(bd.FileName));

                        if (loadBinaryData)
                        {
                            // Data is decompressed only when it carries the bzip signature. Other
                            // bytes are returned as they are stored.
                            attachmentDto.Data = ZipHelper.IsBzip(bd.CompressedData) ? ZipHelper.Decompress(bd.CompressedData) : bd.CompressedData;
                        }
                    }
                }
            }

            return l;
        }

        /// <summary>
        /// Returns null when the attachment does not exist. The binary record is then expected to
        /// exist, and its data is decompressed only when it is bzip data.
        /// </summary>
        public AttachmentDto GetFormAttachment(Guid id)
        {
            CoAttachment coAtt = this.CoAttachmentDao.Find(id);

            if (coAtt == null)
            {
                return null;
            }

            BinaryData binData = this.BinaryDataDao.Find(coAtt.BinaryDataId);

            return new AttachmentDto
            {
                Id = coAtt.Id,
                Data = ZipHelper.IsBzip(binData.CompressedData) ? ZipHelper.Decompress(binData.CompressedData) : binData.CompressedData,
                Name = coAtt.Name,
                FileName = binData.FileName
            };
        }

        /// <summary>
        /// Resolves each media item linked to the contract through the CLM service, in the DAO's
        /// order.
        /// </summary>
        public virtual IList<ClmAppDto> FindMedias(Guid id)
        {
            return _clmAttachmentDao.ListMediaForContract(id).Select(item => _clmService.GetClm(item.Id)).ToList();
        }

        /// <summary>
        /// Saves the raw Value and Label strings of every value in the form. Empty values are
        /// skipped, so they are never deleted here. Unchanged values are not written. Each saved
        /// value gets its ValueId and Label back from the store.
        /// </summary>
        public void SaveValues(FormDto dto)
        {
            // Loaded once. Stored values are matched by field id only, so the first stored value
            // of a field is the one compared and updated.
            IList<CoValue> prevValues = this.CoValueDao.ListValuesFor(dto.Id);

            foreach (FormFieldValueDto value in dto.Values)
            {
                if (string.IsNullOrEmpty(value.Value))
                {
                    continue;
                }

                CoValue curVal = prevValues.FirstOrDefault(v => v.Field.Id == value.Id);
                // A value is written only when its label or its text differs from the stored one.
                if (curVal != null && curVal.Label == value.Label && curVal.Value == value.Value)
                {
                    continue;
                }

                if (curVal == null)
                {
                    curVal = new CoValue
                    {
                        Contract = this.ContractDao.Find(dto.Id),
                        Type = this.DramerexTypeDao.Find(dto.TypeId),
                        Field = this.CoFieldDao.Find(value.Id)
                    };
                }

                // When no label is given, the value text serves as the label.
                curVal.Label = value.Label ?? value.Value;
                curVal.Value = value.Value;

                CoValue added = this.CoValueDao.Save(curVal);

                // The saved row's id and label are copied back so that the caller's DTO matches
                // what was stored.
                value.ValueId = added.Id;
                value.Label = added.Label;
            }
        }

        /// <summary>
        /// Saves one form value, turning its typed content into the stored string encoding.
        /// Unchanged values are not written, fully empty values delete the stored row, and the
        /// saved id and label are copied back into the DTO.
        /// </summary>
        public void SaveValue(FormDto dto, FormFieldValueDto value, CoValue previoesValue)
        {
            // Values of type "getmore-att" are always saved. Other values are skipped when both
            // the raw text and the typed content match the stored row.
            if (previoesValue != null && value.Type != "getmore-att" && previoesValue.Value == value.Value
                && IsValueNotChanged(previoesValue, value))
            {
                return;
            }

            // A value counts as empty only when its text, number, date, selections and targets are
            // all missing. The stored row, if any, is then deleted.
            if (string.IsNullOrEmpty(value.Value) && value.NumericValue == null && value.DateValue == null && (value.SelectedValues == null || !value.SelectedValues.Any()) && (value.TargetsValue == null || !value.TargetsValue.Any()))
            {
                if (previoesValue != null)
                {
                    this.CoValueDao.Delete(previoesValue);
                }

                return;
            }

            // A new row is created linked to the contract, the form type and the field. It is
            // saved only at the end.
            if (previoesValue == null)
            {
                previoesValue = new CoValue
                {
                    Contract = this.ContractDao.Find(dto.Id),
                    Type = this.DramerexTypeDao.Find(dto.TypeId),
                    Field = this.CoFieldDao.Find(value.Id)
                };
            }

            // When the DTO has no type, the type is taken from the stored field, so the encoding
            // below matches that field.
            if (value.Type == null)
            {
                value.Type = previoesValue?.Field.Type;
            }

            previoesValue.Label = value.Label ?? value.Value;

            previoesValue.Value = value.Value;

            // Dates are kept as UTC text down to the minute. An Unspecified kind is first marked
            // as UTC, so the wall-clock value is not shifted. Any seconds are dropped, so 10:15:42
            // is stored as 10:15.
            if ("date".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                if (value.DateValue != null)
                {
                    if (value.DateValue.Value.Kind == DateTimeKind.Unspecified)
                    {
                        value.DateValue = value.DateValue.Value.ToUtcKind();
                    }

                    previoesValue.Value = value.DateValue.Value.ToUniversalTime().ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                    previoesValue.Label = previoesValue.Value;
                }
            }
            else if ("datetime".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                if (value.DateValue != null)
                {
                    if (value.DateValue.Value.Kind == DateTimeKind.Unspecified)
                    {
                        value.DateValue = value.DateValue.Value.ToUtcKind();
                    }

                    previoesValue.Value = previoesValue.Label = value.DateValue.Value.ToUniversalTime().ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                    previoesValue.Label = previoesValue.Value;
                }
            }
            else if ("integer".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // number. For example, 3.7 is stored as "4" and 2.5 as "2".
                if (value.NumericValue != null)
                {
                    int i = Convert.ToInt32(value.NumericValue.Value);
                    previoesValue.Value = i.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if ("double".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                if (value.NumericValue != null)
                {
                    decimal d = value.NumericValue.Value;
                    previoesValue.Value = d.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if ("multivalue".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                // Selections are joined with "|", the separator that GetForm splits on. The label
                // keeps the original text.
                if (value.SelectedValues != null && value.SelectedValues.Any())
                {
                    previoesValue.Value = string.Join("|", value.SelectedValues);
                }
            }
            else if ("valuelist".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                // Only the first selection is stored for a valuelist.
                if (value.SelectedValues != null && value.SelectedValues.Any())
                {
                    previoesValue.Value = value.SelectedValues.First();
                }
            }
            else if ("person_from_database".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                // Uses the first target when targets are given. Otherwise the text is parsed as a
                // GUID, and Guid.Parse throws if it is not one.
                TargetFromDatabaseInfoDto targetInfoDto = null;

                if (value.TargetsValue != null
                    && value.TargetsValue.Any())
                {
                    targetInfoDto = value.TargetsValue.First();
                }
                else if (!string.IsNullOrEmpty(value.Value))
                {
                    targetInfoDto = new TargetFromDatabaseInfoDto(TargetTypeEnum.Person, Guid.Parse(value.Value), "N/A");
                }

                if (targetInfoDto != null)
                {
                    previoesValue.Value = targetInfoDto.Id.ToString();
                    // The label is replaced by the display name from TargetsFromDatabase.ET, and
                    // the stored value is the bare id.
                    previoesValue.Label = TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Person, targetInfoDto.Id)].DisplayName;
                }
            }
            else if ("institution_from_database".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                TargetFromDatabaseInfoDto targetInfoDto = null;

                if (value.TargetsValue != null
                    && value.TargetsValue.Any())
                {
                    targetInfoDto = value.TargetsValue.First();
                }
                else if (!string.IsNullOrEmpty(value.Value))
                {
                    targetInfoDto = new TargetFromDatabaseInfoDto(TargetTypeEnum.Institution, Guid.Parse(value.Value), "N/A");
                }

                if (targetInfoDto != null)
                {
                    previoesValue.Value = targetInfoDto.Id.ToString();
                    previoesValue.Label = TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Institution, targetInfoDto.Id)].DisplayName;
                }
            }
            else if ("targets_from_database".Equals(value.Type, StringComparison.InvariantCultureIgnoreCase))
            {
                // When no target list is given, targets are rebuilt from "P_"/"I_" text. Parts
                // that do not parse as GUIDs, or that have no prefix, are skipped.
                List<TargetFromDatabaseInfoDto> targets = null;
                
                if (value.TargetsValue != null && value.TargetsValue.Any())
                {
                    targets = value.TargetsValue.ToList();
                }
                else if (!string.IsNullOrEmpty(value.Value))
                {
                    targets = new List<TargetFromDatabaseInfoDto>();

                    // Split with a string separator, ";", the same delimiter that GetForm reads.
                    foreach (var i in value.Value.Split(";"))
                    {
                        Guid ider;
                        TargetFromDatabaseInfoDto targetDto = null;

                        if (i.Contains("P_"))
                        {
                            targetDto = new TargetFromDatabaseInfoDto();
                            targetDto.TargetType = TargetTypeEnum.Person;
                            if (Guid.TryParse(i.Replace("P_", ""), out ider))
                            {
                                targetDto.Id = ider;
                                targets.Add(targetDto);
                            }
                        }
                        else if( i.Contains("I_"))
                        {
                            targetDto = new TargetFromDatabaseInfoDto();
                            targetDto.TargetType = TargetTypeEnum.Institution;
                            if (Guid.TryParse(i.Replace("I_", ""), out ider))
                            {
                                targetDto.Id = ider;
                                targets.Add(targetDto);
                            }
                        }
                    }
                }

                // Writes "P_id" or "I_id" keys with matching display names, both joined with ";".
                // For example, one person and one institution give "P_<id>;I_<id>".
                StringBuilder key = new StringBuilder();
                StringBuilder label = new StringBuilder();
                foreach (TargetFromDatabaseInfoDto targetInfoDto in targets)
                {
                    // The separator is written before every item except the first, so no leading
                    // or trailing ";" appears.
                    if (key.Length > 0)
                    {
                        key.Append(";");
                        label.Append(";");
                    }

                    if (targetInfoDto.TargetType == TargetTypeEnum.Person)
                    {
                        // The key uses the Id of the TargetsFromDatabase.ET entry, and the label
                        // uses the DisplayName carried by the incoming target.
                        var foundPerson = TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Person, targetInfoDto.Id)];

                        key.Append($"P_{foundPerson.Id}");

                        label.Append(targetInfoDto.DisplayName);
                    }
                    else if (targetInfoDto.TargetType == TargetTypeEnum.Institution)
                    {
                        var foundInstitution = TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Institution, targetInfoDto.Id)];

                        key.Append($"I_{foundInstitution.Id}");

                        label.Append(targetInfoDto.DisplayName);
                    }
                }
                previoesValue.Value = key.ToString();
                previoesValue.Label = label.ToString();
            }

            // The saved row's id and label are written back to the DTO, as in SaveValues.
            CoValue added = this.CoValueDao.Save(previoesValue);

            value.ValueId = added.Id;
            value.Label = added.Label;
        }

        /// <summary>
        /// Reports whether the stored text already equals what SaveValue would write for this
        /// value. Types that are not listed always count as changed.
        /// </summary>
        private static bool IsValueNotChanged(CoValue curVal, FormFieldValueDto newVal)
        {
            // Fast path: when the DTO carries only raw text and no number, date or selections,
            // equal text means nothing changed.
            if (newVal.NumericValue == null && newVal.DateValue == null && newVal.SelectedValues == null
                && curVal.Value == newVal.Value)
            {
                return true;
            }

            // The DTO's type wins, and the stored field's type is the fallback. Matching ignores
            // case.
            switch ((newVal.Type ?? curVal.Field?.Type)?.ToLower())
            {
                case "date":
                    // Uses the same minute-precision format that SaveValue writes.
                    return (newVal.DateValue != null) && curVal.Value == newVal.DateValue.Value.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                case "datetime":
                    return (newVal.DateValue != null) && curVal.Value == newVal.DateValue.Value.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                case "integer":
                    return (newVal.NumericValue != null) && curVal.Value == Convert.ToInt32(newVal.NumericValue.Value).ToString(CultureInfo.InvariantCulture);
                case "double":
                    return (newVal.NumericValue != null) && curVal.Value == newVal.NumericValue.Value.ToString(CultureInfo.InvariantCulture);
                case "multivalue":
                    return (newVal.SelectedValues != null && newVal.SelectedValues.Any()) && curVal.Value == string.Join("|", newVal.SelectedValues);
                case "valuelist":
                    return (newVal.SelectedValues != null && newVal.SelectedValues.Any()) && curVal.Value == newVal.SelectedValues.First();
                default:
                    return false;
            }
        }

        /// <summary>
        /// A type of "person" looks up a person, and any other text looks up an institution.
        /// </summary>
        [Obsolete]
        public virtual string GetFormattedCustomerNameField(Guid customerId, string type)
        {
            var targetType = type == "person" ? TargetTypeEnum.Person : TargetTypeEnum.Institution;

            var name = TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(targetType, customerId)].DisplayName;

            return name;
        }

        #region Note

        /// <summary>
        /// Loads a note as a DTO. It is editable only if the note allows it, the caller owns it and
        /// the caller has the edit role. Null is returned when view rights are evaluated and the
        /// note's owner is not authorized.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public NoteDto GetNote(Guid id, Guid? ownerid = null)
        {
            ContractNote cn = this.NoteDao.Find(id);
            EFormNoteDto ndto = this.CreateNoteDto(cn);
            // The owner is compared with ownerid when one is given, otherwise with the current
            // user.
            ndto.IsEditable = ndto.IsEditable
                && cn.Owner.Id == (ownerid ?? this.SecurityService.CurrentUser.Id)
                && this.SecurityService.IsUserInRole("MobileWeb.Contract.EditNotes");
            // The authorization check runs only when EnsureRightsAreEvaluated returns true.
            // Otherwise the note is returned without it.
            if (this.SecurityService.EnsureRightsAreEvaluated("All.Contract.ViewNotes", this.SecurityService.CurrentUser.Id))
            {
                if (!this.SecurityService.IsAuthorized("All.Contract.ViewNotes", cn.Owner.Id))
                {
                    return null;
                }
            }
            return ndto;
        }

		/// <summary>
		/// Adddate and Changedate must be set, because reading .Value on a null Nullable throws
		/// InvalidOperationException. State is optional.
		/// </summary>
		private EFormNoteDto CreateNoteDto(ContractNote obj)
		{
			var dto = new EFormNoteDto
                {
				Id = obj.Id,
				IsEditable = obj.IsEditable,
				TextPlain = obj.TextPlain,
				Caption = obj.Caption,
				TextRtf = obj.TextRtf,
				flag = obj.Flag,
				OwnerUserId = obj.Owner.Id,
				AddDate = obj.Adddate.Value,
				Changedate = obj.Changedate.Value,
				SentDate = obj.SentDate,
				SentTo = obj.SentTo,
				Owner = obj.Owner.Person.CreateDto(),
				NoteType = obj.NoteType.CreateDto(),
				ContractId = obj.Contract.Id,
				StateId = obj.State?.Id,
			};
			return dto;
        }
        
        /// <summary>
        /// Lists all notes of a contract. Each is editable only if the note allows it, the current
        /// user has the edit role and owns the note.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public IList<EFormNoteDto> GetNoteList(Guid targetid)
        {
            IList<ContractNote> list = this.NoteDao.FindByContract(targetid);
            List<EFormNoteDto> rval = new List<EFormNoteDto>();
            // The role is checked once for the whole list, not once per note.
            bool canedit = this.SecurityService.IsUserInRole("MobileWeb.Contract.EditNotes");
            foreach (ContractNote cn in list)
            {
	            EFormNoteDto ndto = this.CreateNoteDto(cn);
                ndto.IsEditable &= canedit && ndto.OwnerUserId == this.SecurityService.CurrentUser.Id;
                rval.Add(ndto);
            }
            return rval;
        }

        /// <summary>
        /// Updates the note with the given id, or creates one that is editable, owned by the
        /// current user, attached to the contract and of the given note type or NoteTypes.General.
        /// Caption and text are always overwritten.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public EFormNoteDto SaveNote(Guid? Id, Guid targetId, string caption, string textPlain, Guid? notetype = null,
            string extid = null)
        {
            ContractNote cn;
            if (Id != null)
            {
                cn = this.NoteDao.Find(Id.Value);
            }
            else
            {
                cn = new ContractNote
                {
                    IsEditable = true,
                    Owner = new User(this.SecurityService.CurrentUser.Id),
                    Contract = this.ContractDao.Find(targetId),
                    NoteType = new DramerexType(notetype ?? NoteTypes.General.Id)
                };
            }

            cn.Caption = caption;
            cn.TextPlain = textPlain;
            // The external id is set only when one is given, so saving without it keeps any
            // existing value.
            if (!string.IsNullOrEmpty(extid))
            {
                cn.IdNo1 = extid;
            }

            cn = this.NoteDao.Save(cn);

            return this.CreateNoteDto(cn);
        }

        /// <summary>
        /// Returns true whenever the DAO delete does not throw.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public bool DeleteNote(Guid id)
        {
            this.NoteDao.Delete(id);
            
            return true;
        }

        #endregion
        
        /// <summary>
        /// DAO and service properties are set once by the constructor. CacheService has a private
        /// setter, so it can only be assigned inside this class.
        /// </summary>
        protected ICoAttachmentDao CoAttachmentDao { get; set; }

        protected IBinaryDataDao BinaryDataDao { get; set; }

        protected ISecurityService SecurityService { get; set; }

        protected IContractDao ContractDao { get; set; }

        protected IDao<CoFieldGroupBox> CoFieldGroupBoxDao { get; set; }

        protected ICoValueDao CoValueDao { get; set; }

        protected ICoFieldDao CoFieldDao { get; set; }

        protected IDramerexTypeDao DramerexTypeDao { get; set; }

        protected EformSettingsProvider EformSettingsProvider { get; set; }
        
        protected ICacheService CacheService { get; private set; }

        /// <summary>
        /// No member of this class reads these two helpers.
        /// </summary>
        PersonHelper PersonHelper { get; set; }
        InstitutionHelper InstitutionHelper { get; set; }

        /// <summary>
        /// Links a media item to a contract. It fails with a message when the contract or the item
        /// is missing, and returns OK without saving a duplicate when the link already exists.
        /// </summary>
        public async Task<OperationResultDto> AttachCLMtoEform(Guid contractId, Guid clmId, CancellationToken ct)
        {
            var contract = await this.ContractDao.FindAsync(contractId, false, ct).ConfigureAwait(false);
            if (contract == null) { return OperationResultDto.FailWithMessages(new List<string> { "Contract not found." }); }

            var questionaire = await this._questionaireDao.FindAsync(clmId, false, ct).ConfigureAwait(false);
            if (questionaire == null) {return OperationResultDto.FailWithMessages(new List<string> { "Media not found." }); }

            // The duplicate check makes repeated calls idempotent. Two calls with the same pair
            // store only one link.
            if (this._clmAttachmentDao.ListByPair(contractId, clmId).Any()) { return OperationResultDto.OK; }

            var item = new CLMAttachment { Contract = contract, Questionaire = questionaire };
            await this._clmAttachmentDao.SaveAsync(item, ct).ConfigureAwait(false);
            return OperationResultDto.OK;
        }

        /// <summary>
        /// Removes every stored link for the pair. When none exists it fails with a message, so
        /// deleting twice reports an error the second time.
        /// </summary>
        public async Task<OperationResultDto> DeleteCLMtoEformAttachment(Guid contractId, Guid clmId, CancellationToken ct)
        {
            var rcs = this._clmAttachmentDao.ListByPair(contractId, clmId);
            if (rcs.Count == 0) {   return OperationResultDto.FailWithMessages(new List<string> { "Connection not found." }); }

            // Links are deleted one by one, each delete awaited before the next starts, using the
            // same cancellation token.
            foreach (var rc in rcs)
                await this._clmAttachmentDao.DeleteAsync(rc, ct).ConfigureAwait(false);
            return OperationResultDto.OK;
        }

        /// <summary>
        /// Used by AttachCLMtoEform to check that the media item exists before linking it.
        /// </summary>
        private readonly IQuestionaireDao _questionaireDao;

        private readonly ICLMAttachmentDao _clmAttachmentDao;

        private ISQLRunnerDao SQLRunnerDao { get; set; }

        protected IContractNoteDao NoteDao { get; set; }

        private IFileManagerService FileManagerService { get; set; }

        private readonly IManageCLMService _clmService;
    }
}
