/*
 * Turns a template key and input data into a document.
 */
namespace Welvolor.Templates;

public interface ITemplateProcessor
{
	IDocument RenderDocument(string template, object inputdata, ProcessingInfo processinginfo);
}
