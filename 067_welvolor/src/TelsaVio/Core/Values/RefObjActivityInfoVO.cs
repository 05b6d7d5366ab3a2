/*
 * Attaches activity data to a referenced object and its owner, both held as IValueObject. The data
 * is one date-and-Guid pair labelled Last and another labelled Plan, each a plain property over a
 * private field.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class RefObjActivityInfoVO : BaseVO
	{
		private IValueObject _refObj = null;
		private IValueObject _owner = null;
		/// <summary>
		/// DateTime.MinValue and Guid.Empty mark a pair as not set, since neither type can be null.
		/// </summary>
		private DateTime _dateLast =  DateTime.MinValue;
		private Guid _idLast = Guid.Empty;
		private DateTime _datePlan = DateTime.MinValue;
		private Guid _idPlan = Guid.Empty;

		
		public RefObjActivityInfoVO() : base()
		{
		}

		public RefObjActivityInfoVO(Guid pId)
		{
			Id = pId;
		}

		public IValueObject ReferencedObject
		{
			get{ return _refObj; }
			set{ _refObj = value; }
		}

		public IValueObject Owner
		{
			get{ return _owner; }
			set{ _owner = value; }
		}

		public DateTime DateLast
		{
			get{ return _dateLast; }
			set{ _dateLast = value; }
		}

		public Guid IdLast
		{
			get{ return _idLast; }
			set{ _idLast = value; }
		}

		public DateTime DatePlan
		{
			get{ return _datePlan; }
			set{ _datePlan = value; }
		}

		public Guid IdPlan
		{
			get{ return _idPlan; }
			set{ _idPlan = value; }
		}
	}
} /*end namespace*/
