/*
 * Generic base table whose members are DramerexTypeDto entries keyed by their Key. AttachmentTypes
 * is a concrete table with no additions.
 */
using System;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
	/// <summary>
	/// Poskytuje přístup k jednotlivým typům dat, podle nichž je filtrováno v selectu BEIs.
	/// </summary>
	public class DramerexTypeEnumerationTable<TSelf> : ObjectWithIdEnumerationTable<TSelf, DramerexTypeDto> where TSelf : DramerexTypeEnumerationTable<TSelf>
	{
		protected override string GetMemberKey(DramerexTypeDto enumerationMember)
		{
			return enumerationMember.Key;
		}

		public string GroupKey
		{
			get
			{
				// Returns null when the data adapter is not a group adapter.
				return (DataAdapter as IEnumerationDataGroupAdapter<DramerexTypeDto>)?.GroupKey;
			}
		}

		/// <summary>
		/// The field is static in a generic class, so each TSelf gets its own instance. Name is
		/// read from resources once, when the type is initialised.
		/// </summary>
		public static readonly DramerexTypeDto EmptyValue = new DramerexTypeDto { Id = System.Guid.Empty, Name = SR.EmptyValue };
	}

	public class AttachmentTypes : DramerexTypeEnumerationTable<AttachmentTypes>
	{
	}
}
