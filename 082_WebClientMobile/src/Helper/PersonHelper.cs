/*
 * Builds aggregate models of a person's contact details for the mobile web client. It caches the
 * part that does not depend on the user under CacheSection plus the contact detail id.
 * GetPersonDetails finds every contact detail for an id and calls GetPersonDetail on each in a
 * sorted order. GetPersonDetail loads or rebuilds the cached base model, runs FillAddressType on
 * it, then decorates a deep clone with per-user data: target-group flag, ratings, denied actions,
 * target-group count, edit permission and announcement counts. The other methods handle smaller
 * lookups: a social value check, cache eviction for a person, and finding a person by address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using Spring.Transaction.Interceptor;
using WebClient.Mobile.Models;

namespace WebClient.Mobile.Helper;

public class PersonHelper
{
    /// <summary>
    /// Key prefix shared by GetPersonDetail and CacheRemove, so both build the same key: the prefix
    /// followed by the contact detail Guid.
    /// </summary>
    public static readonly string CacheSection = "PersonDetail_";
    /// <summary>
    /// Role checked on every GetPersonDetail call to set AllowDirectEdit.
    /// </summary>
    public static readonly string PersonEditRoleName = "MobileWeb.PersonDetail.Edit";

    public virtual ICacheService CacheService { get; set; }
    public virtual IPersonSearchService PersonSearch { get; set; }
    public virtual IManageContactDetailService ManageContactDetailService { get; set; }
    public virtual IMaintainDynamicValuesService DFService { get; set; }
    public virtual ISecurityService SecurityService { get; set; }
    public virtual ITargetGroupSettings TargetGroupHelper { get; set; }
    public virtual ContactHourHelper ContactHourHelper { get; set; }
    public virtual IAnnouncementService AnnouncementService { get; set; }

    [Transaction(ReadOnly = true)]
    public virtual List<ContactDetailAggregateModel> GetPersonDetails(Guid id, bool loadtg = true, bool ratings = true, bool oou = true, bool forcerefresh = false, bool loadActiveOnly = true, bool evaluateOwnership = false, bool announcements = true)
    {
        // The first lookup passes id in the first position; only if that returns null is it
        // retried in the second position with different flags.
        var contactDetails = PersonSearch.GetContactDetail(id, null, true, false, false, false, loadActiveOnly, loadUnits: false, evaluateOwnership);
        if (contactDetails == null)
        {
            contactDetails = PersonSearch.GetContactDetail(null, id, true, true, true, false, loadActiveOnly, false, evaluateOwnership);
        }
        var res = new List<ContactDetailAggregateModel>();
        if (contactDetails == null)
        {
            return res;
        }

        // Order: entries with IsPrimary true come first, then higher Primary, then institution
        // print names compared case-insensitively. Details without an institution give a null
        // name, which StringComparer sorts before any string.
        foreach (var cd in contactDetails.OrderByDescending(x => x.IsPrimary).ThenByDescending(x => x.Primary).ThenBy(x => x.Institution?.PrintName, StringComparer.CurrentCultureIgnoreCase))
        {
            // Each detail is fetched again by its own Id, so it is cached and decorated per
            // contact detail with the same flags.
            var single = GetPersonDetail(cd.Id, loadtg, ratings, oou, forcerefresh, loadActiveOnly, evaluateOwnership, announcements);
            if (single != null)
            {
                // Copies the flag from the listed entry onto the returned clone, overriding the
                // cached value without changing the cache.
                single.ContactInformation.IsPrimary = cd.IsPrimary;
                res.Add(single);
            }
        }

        return res;
    }

    [Transaction(ReadOnly = true)]
    public virtual ContactDetailAggregateModel GetPersonDetail(Guid wksid, bool loadtg = true, bool ratings = true, bool oou = true, bool forcerefresh = false, bool loadActiveOnly = true, bool evaluateOwnership = false, bool announcements = true)
    {
        // A cache miss or forcerefresh rebuilds the base model; otherwise the cached one is
        // reused.
        var model = CacheService.Get<ContactDetailAggregateModel>(CacheSection + wksid);
        if (model == null || forcerefresh)
        {
            // The lookup order is the reverse of GetPersonDetails: wksid goes in the second
            // position first.
            var contactDetails = PersonSearch.GetContactDetail(null, wksid, true, false, false, false, loadActiveOnly, loadUnits: false, evaluateOwnership);
            if (contactDetails == null)
            {
                contactDetails = PersonSearch.GetContactDetail(wksid, null, true, true, true, false, loadActiveOnly, false, evaluateOwnership);
            }

            model = new ContactDetailAggregateModel();
            // Takes the entry with the highest Primary. If both lookups return null,
            // OrderByDescending throws ArgumentNullException; if the list is empty, First throws
            // InvalidOperationException.
            model.ContactInformation = contactDetails.OrderByDescending(w => w.Primary).First();
            // A person without an Address leaves Street, City and Phone null.
            model.Geo = new GeoLocationModel()
            {
                Name = model.ContactInformation.Person.PrintName,
                Street = model.ContactInformation.Person.Address?.Line1,
                City = model.ContactInformation.Person.Address?.City,
                Phone = model.ContactInformation.Person.Address?.PhoneWork1
            };
            // Hours are formatted before caching, so cached models already hold the formatted
            // form.
            var contactHours = ContactHourHelper.FormatContactHours(model.ContactInformation.ContactHours);
            model.ContactInformation.ContactHours = contactHours;

            FillAddressType(model);
            if (model != null)
            {
                // Removing before Add lets a forced refresh replace an existing entry.
                CacheService.Remove(CacheSection + wksid);
            }

            CacheService.Add(model, CacheSection + wksid);
        }

        model = model.DeepClone();
        // Everything from here on depends on the current user or role, so it is set on every call,
        // cached or not, on a copy that the cache does not share.
        if (loadtg)
        {
            model.ContactInformation.IsFromTargetGroup = IsFromTargetGroup(model.ContactInformation.Person.Id);
        }

        if (ratings)
        {
            var key = new ContactSpecialProfileKey(SecurityService.CurrentUser.Id, model.ContactInformation.Person.Id);
            // The ratings and special profiles are keyed by user and person, so each caller's copy
            // of the cached model gets its own.
            model.ContactInformation.Ratings = ContactRatings.ET[key];
            model.ContactInformation.SpecialProfiles = ContactSpecialProfiles.ET[key];
        }

        if (oou)
        {
            model.ContactInformation.DeniedActions = ContactDeniedActions.ET[model.ContactInformation.Person.Id];
        }

        // Set on every call regardless of the flags. new Guid throws FormatException when Settings
        // is not a Guid string.
        model.TgCount = DFService.ParallelTgCount(new Guid(TargetGroupHelper.Settings), model.ContactInformation.Person.Id);

        model.AllowDirectEdit = SecurityService.IsUserInRole(PersonEditRoleName);

        // Both the announcements flag and the role are required. For example, with 5 messages of
        // which 2 have results, the count is 5 and the unread count is 3.
        if (announcements && SecurityService.IsUserInRole("MobileWeb.PersonDetail.ShowAnnouncements"))
        {
            var msgFilter = new MessageSearchFilterDto();
            msgFilter.Person = model.ContactInformation.Person.Id;
            msgFilter.EnforcePerson = true;
            var msgs = AnnouncementService.GetMessages(msgFilter);
            model.ContactInformation.AnnouncementsCount = msgs.Count;
            model.ContactInformation.AnnouncementsUnreadCount = msgs.Count(x => !x.Results.Any());
        }

        return model;
    }

    /// <summary>
    /// Changes the model in place. Person, institution and unit addresses each get the name of the
    /// AddressTypes entry whose Id matches, or null when none matches.
    /// </summary>
    public static void FillAddressType(ContactDetailAggregateModel model)
    {
        if (model.ContactInformation != null)
        {
            if (model.ContactInformation.Person?.Address != null)
            {
                model.ContactInformation.Person.Address.AddressTypeName = string.Empty;
                model.ContactInformation.Person.Address.AddressTypeName = AddressTypes.ET.FirstOrDefault(x => x.Id == model.ContactInformation.Person.Address.AddressTypeId)?.Name;
            }

            if (model.ContactInformation.Institution?.Address != null)
            {
                model.ContactInformation.Institution.Address.AddressTypeName = AddressTypes.ET.FirstOrDefault(x => x.Id == model.ContactInformation.Institution.Address.AddressTypeId)?.Name;
            }

            if (model.ContactInformation.InstitutionUnit?.Address != null)
            {
                model.ContactInformation.InstitutionUnit.Address.AddressTypeName = AddressTypes.ET.FirstOrDefault(x => x.Id == model.ContactInformation.InstitutionUnit.Address.AddressTypeId)?.Name;
            }
        }
    }

    /// <summary>
    /// Returns true only when the target-group setting is a non-empty Guid and the first value
    /// found for this person and current user is exactly "1". No values, any other value or an
    /// empty setting gives false.
    /// </summary>
    public virtual bool IsFromTargetGroup(Guid personid)
    {
        var userId = SecurityService.CurrentUser.Id;
        var userPersonId = SecurityService.CurrentUser.PersonId;

        IList<DFItemValueDto> result = null;
        if (new Guid(TargetGroupHelper.Settings) != Guid.Empty)
        {
            result = DFService.GetValue(new Guid(TargetGroupHelper.Settings), personid, userId, null, null, false, false, false, false, false);
        }

        if (result == null || result.Count < 1)
        {
            return false;
        }

        if (result[0].Value == "1")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when the first SOCIAL/TWITTER dynamic item for the person has a non-empty value.
    /// </summary>
    public virtual bool HasSocial(Guid personid)
    {
        var filter = new DFSearchFilterDto()
        {
            GroupKey = "SOCIAL",
            ItemKey = "TWITTER",
            RelatedObjectId = personid
        };
        var res = DFService.SearchItems(filter, true, null, true, false);
        return res != null && res.Count > 0 && !string.IsNullOrEmpty(res[0].Value);
    }

    [Obsolete("Dangerous... send PersonChangedMessage to Bus instead (it handles clearing caches on all balanced servers)")]
    public virtual void CacheRemove(Guid personid)
    {
        // Evicts the cached model of each of the person's contact details, using the same keys
        // GetPersonDetail writes.
        var res = PersonSearch.GetContactDetail(personid, null, false, false, true, false, true, false, false);
        foreach (var x in res.ToList())
        {
            CacheService.Remove(CacheSection + x.Id);
        }
    }

    public virtual PersonSimpleDto GetPersonByAddress(Guid addressId)
    {
        PersonSimpleDto person = null;
        // Returns the first matching person, or null when the list is null or empty.
        var persons = ManageContactDetailService.List(null, null, addressId);
        if (persons != null && persons.Any())
        {
            person = persons.First();
        }

        return person;
    }
}
