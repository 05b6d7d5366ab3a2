/*
 * RenderDocument gets the template, either from TemplateManager by key or from bytes in the
 * processing info. It then fills the processing info with the template extension and ambient
 * request values, and gets an adapter from DalnetixDataAdapterFactory. The renderer comes from
 * DalnetixRendererFactory, or from Render when no factory is set. The renderer writes into a
 * memory stream, and those bytes become the returned document together with the template's
 * resources. A DalnetixProcessingInfo passed in is changed in place, so the caller sees the values
 * written to it.
 */
using System;
using System.IO;
using System.Text;
using Welvolor.Templates;
using Spring.Util;
using Serilog;

namespace Dalnetix.Templates;

/// <summary>
/// Renders a template with a data adapter and returns the bytes as a DalnetixDocument carrying the
/// template resources.
/// </summary>
public class DalnetixTemplateProcessor : ITemplateProcessor
{
    private static readonly ILogger Log = Serilog.Log.ForContext<DalnetixTemplateProcessor>();

    public DalnetixDataAdapterFactory DalnetixDataAdapterFactory { get; set; }

    public DalnetixRendererFactory DalnetixRendererFactory { get; set; }
    public IRender Render { get; set; }

    public ITemplateManager TemplateManager { get; set; }

    public ITemplateRenderContext RenderContext { get; set; }

    public virtual IDocument RenderDocument(string template, object inputdata, ProcessingInfo processinginfo)
    {
        // Any other ProcessingInfo type becomes null here and is replaced below by a fresh
        // DalnetixProcessingInfo, so its settings don't reach the adapter or renderer.
        var pro = processinginfo as DalnetixProcessingInfo;
        ITemplate tpl;
        // Template bytes in the processing info take precedence, and the key is then ignored.
        if (pro?.Template == null)
        {
            tpl = this.TemplateManager.GetTemplate(template);
            if (tpl == null)
                throw new TemplateNotFoundException();
            // new Guid needs the template Id in Guid form; otherwise it throws FormatException.
            if (pro != null)
                pro.TemplateId = new Guid(tpl.Id);
        }
        else
        {
            // Inline templates get the empty Guid as Id. Extension is not set here, so
            // extension-based lookups see whatever Template holds by default.
            tpl = new Template{Data = pro.Template, Id = Guid.Empty.ToString()};
        }
        
        Log.Information("Trying to get adapter using factory of type '{0}'", this.DalnetixDataAdapterFactory.GetType().Name);

        if (pro == null)
            pro = new DalnetixProcessingInfo();
        // Overwrites any TemplateExtension the caller set, so both the adapter and renderer
        // lookups use the loaded template's extension.
        pro.TemplateExtension = tpl.Extension;

        // inject Url, App and EnvironmentName from RenderContext
        ApplyAmbientParams(pro);

        // Throws ArgumentException when neither the data's type name nor the extension is mapped.
        var adapter = this.DalnetixDataAdapterFactory.GetDalnetixDataAdapter(inputdata, pro);
        AssertUtils.ArgumentNotNull(adapter, "dataAdapter");

        Log.Information("Data adapter found");
        // store the linked resources of the template
        if (adapter is ILinkedResourceContainer linkedRes)
        {
            // Adapters that can hold linked resources get the template's list, such as the files
            // from a zip template's resources folder, before rendering.
            linkedRes.SetLinkedResources(tpl.Resources);
        }

        // external render
        byte[] content;
        using (var rendering = new MemoryStream())
        {
            // Chosen with the same input data and extension that picked the adapter.
            var render = GetRenderer(inputdata, pro, tpl.Extension);
            // do rendering
            Log.Information("Document rendering START");
            try
            {
                render.Render(tpl, adapter, rendering);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Problem with rendering template.");
                // The bare throw keeps the original stack trace after logging.
                throw;
            }
            
            
            Log.Information("Document rendering END");
            rendering.Seek(0, SeekOrigin.Begin);
            using (var reader = new StreamReader(rendering))
            {
                // ToArray returns all written bytes regardless of the stream position.
                content = rendering.ToArray();
                
                // The UTF-8 decoding of the whole output runs only when Debug logging is enabled.
                if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
                {
                    var debugStr = content != null
                        ? Encoding.UTF8.GetString(content)
                        : content.ToString();
                    Log.Debug("Rendered text: '" + debugStr + "'");
                }
            }
        }

        // The document gets a reference to the template's Resources list rather than a copy.
        return new DalnetixDocument(content)
        {
            Resources = tpl.Resources
        };

    }

    private IRender GetRenderer(object inputdata, DalnetixProcessingInfo dalnetixProcessingInfo, string templateExtension)
    {
        if (DalnetixRendererFactory != null)
        {
            return DalnetixRendererFactory.GetDalnetixRenderer(inputdata, dalnetixProcessingInfo, templateExtension);
        }
            
        return this.Render;
    }

    /// <summary>
    /// Only values that are still null are filled, so values set by the caller win. Without a
    /// RenderContext nothing changes. BackgroundTemplateRenderContext, for example, leaves Url and
    /// App null.
    /// </summary>
    private void ApplyAmbientParams(DalnetixProcessingInfo prc)
    {
        if (this.RenderContext == null) return;

        prc.Url ??= this.RenderContext.RequestUrl;
        prc.App ??= this.RenderContext.AppId;
        prc.EnvironmentName ??= this.RenderContext.EnvironmentName;
    }
}
