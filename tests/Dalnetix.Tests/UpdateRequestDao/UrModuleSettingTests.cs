/*
 * Reads update-request module settings from an XML document. Boolean flags are parsed from named
 * elements with per-flag defaults, alongside a register key and a profile list whose names are
 * looked up through the locator's DfItemDao. The Locator collection stops tests that replace the
 * global locator from running in parallel with each other.
 */
using System.Xml.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Tests.Fakes;
using Dalnetix.UpdateRequest.Dao.Contract.Domain;

namespace Dalnetix.Tests.UpdateRequestDao;

[Collection("Locator")]
public class UrModuleSettingTests
{
    private static UrModuleSetting Setting(string xml) => new(new ModuleSetting { Data = XDocument.Parse(xml) });

    [Fact]
    public void Flags_fall_back_to_their_own_defaults()
    {
        // False parses regardless of case. Flags missing from the XML take their own defaults,
        // which differ per flag: PhoneWork1Visible true, PhoneCellWorkplaceRequired false.
        var s = Setting("<s><phone-work1-required>false</phone-work1-required><position-required>False</position-required><validate-selected-zip>true</validate-selected-zip><country-subjects-register>RPO</country-subjects-register></s>");

        Assert.False(s.PhoneWork1Required);
        Assert.False(s.PositionRequired);
        Assert.True(s.ValidateSelectedZip);
        Assert.True(s.PhoneWork1Visible);
        Assert.False(s.PhoneCellWorkplaceRequired);
        Assert.Equal("RPO", s.GetCountrySubjectsRegisterKey);
        Assert.Null(s.PublicRegistryObject);
        Assert.Equal("MOBILE_UR_SETTINGS", s.SettingsKey);
    }

    [Fact]
    public void Profiles_are_read_with_their_flags_and_names_and_bad_ids_are_skipped()
    {
        var named = Guid.NewGuid();
        var unknown = Guid.NewGuid();
        // The fake DAO names only the first id; any other id finds nothing.
        TestLocator.Register("DfItemDao", Fake.Of<IDfItemDao>(("Find", a => (Guid)a[0] == named ? new DfItem { Name = "Specialty" } : null)));

        // Three entries: a known id, a non-GUID id that is skipped, and an unknown id kept with no
        // name and its flags false.
        var profiles = Setting($"""
            <s><profiles-on-ur>
              <p profile-id="{named}" mandatory="true" personal="false" institutional="true"/>
              <p profile-id="nonsense" mandatory="true"/>
              <p profile-id="{unknown}"/>
            </profiles-on-ur></s>
            """).ProfilesOnUrs;

        Assert.Equal(2, profiles.Count);
        Assert.Equal((named, "Specialty", true, false, true), (profiles[0].ProfileID, profiles[0].ProfileName, profiles[0].IsMandatory, profiles[0].IsPersonal, profiles[0].IsInstitutional));
        Assert.Equal((unknown, null, false), (profiles[1].ProfileID, profiles[1].ProfileName, profiles[1].IsMandatory));
        // No profiles element gives an empty list, while a present but non-boolean flag throws
        // FormatException when the list is read.
        Assert.Empty(Setting("<s/>").ProfilesOnUrs);
        Assert.Throws<FormatException>(() => Setting($"""<s><profiles-on-ur><p profile-id="{named}" personal="yes"/></profiles-on-ur></s>""").ProfilesOnUrs);
    }
}
