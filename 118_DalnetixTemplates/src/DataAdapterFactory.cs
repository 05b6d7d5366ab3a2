/*
 * Wraps data in a plain XmlSerializerDataAdapter, with no mapping lookup and no processing info.
 * NameValueCollection is the only type it turns away. IDictionary data passes through and later
 * becomes "entry" elements. Its logger is tagged with the BaseDataAdapterFactory context.
 */
using Welvolor.Templates;
using Spring.Util;
using System;
using System.Collections.Specialized;
using Serilog;

namespace Dalnetix.Templates;

public class DataAdapterFactory : BaseDataAdapterFactory
{
    private static readonly ILogger Log = Serilog.Log.ForContext<BaseDataAdapterFactory>();

    public override IDataAdapter GetDataAdapter(object data)
    {
        AssertUtils.ArgumentNotNull(data, "data");

        Log.Information("Inside DataAdapterFactory.GetDataAdapter");
        Log.Information("Data is of {Type}", data.GetType().Name);

        if (data is NameValueCollection)
        {
            throw new NotImplementedException();
        }
        else
        {
            return new XmlSerializerDataAdapter() { Data = data };
        }
    }
}
