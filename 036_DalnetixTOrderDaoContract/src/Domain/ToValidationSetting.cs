/*
 * Setting kept under TRANSFERORDERS_VALIDATION; the constructor assigns only the Data of the given
 * setting, and a null argument throws NullReferenceException.
 */
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    public class ToValidationSetting: ModuleSetting
    {
        public override string SettingsKey
        {
            get { return "TRANSFERORDERS_VALIDATION"; }
        }

        public ToValidationSetting(ModuleSetting ms)
        {
            Data = ms.Data;
        }
    }
}
