/*
 * Renders a template by key. The factory first wraps the input data in an adapter, the template
 * manager then supplies the template, and the renderer writes into a memory stream whose contents
 * come back as a string Document. DataAdapterFactory and Render must be set before calling; an
 * unset TemplateManager or an unknown key raises TemplateNotFoundException, but only after the
 * adapter is built.
 */
using System;
using System.IO;
using Serilog;
namespace Welvolor.Templates;

public class StandardTemplateProcessor : ITemplateProcessor
{
	public IDataAdapterFactory DataAdapterFactory { get; set; }
	public IRender Render { get; set; }
	public ITemplateManager TemplateManager { get; set; }
	#region ITemplateProcessor Members

	public virtual IDocument RenderDocument(string template, object inputdata, ProcessingInfo processinginfo)
	{
		if (DataAdapterFactory == null || Render == null)
			throw new ArgumentNullException("Required configuration missing");
		Log.Information("Trying to get adapter using factory of {Type}", DataAdapterFactory.GetType().Name);
		IDataAdapter adapter = DataAdapterFactory.GetDataAdapter(inputdata);
		
		Log.Information("Data adapter found."); 

		ITemplate t = TemplateManager?.GetTemplate( template);

		if (t == null)
			throw new TemplateNotFoundException();

		//Render into this
		using (MemoryStream writer = new MemoryStream())
		{
			// Transform the file.
			Render.Render(t, adapter, writer);

			// Rewinds so the reader sees the output from its start; StreamReader decodes it as
			// UTF-8 by default.
			writer.Seek(0, SeekOrigin.Begin);
			using (StreamReader reader = new StreamReader(writer))
			{
				//Finished - return it as a document
				return new Document(reader.ReadToEnd());
			}
		}
	}

	#endregion
}
