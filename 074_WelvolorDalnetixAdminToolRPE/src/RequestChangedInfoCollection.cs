using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// Holds a list of <see cref="RequestChangedInfo"/> objects.
	/// </summary>
	public class RequestChangedInfoCollection: List<RequestChangedInfo>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestChangedInfoCollection"/> class.
		/// </summary>
		public RequestChangedInfoCollection()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestChangedInfoCollection"/> class.
		/// </summary>
		/// <param name="list">A list of <see cref="RequestChangedInfo"/>.</param>
		public RequestChangedInfoCollection(IEnumerable<RequestChangedInfo> list)
			: base(list)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestChangedInfoCollection"/> class.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		public RequestChangedInfoCollection(int capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Returns true if this <see cref="RequestChangedInfoCollection"/> contains <see cref="RequestChangedInfo"/> with changes.
		/// Returns false otherwise.
		/// </summary>
		public bool ContainsChanges
		{
			// True as soon as one direct entry has a status other than Default; an empty
			// collection gives false. Grandchildren are not visited, so each entry's status must
			// already be settled.
			get 
			{
				foreach (RequestChangedInfo childInfo in this)
					if (childInfo.RequestItemType != ModifiedStatus.Default)
						return true;
				return false;
			}
		}
	}
}
