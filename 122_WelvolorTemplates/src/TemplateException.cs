/*
 * Base exception for template failures, such as a missing index page or unexpected template data.
 */
using System;
namespace Welvolor.Templates;

public class TemplateException : Exception
{
	public TemplateException()
	{
	}

	public TemplateException(string msg) : base(msg)
	{
	}
}
