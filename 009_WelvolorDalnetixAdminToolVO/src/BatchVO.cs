/*
 * Batch that holds its requests and builds a display name and a note from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIVONOR.Core.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable]
	public class BatchVO : _BatchVO
	{
		/// <summary>
		/// Starts as an empty list; if Requests is set to null, AutoName and AutoNote throw when
		/// they enumerate it.
		/// </summary>
		private SerializableList<RequestVO> requests = new SerializableList<RequestVO>();

		public BatchVO()
		{
		}

		public BatchVO(Int32? Id) : base(Id)
		{
		}

		#region Properties

		public SerializableList<RequestVO> Requests
		{
			get { return requests; }
			set { requests = value; }
		}

		#endregion

		/// <summary>
		/// Today's short date in the current culture, a space, then each distinct
		/// ObjectLocalizableKey in first-seen order joined by ", "; with no requests the result is
		/// the date and a trailing space.
		/// </summary>
		public string AutoName
		{
			get
			{
				var str = string.Empty;
				str += DateTime.Today.ToShortDateString();
				str += " ";
				var lst = new List<string>();
				foreach (var rq in Requests)
				{
					if (!lst.Contains(rq.ObjectLocalizableKey))
						lst.Add(rq.ObjectLocalizableKey);
				}
				str += String.Join(", ", lst.ToArray());
				return str;
			}
		}

		/// <summary>
		/// One entry per request, duplicates kept, shaped as key - change type: display name and
		/// joined by ", "; an empty Requests list yields an empty string.
		/// </summary>
		public string AutoNote
		{
			get
			{
				var str = string.Empty;
				var lst = new List<string>();
				foreach (var rq in Requests)
				{
					lst.Add(rq.ObjectLocalizableKey + " - " + rq.ChangeType + ": " + rq.DisplayName);
				}
				str += String.Join(", ", lst.ToArray());
				return str;
			}
		}
	}
}
