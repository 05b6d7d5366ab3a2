/*
 * Queries active questionnaires of a given type with NHibernate criteria. FindAvailableQnr is the
 * most selective: each optional id narrows the result by an id list stored on the questionnaire,
 * where an empty or null list means no restriction. It then drops questionnaires tied only to
 * rejected CLM presentations. After the sorted query returns, it filters by visit frequency and
 * org unit in memory. The admin and paged variants filter only by flag and type, and
 * FindByPresentation finds a questionnaire through its presentations.
 */
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using System;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using NHibernate;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dao;
using NHibernate.Criterion;
using System.Linq;
using Dalnetix.ModuleSettings;
using Dalnetix.TerritoryManagement.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Core.Dto;


namespace Dalnetix.Common.Dao.Hibernate
{
    public class QuestionaireDao : HibernateDao<StdQuestionaire>, IQuestionaireDao
    {
        /// <summary>
        /// Each optional id left null adds no condition; finishedQuest and orgUnits are applied
        /// only after the database query has run.
        /// </summary>
        public IList<StdQuestionaire> FindAvailableQnr(Guid? acttypeid, Guid? spec1, Guid? spec2, Guid? spec3, IList<Guid> orgUnits, Guid? userpersontype, Guid? refBEtype, int finishedQuest, DateTime activityDate, Guid qnrtype
            , SortingInfoDto si
        )
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<StdQuestionaire>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            if (acttypeid != null)
            {
                // LIKE with MatchMode.Anywhere checks the id as a substring of the stored list;
                // the empty-or-null branches keep questionnaires that do not limit activity types.
                criteria.Add(
                    Restrictions.Or(
                    Restrictions.On<StdQuestionaire>(x => x.ActivityTypeList).IsLike(acttypeid.ToString(), MatchMode.Anywhere),
                    Restrictions.Or(
                    Restrictions.Where<StdQuestionaire>(x => x.ActivityTypeList == ""), 
                    Restrictions.On<StdQuestionaire>(x => x.ActivityTypeList).IsNull)));
            }

            //specializare
            if (spec1 != null || spec2 != null || spec3 != null)
            {
                // Any given specialization, or an empty or null list, is enough: the collected
                // criteria are folded with | below, e.g. spec1 alone gives IsNull OR = '' OR LIKE
                // '%spec1%'.
                AbstractCriterion specialization = null;
                IList<AbstractCriterion> criterios = new List<AbstractCriterion>();
                criterios.Add(Restrictions.On<StdQuestionaire>(x => x.SpecializationList).IsNull);
                criterios.Add(Restrictions.Eq("SpecializationList",""));

                if (spec1 != null)
                {
                    criterios.Add(Restrictions.On<StdQuestionaire>(x => x.SpecializationList).IsLike(spec1.ToString(), MatchMode.Anywhere));
                }

                if (spec2 != null)
                {
                    criterios.Add(Restrictions.On<StdQuestionaire>(x => x.SpecializationList).IsLike(spec2.ToString(), MatchMode.Anywhere));
                }

                if (spec3 != null)
                {
                    criterios.Add(Restrictions.On<StdQuestionaire>(x => x.SpecializationList).IsLike(spec3.ToString(), MatchMode.Anywhere));
                }

                foreach (AbstractCriterion crit in criterios)
                {
                    if (specialization == null)
                    {
                        specialization = crit;
                    }
                    else
                    {
                        specialization |= crit;
                    }
                }

                if (specialization != null)
                    criteria.Add(specialization);
            }
            // Same any-or-unrestricted pattern as for activity type, applied first to the user's
            // person type and then to the referenced entity type.
            if (userpersontype != null)
            {
                criteria.Add(
                    Restrictions.Or(
                    Restrictions.On<StdQuestionaire>(x => x.DramerexTypeList).IsLike(userpersontype.Value.ToString(), MatchMode.Anywhere),
                    Restrictions.Or(
                    Restrictions.Where<StdQuestionaire>(x => x.DramerexTypeList == ""),
                    Restrictions.On<StdQuestionaire>(x => x.DramerexTypeList).IsNull)));
            }

            if (refBEtype != null)
            {
                criteria.Add(
                               Restrictions.Or(
                               Restrictions.On<StdQuestionaire>(x => x.PersonOrInstitutionTypeList).IsLike(refBEtype.Value.ToString(), MatchMode.Anywhere),
                               Restrictions.Or(
                               Restrictions.Where<StdQuestionaire>(x => x.PersonOrInstitutionTypeList == ""),
                               Restrictions.On<StdQuestionaire>(x => x.PersonOrInstitutionTypeList).IsNull)));
            }

            // only find for this qnr type
            criteria.Add(Restrictions.Where<StdQuestionaire>(x => x.QnrType.Id == qnrtype));
            // Both ends are inclusive, so a questionnaire whose range starts or ends on the
            // activity date itself is kept.
            criteria.Add(Restrictions.Where<StdQuestionaire>(x => (x.ActiveFrom <= activityDate && x.ActiveTo >= activityDate)));

            DetachedCriteria subCriteriaAnyCLM = DetachedCriteria.For<CLMPresentation>("anyClm")
                     .SetProjection(Projections.Property("anyClm.Questionaire"))
                     .Add(Restrictions.Eq("anyClm.Flag", ObjectState.Active))
                     .Add(Restrictions.IsNotNull("anyClm.Questionaire"));

            DetachedCriteria subCriteriaOpenAndAccepted = DetachedCriteria.For<CLMPresentation>("clm")
                        .SetProjection(Projections.Property("clm.Questionaire"))
                        .Add(Restrictions.Eq("clm.Flag", ObjectState.Active))
                        .Add(Restrictions.IsNotNull("clm.Questionaire"))
                        .Add(Restrictions.Not(Restrictions.Eq("clm.StatusCode", ClmStatus.Rejected)));

            // A questionnaire passes if no active presentation uses it, or if at least one active,
            // non-rejected one does; it is dropped only when every active presentation linking it
            // is rejected.
            criteria.Add(Restrictions.Or(
                Subqueries.PropertyNotIn("Id",subCriteriaAnyCLM),
                Subqueries.PropertyIn("Id",subCriteriaOpenAndAccepted)));


            // Sorting from si is applied here, and the in-memory filters below keep that order.
            var orderedResult = GetSortedData(si,criteria);

            IList<StdQuestionaire> list = orderedResult.List<StdQuestionaire>();

            //filter by visit frequency
            list = list.Where(x =>
            {
                // && binds tighter than ||, so GREATER_THAN_TEN counts only when finishedQuest
                // exceeds 10. Wrapping in ';' forces whole-entry matches: list "2;12" with
                // finishedQuest 1 tests ";2;12;" for ";1;", finds none and drops the item, even
                // though "12" contains "1".
                return String.IsNullOrEmpty(x.VisitFrequencyList) || 
                       (";" + x.VisitFrequencyList + ";").Contains(";" + finishedQuest + ";") ||
                       (";" + x.VisitFrequencyList + ";").Contains(";GREATER_THAN_TEN;")
                       && finishedQuest>10;
            }).ToList();

            IList<StdQuestionaire> finalResults = list;
            //filter by org unit
            if (orgUnits != null)
            {
                // With orgUnits null every item is kept; with an empty list only items without an
                // OrgUnitList survive.
                finalResults = new List<StdQuestionaire>();
                foreach (var item in list)
                {
                    if (!String.IsNullOrEmpty(item.OrgUnitList))
                    {
                        foreach (string resultOrgUnitId in item.OrgUnitList.Split(';'))
                        {
                            // Each ';' segment is parsed as a Guid, so a segment that is not one,
                            // including an empty one left by a trailing ';', throws
                            // FormatException; the first match adds the item once and stops.
                            if (orgUnits.Contains(new Guid(resultOrgUnitId)))
                            {
                                finalResults.Add(item);
                                break;
                            }
                        }
                    }
                    else
                    {
                        finalResults.Add(item);
                    }
                }
            }

            return finalResults;
        }

        /// <summary>
        /// Admin listing: only the active flag and type filters plus sorting from si, with no visit
        /// frequency, org unit or presentation checks.
        /// </summary>
        public IList<StdQuestionaire> FindAvailableQnrAdmin(Guid qnrtype
        , SortingInfoDto si
        )
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<StdQuestionaire>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            // only find for this qnr type
            criteria.Add(Restrictions.Where<StdQuestionaire>(x => x.QnrType.Id == qnrtype));
            var orderedResult = GetSortedData(si, criteria);

            return orderedResult.List<StdQuestionaire>();
        }

        public PagedDataDto<StdQuestionaire> FindAvailableQnrPaged(Guid qnrtype
        , SortingInfoDto si
        , PagingInfoDto pi
        )
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<StdQuestionaire>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            // only find for this qnr type
            criteria.Add(Restrictions.Where<StdQuestionaire>(x => x.QnrType.Id == qnrtype));

            // Paging and sorting are delegated to GetPagedData, which receives the same criteria
            // object for both ref arguments.
            return GetPagedData(pi, si, ref criteria, ref criteria);
        }

        public StdQuestionaire FindByPresentation(Guid id)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<StdQuestionaire>();

            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            criteria.Add(Restrictions.Where<StdQuestionaire>(x=>x.ClmPresentations!=null));

            // The restriction on the joined presentations lands in the WHERE clause, so the left
            // join acts as a match: only questionnaires owning presentation id come back.
            criteria.CreateSubCriteria<StdQuestionaire>(x=>x.ClmPresentations,NHibernate.SqlCommand.JoinType.LeftOuterJoin)
                .Add(Restrictions.Where<CLMPresentation>(x=>x.Id==id));

            IList<StdQuestionaire> result = criteria.List<StdQuestionaire>();

            // The join can return several rows; the first is returned, or null when none matched.
            if (result.Any())
            {
                return result[0];
            }

            return null;
        }
 
    }
}
