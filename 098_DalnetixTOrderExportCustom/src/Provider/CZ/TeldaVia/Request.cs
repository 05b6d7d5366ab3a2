/*
 * Builds the request XML: the public Serialize fills the template with the method name, user and
 * optional test marker, parses it, then passes it to a virtual hook that subclasses override to
 * add header elements.
 */
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal abstract class Request
	{
		public abstract MethodType Method { get; }

		private const string RequestTemplate =
@"<?xml version=""1.0"" encoding=""UTF-8""?>
<request name='{0}'>
<header>
<user>{1}</user>
{2}
</header>
<body/>
</request>";

		public XDocument Serialize(string username, bool isTest = false)
		{
			// The enum formats as its member name, so getProduct gives name='getProduct'; username
			// is inserted as raw text, so it must be valid XML content.
			var doc = XDocument.Parse(string.Format(RequestTemplate, Method, username, isTest ? "<test/>" : string.Empty));

			return Serialize(doc);
		}

		protected virtual XDocument Serialize(XDocument doc)
		{
			return doc;
		}
	}
}
