using System;
using Dalnetix.Core.Domain;
namespace Dalnetix.Warehouse.Dao.Contract.Domain
{
	[Serializable]
	public class WarehouseOperation : Dalnetix.Core.Domain.BaseObject
	{
		#region Constructors

		/// <summary>
		/// Every constructor chains to this one, so the BeTypeNumber value is always set.
		/// </summary>
		public WarehouseOperation()
		{
			BeTypeNumber = 3730;
		}

		/// <summary>
		/// Builds an operation that carries only its Id. Every other field keeps its default value.
		/// </summary>
		public WarehouseOperation(Guid id) : this()
		{
			Id = id;
		}

		#endregion

		#region Properties and fields
		/// <summary>
		/// Code, pocita se s napojenim na stary system
		/// </summary>
		public virtual string Code { get; set; } // Code
		public virtual string Description { get; set; } // Description
		/// <summary>
		/// A flag stored as a plain field. The shown code does not read it.
		/// </summary>
		public virtual bool ImmediateProcessing { get; set; } // ImmediateProcessing
		public virtual string Name { get; set; } // Name	
		#endregion
	}

}
