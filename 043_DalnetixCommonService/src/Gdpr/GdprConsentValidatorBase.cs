using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.Gdpr;
using Dalnetix.ModuleSettings;
using Serilog;
using Spring.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Service.Gdpr
{
    /// <summary>
    /// Spring validator overujici GDPR souhlas pro danou validaci (aktivitu apod.).
    /// Pro danou validaci zjisti pozadovany GDPR souhlas a overi, zda ho osoba
    /// ma ve svem profilu.
    /// </summary>
    public abstract class GdprConsentValidatorBase : IValidator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<GdprConsentValidatorBase>();

        /// <summary>
        /// Resolvuje pozadovany GDPR souhlas pro tuto validaci.
        /// </summary>
        protected abstract string GetRequiredConsentValue(IDictionary<string, object> contextParams, GdprActivityValidationSettings settings);

        /// <summary>
        /// Sluzba pro praci s dynamickymi hodnotami (DF) - cteni GDPR profilu.
        /// </summary>
        public IMaintainDynamicValuesService DynamicValuesService { get; set; }

        /// <summary>
        /// Provider nastaveni GDPR validace aktivit.
        /// </summary>
        public ISettingsProvider<GdprActivityValidationSettings> SettingsProvider { get; set; }

        /// <summary>
        /// DAO pracovni pozice (workplace) - pokud je SubjectId pracovni pozice,
        /// souhlas se overuje u jeji osoby.
        /// </summary>
        public IWorkplaceDao WorkplaceDao { get; set; }

        #region IValidator Members

        /// <summary>
        /// <seealso cref="IValidator.Validate(Object, IValidationErrors)"/>
        /// </summary>
        public bool Validate(object objectToValidate, IValidationErrors errors)
        {
            // With empty parameters there is no SubjectId, so this overload always passes once a
            // consent is required.
            return Validate(objectToValidate, new Dictionary<string, object>(), errors);
        }

        /// <summary>
        /// <seealso cref="IValidator.Validate(Object, IDictionary{string, object}, IValidationErrors)"/>
        /// </summary>
        public virtual bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            // With no profile key configured, the GDPR check is off and everything passes.
            var settings = SettingsProvider?.Settings;
            if (string.IsNullOrEmpty(settings?.ConsentProfileKey))
                return true;

            var consentValue = GetRequiredConsentValue(contextParams, settings);
            // If no consent is required for this case, it passes.
            if (string.IsNullOrEmpty(consentValue))
                return true;

            // A missing, non-Guid or empty SubjectId passes with a warning rather than failing.
            if (!contextParams.TryGetValue("SubjectId", out var subjectObj) || !(subjectObj is Guid subjectId) || subjectId == Guid.Empty)
            {
                Log.Warning("GdprConsentValidator: chybí SubjectId v kontextových parametrech");
                return true;
            }

            // Pokud je SubjectId pracovni pozice, pouzije se jeji osoba
            var personId = subjectId;
            // If the subject is not a workplace, or the workplace has no person, the subject
            // itself is treated as the person.
            var w = WorkplaceDao?.Find(subjectId, false);
            if (w?.Person != null)
                personId = w.Person.Id;

            // Only the consent profile key is requested for this person.
            var items = DynamicValuesService.SearchItems(
                GroupType.Person,
                new List<Guid> { },
                null,
                personId,
                true,
                null,
                true,
                new List<string> { settings.ConsentProfileKey },
                false);

            var consentItem = items?.FirstOrDefault(v => v.Key == settings.ConsentProfileKey);
            var profileValue = consentItem?.Value ?? string.Empty;
            // The profile holds consents separated by '|'. For example, "A| b ||C" gives A, b and
            // C. Matching ignores case.
            var consents = profileValue.Split('|', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var personHasConsent = consents.Contains(consentValue, StringComparer.OrdinalIgnoreCase);

            if (!personHasConsent)
            {
                Log.Debug("GDPR souhlas '{Consent}' chybí pro osobu {PersonId}", consentValue, personId);
                // The error is filed under the "gdpr" key.
                errors.AddError("gdpr", new ErrorMessage("GDPR_CONFIRMATION_REQUIRED",
                    $"Osoba nemá souhlas '{consentValue}'."));
                return false;
            }

            return true;
        }

        #endregion IValidator Members

        /// <summary>
        /// Pokud validator naimplementuje true - framework pri hard-block selhani jen vrati
        /// hlasku bez GDPR_OVERRIDE_REQUIRED (user nemuze potvrdit).
        /// </summary>
        public virtual bool IsHardBlock(IDictionary<string, object> contextParams)
        {
            // By default a failure can be overridden by the user.
            return false;
        }

        /// <summary>
        /// Specificka warning hlaska (bez prefixu).
        /// </summary>
        public virtual string GetWarningText(IDictionary<string, object> contextParams)
        {
            return null;
        }
    }
}
