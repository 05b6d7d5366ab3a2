/*
 * Links a data check to one translation entry.
 */
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Value
{
    public class DataCheckTranslationVO : BaseVO
    {
        public DataCheckVO DataCheck { get; set; }

        public TranslationVO Translation { get; set; }
    }
}
