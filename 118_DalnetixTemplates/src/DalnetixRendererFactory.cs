/*
 * Chooses a renderer for the data's short type name and template extension through Mapping and
 * ServiceLocator, falling back to DefaultRender.
 */
using Welvolor.Templates;
using Dalnetix.Core;
using System.Collections.Generic;
using Serilog;

namespace Dalnetix.Templates;

public class DalnetixRendererFactory
{
    private static readonly ILogger Log = Serilog.Log.ForContext<DalnetixRendererFactory>();
    
    public IDictionary<string, string> Mapping { get; set; }

    public IRender DefaultRender { get; set; }

    public virtual IRender GetDalnetixRenderer(object data, DalnetixProcessingInfo context, string templateExtension = null)
    {
        Spring.Util.AssertUtils.ArgumentNotNull(data, "data");

        Log.Information("Inside DalnetixRendererFactory.GetDalnetixRenderer");

        var datatype = data.GetType().Name;
        Log.Information("Type of data is '{0}'; template extension = '{1}'", datatype, templateExtension ?? "");

        // Without a Mapping, every call returns DefaultRender, which is null if it was never set.
        if (Mapping == null)
            return DefaultRender;

        // The lookup order is "Type_extension", then "Type", then "extension", then DefaultRender.
        // For example, Invoice data with a cshtml template tries "Invoice_cshtml", "Invoice" and
        // "cshtml" in turn.
        if (!string.IsNullOrEmpty(templateExtension) && Mapping.TryGetValue(datatype + "_" + templateExtension, out string lookuptype))
        {
            return ServiceLocator.Locator.Get<IRender>(lookuptype);
        }

        // deprecated no template-extension mapping
        if (Mapping.TryGetValue(datatype, out lookuptype))
        {
            return ServiceLocator.Locator.Get<IRender>(lookuptype);
        }

        if (!string.IsNullOrEmpty(templateExtension) && Mapping.TryGetValue(templateExtension, out lookuptype))
        {
            return ServiceLocator.Locator.Get<IRender>(lookuptype);
        }

        return DefaultRender;
    }
}
