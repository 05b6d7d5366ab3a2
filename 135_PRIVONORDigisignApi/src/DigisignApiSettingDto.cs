/*
 * Holds the parsed Digisign settings: environment credentials, API server, optional webhook user,
 * and template and recipient maps keyed by template name and alias.
 */
using System;
using System.Collections.Generic;

namespace PRIVONOR.DigisignApi;

public class DigisignApiSettingDto
{
    public string AccesssKey { get; set; }
    public string SecretKey { get; set; }
    public string ApiServer { get; set; }
    public Dictionary<string, DigisignApiTemplateSettingDto> TemplateSettings { get; set; } = new();
 
    public Dictionary<string, DigisignApiRecipientSettingDto> RecipientSettings { get; set; } = new();
    
    public Guid? WebhookUserId { get; set; }
}
