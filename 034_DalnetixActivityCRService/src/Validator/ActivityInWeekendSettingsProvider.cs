/*
 * Reads the weekend-activity settings from a module setting's XML. The result is a list of
 * activity type Guids to ignore, taken from the key elements under the ignore-activity-types child
 * of the root. When that element is missing, the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dalnetix.ActivityCR.Service.Contract.Validators;
using Dalnetix.Common.Business.Settings;

namespace Dalnetix.ActivityCR.Service.Validator
{
	public class ActivityInWeekendSettingsProvider : BaseSettingsProvider<ActivityInWeekendSettingsDto>
	{
		public const string IgnoreActivityTypesKey = "ignore-activity-types";

		public override ActivityInWeekendSettingsDto ParseSettings(Common.Domain.ModuleSetting ms)
		{
			var settingdto = new ActivityInWeekendSettingsDto
			{
				IgnoreActivityIds = ParseIgnoreActivityTypes(ms.Data)
			};

			return settingdto;
		}

		/// <summary>
		/// Each key value must parse as a Guid; a malformed value makes the Guid constructor throw,
		/// and the whole parse fails.
		/// </summary>
		private IList<Guid> ParseIgnoreActivityTypes(XDocument doc)
		{
			var ignoreActivities = new List<Guid>();

			// get root element
			var rootEl = doc.Root.Element(IgnoreActivityTypesKey);

			if(rootEl != null)
			{
				// <ignore-activity-types>
				//     <key>564f7c90-c907-4c07-8b0b-3821db805ab7</key>
				// </ignore-activity-types>

				// get all action id
				var ignoreActivityIds = rootEl.Elements("key").ToList();

				if(rootEl != null)
				{
					foreach(var item in ignoreActivityIds)
					{  
						// add activity type to ignorelist
						ignoreActivities.Add(new Guid(item.Value));
					}
				}
			}

			return ignoreActivities;
		}
	}
}
