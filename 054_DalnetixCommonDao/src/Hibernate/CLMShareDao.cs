using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;
using System;

namespace Dalnetix.Common.Dao.Hibernate
{
    /// <summary>
    /// Lookups for shared presentation links. Because several active shares can match the same key,
    /// the single-result finders return the one with the newest Adddate.
    /// </summary>
    public class CLMShareDao : HibernateDao<CLMShare>, ICLMShareDao
    {
        /// <summary>
        /// Finds active <see cref="CLMShare"/> object by main link (Url).
        /// </summary>
        /// <param name="url">Url to find by.</param>
        /// <returns>Object by main link or null if not found.</returns>
        public CLMShare FindByMainLink(string url)
        {
            return Newest(
                DoGetSession(true)
                    .CreateCriteria<CLMShare>("clm")
                    .Add(Restrictions.Eq("Url", url))
                    .AddActiveFlag()
                    .SetResultTransformer(Transformers.DistinctRootEntity)
                    .List<CLMShare>());
        }

        /// <summary>
        /// Finds active <see cref="CLMShare"/> object by visited link.
        /// </summary>
        /// <param name="link"></param>
        /// <returns>Object by link or null if not found.</returns>
        public CLMShare FindByLink(string link)
        {
            // The join to visited links can repeat a share once per matching link.
            // DistinctRootEntity removes those duplicates before Newest picks one.
            return Newest(
                DoGetSession(true)
                    .CreateCriteria<CLMShare>("clm")
                    .CreateAlias("clm.VisitedLinks", "link")
                    .Add(Restrictions.Eq("link.Url", link))
                    .AddActiveFlag()
                    .SetResultTransformer(Transformers.DistinctRootEntity)
                    .List<CLMShare>());
        }

        /// <summary>
        /// Finds active <see cref="CLMShare"/> object by all (four) business keys.
        /// </summary>
        /// <param name="sharedById">Identifier of the user, who shared the CLM.</param>
        /// <param name="sharedToId">Identifier of the person or institution, to whom the CLM was shared.</param>
        /// <param name="presentationId">Identifier of the CLM presentation.</param>
        /// <param name="isInstitution">True if <paramref name="sharedToId"/> identifies an institution, false if a person (default).</param>
        /// <param name="mediaShareTypeIds">Optional list of MediaShareType IDs to filter by (e.g. QR code and CLM share IDs).
        /// The same user may have shares for the same (person/institution, presentation) pair that differ only in
        /// MediaShareType — this parameter lets the caller pin down which record they want to reuse.</param>
        /// <returns>Object by all business keys or null if not found.</returns>
        public CLMShare FindByAll(Guid sharedById, Guid sharedToId, Guid presentationId, bool isInstitution = false, IList<Guid> mediaShareTypeIds = null)
        {
            var crit = DoGetSession(true)
                .CreateCriteria<CLMShare>("clm")
                .Add(Restrictions.Eq("PresentationId", presentationId))
                .Add(Restrictions.Eq("UserId", sharedById))
                .Add(Restrictions.Eq(isInstitution ? "InstitutionId" : "PersonId", sharedToId));

            // A null or empty list leaves out the media share type filter, so shares of any type
            // can match.
            if (mediaShareTypeIds != null && mediaShareTypeIds.Count > 0)
            {
                crit.Add(Restrictions.In("MediaShareTypeId", mediaShareTypeIds.ToArray()));
            }

            return Newest(crit.AddActiveFlag()
                .SetResultTransformer(Transformers.DistinctRootEntity)
                .List<CLMShare>());
        }

        /// <summary>
        /// Finds the newest active <see cref="CLMShare"/> object by sharer, person or institution, presentation
        /// and media share type. A null <paramref name="personId"/> or <paramref name="institutionId"/> matches
        /// shares where that column is not set.
        /// </summary>
        /// <param name="sharedById">Identifier of the user, who shared the CLM.</param>
        /// <param name="personId">Identifier of the person the CLM was shared with, or null if shared with an institution.</param>
        /// <param name="institutionId">Identifier of the institution the CLM was shared with, or null if shared with a person.</param>
        /// <param name="presentationId">Identifier of the CLM presentation.</param>
        /// <param name="mediaShareTypeId">Identifier of the media share type (e.g. QR code or CLM share).</param>
        /// <returns>Matching active share, or null if none found.</returns>
        public CLMShare FindByIdentity(Guid sharedById, Guid? personId, Guid? institutionId, Guid presentationId, Guid mediaShareTypeId)
        {
            return Newest(
                DoGetSession(true)
                    .CreateCriteria<CLMShare>("clm")
                    .Add(Restrictions.Eq("PresentationId", presentationId))
                    .Add(Restrictions.Eq("UserId", sharedById))
                    .Add(personId.HasValue ? (ICriterion)Restrictions.Eq("PersonId", personId.Value) : Restrictions.IsNull("PersonId"))
                    .Add(institutionId.HasValue ? (ICriterion)Restrictions.Eq("InstitutionId", institutionId.Value) : Restrictions.IsNull("InstitutionId"))
                    .Add(Restrictions.Eq("MediaShareTypeId", mediaShareTypeId))
                    .AddActiveFlag()
                    .SetResultTransformer(Transformers.DistinctRootEntity)
                    .List<CLMShare>());
        }

        /// <summary>
        /// Returns null for an empty list. When Adddate values are equal, the share returned among
        /// them depends on list order.
        /// </summary>
        private static CLMShare Newest(IList<CLMShare> shares)
        {
            return shares
                .OrderByDescending(s => s.Adddate)
                .FirstOrDefault();
        }

        /// <summary>
        /// Lists shares as paged data.
        /// </summary>
        /// <param name="pid">Paging info.</param>
        /// <param name="si">Sorting info.</param>
        /// <param name="sharedById">Optional filter: shares created by this user, or null for all.</param>
        /// <param name="sharedToId">Optional filter: shares granted to this person or institution, or null for all.</param>
        /// <param name="presentationId">Optional filter: shares of this presentation, or null for all.</param>
        /// <param name="activeOnly">If true (default), only active shares are returned.</param>
        /// <param name="includeVisitedLinks">If true, the share's visited links are joined and projected as well.</param>
        /// <returns>Dto shaped result matching ClmShareDto contract.</returns>
        public async Task<PagedDataDto<ClmShareDto>> ListBy(PagingInfoDto pid, SortingInfoDto si, Guid? sharedById, Guid? sharedToId, Guid? presentationId, bool activeOnly = true, bool includeVisitedLinks = false, CancellationToken ct = default)
        {
            var projection = Projections.ProjectionList()
                .Add(Projections.Property("Id"), "Id")
                .Add(Projections.Property("Presentation.Name"), "PresentationName")
                .Add(Projections.Property("Presentation.Id"), "PresentationId")
                .Add(Projections.Property("User.Login"), "SharedByLogin")
                .Add(Projections.Property("User.Id"), "SharedByUserId")
                .Add(Projections.Property("Person.PrintName"), "PersonName")
                .Add(Projections.Property("Person.Id"), "PersonId")
                .Add(Projections.Property("Institution.PrintName"), "InstitutionName")
                .Add(Projections.Property("Institution.Id"), "InstitutionId")
                .Add(Projections.Property("Email"), "Email")
                .Add(Projections.Property("Url"), "Url")
                .Add(Projections.Property("FirstVisitDate"), "FirstVisitDate")
                .Add(Projections.Property("LastVisitDate"), "LastVisitDate")
                .Add(Projections.Property("VisitCount"), "VisitCount")
                .Add(Projections.Property("ValidFrom"), "ValidFrom")
                .Add(Projections.Property("ValidTo"), "ValidTo")
                .Add(Projections.Property("MediaShareTypeId"), "MediaShareTypeId");

            var baseCriteria = DoGetSession(true).CreateCriteria<CLMShare>("clm");

            // Optionally joins the share's visited links and projects their url, first/last visit and visit count.
            if (includeVisitedLinks)
            {
                // The left join returns one row per visited link, so a share can appear on several
                // rows, and a share with no links gets one row with null link columns. The counts
                // used for paging then follow these rows, not distinct shares.
                projection
                    .Add(Projections.Property("VL.Url"), "VlUrl")
                    .Add(Projections.Property("VL.FirstVisit"), "VlFirstVisitDate")
                    .Add(Projections.Property("VL.LastVisit"), "VlLastVisitDate")
                    .Add(Projections.Property("VL.VisitCount"), "VlVisitCount");
                baseCriteria.CreateAlias("clm.VisitedLinks", "VL", NHibernate.SqlCommand.JoinType.LeftOuterJoin);
            }

            baseCriteria.CreateAlias("clm.Presentation", "Presentation");
            baseCriteria.CreateAlias("clm.User", "User");
            baseCriteria.CreateAlias("clm.Person", "Person", NHibernate.SqlCommand.JoinType.LeftOuterJoin);
            baseCriteria.CreateAlias("clm.Institution", "Institution", NHibernate.SqlCommand.JoinType.LeftOuterJoin);
            baseCriteria.SetProjection(projection);
            baseCriteria.SetResultTransformer(new ClmShareTransformer());

            // Both null and Guid.Empty mean no filter. The same applies to the other two optional
            // ids.
            if (sharedById != null && sharedById != Guid.Empty)
            {
                baseCriteria.Add(Restrictions.Eq("UserId", sharedById));
            }

            if (sharedToId != null && sharedToId != Guid.Empty)
            {
                // One id is checked against both the person and the institution column, so a
                // caller does not need to say which kind it is.
                baseCriteria.Add(Restrictions.Or(Restrictions.Eq("PersonId", sharedToId.Value), Restrictions.Eq("InstitutionId", sharedToId.Value)));
            }

            if (presentationId != null && presentationId != Guid.Empty)
            {
                baseCriteria.Add(Restrictions.Eq("Presentation.Id", presentationId));
            }

            if (activeOnly)
            {
                baseCriteria.AddActiveFlag();
            }

            // The same criteria object is passed as both the count query and the data query.
            var result = GetPagedData<ClmShareDto>(pid, si, ref baseCriteria, ref baseCriteria);
            return result;
        }
    }
}
