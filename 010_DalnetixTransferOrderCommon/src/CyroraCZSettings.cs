/*
 * Cyrora CZ settings, which add nothing to the inherited brutto-level settings.
 */
namespace Dalnetix.TransferOrder.Common
{
    public class CyroraCZSettings : DiscountByLevelSettings
    {
        public CyroraCZSettings()
        {
        }
    }
}
