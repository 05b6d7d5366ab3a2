using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Gdpr;

/// <summary>
/// Kompletná GDPR konfigurácia pre aktivity v CLM.
/// </summary>
public class GdprActivityValidationSettings
{
	/// <summary>
	/// Starts empty, so an unconfigured list is iterable without null checks.
	/// </summary>
	public List<GdprConsentMapping> ActivityConsentMappings { get; set; } = new();
	public string ConsentProfileKey { get; set; }
	public string ClmConsentValue { get; set; }
	/// <summary>
	/// True blocks the CLM activity; false shows ClmWarningText as a warning.
	/// </summary>
	public bool ClmIsHardBlock { get; set; }
	public string ClmWarningText { get; set; }
}

/// <summary>
/// Súhlas pre jeden typ aktivity už enriched o TypeKey.
/// </summary>
public class GdprConsentMapping
{
	public Guid ActivityTypeId { get; set; }
	public string ActivityTypeKey { get; set; }
	/// <summary>
	/// True blocks the activity without the consent; false only warns with WarningText.
	/// </summary>
	public bool IsHardBlock { get; set; }
	public string RequiredConsentValue { get; set; }
	public string WarningText { get; set; }
}
