/*
 * Registers warehouse enumeration objects and a helper in a Spring.NET context through the fluent
 * API. OperationTypes, StockOutOperationTypes, Warehouses and WarehouseTypes each get a data
 * adapter plus the shared "IEnumerationTableCache". Other objects are reached by registered name.
 */
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Helpers;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Warehouse.Service.ET;
using Dalnetix.Warehouse.Service.Contract.ET;
using Spring.Context;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;


namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Enumeration objects keep Spring's default singleton scope. Only the two operation-type
        /// adapters are marked as prototypes.
        /// </summary>
        public static void Init_enums_warehouse(IConfigurableApplicationContext ctx)
        {
            ContextRegistrations.RegisterNamed<OperationTypes>(ctx, "OperationTypes")
                .BindProperty(x => x.DataAdapter).ToRegistered("OperationTypesAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // This uses the same adapter class as OperationTypes. Its adapter definition differs
            // only by binding AllowedKeys.
            ContextRegistrations.RegisterNamed<StockOutOperationTypes>(ctx, "StockOutOperationTypes")
                .BindProperty(x => x.DataAdapter).ToRegistered("StockOutOperationTypesAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // The adapter is an inline definition built with "WarehouseDao" as its IWarehouseDao
            // constructor argument, so it has no name that other definitions could reference.
            ContextRegistrations.RegisterNamed<Warehouses>(ctx, "Warehouses")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<WarehousesDataAdapter>(def =>
                    def.BindConstructorArg<IWarehouseDao>().ToRegistered("WarehouseDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // As a prototype, each resolution of this name yields a new adapter instance.
            ContextRegistrations.RegisterNamed<OperationTypesDataAdapter>(ctx, "OperationTypesAdapter").AsPrototype()
                .BindProperty(x => x.WarehouseOperationDao).ToRegistered("WarehouseOperationDao");

            // The list bound to AllowedKeys holds the single value "STOCK_OUT".
            ContextRegistrations.RegisterNamed<OperationTypesDataAdapter>(ctx, "StockOutOperationTypesAdapter").AsPrototype()
                .BindProperty(x => x.WarehouseOperationDao).ToRegistered("WarehouseOperationDao")
                .BindProperty(x => x.AllowedKeys).ToList(Def.Value("STOCK_OUT"));

            // "WarehouseTypesAdapter" is not marked AsPrototype, so one shared instance serves
            // this object.
            ContextRegistrations.RegisterNamed<WarehouseTypes>(ctx, "WarehouseTypes")
                .BindProperty(x => x.DataAdapter).ToRegistered("WarehouseTypesAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // GroupKey "WAREHOUSE" selects which group this adapter reads through "DramerexTypeDao".
            // The adapter also binds the shared "IEnumerationTableCache".
            ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "WarehouseTypesAdapter")
                .BindProperty(x => x.GroupKey).ToValue("WAREHOUSE")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");
        }

        /// <summary>
        /// SpringHelper receives its HelperSettingsProvider as an inline constructor argument, so
        /// no other definition can reference that provider.
        /// </summary>
        public static void Init_helpers(IConfigurableApplicationContext ctx)
        {
            ContextRegistrations.RegisterNamed<SpringHelper>(ctx, "SpringHelper")
                .BindConstructorArg<HelperSettingsProvider>().ToInlineDefinition<HelperSettingsProvider>(def =>
                {
                    // The list keeps two entries, in this order: "WAREHOUSE_", then
                    // "LONGPOLLING_".
                    def.BindProperty(x => x.CustomPrefixes).ToList(Def.Value("WAREHOUSE_"), Def.Value("LONGPOLLING_"));

                    // The string constructor argument "default" is matched by type when the inline
                    // HelperDao is built.
                    def.BindProperty(x => x.HelperDao).ToInlineDefinition<HelperDao>(daoDef =>
                        daoDef.BindConstructorArg<string>().ToValue("default"));

                    // Read and cached like the HelperSettingsProvider in SpringFluentConfig.ContextRegistry.cs: the settings reach SpringHelper only so.
                    def.BindProperty(x => x.SettingsKey).ToValue("HELPER_SETTINGS");
                    def.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao");
                    // This cache is "SettingsCache", separate from the "IEnumerationTableCache"
                    // used by the enumerations.
                    def.BindProperty(x => x.Cache).ToRegistered("SettingsCache");
                });
        }
    }
}
