using Welvolor.SalesDataProcessor.Providers.Utils;
using System.Data.Common;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix
{
    /// <summary>
    /// Adds nothing, so it reads and converts files exactly as FendenixICZProcessor does.
    /// </summary>
    public class FendenixICPProcessor : FendenixICZProcessor
    {
        public FendenixICPProcessor()
            : base()
        {
        }
    }
}
