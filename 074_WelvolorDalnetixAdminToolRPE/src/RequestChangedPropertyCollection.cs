using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// Holds a collection of <see cref="RequestChangedProperty"/> objects.
	/// </summary>
	public class RequestChangedPropertyCollection: List<RequestChangedProperty>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestChangedPropertyCollection"/> class.
		/// </summary>
		public RequestChangedPropertyCollection()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestChangedPropertyCollection"/> class.
		/// </summary>
		/// <param name="list">A list of <see cref="RequestChangedProperty"/>.</param>
		public RequestChangedPropertyCollection(IEnumerable<RequestChangedProperty> list)
			: base(list)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestChangedPropertyCollection"/> class.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		public RequestChangedPropertyCollection(int capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Sorts by <see cref="RequestChangedProperty.PropertyName"/>.
		/// </summary>
		public void SortByPropertyNames()
		{
			// This comparer is culture-sensitive, unlike the ordinal comparer used for
			// RequestChangedInfo. List.Sort is not stable, so entries with equal names may change
			// places.
			Sort(new RequestChangedPropertyComparer());
		}

        /// <summary>
        /// Returns true if this <see cref="RequestChangedPropertyCollection"/> contains <see cref="RequestChangedProperty"/> with changes.
        /// Returns false otherwise.
        /// </summary>
        public bool ContainsChanges
        {
            // Unchanged properties are still listed with status Default, so a non-empty collection
            // does not by itself mean there are changes. An empty collection gives false.
            get
            {
                foreach (RequestChangedProperty rpeProperty in this)
                    if (rpeProperty.Status != ModifiedStatus.Default)
                        return true;
                return false;
            }
        }
	}
}
