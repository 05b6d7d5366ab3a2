/*
 * Registers four issue enumeration lists (states, types, priorities, channels) and four adapters
 * with a Spring.NET context, each under a fixed name. Each list gets its adapter and the
 * enumeration cache by name. Each adapter gets a group key, the same cache and the type DAO. All
 * of these names must be registered in the context before any of these objects is built.
 */
using Dalnetix.Issues.Contract.ET;
using Dalnetix.EnumerationTables;
using Spring.FluentContext;
using Spring.Context;
using Dalnetix.Common.Business.ET;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// References are resolved by name, so the lists can be registered before their adapters.
        /// "IEnumerationTableCache" and "DramerexTypeDao" must be registered in ctx elsewhere.
        /// </summary>
        public static void Init_enums_issues(IConfigurableApplicationContext ctx)
        {
            // The name string is the only link between a list and its adapter, so
            // "IssueStatesAdapter" here must match the name registered below exactly; renaming one
            // side means renaming the other.
            ContextRegistrations.RegisterNamed<IssueStates>(ctx, "IssueStates")
                   .BindProperty(x => x.DataAdapter)
                   .ToRegistered("IssueStatesAdapter")
                   .BindProperty(x => x.Cache)
                   .ToRegistered("IEnumerationTableCache");

            // IssueTypes is paired with IssueTypesAdapter, which is configured below with the
            // ISSUES_TYPE group.
            ContextRegistrations.RegisterNamed<IssueTypes>(ctx, "IssueTypes")
                    .BindProperty(x => x.DataAdapter)
                    .ToRegistered("IssueTypesAdapter")
                    .BindProperty(x => x.Cache)
                    .ToRegistered("IEnumerationTableCache");

            // IssuePriorities is paired with IssuePrioritiesAdapter, which uses the
            // ISSUES_PRIORITY_TYPE group.
            ContextRegistrations.RegisterNamed<IssuePriorities>(ctx, "IssuePriorities")
                .BindProperty(x => x.DataAdapter)
                .ToRegistered("IssuePrioritiesAdapter")
                .BindProperty(x => x.Cache)
                .ToRegistered("IEnumerationTableCache");

            // IssueChannels is paired with IssueChannelsAdapter, which uses the
            // ISSUES_CHANNEL_TYPE group; every list and adapter binds the same
            // "IEnumerationTableCache" name.
            ContextRegistrations.RegisterNamed<IssueChannels>(ctx, "IssueChannels")
                .BindProperty(x => x.DataAdapter)
                .ToRegistered("IssueChannelsAdapter")
                .BindProperty(x => x.Cache)
                .ToRegistered("IEnumerationTableCache");

            // Each adapter is the same class; only GroupKey differs, and it picks which group of
            // type codes the adapter reads through DramerexTypeDao. A wrong key yields another group's
            // values, not an error.
            ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "IssueStatesAdapter")
                  .BindProperty(x => x.GroupKey)
                  .ToValue("STATEMACHINE_ISSUES")
                  .BindProperty(x => x.Cache)
                  .ToRegistered("IEnumerationTableCache")
                  .BindProperty(x=>x.DramerexTypeDao)
                  .ToRegistered("DramerexTypeDao");

            // The key ISSUES_TYPE selects the group behind IssueTypes.
            ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "IssueTypesAdapter")
                  .BindProperty(x => x.GroupKey)
                  .ToValue("ISSUES_TYPE")
                  .BindProperty(x => x.Cache)
                  .ToRegistered("IEnumerationTableCache")
                  .BindProperty(x => x.DramerexTypeDao)
                  .ToRegistered("DramerexTypeDao");

            // The key ISSUES_PRIORITY_TYPE selects the group behind IssuePriorities.
            ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "IssuePrioritiesAdapter")
                  .BindProperty(x => x.GroupKey)
                  .ToValue("ISSUES_PRIORITY_TYPE")
                  .BindProperty(x => x.Cache)
                  .ToRegistered("IEnumerationTableCache")
                  .BindProperty(x => x.DramerexTypeDao)
                  .ToRegistered("DramerexTypeDao");

            // A new issue enumeration needs both a list registration and an adapter registration
            // here, with a new adapter name and its own group key.
            ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "IssueChannelsAdapter")
                  .BindProperty(x => x.GroupKey)
                  .ToValue("ISSUES_CHANNEL_TYPE")
                  .BindProperty(x => x.Cache)
                  .ToRegistered("IEnumerationTableCache")
                  .BindProperty(x => x.DramerexTypeDao)
                  .ToRegistered("DramerexTypeDao");
        }
    }
}
