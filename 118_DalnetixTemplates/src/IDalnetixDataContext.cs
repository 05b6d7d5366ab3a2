using Welvolor.Templates;
using Dalnetix.Core.Dto;
using System.Collections.Generic;

namespace Dalnetix.Templates
{
    public interface IDalnetixDataContext : IProcessingInfoDataContext
    {
        /// <summary>
        /// A single item, alongside DtoList for several items.
        /// </summary>
        ObjectWithIdDto Dto { get; set; }
        List<ObjectWithIdDto> DtoList { get; set; }

        /// <summary>
        /// Metodo da utilizzare per inserire nella transazione possibili stati finali da ritornare al processo
        /// </summary>
        Dictionary<string, object> OutputData { get; set; }
    }
}
