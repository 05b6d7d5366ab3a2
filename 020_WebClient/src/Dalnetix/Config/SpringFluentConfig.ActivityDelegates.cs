/*
 * Supplies Spring.FluentContext definitions for this partial configuration class: a factory
 * listing close-day actions by registered name, and a step binding a settings adapter to the
 * registered "ActivityServiceSettings" object. Both are public static delegate fields, so other
 * code can reassign them.
 */
using System;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Common.Business.Settings;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using F = Spring.FluentContext.BuildingStages.Objects;

namespace Dalnetix.Config
{
    public static partial class SpringFluentConfig
    {
        /// <summary>
        /// Each call builds a new array that keeps the listed order: CloseActivityAction, then
        /// CloseTrnsAction.
        /// </summary>
        public static Func<IDefinition<CloseDayAction>[]> GetCloseDayActions = () =>
        {
            return new[]{
                Def.Reference<CloseDayAction>("CloseActivityAction"),
                Def.Reference<CloseDayAction>("CloseTrnsAction"),
            };
        };

        #region wincore config

        #region registration services

        /// <summary>
        /// Binds only the Settings property; other properties of the adapter are left to the
        /// caller's chain.
        /// </summary>
        public static Action<F.IInstantiationBuildStage<ModuleSettingsResourceAdapter>> SettingsActivityService = o => o
            .BindProperty(x => x.Settings).ToRegistered("ActivityServiceSettings");
        #endregion
        #endregion //wincore config
    }
}
