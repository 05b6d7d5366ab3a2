/*
 * Assembles the institution detail model shown to the current user. A shared part, made of contact
 * information, geo data, the contact-hour grid and address type, is loaded from the institution
 * search service and cached per institution. A deep copy of it is then enriched with user- and
 * role-dependent data: target-group flag, ratings and special profiles, denied actions, special
 * offers, announcement counts, links, target-group count and edit permission. IsFromTargetGroup
 * reads a dynamic value selected by the target-group setting, and GetInstitutionByAddress returns
 * the first institution listed for an address. The service properties are injected and must be set
 * before use.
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
using Dalnetix.TOrder.Service.Contract.ET;
using Spring.Transaction.Interceptor;
using WebClient.Mobile.Common;
using WebClient.Mobile.Models;
namespace WebClient.Mobile.Helper
{

    public class InstitutionHelper
    {


        public virtual ICacheService CacheService { get; set; }
        public virtual IInstitutionSearchService InstitutionSearch { get; set; }
        public virtual IManageContactDetailService ManageContactDetailService { get; set; }
        public virtual IMaintainDynamicValuesService DFService { get; set; }
        public virtual ISecurityService SecurityService { get; set; }


        public virtual ITargetGroupSettings TargetGroupHelper { get; set; }
        public virtual ContactHourHelper ContactHourHelper { get; set; }
        public virtual IAnnouncementService AnnouncementService { get; set; }

        /// <summary>
        /// Role whose membership sets AllowDirectEdit on the returned model.
        /// </summary>
        public static readonly string InstitutionEditRoleName = "MobileWeb.InstitutionDetail.Edit";
        /// <summary>
        /// Prefix of the per-institution cache key; the id is appended in Guid's default string
        /// form.
        /// </summary>
        public static readonly string CacheSection = "InstitutionDetail_";

        /// <summary>Gets the institution detail.</summary>
        /// <param name="id">The id.</param>
        /// <param name="loadtg">if set to <c>true</c> [loadtg].</param>
        /// <param name="ratings">if set to <c>true</c> [ratings].</param>
        /// <param name="oou">if set to <c>true</c> [oou].</param>
        /// <param name="spoffers">if set to <c>true</c> [spoffers].</param>
        /// <param name="forcerefresh">if set to <c>true</c> [forcerefresh].</param>
        /// <param name="evaluateOwnership">if set to <c>true</c> [evaluateOwnership].</param>
        /// <returns></returns>
        [Transaction(ReadOnly = true)]
        public virtual ContactDetailAggregateModel GetInstitutionDetail(Guid id, bool loadtg = true, bool ratings = true, bool oou = true, bool spoffers = true, bool forcerefresh = false, bool announcements = true, bool evaluateOwnership = false)
        {
            // The cache key is "InstitutionDetail_" plus the id. The cached model is copied before
            // it is filled with user-specific data, so users never share those parts.
            ContactDetailAggregateModel cm = CacheService.Get<ContactDetailAggregateModel>(CacheSection + id.ToString());
            // forcerefresh rebuilds and replaces the cached model even when one is present.
            if (cm == null || forcerefresh)
            {
                IList<ContactInformationDto> contactInfo = InstitutionSearch.GetInstitutionDetail(id, null, false, true,
                    evaluateOwnership);
                cm = new ContactDetailAggregateModel();
                // Relies on the search returning at least one entry; only the first one is used.
                cm.ContactInformation = contactInfo[0];
                cm.Geo = new GeoLocationModel
                {
                    Name = cm.ContactInformation.Institution.PrintName,
                    Street = cm.ContactInformation.Institution.Address.Line1,
                    City = cm.ContactInformation.Institution.Address.City,
                    Phone = cm.ContactInformation.Institution.Address.PhoneWork1
                };

                // Replaces the raw contact hours with the full grid of five or seven days, two
                // slots each.
                IList<Dalnetix.Common.Service.Contract.Dto.ContactHoursDto> ch =
                    ContactHourHelper.FormatContactHours(cm.ContactInformation.ContactHours);
                cm.ContactInformation.ContactHours = ch;
                PersonHelper.FillAddressType(cm);
                if(cm != null)
                {
                    // Any entry under the key is removed before the rebuilt model is added.
                    CacheService.Remove(CacheSection + id.ToString());
                }
                CacheService.Add(cm, CacheSection + id.ToString());
            }
            cm = cm.DeepClone();
            if (loadtg)
            {
                //get TG data
                cm.ContactInformation.IsFromTargetGroup =
                    IsFromTargetGroup(cm.ContactInformation.Institution.Id);
            }
            if (ratings)
            {
                // Ratings and special profiles are keyed by the pair of current user id and
                // institution id.
                ContactSpecialProfileKey k = new ContactSpecialProfileKey(SecurityService.CurrentUser.Id,
                    cm.ContactInformation.Institution.Id);
                cm.ContactInformation.Ratings =
                    ContactRatings.ET[k];
                cm.ContactInformation.SpecialProfiles =
                    ContactSpecialProfiles.ET[k];
            }
            if (oou)
            {
                // Denied actions and special offers are looked up by institution id alone.
                cm.ContactInformation.DeniedActions =
                    Dalnetix.Common.Service.Contract.ET.ContactDeniedActions.ET[cm.ContactInformation.Institution.Id];
            }
            if (spoffers)
            {
                cm.ContactInformation.SpecialOffersItems =
                    InstitutionSalesDiscountProfiles.ET[cm.ContactInformation.Institution.Id];
            }
            // Announcement counts need both the announcements flag and the role; otherwise they
            // keep whatever the copy holds.
            if (announcements && SecurityService.IsUserInRole("MobileWeb.InstitutionDetail.ShowAnnouncements"))
            {
                MessageSearchFilterDto msf=new MessageSearchFilterDto();
                msf.Institution = id;
                msf.EnforceInstitution = true;
                IList<MessageDto> messages = AnnouncementService.GetMessages(msf);
                cm.ContactInformation.AnnouncementsCount = messages.Count;
                // A message counts as unread when its Results collection is empty.
                cm.ContactInformation.AnnouncementsUnreadCount = messages.Count(x => !x.Results.Any());
            }
            // Links are set on both branches, so a user without this role always gets null links.
            if (SecurityService.IsUserInRole("MobileWeb.InstitutionDetail.ViewLinks"))
            {
                cm.ContactInformation.Links = InstitutionSearch.GetLinks();
            }
            else
            {
                cm.ContactInformation.Links = null;
            }
            // Computed on every call, whatever the loadtg flag says.
            cm.TgCount = DFService.ParallelTgCount(new Guid(TargetGroupHelper.Settings), id);
            cm.AllowDirectEdit = SecurityService.IsUserInRole(InstitutionEditRoleName);
            return cm;
        }




        /// <summary>Determines whether [is from target group] [the specified institutionid].</summary>
        /// <param name="institutionid">The institutionid.</param>
        /// <returns>
        ///   <c>true</c> if [is from target group] [the specified institutionid]; otherwise, <c>false</c>.</returns>
        public virtual bool IsFromTargetGroup(Guid institutionid)
        {
            var userid = SecurityService.CurrentUser.Id;
            var personid = SecurityService.CurrentUser.PersonId;
            
            IList<DFItemValueDto> tg = null;
            // The setting must parse as a Guid; an empty Guid skips the lookup, and the method
            // returns false.
            if (new Guid(TargetGroupHelper.Settings) != Guid.Empty)
            {
                tg = DFService.GetValue(new Guid(TargetGroupHelper.Settings), institutionid, userid, null,
                   null, false, true, false, false, false);
            }
            // True only for exactly one value equal to "1"; no values, two values, or a single "0"
            // give false.
            if (tg != null && tg.Count == 1 && tg[0].Value == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the name of the institution by.
        /// </summary>
        /// <param name="addressId">The address id.</param>
        /// <returns></returns>
        public virtual InstitutionDto GetInstitutionByAddress(Guid addressId)
        {
            InstitutionDto i = null;
            // Filters on the address id only.
            var list = InstitutionSearch.List(null, null, addressId);
            if (list != null && list.Any())
            {
                // With several matches the first is returned; with none, or a null list, the
                // result is null.
                i = list.First();
            }
            return i;
        }
    }
}
