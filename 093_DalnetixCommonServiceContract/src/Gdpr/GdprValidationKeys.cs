/*
 * String constants for GDPR consent validation: validator names, context parameter keys, and codes
 * for required confirmation, consent warnings and override actions. The validator names and
 * parameter keys fit the validatorName and contextParams arguments of
 * IGdprValidationManager.ValidateConsent.
 */
namespace Dalnetix.Common.Service.Contract.Gdpr;

public static class GdprValidationKeys
{
    public const string OverrideConfirmation = "GDPR_OVERRIDE_CONFIRMED";
    public const string ConfirmationRequiredError = "GDPR_CONFIRMATION_REQUIRED";
    public const string ConsentWarningCode = "GDPR_CONSENT_WARNING";
    public const string ActivityConsentValidator = "GdprActivityConsentValidator";
    public const string ClmConsentValidator = "GdprClmConsentValidator";
    public const string SubjectIdParam = "SubjectId";
    public const string SubjectTypeParam = "SubjectType";
    public const string ActivityTypeIdParam = "ActivityTypeId";
    public const string TargetIdsParam = "TargetIds";

    public const string OverrideUserActionKey="GDPR_OVERRIDE_REQUIRED";
    public const string OverrideKeyDataParam="OVERRIDE_KEY";
}
