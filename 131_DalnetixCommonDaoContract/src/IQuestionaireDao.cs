/*
 * Questionnaire contract for StdQuestionaire with filtered availability lookups, an admin list, a
 * paged list and a lookup by presentation id.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IQuestionaireDao : IDao<StdQuestionaire>
	{
		/// <summary>
		/// finishedQuest is a plain int, and activityDate and qnrtype are required, while the type,
		/// spec, person type and BE type filters are nullable.
		/// </summary>
		IList<StdQuestionaire> FindAvailableQnr(Guid? acttypeid, Guid? spec1, Guid? spec2, Guid? spec3, IList<Guid> orgUnits, Guid? userpersontype, Guid? refBEtype, int finishedQuest, DateTime activityDate, Guid qnrtype, SortingInfoDto si);
		IList<StdQuestionaire> FindAvailableQnrAdmin(Guid qnrtype, SortingInfoDto si);
		PagedDataDto<StdQuestionaire> FindAvailableQnrPaged(Guid qnrtype, SortingInfoDto si, PagingInfoDto pi);
		StdQuestionaire FindByPresentation(Guid id);
	}
}
