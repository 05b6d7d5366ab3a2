/*
 * Holds the options for one template as filled by DigisignApiSettingProvider: the Digisign
 * template, custom-field keys, signing, renaming and download rules, recipients and document match
 * regexes.
 */
using System.Collections.Generic;

namespace PRIVONOR.DigisignApi;

public class DigisignApiTemplateSettingDto
{
    public string Template { get; set; }
    public string DigisignTemplate { get; set; }
    public bool SignAllAttachments { get; set; }
    public string EnvelopeCFKey { get; set; }
    public string EnvelopeSignDateCFKey { get; set; }
    public string SignRegex { get; set; }
    public bool SignAllRecipientsIfPossible { get; set; }
    public bool DownloadAllSignedFilesTogether { get; set; }
    public bool DeleteOriginalAttachment { get; set; }
    public string AuditLogLanguage { get; set; } = "cs";
    public string RenameSignedPattern { get; set; } = "{FileName}_{EnvelopeId}_{Datum:dd.MM.YYYY}.pdf";
    
    public string RenameAuditLogPattern { get; set; } = "audit_log_{EnvelopeId}_{Datum:dd.MM.YYYY}.pdf";
    public string DownloadAllFormat { get; set; } = "combined";
    
    public bool FinishSuccesfullyEvenIfNotCompleted { get; set; }
    
    public string WebhookStateShiftKey { get; set; }

    /// <summary>
    /// Keyed by recipient alias, and initialised empty so it is not null unless reassigned.
    /// </summary>
    public Dictionary<string, DigisignApiRecipientSettingDto> RecipientSettings { get; set; } = new();
    
    public Dictionary<string, string> DocumentMatchRegexes { get; set; } = new();
}
