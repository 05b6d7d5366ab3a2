/*
 * Names a NameValueCollection subclass that adds no members of its own.
 */
using System.Collections.Specialized;

namespace Welvolor.Dalnetix.AdminTool.VO.Templates
{
	public class TemplateDataVO : System.Collections.Specialized.NameValueCollection
	{
	}
}
