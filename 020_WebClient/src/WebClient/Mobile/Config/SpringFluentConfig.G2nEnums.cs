/*
 * Registers, by name in a Spring application context, four enumeration tables and the data
 * adapters that fill them. Each table gets its adapter and the shared IEnumerationTableCache
 * registration. The three type-based tables use adapters of one type, set apart by a group key.
 * The print templates table uses its own adapter, wired to cache, security and two template DAOs.
 * All wiring is by string names, so each name must match a registration in the same context.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.ET;
using Dalnetix.Security.Service.Contract;
using Spring.FluentContext;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Templates.Dao.Contract;
using Spring.Context;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Every ToRegistered string refers to another registration by name, here or elsewhere in
        /// the partial class, so a misspelt name is not caught at compile time.
        /// </summary>
        public static void Init_enums_g2n(IConfigurableApplicationContext ctx)
        {
            // Each table is bound to the adapter that loads its entries and to the same
            // IEnumerationTableCache registration as every other table here.
            ContextRegistrations.RegisterNamed<G2NDiscountStates>(ctx, "G2NDiscountStates")
                .BindProperty(x => x.DataAdapter).ToRegistered(
                    "G2NDiscountStatesAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            ContextRegistrations.RegisterNamed<G2NDiscountTypes>(ctx, "G2NDiscountTypes")
                .BindProperty(x => x.DataAdapter).ToRegistered(
                    "G2NDiscountTypesAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ContextRegistrations.RegisterNamed<G2NFrequencyTypes>(ctx, "G2NFrequencyTypes")
               .BindProperty(x => x.DataAdapter).ToRegistered(
                "G2NFrequencyTypesAdapter")
               .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // All three adapters share the DramerexTypeEnumDataAdapter type and differ only in
            // GroupKey, which selects the group of types each table loads. A wrong key fills a
            // table with another group's entries.
            ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "G2NDiscountStatesAdapter").BindProperty(x => x.GroupKey).ToValue("STATEMACHINE_G2NDISCOUNT")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");
            ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "G2NDiscountTypesAdapter").BindProperty(x => x.GroupKey).ToValue("G2NDISCOUNT_TYPE")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");
            ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "G2NFrequencyTypesAdapter").BindProperty(x => x.GroupKey).ToValue("G2N_FREQUENCY_TYPE")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");
            // Unlike the type adapters, this adapter takes no group key; it reads from two
            // template DAOs and also depends on the cache and security services.
            ContextRegistrations.RegisterNamed<G2NPrintTemplatesDataAdapter>(ctx, "G2NPrintTemplatesDataAdapter")
                .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.G2NTemplateDao).ToRegistered("G2NTemplateDao")
                .BindProperty(x => x.G2NPrintTemplateDao).ToRegistered("G2NPrintTemplateDao");

            // Bound by name like the tables above, which name adapters that are only registered
            // further down in this method.
            ContextRegistrations.RegisterNamed<G2NPrintTemplates>(ctx, "G2NPrintTemplates")
                .BindProperty(x => x.DataAdapter).ToRegistered(
                    "G2NPrintTemplatesDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
        }
    }
}
