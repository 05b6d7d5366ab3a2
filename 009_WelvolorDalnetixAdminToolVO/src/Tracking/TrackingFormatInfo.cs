/*
 * A value type holding text formatting: a font, a size, two colours as strings and three style
 * flags. Equality compares all seven fields, with strings compared by value. IsEmpty compares
 * against Empty, the default value whose strings are null, Size is zero and flags are false.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking
{
	public struct TrackingFormatInfo
	{
		#region Variables

		#endregion //Variables		

		#region Constructors

		#endregion //Constructors

                		#region Properties
		public static readonly TrackingFormatInfo Empty;

		/// <summary>
		/// For example, a format with Size 10 and everything else at its default is not empty.
		/// </summary>
		public Boolean IsEmpty { get { return this == Empty; } }		

		public String Font { get; set; }
		public Int32 Size { get; set; }
		public String Color { get; set; }
		public String BackgroundColor { get; set; }
		public Boolean UnderLine { get; set; }
		public Boolean Italic { get; set; }
		public Boolean Bold { get; set; }
		#endregion //Properties

		#region Methods
		public static bool operator !=(TrackingFormatInfo left, TrackingFormatInfo right)
		{
			return !(left == right);
		}
		public static bool operator ==(TrackingFormatInfo left, TrackingFormatInfo right)
		{ 
			return left.Font == right.Font &&
				left.Size == right.Size &&
				left.Color == right.Color &&
				left.BackgroundColor == right.BackgroundColor &&
				left.UnderLine == right.UnderLine &&
				left.Italic == right.Italic &&
				left.Bold == right.Bold;			
		}
		public override bool Equals(Object obj)
		{
			// Null and boxed values of other types give false. A boxed TrackingFormatInfo is
			// unboxed and compared field by field through the == operator.
			if (obj == null || !(obj is TrackingFormatInfo))
			{
				return false;
			}
			return this == (TrackingFormatInfo)obj;
		}
		#endregion //Methods
	}
}
