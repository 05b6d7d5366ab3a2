/*
 * Registers, in a Spring application context, enumeration tables for contracts and cycle plans
 * together with the data adapters that load them. Each table object gets a named adapter and the
 * shared "IEnumerationTableCache" object. Every adapter is a DramerexTypeEnumDataAdapter that uses
 * the same "DramerexTypeDao" and the same cache, and differs only by its group key. The two
 * methods are independent and each takes the context to register into.
 */
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.CyclePlan.Contract.ET;
using Dalnetix.EnumerationTables;
using Spring.Context;
using Spring.FluentContext;

namespace WebClient.Mobile.Config
{
  public partial class SpringFluentConfig
  {
    public static void Init_enums_contract(IConfigurableApplicationContext ctx)
    {
      // Each table finds its adapter by the name string given to ToRegistered, so that string must
      // match the adapter's RegisterNamed name exactly, for example "ContractTypesAdapter" below.
      ctx.RegisterNamed<ContractTypes>("ContractTypes")
        .BindProperty(x => x.DataAdapter).ToRegistered("ContractTypesAdapter")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

      ctx.RegisterNamed<ContractStates>("ContractStates")
        .BindProperty(x => x.DataAdapter).ToRegistered("ContractStatesAdapter")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

      ctx.RegisterNamed<CoEntryPurposes>("CoEntryPurposes")
        .BindProperty(x => x.DataAdapter).ToRegistered("CoEntryPurposesAdapter")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

      // All three contract adapters are the same class wired to the same DAO and cache. Only
      // GroupKey differs, and it selects which group of type entries this adapter supplies.
      ctx.RegisterNamed<DramerexTypeEnumDataAdapter>("ContractTypesAdapter")
        .BindProperty(x => x.GroupKey).ToValue("COTYPE")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
        .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

      ctx.RegisterNamed<DramerexTypeEnumDataAdapter>("ContractStatesAdapter")
        .BindProperty(x => x.GroupKey).ToValue("STATEMACHINE_CONTRACTS")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
        .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

      ctx.RegisterNamed<DramerexTypeEnumDataAdapter>("CoEntryPurposesAdapter")
        .BindProperty(x => x.GroupKey).ToValue("COENTRYREASONFOR")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
        .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");
    }


    /// <summary>
    /// Follows the same pattern as the contract tables: two status tables, each resolving a named
    /// adapter and the shared cache.
    /// </summary>
    public static void Init_enums_cycleplan(IConfigurableApplicationContext ctx)
    {
      ctx.RegisterNamed<CyclePlanStatus>("CyclePlanStatus")
        .BindProperty(x => x.DataAdapter).ToRegistered("CyclePlanStatusDataAdapter")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

      ctx.RegisterNamed<CyclePlanItemStatus>("CyclePlanItemStatus")
        .BindProperty(x => x.DataAdapter).ToRegistered("CyclePlanItemStatusDataAdapter")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

      // Unlike the contract adapters, the cycle plan adapters also set CacheName, here to the same
      // string as their GroupKey.
      ctx.RegisterNamed<DramerexTypeEnumDataAdapter>("CyclePlanStatusDataAdapter")
        .BindProperty(x => x.GroupKey).ToValue("STATEMACHINE_CYCLEPLAN")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
        .BindProperty(x => x.CacheName).ToValue("STATEMACHINE_CYCLEPLAN")
        .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

      ctx.RegisterNamed<DramerexTypeEnumDataAdapter>("CyclePlanItemStatusDataAdapter")
        .BindProperty(x => x.GroupKey).ToValue("CYCLE_PLAN_ITEM_STATES")
        .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
        .BindProperty(x => x.CacheName).ToValue("CYCLE_PLAN_ITEM_STATES")
        .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");
    }
  }
}
