/*
 * Holds one geographic unit: its name, three identifier strings, a GeoUnitType and a parent link,
 * with DisplayName returning the name. Clone builds a fresh instance through BaseVO's Clone plus
 * the local fields. Two nested comparers sort GeoUnitVO instances, or BEGeoUnitVO wrappers, by
 * GeoUnitName.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TelsaVio.Core.Values;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Describes a layer in the geographic structure, such as Regions, Districts, etc
	/// </summary>
	public class GeoUnitVO : BaseVO
	{
		#region Enum Types
		public enum GeoUnitType : byte
		{
			NotSpecified = 0,
			Country = 1,
			District = 2,
			Region = 3,
			Minibrick = 4,
			Province = 5,
			ReportGeoUnitType = 6,
			/// <summary>
			/// Members after ReportGeoUnitType take the implicit values 7, 8 and 9, so inserting a
			/// member above them would renumber them.
			/// </summary>
			Brick,
			ProductGeoUnit,
			PMZ
		}
		#endregion 

		#region Constructors
		public GeoUnitVO()
		{
		}

		public GeoUnitVO(Guid pId)
		{
			Id = pId;
		}

		public GeoUnitVO(String pIdNo2)
		{
			IdNo2 = pIdNo2;
		}
		#endregion

		#region Properties
		
		/// <summary>
		/// Within this class, GeoUnitName is the only property marked IncludeInVOCompare.
		/// </summary>
		[IncludeInVOCompare]
		public string GeoUnitName
		{
			get { return _name; }
			set { _name = value; }
		}

		public string IdNo1
		{
			get { return _idNo1; }
			set { _idNo1 = value; }
		}

		public string IdNo2
		{
			get { return _idNo2; }
			set { _idNo2 = value; }
		}

		public string IdNo3
		{
			get { return _idNo3; }
			set { _idNo3 = value; }
		}

		public GeoUnitType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public override String DisplayName
		{
			get
			{
				return _name;
			}
		}

		public GeoUnitVO ParentGeoUnit
		{
			get { return _parentGeoUnit; }
			set { _parentGeoUnit = value; }
		}

        public int Sorder { get; set; }

		#endregion
		#region Methods

		/// <summary>
		/// Returns a copy of the object
		/// </summary>
		public new GeoUnitVO Clone()
		{
			// ParentGeoUnit and Sorder are not copied, so the copy has a null parent and Sorder 0.
			GeoUnitVO tmpVO = new GeoUnitVO();
			base.Clone(tmpVO);

			tmpVO.GeoUnitName = GeoUnitName;
			tmpVO.IdNo1 = IdNo1;
			tmpVO.IdNo2 = IdNo2;
			tmpVO.IdNo3 = IdNo3;
			tmpVO.Type = Type;
			return tmpVO;
		}
		#endregion

		#region GeoUnitSortComparer implementation
		public class GeoUnitSortComparer : IComparer, IComparer<GeoUnitVO>
		{
			#region IComparer Members

			public int Compare(object o1, object o2)
			{
                return Compare((GeoUnitVO)o1, (GeoUnitVO)o2);
            }

			#endregion

			#region IComparer<GeoUnitVO> Members

			public int Compare(GeoUnitVO x, GeoUnitVO y)
			{
				// string.CompareTo compares using the current culture; a null name on x throws,
				// while a new unit's name starts as "".
				return x.GeoUnitName.CompareTo(y.GeoUnitName);
			}

			#endregion
		}
		#endregion

		#region BEGeoUnitSortComparer implementation
		public class BEGeoUnitSortComparer : IComparer
		{
			public BEGeoUnitSortComparer()
			{
			}

			#region IComparer Members

			public int Compare(object o1, object o2)
			{
				// Both arguments must be BEGeoUnitVO or the cast throws InvalidCastException;
				// ordering uses the names of their GeoUnit members.
				BEGeoUnitVO bgvo1 = (BEGeoUnitVO)o1;
				BEGeoUnitVO bgvo2 = (BEGeoUnitVO)o2;

				return bgvo1.GeoUnit.GeoUnitName.CompareTo(bgvo2.GeoUnit.GeoUnitName);
			}

			#endregion

		}
		#endregion

		#region Privates
		private String _name = "";
		private String _idNo1 = "";
		private String _idNo2 = "";
		private String _idNo3 = "";
		private GeoUnitType _type;
		private GeoUnitVO _parentGeoUnit;
		#endregion
	}
}
