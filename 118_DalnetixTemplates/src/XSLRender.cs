/*
 * Runs an XSLT stylesheet over the XML built by a data adapter and writes the result to a stream.
 * Parameters come first from the call site, then from the processing context, then from the render
 * context, and the earliest value for a name wins, so ambient values never overwrite explicit
 * ones.
 */
using Welvolor.Templates;
using Dalnetix.Core;
using Serilog;
using System.IO;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Dalnetix.Templates;

public class XSLRender : Welvolor.Templates.XSLRender, IDalnetixXmlRender
{

    private static readonly ILogger Log = Serilog.Log.ForContext<XSLRender>();

    public ITemplateRenderContext RenderContext { get; set; }

    public override void Render(ITemplate template, IDataAdapter data, Stream writer)
    {
        Welvolor.Templates.Template tmp = template as Welvolor.Templates.Template;
        XslCompiledTransform xslt = CreateTransformClass(tmp);


        // Template text and XML data are logged in full at Debug level.
        Log.Debug("Template text:" + tmp.TextData);

        IXPathNavigable xmlDoc = data.GetXmlData();

        Log.Debug("XML data:" + xmlDoc?.CreateNavigator()?.InnerXml);

        XsltArgumentList args = new XsltArgumentList();

        // Заповнюємо параметри з XSLTParameters адаптера або контексту обробки
        IProcessingInfoDataContext dataContext = AppendCallSiteParams(args, data);

        // Заповнюємо параметри url, app, lang, EnvironmentName з контексту обробки та рендерингу
        AppendAmbientParams(args, dataContext);

        xslt.Transform(xmlDoc, args, writer);
    }

    /// <summary>
    /// When the adapter has XSLTParameters, the processing context's own parameters are not added,
    /// but the context is still returned for the ambient values. An adapter that is not an
    /// IDalnetixDataAdapter contributes nothing and yields no context.
    /// </summary>
    private static IProcessingInfoDataContext AppendCallSiteParams(XsltArgumentList args, IDataAdapter data)
    {
        if (data is not IDalnetixDataAdapter dalnetixData)
        {
            return null;
        }

        if (dalnetixData.XSLTParameters != null)
        {
            foreach (var kv in dalnetixData.XSLTParameters)
            {
                args.AddParam(kv.Key, string.Empty, kv.Value);
            }

            return data.Data as IProcessingInfoDataContext;
        }

        if (data.Data is IProcessingInfoDataContext procInfo)
        {
            if (procInfo.ProcessingInfo?.XSLTParameters != null)
            {
                foreach (var kv in procInfo.ProcessingInfo.XSLTParameters)
                {
                    args.AddParam(kv.Key, string.Empty, kv.Value);
                }
            }

            return procInfo;
        }

        return null;
    }

    private void AppendAmbientParams(XsltArgumentList args, IProcessingInfoDataContext dataContext)
    {
        var procInfo = dataContext?.ProcessingInfo;

        AddIfMissing(args, "url", procInfo?.Url);
        AddIfMissing(args, "app", procInfo?.App);
        AddIfMissing(args, "lang", procInfo?.Lang);
        AddIfMissing(args, "EnvironmentName", procInfo?.EnvironmentName);

        // RenderContext supplies only url, app and EnvironmentName, and only where the processing
        // context gave none; lang comes solely from the processing context.
        if (RenderContext != null)
        {
            AddIfMissing(args, "url", RenderContext.RequestUrl);
            AddIfMissing(args, "app", RenderContext.AppId);
            AddIfMissing(args, "EnvironmentName", RenderContext.EnvironmentName);
        }
    }

    private static void AddIfMissing(XsltArgumentList args, string name, object value)
    {
        if (value == null)
        {
            return;
        }

        // XsltArgumentList.AddParam throws when the name is already present, so this check avoids
        // that and keeps the first value; a null value is skipped so that a later source can
        // supply it.
        if (args.GetParam(name, string.Empty) != null)
        {
            return;
        }

        args.AddParam(name, string.Empty, value);
    }

}
