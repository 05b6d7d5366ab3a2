/*
 * Defines the abstract step type for a calendar detail filter chain and the chain that collects
 * such steps. Each concrete action works on a CalendarDetailContextDto and reports its own
 * localized data type, and the chain gathers those types into one list.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Welvolor.FilterChain;

namespace Dalnetix.Common.Service.Contract;

/// <summary>
/// Action listu navštevnosti.
/// </summary>
public abstract class CalendarDetailAction : IFilter<CalendarDetailContextDto>
{
	public abstract bool Process(ref CalendarDetailContextDto data);
	public abstract OrderedKeyNameWithMetaDto LocalizedDataType();

	public string Name {get;set;}
	public System.Configuration.NameValueConfigurationCollection Settings{ get{return _settings;} set{_settings=value;} }

	private System.Configuration.NameValueConfigurationCollection _settings = new System.Configuration.NameValueConfigurationCollection();

	public void Init(object initParams)
	{
	}

	public string DataTypeKey { get; set; }
}

/// <summary>
/// Chain listu navštevnosti.
/// </summary>
public class CalendarDetailActionChain : FilterChain<CalendarDetailContextDto>
{
	public CalendarDetailActionChain(IEnumerable<CalendarDetailAction> actions)
	{
		AddRange(actions);
	}

	/// <summary>
	/// Všetky dostupné typy položiek pre výpočet navštevnosti.
	/// </summary>
	/// <returns></returns>
	public List<OrderedKeyNameWithMetaDto> CalendarDetailDataTypes()
	{
		// Cast throws InvalidCastException during enumeration if any filter in the chain is not a
		// CalendarDetailAction. The list keeps enumeration order, with one entry per action.
		return this.Cast<CalendarDetailAction>().Select(x => x.LocalizedDataType()).ToList();
	}
}
