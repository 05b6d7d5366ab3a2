/*
 * Email data adapter that holds a typed model as its Data. It serializes the model to XML for
 * templates and exposes it as an IDalnetixDataContext when the model implements that interface.
 */
using Welvolor.Notification;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Templates;
using System.Xml.XPath;
using System.Collections.Generic;
using System;
using Welvolor.Notification.Dto;
using Welvolor.Templates;
using Microsoft.Extensions.Configuration;
using PRIVONOR.Configuration;

namespace Dalnetix.Notification
{
    public class GenericDalnetixEmailDataAdapter<T> : DalnetixEmailDataAdapter, IDalnetixDataAdapter, Welvolor.Templates.IDataAdapter where T : class
    {
        public T Model { get; set; }

        public override object Data
        {
            get => Model;
            set
            {
                // Only null or an instance of T is accepted, and any other value throws
                // ArgumentOutOfRangeException, so Data and Model always agree.
                Model = value switch
                {
                    null => null,
                    T model => model,
                    _ => throw new ArgumentOutOfRangeException(nameof(Data), $"Expected type {typeof(T).Name}")
                };
            }
        }

        public IXPathNavigable GetXmlData()
        {
            return new XmlSerializerDataAdapterV2
            {
                Data = Model
            }.GetXmlData();
        }

        public IDalnetixDataContext GetContext()
        {
            // Null when the model does not implement IDalnetixDataContext.
            return Data as IDalnetixDataContext;
        }

        public void SetData(IDalnetixDataContext context)
        {
            // A null context leaves the current model in place, while a context that is not a T
            // throws from the Data setter.
            if (context != null)
                Data = context;
        }

        public bool IsPdf { get; set; }

        public bool IncludeSeed { get; set; }

        public bool UseDocX { get; set; }

        public byte[] SeedImage { get; set; }

        public string CreateUserLogin { get; set; }

        public Dictionary<string, object> XSLTParameters { get; set; }

        public void PrepareData()
        {
        }
    }
}
