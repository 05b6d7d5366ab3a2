/*
 * Cycle plan template tied to a period, with an open date and two close dates. Each setter stores
 * its value and raises PropertyChanged only when the value differs. RpeName and ToString build
 * display text from the period name, and Clone fills its copy through these setters.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Periods;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.CyclePlan
{
	/// <summary>
	/// CyclePlanVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("RpeName")]
	[EntityLocalizableKey("Cycle Plan Template")]
	// ReSharper disable once InconsistentNaming
	public class CyclePlanVO : BEVO
	{
		public CyclePlanVO()
		{
			Id = Guid.NewGuid();
			// Only the parameterless constructor starts the three dates at today; the Guid
			// constructor leaves them at the DateTime default.
			OpenDate = DateTime.Today;
			RepCloseDate = DateTime.Today;
			AsmCloseDate = DateTime.Today;
		}

		public CyclePlanVO(Guid id)
		{
			Id = id;
		}

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public PeriodVO Period
		{
			get { return period; }
			set
			{
				// Compares by reference, so assigning a different instance with the same Id still
				// raises the notification.
				if (!ReferenceEquals(value, period))
				{
					period = value;
					RaisePropertyChanged("Period");
				}
			}
		}

		[Synchronization]
		public DateTime OpenDate
		{
			get { return openDate; }
			set
			{
				if (value != openDate)
				{
					openDate = value;
					RaisePropertyChanged("OpenDate");
				}
			}
		}

		[Synchronization]
		public DateTime RepCloseDate
		{
			get { return repCloseDate; }
			set
			{
				if (value != repCloseDate)
				{
					repCloseDate = value;
					RaisePropertyChanged("RepCloseDate");
				}
			}
		}

		[Synchronization]
		public DateTime AsmCloseDate
		{
			get { return asmCloseDate; }
			set
			{
				if (value != asmCloseDate)
				{
					asmCloseDate = value;
					RaisePropertyChanged("AsmCloseDate");
				}
			}
		}

		public string RpeName
		{
			get
			{
				// Empty string when Period is null; otherwise the period name followed by the
				// three dates formatted day/month/year.
				return null != Period ? $"{Period.Name} - Open: {OpenDate:dd/MM/yyy}, Closed REP: {RepCloseDate:dd/MM/yyy}, Closed ASM: {AsmCloseDate:dd/MM/yyy}" : "";
			}
		}

		public override AtVO Clone(bool pCloneId)
		{
			var result = new CyclePlanVO();

			if (pCloneId)
				result.Id = Id;

			if (null != Period)
				result.Period = (PeriodVO)Period.Clone(true);

			// These assignments overwrite the today values set by the parameterless constructor.
			result.OpenDate = OpenDate;
			result.RepCloseDate = RepCloseDate;
			result.AsmCloseDate = AsmCloseDate;

			return result;
		}

		public override string ToString()
		{
			// Empty when Period is null, like RpeName.
			return null != Period ? Period.Name : "";
		}

		#region [ Data Members ]
		
		private PeriodVO period;
		private DateTime openDate;
		private DateTime repCloseDate;
		private DateTime asmCloseDate;
		
		#endregion
	}
}
