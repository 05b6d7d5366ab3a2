/*
 * Abstract serializable root for these value objects, carrying only an IsLoaded flag that is
 * hidden from property grids.
 */
using System;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _BaseVO
	{
		#region Constructors
		protected _BaseVO()
		{
		}
		#endregion

		#region Properties
		[Browsable(false)]
		public bool IsLoaded { get; set; }
		#endregion
	}
}
