/*
 * Persisted questionnaire definition that also carries the results recorded against it and its
 * linked CLMPresentation objects; the constructor fixes the type number at 300 and creates both
 * collections empty, so code adding to them on a new instance needs no null check.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Questionnaire (call report) definition. The targeting lists hold ';'-joined ids; Active,
	/// Mandatory and Closed are 0/1 flags.
	/// </summary>
	[Serializable]
	public class StdQuestionaire : BaseObject
	{
		public StdQuestionaire()
		{
			BeTypeNumber = 300;
			StdQnrResults = new List<StdQnrResult>();
			ClmPresentations = new List<CLMPresentation>();
		}

		public virtual string Key { get; set; }
		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		public virtual string Data { get; set; }
		public virtual int Active { get; set; }
		/// <summary>
		/// Both period bounds are nullable, so either end of the active window can be left unset;
		/// Active itself is a separate int flag.
		/// </summary>
		public virtual DateTime? ActiveFrom { get; set; }
		public virtual DateTime? ActiveTo { get; set; }
		public virtual int Mandatory { get; set; }
		public virtual int Closed { get; set; }
		public virtual int Sorder { get; set; }
		public virtual DramerexType QnrType { get; set; }
		public virtual string ActivityTypeList { get; set; }
		public virtual string DramerexTypeList { get; set; }
		public virtual string OrgUnitList { get; set; }
		public virtual string PersonOrInstitutionTypeList { get; set; }
		public virtual string SpecializationList { get; set; }
		public virtual string VisitFrequencyList { get; set; }
		public virtual IList<StdQnrResult> StdQnrResults { get; set; }
		public virtual IList<CLMPresentation> ClmPresentations { get; set; }
	}
}
