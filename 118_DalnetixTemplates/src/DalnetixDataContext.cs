/*
 * Base template data context holding one DTO or a DTO list, the processing info, and an output
 * dictionary created empty. ProcessingInfo and OutputData are XmlIgnore, so XML serialization
 * carries only the DTO members and any properties a subclass adds.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Dalnetix.Core.Dto;

namespace Dalnetix.Templates;

public abstract class DalnetixDataContext : IDalnetixDataContext, IProcessingInfoDataContext
{
    public DalnetixDataContext()
    {
        this.OutputData = new Dictionary<string, object>();
    }

    #region IDalnetixDataContext Members

    public ObjectWithIdDto Dto { get; set; }

    public List<ObjectWithIdDto> DtoList { get; set; }

    [XmlIgnore]
    public DalnetixProcessingInfo ProcessingInfo { get; set; }

    [XmlIgnore]
    public Dictionary<string, object> OutputData { get; set; }

    #endregion
}
