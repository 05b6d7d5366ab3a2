/*
 * Picks an adapter for template data by looking up names in Mapping and resolving the mapped
 * service name through ServiceLocator. The data's short runtime type name is tried first, then the
 * template extension from the processing info. Without a match it throws ArgumentException. The
 * resolved adapter receives the data, and the processing info is attached either to the adapter's
 * context or to the data itself. The plain GetDataAdapter override uses neither Mapping nor
 * processing info.
 */
using Welvolor.Templates;
using Dalnetix.Core;
using Spring.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Serilog;

namespace Dalnetix.Templates;

public class DalnetixDataAdapterFactory : BaseDataAdapterFactory
{
    private static readonly ILogger Log = Serilog.Log.ForContext<DalnetixDataAdapterFactory>();
    
    /// <summary>
    /// Keys are short type names (Type.Name, without namespace) or template extensions; values are
    /// service names passed to ServiceLocator.
    /// </summary>
    public IDictionary<string, string> Mapping { get; set; }

    public virtual IDalnetixDataAdapter GetDalnetixDataAdapter(object data, DalnetixProcessingInfo context)
    {
        AssertUtils.ArgumentNotNull(data, "data");
        
        Log.Information("Inside DalnetixDataAdapterFactory.GetDalnetixDataAdapter");

        // Type.Name drops the namespace, so two types with the same short name share one mapping
        // entry.
        var datatype = data.GetType().Name;
        Log.Information("Type of data is '{0}'", datatype);

        if (Mapping != null && Mapping.TryGetValue(datatype, out var lookuptype))
        {
            return GetAdapterInstance(data, context, lookuptype);
        }

        // check if there is a mapping by the name of template extension
        if (!string.IsNullOrEmpty(context?.TemplateExtension) && Mapping != null)
        {
            if (Mapping.TryGetValue(context?.TemplateExtension, out lookuptype))
            {
                return GetAdapterInstance(data, context, lookuptype);
            }
        }

        // Also reached whenever Mapping is null, because both lookups need it.
        throw new ArgumentException("Unknown type");
    }

    private static IDalnetixDataAdapter GetAdapterInstance(object data, DalnetixProcessingInfo context, string lookuptype)
    {
        var adapter = ServiceLocator.Locator.Get<IDalnetixDataAdapter>(lookuptype);
        // Data is set twice: once through the property and once through SetData with the context
        // cast, which is null for data that is not an IDalnetixDataContext.
        adapter.Data = data;
        adapter.SetData(data as IDalnetixDataContext);
        
        IDalnetixDataContext dataContext = adapter.GetContext();

        // An adapter that holds a context gets the processing info set on that context, and the
        // data is not touched. XmlSerializerDataAdapter always returns null from GetContext, so
        // its data goes through the IProcessingInfoDataContext branch below.
        if (dataContext != null)
        {
            dataContext.ProcessingInfo = context;
            return adapter;
        }
        
        var processingInfoDataContext = data as IProcessingInfoDataContext;
        if (processingInfoDataContext != null)
        {
            processingInfoDataContext.ProcessingInfo = context;
        }
        
        // Returned even when neither branch could attach the processing info.
        return adapter;
    }

    public override IDataAdapter GetDataAdapter(object data)
    {
        AssertUtils.ArgumentNotNull(data, "data");
        
        Log.Information("Inside DalnetixDataAdapterFactory.GetDataAdapter");

        Log.Information("Type of data is '{0}'", data.GetType().Name);

        if (data is NameValueCollection)
        {
            throw new NotImplementedException();
        }
        else if (data is IDictionary)
        {
            throw new NotImplementedException();
        }
        else
        {
            // Any other object gets a plain XmlSerializerDataAdapter, with no mapping lookup and
            // no processing info attached.
            return new XmlSerializerDataAdapter
            {
                Data = data
            };
        }
    }
}
