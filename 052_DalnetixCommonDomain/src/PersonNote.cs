/*
 * Note tied to a person and, optionally, to a questionnaire result. Setting Result also stores
 * that result's type number in RelObject1Type, or clears it when Result is set to null, so the two
 * values stay in step.
 */
using System;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   PersonNote entita spojujici poznamku a vazbu osoby k dalsim entitnim tridam
    /// </summary>
    [Serializable]
	public class PersonNote : Note
	{
		public PersonNote()
		{
		}
		#region Properties

		public virtual Person Person
		{
			get { return m_person; }
			set { m_person = value; }
		}

		public virtual StdQnrResult Result
		{
			get { return m_result; }
			set
			{
				if (value != null)
				    RelObject1Type = value.BeTypeNumber;
				else
				    RelObject1Type = null;
			    m_result = value;
			}
		}
		#endregion

		#region Member
		private Person m_person;
		private StdQnrResult m_result;
		#endregion
	}
}
