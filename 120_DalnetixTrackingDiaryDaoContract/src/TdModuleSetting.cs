/*
 * Wraps an existing module setting under the fixed key MOBILE_TD_SETTINGS, reusing its Data.
 */
using Dalnetix.Common.Domain;

namespace Dalnetix.TrackingDiary.Dao.Contract.Domain
{
    public class TdModuleSetting : ModuleSetting
    {
        public override string SettingsKey
        {
            get { return "MOBILE_TD_SETTINGS"; }
        }

        /// <summary>
        /// Copies only Data, so a null ms throws NullReferenceException.
        /// </summary>
        public TdModuleSetting(ModuleSetting ms)
        {
            Data = ms.Data;
        }
    }
}
