/*
 * Abstract base for day-summary steps plus a chain type that takes them in its constructor. Unlike
 * the close-day base, it has no Validate hook.
 */
using System;
using System.Collections.Generic;
using Welvolor.FilterChain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract
{
	/// <summary>
	/// Action z ktorej daju dediť ostatné akcie
	/// </summary>
	public abstract class DaySummaryAction : IFilter<DaySummaryContextDto>
	{
		public abstract bool Process(ref DaySummaryContextDto data);

		public void Init(object initParams)
		{
		}

		public string Name {get;set;}
		public System.Configuration.NameValueConfigurationCollection Settings{ get{return _settings;} set{_settings=value;} }

		/// <summary>
		/// Starts empty, so subclasses can read Settings without a null check unless it is
		/// reassigned to null.
		/// </summary>
		private System.Configuration.NameValueConfigurationCollection _settings = new System.Configuration.NameValueConfigurationCollection();
	}

	/// <summary>
	/// Rozna akci tvori action chain
	/// </summary>
	public class DaySummaryActionChain : FilterChain<DaySummaryContextDto>
	{
		public DaySummaryActionChain(IEnumerable<DaySummaryAction> actions)
		{
			AddRange(actions);
		}
	}
}
