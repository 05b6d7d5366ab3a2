/*
 * Service exception that can also carry the template and product names involved. Only the
 * three-string constructor sets them; the others leave both null, though both stay settable
 * afterwards.
 */
using Dalnetix.Common.Service.Contract.Exception;

namespace Dalnetix.TOrder.Service.Contract.Exception
{
    public class TemplateException : ServiceException
    {

        public TemplateException() : base() { }
        public TemplateException(string msg) : base(msg) { }
        public TemplateException(string msg, string templateName, string productName) : base(msg)
        {
            this.TemplateName = templateName;
            this.ProductName = productName;
        }
        public TemplateException(string msg, System.Exception ex) : base(msg, ex) { }

        public string TemplateName { get; set; }
        public string ProductName { get; set; }

    }
}
