using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Spring.FluentContext;
using Spring.FluentContext.BuildingStages.Objects;
using System;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Registers T with an inline adapter whose GroupKey is set to dramerexTypeGroupKey, plus the
        /// shared "IEnumerationTableCache" cache.
        /// </summary>
        public static IObjectConfigurationBuildStage<T> RegisterDramerexTypeET<T>(IFluentApplicationContext ctx, string dramerexTypeGroupKey, Func<IObjectConfigurationBuildStage<DramerexTypeEnumDataAdapter>, IObjectConfigurationBuildStage<DramerexTypeEnumDataAdapter>> adapterSetting = null) where T : DramerexTypeEnumerationTable<T>
        {
            if (adapterSetting == null)
            {
                // A null adapterSetting becomes a plain Using call, so the GroupKey binding always
                // has a stage to build on.
                adapterSetting = o => o.Using<DramerexTypeEnumDataAdapter>();
            }
            // GroupKey is bound after adapterSetting runs, so a caller's own GroupKey binding does
            // not replace dramerexTypeGroupKey.
            return ctx
                .RegisterNamed<T>(typeof(T).Name)
                .BindProperty(x => x.DataAdapter)
                    .ToInlineDefinition<DramerexTypeEnumDataAdapter>(d => adapterSetting(d).BindProperty(a => a.GroupKey).ToValue(dramerexTypeGroupKey))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
        }
    }
}
