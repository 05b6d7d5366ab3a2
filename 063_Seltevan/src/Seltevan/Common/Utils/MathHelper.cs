using System;

namespace Seltevan.Common.Utils
{
	public static class MathHelper
	{
		/// <summary>
		/// Rounds half away from zero: 2.345 at place 2 gives 234.5, floored after adding 0.5 to
		/// 235, so 2.35; negatives are made positive, floored, then signed again.
		/// </summary>
		public static double roundnum(double num, int place)
		{
			double tmpnum=num*Math.Pow(10,place);
			// Sign times the floored absolute value moves negative halves away from zero: -2.5
			// gives -(floor(3.0)) = -3.
			tmpnum=Math.Sign(tmpnum)*Math.Floor(Math.Abs(tmpnum)+0.5);
			return tmpnum/Math.Pow(10,place);
		}
	}
}
