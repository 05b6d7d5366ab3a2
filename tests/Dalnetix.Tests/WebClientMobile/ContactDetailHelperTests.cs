/*
 * Checks that the institution and person detail helpers compute the direct-edit flag per caller
 * even when the aggregate comes from a shared cache. Each test seeds one cached model under the
 * helper's cache key, reads it once as an editor and once as a plain user, then checks both
 * results and the cached instance.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Tests.Fakes;
using WebClient.Mobile.Helper;
using WebClient.Mobile.Models;

namespace Dalnetix.Tests.WebClientMobile;

public class ContactDetailHelperTests
{
    /// <summary>
    /// Answers the settings getter with the empty-Guid string.
    /// </summary>
    private static readonly ITargetGroupSettings Tg = Fake.Of<ITargetGroupSettings>(("get_Settings", _ => Guid.Empty.ToString()));

    /// <summary>
    /// Returns the model only for the exact key; any other key yields null.
    /// </summary>
    private static ICacheService CacheWith(string key, ContactDetailAggregateModel model) =>
        Fake.Of<ICacheService>(("Get", a => (string)a[0] == key ? model : null));

    /// <summary>
    /// Grants a role only when the name matches exactly; passing null means no real role name is
    /// granted.
    /// </summary>
    private static ISecurityService User(string editRole) =>
        Fake.Of<ISecurityService>(("IsUserInRole", a => (string)a[0] == editRole));

    [Fact]
    public void A_cached_institution_keeps_the_first_users_edit_right_when_another_user_reads_it()
    {
        var id = Guid.NewGuid();
        var cached = new ContactDetailAggregateModel { ContactInformation = new ContactInformationDto { Institution = new InstitutionDto { Id = id } } };
        var cache = CacheWith(InstitutionHelper.CacheSection + id, cached);
        // Both helpers share one cache and differ only in the security fake, so any difference in
        // results comes from the role check.
        InstitutionHelper For(bool canEdit) => new() { CacheService = cache, SecurityService = User(canEdit ? InstitutionHelper.InstitutionEditRoleName : null), TargetGroupHelper = Tg, DFService = Fake.Of<IMaintainDynamicValuesService>() };

        var editor = For(true).GetInstitutionDetail(id, false, false, false, false, announcements: false);
        var reader = For(false).GetInstitutionDetail(id, false, false, false, false, announcements: false);

        Assert.True(editor.AllowDirectEdit);
        Assert.False(reader.AllowDirectEdit);
        // The cached instance must stay false, so the flag is not written back into the shared
        // model.
        Assert.False(cached.AllowDirectEdit);
    }

    [Fact]
    public void A_cached_contact_keeps_the_first_users_edit_right_when_another_user_reads_it()
    {
        var id = Guid.NewGuid();
        // The person's own Id is unrelated to id; the lookup depends only on the cache key built
        // from id.
        var cached = new ContactDetailAggregateModel { ContactInformation = new ContactInformationDto { Person = new PersonSimpleDto { Id = Guid.NewGuid() } } };
        var cache = CacheWith(PersonHelper.CacheSection + id, cached);
        PersonHelper For(bool canEdit) => new() { CacheService = cache, SecurityService = User(canEdit ? PersonHelper.PersonEditRoleName : null), TargetGroupHelper = Tg, DFService = Fake.Of<IMaintainDynamicValuesService>() };

        var editor = For(true).GetPersonDetail(id, false, false, false, announcements: false);
        var reader = For(false).GetPersonDetail(id, false, false, false, announcements: false);

        Assert.True(editor.AllowDirectEdit);
        Assert.False(reader.AllowDirectEdit);
        Assert.False(cached.AllowDirectEdit);
    }
}
