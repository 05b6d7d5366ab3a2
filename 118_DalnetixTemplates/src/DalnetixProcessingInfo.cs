/*
 * Per-render options passed with template data: output flags, an inline template, resources, XSLT
 * parameters, and ambient request values. Url, App and EnvironmentName are filled by
 * DalnetixTemplateProcessor only while they are still null.
 */
using Welvolor.Templates;
using System;
using System.Collections.Generic;

namespace Dalnetix.Templates;

public class DalnetixProcessingInfo : ProcessingInfo
{
    public string CreateUserLogin { get; set; }

    public bool IncludeSeed { get; set; }

    public bool IsPdf { get; set; }

    public byte[] SeedImage { get; set; }

    /// <summary>
    /// Set by DalnetixTemplateProcessor after loading a template by key. When Template holds bytes,
    /// the key is not used and TemplateExtension is overwritten from the template.
    /// </summary>
    public Guid? TemplateId { get; set; }
    public byte[] Template { get; set; }
    public string TemplateExtension { get; set; }

    public bool UseDocX { get; set; }

    public IList<LinkedResource> Resources { get; set; }

    public Dictionary<string, object> XSLTParameters { get; set; }

    public string Url { get; set; }
    public string App { get; set; }
    public string Lang { get; set; }
    public string EnvironmentName { get; set; }

    /// <summary>
    /// Lang is matched case-insensitively. A null or unlisted Lang falls back to en, and so does a
    /// null argument for the matched language. For example, Lang "DE" returns de, or returns en
    /// when de is null.
    /// </summary>
    public string T(string en, string cs = null, string sk = null, string pl = null, string ro = null, string tr = null,
        string bg = null, string sl = null, string fr = null, string es = null, string de = null, string it = null, string ru = null)
    {
        return this.Lang?.ToLowerInvariant() switch
        {
            "cs" => cs,
            "sk" => sk,
            "pl" => pl,
            "ro" => ro,
            "tr" => tr,
            "bg" => bg,
            "sl" => sl,
            "fr" => fr,
            "es" => es,
            "de" => de,
            "it" => it,
            "ru" => ru,
            _ => null
        } ?? en;
    }    
}
