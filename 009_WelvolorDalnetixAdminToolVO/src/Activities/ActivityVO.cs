/*
 * Serializable activity object that owns an ActivityDetailVO linked back through its Id and
 * exposes several detail flags as read-only pass-through properties. It derives Key from Name the
 * first time Name is set while Key is still empty.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;

namespace Welvolor.Dalnetix.AdminTool.VO.Activities;

[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("Activity")]
[Serializable]
public class ActivityVO : BEVO
{
	private string name;

	public ActivityVO()
	{
		// Both constructors create the detail and stamp it with this Id, so the child starts out
		// linked to its parent.
		Id = Guid.NewGuid();
		Detail = new ActivityDetailVO();
		Detail.ActivityId = Id;
	}

	public ActivityVO(Guid pId)
	{
		Id = pId;
		Detail = new ActivityDetailVO();
		Detail.ActivityId = Id;
	}

	[Synchronization]
	[ChildSynchronization]
	public ActivityDetailVO Detail { get; set; }

	[Synchronization]
	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			// Only a null or empty Key is replaced, so a Key set earlier survives later renames.
			if (string.IsNullOrEmpty(Key))
			{
				Key = generateKey(value);
			}

			name = value;
		}
	}

	[ChildSynchronization]
	public List<Activity2VO> ActivitiesOfThisType { get; set; }

	[ChildSynchronization]
	public List<QuestionItemVO> QuestionsOfActivitiesOfThisType { get; set; }

	[Synchronization]
	public string Key { get; set; }

	/// <summary>
	/// These wrappers tolerate a null Detail and yield null for strings and false for flags.
	/// </summary>
	public string Shortcut => Detail?.Shortcut;

	public string ActivityGroupKey => Detail?.ActivityGroupKey;

	public bool CanHaveCR => Detail?.CanHaveCR ?? false;

	public bool CanHaveCLM => Detail?.CanHaveCLM ?? false;

	public bool AllowMultipleCR => Detail?.AllowMultipleCR ?? false;

	public bool AllowMultiday => Detail?.AllowMultiday ?? false;

	public bool AllowVirtualCall => Detail?.AllowVirtualCall ?? false;

	public bool IsSystemActivity => Detail?.IsSystemActivity ?? false;

	public int RolesCount { get; set; }

	[Synchronization]
	public int Sorder { get; set; }

	public override AtVO Clone(bool pCloneId)
	{
		ActivityVO activityVo = new ActivityVO();
		if (pCloneId)
		{
			activityVo.Id = Id;
			activityVo.Exists = Exists;
		}

		// The detail clone gets the new object's Id, which is fresh unless pCloneId copied the
		// source Id.
		activityVo.Detail = Detail.Clone(pCloneId, activityVo.Id);
		// The setter runs while the clone's Key is still empty and generates a key, which the next
		// line overwrites with the source Key. The two lists and RolesCount are not copied.
		activityVo.Name = Name;
		activityVo.Key = Key;
		activityVo.Sorder = Sorder;
		return activityVo;
	}
}
