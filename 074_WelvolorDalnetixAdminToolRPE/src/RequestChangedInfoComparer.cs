using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// A <see cref="IComparer&lt;RequestChangedInfo&gt;"/> implementation that
	/// uses the name of <see cref="RequestChangedInfo"/>
	/// to compare two instance of <see cref="RequestChangedInfo"/>.
	/// </summary>
	public class RequestChangedInfoComparer: IComparer<RequestChangedInfo>
	{
		/// <summary>
		/// Compares two <see cref="RequestChangedInfo"/> object.
		/// It uses the name to compare two instance of <see cref="RequestChangedInfo"/>.
		/// </summary>
		/// <param name="x">The first instance of <see cref="RequestChangedInfo"/> to compare.</param>
		/// <param name="y">The second instance of <see cref="RequestChangedInfo"/> to compare.</param>
		/// <returns>The comparison result.</returns>
        public int Compare(RequestChangedInfo x, RequestChangedInfo y)
        {
            // Ordinal comparison: case-sensitive, by character code and independent of culture, so
            // "Z" sorts before "a". A null name sorts first; a null x or y throws.
            return string.CompareOrdinal(x.Name, y.Name);
        }            
	}
}
