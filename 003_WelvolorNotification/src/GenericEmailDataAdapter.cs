/*
 * Email data adapter that stores its payload as a typed model of T; DataAdapterFactory closes it
 * over the payload's runtime type when given the open generic. Setting Data to another type, or to
 * null, throws.
 */
using System;
using System.Xml.XPath;
using Welvolor.Templates;

namespace Welvolor.Notification
{
    public class GenericEmailDataAdapter<T> : EmailDataAdapter, Welvolor.Templates.IDataAdapter
        where T : class
    {
        public T? Model { get; set; }

        public override object? Data
        {
            get
            {
                return Model;
            }
            set
            {
                var model = value as T ?? throw new ArgumentOutOfRangeException("Data", "Expected type " + typeof(T).Name);
                Model = model;
            }
        }

        public IXPathNavigable GetXmlData()
        {
            throw new NotSupportedException();
        }
    }
}
