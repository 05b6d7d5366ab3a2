/*
 * A string-keyed bag of values handed to ITemplateProcessor.RenderDocument.
 */
using System.Collections.Generic;
namespace Welvolor.Templates;

public class ProcessingInfo : Dictionary<string, object>
{
}
