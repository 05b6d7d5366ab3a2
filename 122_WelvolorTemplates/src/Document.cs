/*
 * Wraps a rendered result; TextData yields Data only when it is a string, otherwise null.
 */
namespace Welvolor.Templates;

public class Document : IDocument
{
	public Document(object data)
	{
		Data = data;
	}

	public virtual object Data { get; set; }
	public virtual string TextData => Data as string;
}
