/*
 * Renders in two passes. The first renderer writes the template output to a memory stream, and
 * that stream replaces the template's Data. The second renderer then writes into a second stream
 * that becomes the returned Document. Both passes share one GenericDataAdapter closed over the
 * input's runtime type.
 */
using Welvolor.Templates;
using System;
using System.IO;
using Serilog;

namespace Dalnetix.Templates;

public class PdfTemplateProcessor : ITemplateProcessor
{
    private static readonly ILogger Log = Serilog.Log.ForContext<PdfTemplateProcessor>();

    private readonly ITemplateManager _mgr;
    private readonly IRender _rzrrndr;
    private readonly IRender _prnrndr;
    public PdfTemplateProcessor(ITemplateManager templateManager, IRender razorRender, IRender pdfRender)
    {
        this._mgr = templateManager;
        this._rzrrndr = razorRender;
        this._prnrndr = pdfRender;
    }

    public virtual IDocument RenderDocument(string templateKey, object inputdata, ProcessingInfo processinginfo)
    {
        Log.Debug("Getting {Template}", templateKey);
        var template = this._mgr.GetTemplate(templateKey);
        if (template == null)
            throw new TemplateNotFoundException();

        // inputdata must not be null, because its runtime type closes the generic adapter; for
        // example, Invoice data gives GenericDataAdapter<Invoice>.
        var adapter = (IDataAdapter)Activator.CreateInstance(typeof(GenericDataAdapter<>).MakeGenericType(inputdata.GetType()));
        adapter.Data = inputdata;

        // razor
        using var rzrData = new MemoryStream();
        this._rzrrndr.Render(template, adapter, rzrData);

        // Rewound so the stream is read from the start when it is handed on as template data.
        rzrData.Seek(0, SeekOrigin.Begin);

        // Replaces Data on the template object returned by the manager, so the second renderer
        // receives the first pass's output instead of the stored template.
        template.Data = rzrData;

        // pdf
        var pdfData = new MemoryStream();
        this._prnrndr.Render(template, adapter, pdfData);

        pdfData.Seek(0, SeekOrigin.Begin);

        var doc = new Document(pdfData);
        return doc;
    }
}
