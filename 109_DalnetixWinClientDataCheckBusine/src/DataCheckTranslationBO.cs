using welvolor.dalnetix.Core.Objects;
using Dalnetix.WinClient.DataCheck.Value;
using Dalnetix.WinClient.DataCheck.Data;

namespace Dalnetix.WinClient.DataCheck.Business
{
    /// <summary>
    /// Business object for the links between data checks and their translations.
    /// </summary>
    public class DataCheckTranslationBO : BaseBO<DataCheckTranslationVO, DataCheckTranslationDO>
    {
        public DataCheckTranslationBO()
            : base()
        {
        }

        public DataCheckTranslationBO(DataCheckTranslationVO vo)
            : base(vo)
        {
        }
    }
}
