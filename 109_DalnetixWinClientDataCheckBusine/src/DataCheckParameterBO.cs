/*
 * Business object for data check parameters; it only passes its constructors through to BaseBO
 * over DataCheckParameterVO and DataCheckParameterDO.
 */
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using Dalnetix.WinClient.DataCheck.Value;
using Dalnetix.WinClient.DataCheck.Data;
using Serilog;

namespace Dalnetix.WinClient.DataCheck.Business
{
    public class DataCheckParameterBO: BaseBO<DataCheckParameterVO, DataCheckParameterDO>
    {
        private static readonly ILogger log = Log.ForContext<DataCheckParameterBO>();

        public DataCheckParameterBO()
            : base()
        {
        }

        public DataCheckParameterBO(DataCheckParameterVO vo)
            : base(vo)
        {
        }
    }
}
