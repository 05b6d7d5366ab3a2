using System.Xml.Linq;
using Dalnetix.Cache.Service;
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Helpers;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Server.Logging;
using Dalnetix.ModuleSettings;
using Spring.FluentContext;
using Microsoft.Extensions.Logging;
using Spring.Context.Support;
using WebClient.Mobile.Config;

namespace Dalnetix.Tests.WebClientConfig;

[Collection("SpringContext")]
public class SpringFluentConfigTests
{
    private sealed class TestContext() : AbstractApplicationContext("h020-test", true, null), IFluentApplicationContext;

    // The DAOs answer from memory through the interfaces the adapters and providers call.
    private sealed class TypeDao : DramerexTypeDao, IDramerexTypeDao
    {
        /// <summary>
        /// Keys asked for, in call order, duplicates kept.
        /// </summary>
        public List<string> Asked { get; } = [];
        /// <summary>
        /// Returns one type per group, with key and group derived from the argument: PERSON gives
        /// PERSON_1 in group PERSON.
        /// </summary>
        public new IList<DramerexType> FindByGroupKey(string key)
        {
            Asked.Add(key);
            return [new DramerexType { Key = key + "_1", DramerexTypeGroup = new DramerexTypeGroup { Key = key } }];
        }
    }

    /// <summary>
    /// Re-listing IModuleSettingDao sends interface calls to the hiding method, which returns null
    /// for any key but HELPER_SETTINGS.
    /// </summary>
    private sealed class SettingsDao : ModuleSettingDao, IModuleSettingDao
    {
        /// <summary>
        /// The one setting declares the expression "twice", Length * 2, evaluated against a String.
        /// </summary>
        public new ModuleSetting GetSettingByKey(string key) => key != "HELPER_SETTINGS" ? null : new ModuleSetting
        {
            Data = XDocument.Parse("<settings><spring-expressions><item key=\"twice\" expression=\"Length * 2\" context=\"String\" /></spring-expressions></settings>")
        };
    }

    [Fact]
    public void Logging_aspect_is_resolved_by_name_with_its_configured_rules()
    {
        var ctx = new TestContext();
        SpringFluentConfig.Init_aspects_logging(ctx);

        var advice = (LoggingAdvice)ctx.GetObject("loggingAdvice");

        Assert.Equal(LogLevel.Information, advice.LogLevel);
        Assert.True(advice.LogMethodArguments && advice.LogReturnValue && advice.LogExecutionTime);
        Assert.Equal(";", advice.Separator);
        Assert.Contains("AttachmentDto", advice.DefaultTypes);
        Assert.IsType<JsonLoggingSerializer>(ctx.GetObject("JsonLoggingSerializer"));
        // A second lookup gives the same advice object, so the advice is a singleton.
        Assert.Same(advice, ctx.GetObject("loggingAdvice"));
    }

    [Fact]
    public void Default_change_log_settings_exclude_no_business_entity_type()
    {
        var ctx = new TestContext();
        SpringFluentConfig.Init_aspects_logging(ctx);

        var settings = (Dalnetix.Common.Service.Contract.Dto.ChangeLogSettingDto)ctx.GetObject("DefaultChangeLogSettings");

        // An empty list means the default settings turn off change logging for no business entity
        // type.
        Assert.Empty(settings.DisabledBeTypeLogList);
    }

    [Fact]
    public void Init_enums_gives_each_type_table_its_own_group_read_once_into_the_shared_cache()
    {
        var ctx = new TestContext();
        ctx.RegisterNamed<MemoryCache>("CacheService");
        ctx.RegisterNamed<TypeDao>("DramerexTypeDao");
        SpringFluentConfig.Init_enums(ctx);

        var persons = (PersonTypes)ctx.GetObject("PersonTypes");
        var institutions = (InstitutionTypes)ctx.GetObject("InstitutionTypes");

        Assert.Equal("PERSON_1", persons["PERSON_1"].Key);
        Assert.Equal("INSTITUTION_1", institutions["INSTITUTION_1"].Key);
        Assert.NotNull(persons["PERSON_1"]);
        Assert.Equal(["PERSON", "INSTITUTION"], ((TypeDao)ctx.GetObject("DramerexTypeDao")).Asked);
        // IEnumerationTableCache names the same object as CacheService, so the tables share one
        // cache.
        Assert.Same(ctx.GetObject("CacheService"), ctx.GetObject("IEnumerationTableCache"));
        // sign-in and org-structure tables: their own groups, and cache names of their own where the code names them
        Assert.Equal("PASSWORDEXPIRY_1", ((Dalnetix.Security.Service.Contract.ET.PasswordExpirationTypes)ctx.GetObject("PasswordExpirationTypes"))["PASSWORDEXPIRY_1"].Key);
        // This table reads the PERSON group but caches it under its own name, PERSON_ORGSTRUCT,
        // checked on the next line.
        Assert.Equal("PERSON_1", ((OrgStructPersonTypes)ctx.GetObject("OrgStructPersonTypes"))["PERSON_1"].Key);
        Assert.NotNull(((MemoryCache)ctx.GetObject("CacheService")).Get<List<Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>>("PERSON_ORGSTRUCT"));
    }

    [Fact]
    public void Init_helpers_gives_SpringHelper_the_named_expressions_of_the_helper_settings()
    {
        var ctx = new TestContext();
        ctx.RegisterNamed<MemoryCache>("CacheService");
        ctx.RegisterNamedAlias<ISettingsCache>("SettingsCache").ToRegistered<ISettingsCache>("CacheService");
        ctx.RegisterNamed<SettingsDao>("ModuleSettingDao");
        SpringFluentConfig.Init_helpers(ctx);

        var helper = (SpringHelper)ctx.GetObject("SpringHelper");

        // "abc".Length * 2 gives 6; the evaluator's result is untyped, so it is converted before
        // comparing.
        Assert.Equal(6, Convert.ToInt32(helper.GetValueByExpressionEvaluator("abc", "twice")));
    }

    [Fact]
    public void Init_dao_hands_the_session_factory_its_four_event_listeners()
    {
        var ctx = new TestContext();
        SpringFluentConfig.Init_dao(ctx);

        var listeners = (IDictionary<string, object>)ctx.GetObject("NHibernateEventListeners");

        // The comparison checks both the key order and the set of keys.
        Assert.Equal(["PostLoad", "Save", "Update", "Merge"], listeners.Keys);
        // The dictionary holds the context's own MergeEventListener object, not a copy.
        Assert.Same(ctx.GetObject("MergeEventListener"), listeners["Merge"]);
    }
}
