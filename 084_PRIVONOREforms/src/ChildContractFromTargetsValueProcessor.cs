/*
 * Turns a submitted eForm into child eForms, one per call, when the processing context carries a
 * true CreateChild flag. Targets come either from the form's supplier, which is handled once per
 * context, or from the HCP field, whose entries are kept as a stack in the context so that each
 * later call with the same context takes the next one. For each target, the stored decision tree
 * is evaluated against the parent's values to pick the child's form type. The child is then filled
 * from the target person or institution detail. Without the flag, processing falls to the base
 * class.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Security.Service.Contract;
using System.Text.Json;
using Serilog;
using PRIVONOR.Eforms.Contract.Dto;
using WebClient.Mobile.Helper;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;

namespace PRIVONOR.Eforms;

/// <summary>
/// Value Processor, um Kindverträge aus dem aktuellen eForm - Empfänger heraus zu erstellen
/// </summary>
public class ChildContractFromTargetsValueProcessor : FormValueProcessor
{
    /// <summary>
    /// JSON text of the decision tree; it is parsed anew on every child creation in ProcessValues.
    /// </summary>
    private readonly string _decisionTree;
    private readonly ISecurityService _securityService;
    private readonly IPersonSearchService _personSearchService;
    private readonly IInstitutionSearchService _institutionSearchService;
    private readonly PersonHelper _personHelper;
    private static readonly ILogger Log = Serilog.Log.ForContext<ChildContractFromTargetsValueProcessor>();

    //Key für erfolgreiche eForms. Falls Child - Erstellung gewünscht ist.
    public static readonly string CreateChild = "CreateChild";
    /// <summary>
    /// Context and field keys used by ProcessValues and GetValue; CreateChildTargets holds the
    /// remaining target stack and SupplierProcessed marks that the supplier child was already
    /// built.
    /// </summary>
    public static readonly string TargetField = "TargetField";
    public static readonly string CreateChildTargets = "CreateChildTargets";
    public static readonly string TargetFromParent = "TargetFromParent";
    public static readonly string CreateTypes = "CreateTypes";
    public static readonly string SupplierProcessed = "SupplierProcessed";
    /// <summary>
    /// When true, the child target is the form's supplier instead of the HCP field entries; only
    /// the last constructor sets it, and the others leave it false.
    /// </summary>
    private readonly bool _targetIsSupplier;

    public ChildContractFromTargetsValueProcessor(
        IEformService eform,
        ICoValueDao coValueDao,
        ISecurityService securityService,
        IPersonSearchService personSearchService,
        IInstitutionSearchService institutionSearchService,
        PersonHelper personHelper,
        string decision,
        PrintTemplateSettingsProvider printTemplateSettingsProvider,
        ISQLRunnerDao sQLRunnerDao) : base(eform, coValueDao, printTemplateSettingsProvider, sQLRunnerDao)
    {
        _decisionTree = decision;
        _securityService = securityService;
        _personSearchService = personSearchService;
        _institutionSearchService = institutionSearchService;
        _personHelper = personHelper;
    }

    /// <summary>
    /// Each translation pair is added to the inherited Dictionary after the chained setup; a null
    /// map adds nothing.
    /// </summary>
    public ChildContractFromTargetsValueProcessor(
        IEformService eform,
        ICoValueDao coValueDao,
        ISecurityService securityService,
        IPersonSearchService personSearchService,
        IInstitutionSearchService institutionSearchService,
        PersonHelper personHelper,
        string decision,
        PrintTemplateSettingsProvider printTemplateSettingsProvider,
        ISQLRunnerDao sQLRunnerDao,
        Dictionary<string, string> translations = null) : this(eform, coValueDao, securityService, personSearchService, institutionSearchService, personHelper, decision, printTemplateSettingsProvider, sQLRunnerDao)
    {
        if (translations != null)
        {
            foreach (var translation in translations)
            {
                Dictionary.Add(new(translation.Key, translation.Value));
            }
        }
    }

    public ChildContractFromTargetsValueProcessor(
        IEformService eform,
        ICoValueDao coValueDao,
        ISecurityService securityService,
        IPersonSearchService personSearchService,
        IInstitutionSearchService institutionSearchService,
        PersonHelper personHelper,
        string decision,
        PrintTemplateSettingsProvider printTemplateSettingsProvider,
        ISQLRunnerDao sQLRunnerDao,
        Dictionary<string, string> translations,
        bool targetIsSupplier) : this(eform, coValueDao, securityService, personSearchService, institutionSearchService, personHelper, decision, printTemplateSettingsProvider, sQLRunnerDao)
    {
        _targetIsSupplier = targetIsSupplier;

        if (translations != null)
        {
            foreach (var translation in translations)
            {
                Dictionary.Add(new(translation.Key, translation.Value));
            }
        }
    }

    public override FormDto ProcessValues(FormDto dto, FormValueProcessorContext context)
    {
        // The flag must be present, non-null and true; any other case, including a missing key,
        // goes to base.ProcessValues at the end.
        if (context.TryGetValue(CreateChild, out var createChild) && createChild != null && (bool)createChild)
        {
            TargetFromDatabaseInfoDto targetInfo = null;
            if (_targetIsSupplier)
            {
                if (!dto.SupplierId.HasValue)
                {
                    return null;
                }

                // Only process supplier target once per context
                if (context.TryGetValue(SupplierProcessed, out var supplierProcessed) && (bool)supplierProcessed)
                {
                    return null;
                }
                // A supplier type other than Person or Institution leaves the enum's default value
                // as the target type.
                TargetTypeEnum targetType = default;

				if (dto.SupplierType == ProviderType.Person)
				{
					targetType = TargetTypeEnum.Person;
				}
				else if (dto.SupplierType == ProviderType.Institution)
				{
					targetType = TargetTypeEnum.Institution;
				}
				targetInfo = TargetFromDatabaseHelper.CreateTargetFromDatabaseInfo(targetType, dto.SupplierId.Value);
				context[SupplierProcessed] = true; // Mark as processed
			}
            else
            {
				string fieldKey = "HCP";
                Stack<TargetFromDatabaseInfoDto> targets = null;
				// The first call with this context reads the HCP field, trying Translate before
				// GetValue, and stores the stack; later calls reuse it, so entries are consumed
				// across calls.
				if (context.TryGetValue(ChildContractFromTargetsValueProcessor.CreateChildTargets, out var t) && t != null)
				{
					targets = (Stack<TargetFromDatabaseInfoDto>)t;
				}
				else
				{
					var targetField = Translate(dto, fieldKey)?.FirstOrDefault();
					if (targetField == null)
					{
						targetField = GetValue(dto, fieldKey);
					}

					// A stack built from the list pops in reverse: for targets A, B, C the calls
					// create children for C, then B, then A, and the fourth call returns null.
					targets = new Stack<TargetFromDatabaseInfoDto>(targetField.TargetsValue);
					context[ChildContractFromTargetsValueProcessor.CreateChildTargets] = targets;
				}

                if (targets == null || targets.Count == 0)
                {
                    return null;
                }
                targetInfo = targets.Pop();
            }
            // create new eform with type from decisiontree

            var cloned = dto.TypedClone();
            FormDecisionTree decisionTree = new FormDecisionTree();
            decisionTree.LoadFromJson(_decisionTree);

            // The tree sees the parent's field values, not the child's; its result is looked up as
            // a key in the FormTypeDetails table to give the child's TypeId.
            var typeValue = decisionTree.Evaluate(dto);
            var typeCount = typeValue.Split(",").Length;
            var type = AbstractEnumerationTable<PRIVONOR.Eforms.ET.FormTypeDetails, FormTypeDetailDto>.ET.FindByKey(typeValue);
            var result = GetDefaultValues();

			// The child starts from an empty form with Guid.Empty as id, keeps the parent's owner
			// and links back to the parent through ParentForm.
			result.OwnerId = dto.OwnerId;

			result.TypeId = type.Id;
			result.ParentForm = dto;

			// A target whose person or institution detail cannot be loaded stops processing with
			// an ArgumentNullException carrying the target id; a target of any other type returns
			// the child with only owner, type and parent set.
			if (targetInfo.TargetType == TargetTypeEnum.Person)
			{
				var contact = _personHelper.GetPersonDetail(targetInfo.Id, true, true, true, false, true, false, true)?.ContactInformation;
				if (contact != null)
				{
					FillPerson(result, contact.Person, string.Empty);
				}
				else
				{
					throw new ArgumentNullException("Person not found for target " + targetInfo.Id);
				}
			}
			else if (targetInfo.TargetType == TargetTypeEnum.Institution)
			{
				var contact = _institutionSearchService.GetInstitutionDetail(targetInfo.Id, null, false, false, false)?.FirstOrDefault();
				if (contact != null)
				{
					FillInstitution(result, contact.Institution, context.Key);
				}
				else
				{
					throw new ArgumentNullException("Institution not found for target " + targetInfo.Id);
				}
			}
			return result;
		}
        return base.ProcessValues(dto, context);
    }

    public override FormFieldValueDto GetValue(FormDto dto, string key)
    {
        // The TargetFromParent key, compared case-insensitively, yields a fresh value with a
        // single target built from the form's supplier; SupplierType Person gives a person target
        // and any other type an institution, and SupplierId must have a value.
        if (key.Equals(TargetFromParent, StringComparison.InvariantCultureIgnoreCase))
        {
            var value = new FormFieldValueDto();
            value.Id = Guid.NewGuid();
            value.TargetsValue = new List<TargetFromDatabaseInfoDto>();
            value.TargetsValue.Add(new TargetFromDatabaseInfoDto(dto.SupplierType == ProviderType.Person ? TargetTypeEnum.Person : TargetTypeEnum.Institution, dto.SupplierId.Value, dto.Supplier));
            return value;
        }

        return base.GetValue(dto, key);
    }

    /// <summary>
    /// With no date given, the form date is today's date with the time cut off, taken from
    /// DateTime.Now after ToUtcDate; a given date is passed through ToUtcDate without cutting.
    /// </summary>
    private FormDto GetDefaultValues(DateTime? createdate = null)
    {
        var value = new FormDto();

        DateTime now = DateTime.Now.ToUtcDate();

        value.Date = createdate != null ? createdate.Value.ToUtcDate() : now.Date;

        value.Id = Guid.Empty;

        return value;
    }
}
