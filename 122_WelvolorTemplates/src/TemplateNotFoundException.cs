/*
 * Raised when a template lookup finds nothing; it can be caught as TemplateException.
 */
namespace Welvolor.Templates;

public class TemplateNotFoundException : TemplateException
{
	public TemplateNotFoundException()
	{
	}

	public TemplateNotFoundException(string msg) : base(msg)
	{
	}
}
