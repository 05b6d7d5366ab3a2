/*
 * An ArrayList that accepts only IValueObject items and, by default, keeps at most one item per
 * identity. Contains first uses ArrayList's own equality and then IsIdEqual against each item, and
 * Add uses Contains to reject duplicates while AllowOnlyOneObjectInstancePerArray is true. Items
 * can be looked up by Id, exported as a two-column DataTable, joined into Id or name lists, and
 * sorted by display name with DisplayNameSortComparer.
 */
using System;
using System.Collections;
using System.Data;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Type-safe list of Memphis value objects.
	/// </summary>
	public class ValueObjectList : ArrayList
	{
		#region Constructors

		public ValueObjectList()
		{
		}
		#endregion
		#region Class Members

		private bool _allowOnlyOneObjectInstancePerArray=true;

		#endregion

		#region Properties

		public bool AllowOnlyOneObjectInstancePerArray
		{
			get {return _allowOnlyOneObjectInstancePerArray;}
			set {_allowOnlyOneObjectInstancePerArray=value;}
		}

		public IValueObject this[Guid pId]
		{
			get
			{
				return this.GetItem(pId);
			}
		}

		public string IdList
		{
			get
			{
				string list="";
				for (int i=0;i<this.Count;i++)
				{
					// Two items give "<ID1>;<ID2>" with the Guids upper-cased, and an empty list
					// yields "".
					list+=((i>0)?";":"")+((IValueObject)this[i]).Id.ToString().ToUpper();
				}
				return list;
			}
		}
		
		public string DisplayNameList
		{
			get
			{
				string list="";
				for (int i=0;i<this.Count;i++)
				{
					list+=((i>0)?";":"")+((IValueObject)this[i]).DisplayName;
				}
				return list;
			}
		}
		#endregion

		#region ArrayList methods
		/// <summary>
		/// Returns -1 instead of an index for null, and also for an item that Contains already
		/// matches while the flag is on. Any value that is not an IValueObject throws.
		/// </summary>
		public override int Add(object value)
		{
			if (value==null)
			{
				return -1;
			}
			if (!(value is IValueObject))
			{
				throw new Exception("Only objects implementing IValueObject are permitted.");
			}
			if (this._allowOnlyOneObjectInstancePerArray && this.Contains(value))
			{
				return -1;
			}

			return base.Add(value);
		}

		/// <summary>
		/// Adds item by item and returns how many were accepted. An item that throws is skipped by
		/// the empty catch, so a mixed list is only partly added. A null list returns -1 and an
		/// empty one returns 0.
		/// </summary>
		public int Add(ValueObjectList pList)
		{
			if (pList==null)
			{
				return -1;
			}
			int addCount=0;
			for (int i=0;i<pList.Count;i++)
			{
				try
				{
					if (this.Add(pList[i])>=0)
					{
						addCount++;
					}
				}
				catch{}
			}
			return addCount;
		}



		/// <summary>
		/// Removes the stored item found by Id rather than the argument itself, so a different
		/// instance with a matching Id removes the stored one. Null or non-IValueObject arguments
		/// are ignored.
		/// </summary>
		public override void Remove(object obj)
		{
			if (obj==null)
			{
				return;
			}
			if (!(obj is IValueObject))
			{
				return;
			}
			if (this.Contains(obj))
			{
				base.Remove(this.GetItem(((IValueObject)obj).Id));
			}
		}

		public int Remove(ValueObjectList pList)
		{
			if (pList==null)
			{
				return -1;
			}
			int removeCount=0;
			for (int i=0;i<pList.Count;i++)
			{
				try
				{
					if (this.Contains(pList[i]))
					{
						this.Remove(pList[i]);
						removeCount++;
					}
				}
				catch{}
			}
			return removeCount;
		}

		public override bool Contains(object item)
		{
			if (item==null)
			{
				return false;
			}
			if (!(item is IValueObject))
			{
				return false;
			}
			if (this.Count==0)
			{
				return false;
			}
			if (base.Contains(item))
			{
				return true;
			}
			for (int i=0;i<this.Count;i++)
			{
				if (((IValueObject)this[i]).IsIdEqual((IValueObject)item))
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Performs a linear search comparing Id with Equals and returns the first match, or null
		/// when none has that Id.
		/// </summary>
		public IValueObject GetItem(Guid pId)
		{
			for (int i=0;i<this.Count;i++)
			{
				if (((IValueObject)this[i]).Id.Equals(pId))
				{
					return (IValueObject)this[i];
				}
			}
			return null;
		}

		public IValueObject GetItem(int pIndex)
		{
			return (IValueObject)this[pIndex];
		}

		public DataTable GetDataSet()
		{
			DataTable dt=new DataTable("ValueObjects");
			dt.Columns.Add("cId",typeof(Guid));
			dt.Columns.Add("cName",typeof(string));
			// With the flag on, cId becomes the primary key, so the DataTable throws
			// ConstraintException on a second row with the same Id.
			if (this.AllowOnlyOneObjectInstancePerArray)
			{
				dt.PrimaryKey=new DataColumn[]{dt.Columns["cId"]};
			}
			foreach (IValueObject ivo in this)
			{
				DataRow dr=dt.NewRow();
				dr["cId"]=ivo.Id;
				dr["cName"]=ivo.DisplayName;
				dt.Rows.Add(dr);
			}
			return dt;
		}

        public class DisplayNameSortComparer : IComparer
        {
            public int Compare(object o1, object o2)
            {
                IValueObject vo1 = (IValueObject)o1;
                IValueObject vo2 = (IValueObject)o2;
                // Intended for ArrayList.Sort; it orders by string.CompareTo on DisplayName. An
                // element that is not an IValueObject throws InvalidCastException.
                return vo1.DisplayName.CompareTo(vo2.DisplayName);
            }
        }
	}
}
