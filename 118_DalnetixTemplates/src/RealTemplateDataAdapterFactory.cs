/*
 * Always returns a RealXmlSerializerDataAdapter, with no type lookup; data that isn't an
 * IDalnetixDataContext makes its Data setter throw.
 */
using Welvolor.Templates;

namespace Dalnetix.Templates;

public class RealTemplateDataAdapterFactory : IDataAdapterFactory
{
    public virtual IDataAdapter GetDataAdapter(object data)
    {
        return new RealXmlSerializerDataAdapter { Data = data };
    }
}
