using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// A <see cref="IComparer&lt;RequestChangedProperty&gt;"/> implementation that
	/// uses <see cref="RequestChangedProperty.PropertyName"/>
	/// to compare two instance of <see cref="RequestChangedProperty"/>.
	/// </summary>
	public class RequestChangedPropertyComparer: IComparer<RequestChangedProperty>
	{
		/// <summary>
		/// Compares two <see cref="RequestChangedProperty"/> object.
		/// It uses <see cref="RequestChangedProperty.PropertyName"/> 
		/// to compare two instance of <see cref="RequestChangedProperty"/>.
		/// </summary>
		/// <param name="x">The first instance of <see cref="RequestChangedProperty"/> to compare.</param>
		/// <param name="y">The second instance of <see cref="RequestChangedProperty"/> to compare.</param>
		/// <returns>The comparison result.</returns>
		public int Compare(RequestChangedProperty x, RequestChangedProperty y)
		{
			// Uses the current culture and is case-sensitive, so the order can differ between
			// cultures. A null name sorts first; a null x or y throws.
			return string.Compare(x.PropertyName, y.PropertyName);
		}
	}
}
