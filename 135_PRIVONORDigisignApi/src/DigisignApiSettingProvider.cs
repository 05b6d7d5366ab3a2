/*
 * Builds a DigisignApiSettingDto from a ModuleSetting. ParseSettings first reads the Globals entry
 * for the current environment into the access key, secret key, API server and webhook user, then
 * maps each TemplateSettings item by its template attribute, and finally reads the recipient
 * settings found at path RecipientSettings. GetRecipientSettings serves both the template and
 * global levels. A missing or empty string value becomes null; a missing or empty boolean becomes
 * false, and any other boolean text goes through bool.Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Configuration;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Serilog;

namespace PRIVONOR.DigisignApi;

public class DigisignApiSettingProvider : BaseSettingsProvider<DigisignApiSettingDto>
{
    /// <summary>
    /// A single Serilog logger shared by all instances, tagged with this class as its source
    /// context.
    /// </summary>
    private static readonly ILogger Log = Serilog.Log.ForContext<DigisignApiSettingProvider>();

    public DigisignApiSettingProvider()
    {
    }
    
    /// <summary>
    /// Fills a new DTO in three independent steps; a missing environment entry is logged, but
    /// template and recipient parsing still run.
    /// </summary>
    public override DigisignApiSettingDto ParseSettings(ModuleSetting ms)
    {
        DigisignApiSettingDto settings = new();
        
        Log.Debug("Loading setting for environment={environment}", AppConfiguration.EnvironmentName);
        
        // Looks up the list stored under the current environment name. A missing name and an empty
        // list both take the error branch, which leaves the four global fields null.
        if (ms.GetDictionaryOfListOfDictionary("Globals", "environment").TryGetValue(AppConfiguration.EnvironmentName, out var environment) && environment.Count > 0)
        {
            // Only the first dictionary in the environment's list is read; any further entries are
            // ignored.
            settings.AccesssKey = environment[0].TryGetValue("AccesssKey", out var accesssKey) ? accesssKey : null;
            settings.SecretKey = environment[0].TryGetValue("SecretKey", out var secretKey) ? secretKey : null;
            settings.ApiServer = environment[0].TryGetValue("ApiServer", out var apiServer) ? apiServer : null;
            // There are three outcomes: an absent key gives null, valid GUID text gives that GUID,
            // and any other text, including empty, gives Guid.Empty instead of failing. For
            // example, "abc" yields Guid.Empty.
            settings.WebhookUserId = environment[0].TryGetValue("WebhookUserId", out var webhookUserString) ? Guid.TryParse(webhookUserString, out var webhookUserId) ? webhookUserId : Guid.Empty : null;
        }
        else
        {
            // The error is only logged; the method goes on and returns a DTO without credentials
            // or server.
            Log.Error("Could not load Globals settings for environment {environment}", AppConfiguration.EnvironmentName);
        }
        
        // Each template item becomes one DTO that is keyed and named by its template attribute.
        // Absent or empty string options become null. Boolean options are false unless present and
        // non-empty, and otherwise bool.Parse runs, so "True" gives true but "yes" throws
        // FormatException. Recipients and document match regexes are read under an XPath built
        // from the key, such as item[@template="X"] for key X.
        settings.TemplateSettings = ms.GetDictionaryOfDictionary("TemplateSettings", "template")
            .ToDictionary(
                kvp => kvp.Key,
                kvp => new DigisignApiTemplateSettingDto
                {
                    Template = kvp.Key,
                    DigisignTemplate = kvp.Value.TryGetValue("DigisignTemplate", out var digisignTemplate) 
                        ? (string.IsNullOrEmpty(digisignTemplate) ? null : digisignTemplate) 
                        : null,
                    EnvelopeCFKey = kvp.Value.TryGetValue("EnvelopeCFKey", out var envelopeKey) 
                        ? (string.IsNullOrEmpty(envelopeKey) ? null : envelopeKey) 
                        : null,
                    EnvelopeSignDateCFKey = kvp.Value.TryGetValue("EnvelopeSignDateCFKey", out var signDateKey)
                        ? (string.IsNullOrEmpty(signDateKey) ? null : signDateKey)
                        : null,
                    SignRegex = kvp.Value.TryGetValue("SignRegex", out var signRegex)
                        ? (string.IsNullOrEmpty(signRegex) ? null : signRegex)
                        : null,
                    AuditLogLanguage = kvp.Value.TryGetValue("AuditLogLanguage", out var auditLogLanguage)
                        ? (string.IsNullOrEmpty(auditLogLanguage) ? null : auditLogLanguage)
                        : null,
                    RenameSignedPattern = kvp.Value.TryGetValue("RenameSignedPattern", out var renameSignedPattern)
                        ? (string.IsNullOrEmpty(renameSignedPattern) ? null : renameSignedPattern)
                        : null,
                    RenameAuditLogPattern = kvp.Value.TryGetValue("RenameAuditLogPattern", out var renameAuditLogPattern)
                        ? (string.IsNullOrEmpty(renameAuditLogPattern) ? null : renameAuditLogPattern)
                        : null,
                    DeleteOriginalAttachment = kvp.Value.TryGetValue("DeleteOriginalAttachment", out var deleteOriginalAttachment) && !string.IsNullOrEmpty(deleteOriginalAttachment) && bool.Parse(deleteOriginalAttachment),
                    DownloadAllFormat = kvp.Value.TryGetValue("DownloadAllFormat", out var downloadAllFormat) 
                        ? (string.IsNullOrEmpty(downloadAllFormat) ? null : downloadAllFormat) 
                        : null,
                    DownloadAllSignedFilesTogether = kvp.Value.TryGetValue("DownloadAllSignedFilesTogether", out var downloadAllSignedFilesTogether) && !string.IsNullOrEmpty(downloadAllSignedFilesTogether) && bool.Parse(downloadAllSignedFilesTogether),
                    SignAllRecipientsIfPossible = kvp.Value.TryGetValue("SignAllRecipientsIfPossible", out var signAllRecipientsIfPossible) && !string.IsNullOrEmpty(signAllRecipientsIfPossible) && bool.Parse(signAllRecipientsIfPossible),
                    FinishSuccesfullyEvenIfNotCompleted = kvp.Value.TryGetValue("FinishSuccesfullyEvenIfNotCompleted", out var finishEven) && !string.IsNullOrEmpty(finishEven) && bool.Parse(finishEven),
                    WebhookStateShiftKey = kvp.Value.TryGetValue("WebhookStateShiftKey", out var webhookStateShiftKey)
                        ? (string.IsNullOrEmpty(webhookStateShiftKey) ? null : webhookStateShiftKey)
                        : null,
                    RecipientSettings = GetRecipientSettings(ms, $"/settings/TemplateSettings/item[@template=\"{kvp.Key}\"]/RecipientSettings"),
                    DocumentMatchRegexes = ms.GetDictionaryValue(ms.GetElementUnderRootByXPath($"/settings/TemplateSettings/item[@template=\"{kvp.Key}\"]/DocumentMatchRegexes")),
                    SignAllAttachments = kvp.Value.TryGetValue("SignAllAttachments", out var signAllAttachments) && !string.IsNullOrEmpty(signAllAttachments) && bool.Parse(signAllAttachments),
                }
            );
        
        // Reads the recipient settings that sit outside any template, using the same rules as the
        // per-template ones.
        settings.RecipientSettings = GetRecipientSettings(ms, "RecipientSettings");
        
        return settings;
    }

    /// <summary>
    /// Resolves the XPath to an element, then maps each entry by its alias attribute to a DTO whose
    /// Alias repeats that key.
    /// </summary>
    private Dictionary<string, DigisignApiRecipientSettingDto> GetRecipientSettings(ModuleSetting ms, string xpath)
    {
        var elm = ms.GetElementUnderRootByXPath(xpath);

        // An absent element is not an error: callers get an empty dictionary rather than null.
        if (elm == null)
        {
            return new Dictionary<string, DigisignApiRecipientSettingDto>();
        }

        // Embed and SetMobileNull are false when absent or empty and are otherwise parsed
        // strictly. The name, email, mobile, prefix and placeholder texts become null when empty.
        return ms.GetDictionaryOfDictionary(elm, "alias")
            .ToDictionary(
                kvp => kvp.Key,
                kvp => new DigisignApiRecipientSettingDto
                {
                    Alias = kvp.Key,
                    Embed = kvp.Value.TryGetValue("Embed", out var embed) && !string.IsNullOrEmpty(embed) && bool.Parse(embed),
                    Placeholder = kvp.Value.TryGetValue("Placeholder", out var placeholder)
                        ? (string.IsNullOrEmpty(placeholder) ? null : placeholder)
                        : null,
                    NameExpression = kvp.Value.TryGetValue("NameExpression", out var nameExpression)
                        ? (string.IsNullOrEmpty(nameExpression) ? null : nameExpression)
                        : null,
                    EmailExpression = kvp.Value.TryGetValue("EmailExpression", out var emailExpression)
                        ? (string.IsNullOrEmpty(emailExpression) ? null : emailExpression)
                        : null,
                    MobileExpression = kvp.Value.TryGetValue("MobileExpression", out var mobileExpression)
                        ? (string.IsNullOrEmpty(mobileExpression) ? null : mobileExpression)
                        : null,
                    CountryPhonePrefix = kvp.Value.TryGetValue("CountryPhonePrefix", out var countryPrefix)
                        ? (string.IsNullOrEmpty(countryPrefix) ? null : countryPrefix)
                        : null,
                    SetMobileNull = kvp.Value.TryGetValue("SetMobileNull", out var setMobileNull) && !string.IsNullOrEmpty(setMobileNull) && bool.Parse(setMobileNull),
                }
            );
    }
}
