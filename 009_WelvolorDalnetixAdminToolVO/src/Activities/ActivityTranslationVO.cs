/*
 * Serializable translation entry with a key, a value and a language code, each marked for
 * synchronization and identified by Id. Clone copies these three fields.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Activities;

[SynchronizationId("Id")]
[Serializable]
public class ActivityTranslationVO : BEVO
{
	public ActivityTranslationVO()
	{
		Id = Guid.NewGuid();
	}

	public ActivityTranslationVO(Guid pId)
	{
		Id = pId;
	}

	[Synchronization]
	public string Key { get; set; }

	[Synchronization]
	public string Value { get; set; }

	[Synchronization]
	public string LanguageCode { get; set; }

	public override AtVO Clone(bool pCloneId)
	{
		// The copy starts with a fresh random Id from the parameterless constructor. The source Id
		// replaces it only when pCloneId is true.
		ActivityTranslationVO activityTranslationVo = new ActivityTranslationVO();
		if (pCloneId)
		{
			activityTranslationVo.Id = Id;
		}

		activityTranslationVo.Key = Key;
		activityTranslationVo.Value = Value;
		activityTranslationVo.LanguageCode = LanguageCode;
		return activityTranslationVo;
	}
}
