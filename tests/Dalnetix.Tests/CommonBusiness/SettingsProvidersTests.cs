/*
 * Tests the XML settings providers and the adapters built on them. Ms wraps an XML text in a
 * ModuleSetting so each ParseSettings can be called directly. The cases cover type filters and how
 * DramerexTypeEnumDataAdapter applies them, plus form, export and general settings. They also
 * cover LinkedTargetProvider's view of relations from both ends, the contact profile adapter, and
 * the short GUID text.
 */
using System.Xml.Linq;
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Business.Helpers;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.ModuleSettings;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.CommonBusiness;

public class SettingsProvidersTests
{
    private static ModuleSetting Ms(string xml) => new() { Data = XDocument.Parse(xml) };

    [Fact]
    public void ET_filters_take_mode_and_keys_and_defaults_fill_missing_or_Default_entries()
    {
        // Defaults for three groups, each with a different mode.
        var defaults = new ETFiltersSettings
        {
            Filters = new()
            {
                ["CLIENTTP"] = new ETFilter { Mode = ETFilterMode.NoFilter },
                ["ROLETP"] = new ETFilter { Mode = ETFilterMode.DeniedKeys, Keys = ["X"] },
                ["CITYTP"] = new ETFilter { Mode = ETFilterMode.AllowedKeys, Keys = ["Y"] },
            }
        };
        var provider = new ETFiltersSettingsProvider { DefaultSettings = defaults };

        // A group's keys are read from an element named after the group, and its mode from
        // <group>_FILTERTYPE.
        var s = provider.ParseSettings(Ms("""
            <Settings>
              <CLIENTTP><key>FOSTER</key><key>PATIENT</key></CLIENTTP>
              <CLIENTTP_FILTERTYPE>AllowedKeys</CLIENTTP_FILTERTYPE>
              <ROLETP_FILTERTYPE>Default</ROLETP_FILTERTYPE>
            </Settings>
            """));

        Assert.Equal(ETFilterMode.AllowedKeys, s.Filters["CLIENTTP"].Mode);
        Assert.Equal(["FOSTER", "PATIENT"], s.Filters["CLIENTTP"].Keys);
        // A mode of Default, or a group not mentioned at all, keeps the default filter object
        // itself.
        Assert.Same(defaults.Filters["ROLETP"], s.Filters["ROLETP"]);
        Assert.Same(defaults.Filters["CITYTP"], s.Filters["CITYTP"]);
        // A mode that is not a known filter mode name throws ArgumentException.
        Assert.Throws<ArgumentException>(() => provider.ParseSettings(Ms("<s><A_FILTERTYPE>INCLUDE</A_FILTERTYPE></s>")));
    }

    [Fact]
    public void DramerexType_adapter_applies_the_configured_filter_mode_of_its_group()
    {
        var group = new DramerexTypeGroup { Key = "PERSTP" };
        // Three types in one group, in this order.
        var types = new List<DramerexType> { new() { Key = "DOC", DramerexTypeGroup = group }, new() { Key = "NURSE", DramerexTypeGroup = group }, new() { Key = "DENT", DramerexTypeGroup = group } };
        // Builds an adapter whose filter settings come from the given XML. With LikeKey D only DOC
        // and DENT remain, and a filter for another group has no effect.
        IList<string> Keys(string xml, string likeKey = null)
        {
            var dao = Fake.Of<IModuleSettingDao>(("GetSettingByKey", _ => Ms(xml)));
            var adapter = new DramerexTypeEnumDataAdapter
            {
                GroupKey = "PERSTP",
                LikeKey = likeKey,
                Cache = new DictCache(),
                DramerexTypeDao = Fake.Of<IDramerexTypeDao>(("FindByGroupKey", a => (string)a[0] == "PERSTP" ? types : null)),
                ETFiltersSettings = new ETFiltersSettingsProvider { ModuleSettingDao = dao, Cache = new DictCache(), SettingsKey = "ET_FILTERS" }
            };
            return adapter.GetData().Select(x => x.Key).ToList();
        }

        // AllowedKeys keeps the listed keys and DeniedKeys drops them, both in the DAO's order;
        // NoFilter keeps all three.
        Assert.Equal(["DOC", "DENT"], Keys("<s><PERSTP_FILTERTYPE>AllowedKeys</PERSTP_FILTERTYPE><PERSTP><key>DOC</key><key>DENT</key></PERSTP></s>"));
        Assert.Equal(["NURSE", "DENT"], Keys("<s><PERSTP_FILTERTYPE>DeniedKeys</PERSTP_FILTERTYPE><PERSTP><key>DOC</key></PERSTP></s>"));
        Assert.Equal(["DOC", "NURSE", "DENT"], Keys("<s><PERSTP_FILTERTYPE>NoFilter</PERSTP_FILTERTYPE></s>"));
        Assert.Equal(["DOC", "DENT"], Keys("<s><OTHER_FILTERTYPE>NoFilter</OTHER_FILTERTYPE></s>", "D"));
    }

    [Fact]
    public void Form_settings_map_MOST_and_LAST_and_anything_else_to_Undefined()
    {
        var s = new FormSettingsProvider().ParseSettings(Ms("""
            <s><most-in-last>7</most-in-last>
              <elements><item key="a" type="MOST" value="1"/><item key="b" type="LAST"/><item key="c" type="most"/></elements></s>
            """));

        // most-in-last sets HistoryDepth. Type matching is case-sensitive, so lowercase most is
        // Undefined, and a missing value becomes an empty string.
        Assert.Equal(7, s.HistoryDepth);
        Assert.Equal([ElementValueType.Most, ElementValueType.Last, ElementValueType.Undefined], s.Elements.Select(e => e.Type));
        Assert.Equal(["1", "", ""], s.Elements.Select(e => e.Value));
        // An item with no attributes at all throws ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => new FormSettingsProvider().ParseSettings(Ms("<s><elements><item/></elements></s>")));
    }

    [Fact]
    public void Export_restrictions_keep_their_size_as_a_number()
    {
        var s = new ExportDataSettingsProvider().ParseSettings(Ms("""
            <s><export-grid-restrictions><r columnkey="Name" type="MaxSizeTakeFirst" value="3"/><r columnkey="Code" type="MaxSizeTakeLast" value="x"/></export-grid-restrictions></s>
            """));

        // A numeric value is kept as a number, while one that does not parse leaves Value null and
        // the type is still read.
        Assert.Equal(3, s.ExportGridRestrictions[0].Value);
        Assert.Equal(ExportDataSettings.ExportGridRestrictionType.MaxSizeTakeLast, s.ExportGridRestrictions[1].RestrictionType);
        Assert.Null(s.ExportGridRestrictions[1].Value);
        // An empty settings document gives null rather than default settings.
        Assert.Null(new ExportDataSettingsProvider().ParseSettings(Ms("<s/>")));
    }

    [Fact]
    public void General_settings_convert_minutes_and_fall_back_on_defaults()
    {
        var s = new GeneralSettingsProvider().ParseSettings(Ms("""
            <s><location-timer-interval>5</location-timer-interval><location-min-accuracy>nonsense</location-min-accuracy>
              <token-lifetime-minutes>0</token-lifetime-minutes><session-max-lifetime-hours>8</session-max-lifetime-hours>
              <default-person-visit-for-ou><v orgunitid="6f9619ff-8b86-d011-b42d-00c04fc964ff" activitytypekey="CALL"/></default-person-visit-for-ou></s>
            """));

        // location-timer-interval is given in minutes and stored in seconds: 5 becomes 300.
        Assert.Equal(300, s.LocationTimerInterval);
        // A value that does not parse leaves the setting null, and absent flags such as ShowGender
        // and AllowPasswordReset default to true.
        Assert.Null(s.LocationMinAccuracy);
        Assert.Equal(8, s.SessionMaxLifetimeHours);
        Assert.True(s.ShowGender);
        Assert.True(s.AllowPasswordReset);
        Assert.Equal("CALL", s.DefaultPersonVisitKey.Single().Value);
        // With no institution entry, one default pair maps the empty GUID to VISITINST.
        Assert.Equal(new KeyValuePair<Guid, string>(Guid.Empty, "VISITINST"), s.DefaultInstitutionVisitKey.Single());
        Assert.Null(new GeneralSettingsProvider().ParseSettings(Ms("<s/>")));
    }

    [Fact]
    public void Linked_people_show_the_far_end_with_the_direction_seen_from_the_source()
    {
        var directional = new DramerexType(Guid.NewGuid(), "Parent", "PARENT");
        var plain = new DramerexType(Guid.NewGuid(), "Colleague", "COLLEAGUE");
        Person P(string name) => new() { Id = Guid.NewGuid(), LastName = name, PrintName = name, Workplaces = [] };
        CatchmentPharmacy Link(Person owner, Person other, DramerexType type) => new() { Id = Guid.NewGuid(), Person = owner, CooperativePerson = other, Type = type, User = new User(Guid.NewGuid()) };
        Person a = P("A"), b = P("B"), c = P("C"), d = P("D");
        // a owns links to b (directional) and d (plain), and c owns a directional link to a, which
        // a sees from the other end.
        var owned = new List<CatchmentPharmacy> { Link(a, b, directional), Link(a, d, plain) };
        var cooperative = new List<CatchmentPharmacy> { Link(c, a, directional) };
        // Stored under Settings_REL to match SettingsKey REL, so the relation settings come from
        // this cache.
        var settings = new DictCache
        {
            ["Settings_REL"] = new RelationTypesSettings
            {
                RelationTypes = [new RelationTypeDetail { RelationType = new() { Id = directional.Id }, IsDirectional = true, DirectRelationDirectionName = "parent of", ReversedRelationDirectionName = "child of" }]
            }
        };
        // The DAO answers the owner query through its first argument and the cooperative query
        // through its third.
        var provider = new LinkedTargetProvider
        {
            RelationTypesProvider = new RelationTypesProvider { Cache = settings, SettingsKey = "REL" },
            CatchmentPharmacyDao = Fake.Of<ICatchmentPharmacyDao>(("CatchmentPharmaciesList", x => (Guid?)x[0] == a.Id ? owned : (Guid?)x[2] == a.Id ? cooperative : null))
        };

        var links = provider.GetData(new LinkedTargetSearchParam { PersonId = a.Id });

        // Owned links show the far person with the direct name. Links owned by others show their
        // owner with the reversed name. A non-directional type gives None and no name, and owned
        // links come first.
        Assert.Equal([(b.Id, RelationDirection.Direct, "parent of"), (d.Id, RelationDirection.None, null), (c.Id, RelationDirection.Reversed, "child of")],
            links.Select(l => (l.PersonId, l.RelationDirection, l.RelationDirectionName)));
        // The far end is a person, so the displayed customer type is Person.
        Assert.Equal(RelatedEntityType.Person, links[0].DisplayedCustomerType);
    }

    [Fact]
    public void Linked_targets_leave_out_a_person_link_to_a_cooperative_institution()
    {
        var plain = new DramerexType(Guid.NewGuid(), "Colleague", "COLLEAGUE");
        Person a = new() { Id = Guid.NewGuid(), LastName = "A", PrintName = "A", Workplaces = [] }, b = new() { Id = Guid.NewGuid(), LastName = "B", PrintName = "B", Workplaces = [] };
        // Two links of a: one to an institution and one to person b.
        var owned = new List<CatchmentPharmacy>
        {
            new() { Id = Guid.NewGuid(), Person = a, CooperativeInstitution = new Institution { Id = Guid.NewGuid() }, Type = plain, User = new User(Guid.NewGuid()) },
            new() { Id = Guid.NewGuid(), Person = a, CooperativePerson = b, Type = plain, User = new User(Guid.NewGuid()) }
        };
        var provider = new LinkedTargetProvider
        {
            RelationTypesProvider = new RelationTypesProvider { Cache = new DictCache { ["Settings_REL"] = new RelationTypesSettings { RelationTypes = [] } }, SettingsKey = "REL" },
            CatchmentPharmacyDao = Fake.Of<ICatchmentPharmacyDao>(("CatchmentPharmaciesList", x => (Guid?)x[0] == a.Id ? owned : new List<CatchmentPharmacy>()))
        };

        // Only b comes back, even with no relation types configured.
        Assert.Equal([b.Id], provider.GetData(new LinkedTargetSearchParam { PersonId = a.Id }).Select(l => l.PersonId));
    }

    [Fact]
    public void Contact_profile_of_a_second_person_carries_no_values_of_the_first()
    {
        Guid user = Guid.NewGuid(), first = Guid.NewGuid(), second = Guid.NewGuid(), item = Guid.NewGuid();
        var adapter = new ContactSpecialProfileDataAdapter
        {
            CacheName = "CSP",
            Cache = new DictCache(),
            Object001Dao = Fake.Of<Dalnetix.Core.Dao.IDao<Dalnetix.Core.Domain.Object001>>(("Find", _ => new Dalnetix.Core.Domain.Object001 { BeTypeNumber = 10 })),
            DFService = Fake.Of<Dalnetix.Common.Service.Contract.IMaintainDynamicValuesService>(
                ("SearchItems", _ => new List<Dalnetix.Common.Service.Contract.Dto.DF.DFItemValueDto> { new() { ItemId = item, Key = "RATING", Values = ["A"] } }),
                ("GetValue", _ => null))
        };

        // The first contact's profile gets the item with value A from SearchItems.
        Assert.Equal(["A"], adapter.Get(new Dalnetix.Common.Service.Contract.ET.ContactSpecialProfileKey(user, first)).Single().Values);
        // For the second contact the item is listed again, but Values is null, so A from the first
        // contact does not carry over.
        var profile = adapter.Get(new Dalnetix.Common.Service.Contract.ET.ContactSpecialProfileKey(user, second)).Single();
        Assert.Equal(item, profile.ItemId);
        Assert.Null(profile.Values);
    }

    [Fact]
    public void Guid_short_text_round_trips()
    {
        var id = Guid.NewGuid();
        var text = GuidConverter.ToBase64(id);
        // 16 bytes in Base64 take 24 characters including two padding characters; 22 means the
        // padding is dropped, and no slash appears.
        Assert.Equal(22, text.Length);
        Assert.DoesNotContain("/", text);
        Assert.Equal(id, GuidConverter.ToGuid(text));
    }
}
