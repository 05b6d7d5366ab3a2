using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Service.Contract.Notification
{
	public class NotificationTemplateDto
	{
		/// <summary>
		/// Casti sablony.
		/// </summary>
		public System.Collections.Generic.IList<NotificationTemplatePartDto> NotificationTemplatePart { get; set; } = new System.Collections.Generic.List<NotificationTemplatePartDto>();

		/// <summary>
		/// Povolene placeholdery pre sablonu.
		/// </summary>
		public System.Collections.Generic.IList<NotificationPlaceholderItemDto> Placehoders { get; set; } = new System.Collections.Generic.List<NotificationPlaceholderItemDto>();

		/// <summary>
		/// Zistenie časti výchozej kombinácie, typovo ako base string.
		/// </summary>
		/// <param name="partType">Typ časti</param>
		/// <returns></returns>
		public NotificationTemplatePartDto GetPart(NotificationTemplatePartDto.PartType partType)
		{
			// Returns the first part of that type, or null when none exists or the list is null.
			return NotificationTemplatePart?.FirstOrDefault(x => x.Type == partType);
		}
	}

	public class NotificationTemplatePartDto
    {
		public enum PartType
		{
			Header,
			Body,
			/// <summary>
			/// Telo glob. sablony,
			/// </summary>
			Template
		}
			
		/// <summary>
		/// Stranova cast kombinacie
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Typ plane casti
		/// </summary>
		public PartType Type { get; set; }
	}
		
	public class NotificationPlaceholderItemDto
	{
		/// <summary>
		/// Default property name
		/// </summary>
		public string PlaceHolder { get; set; }
	
		/// <summary>
		/// Ukážková xpath hodnota pre testovací režim.
		/// </summary>
		public string XPath { get; set; }
		/// <summary>
		/// Not documented; TypedClone copies it with the rest.
		/// </summary>
		public string Description { get; set; }
		public string Property { get; set; }
	
		/// <summary>
		/// Klon definície (napr na generovanie xml skrutky pre testovanie v sablonach).
		/// </summary>
		/// <returns></returns>
		public NotificationPlaceholderItemDto TypedClone()
		{
			// Shallow copy of four strings; adding a property means adding it here or the clone
			// drops it.
			return new NotificationPlaceholderItemDto()
			{
				PlaceHolder = PlaceHolder,
				Description = Description,
				XPath = XPath,
				Property = Property
			};
		}	
	}
}
