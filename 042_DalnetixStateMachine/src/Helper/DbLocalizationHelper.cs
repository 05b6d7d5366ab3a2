using System.Collections.Generic;
using Welvolor.StateMachine;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.EnumerationTables;
using Dalnetix.Resources;
using Dalnetix.Resources.ET;
using Spring.Util;
using OrderedKeyNameDto = Dalnetix.Core.Dto.OrderedKeyNameDto;

namespace Dalnetix.StateMachine.Helper
{
	/// <summary>
	/// DB alapú fordítási segéd osztály
	/// </summary>
	/// <remarks>
	/// Időnként hibásan kódolt szövegek jelennek meg a műveletek listájában vagy a MultiValueTable-ekben.
	/// Eddig el lettek, ha a .NET Resources által ismertek. Ide jött egy DB fordító mechanizmus, amely DB alapú fordítókat ismer. Ez által bővíthetővé vált a szövegek fordítása nélkül, ha fordító táblák vagy erőforrás állományok keletkeznek.  
	/// </remarks>
	public static class DbLocalizationHelper
	{
		/// <summary>
		/// Fordítja a felhasznált tranzíciókat
		/// </summary>
		/// <param name="list">A tranzíciók</param>
		/// <param name="saveKey">A mentés felirata</param>
		/// <returns></returns>
		public static IEnumerable<ActionDto> Localize(this IEnumerable<ITransition> list, string saveKey = null)
		{
			// Lazy: the transitions are translated only as the caller enumerates.
			foreach (var t in list)
			{
			    // Save transitions get the fixed id "__SAVE__". Their text is looked up under
			    // saveKey when given, otherwise under "__SAVE__" itself.
			    var r = new ActionDto
			    {
			        Id = t.Description == "__SAVE__" ? "__SAVE__" : t.Id,
			        Description = Translations.ET.GetResource(saveKey != null && t.Description == "__SAVE__" ? saveKey : t.Description),
			        IsVirtual = t.IsVirtual
			    };

			    // Code, order and icon exist only on DalnetixTransition; other transitions leave
			    // those fields at their defaults.
			    if (t is DalnetixTransition transition)
			    {
			        r.Code = transition.Code;
			        r.Order = transition.Order;
			        r.IconName = transition.IconName;
			    }

			    // A transition without a source state, such as a start transition, leaves From
			    // null.
			    if (t.From != null)
			    {
			        r.From = new StateDto
			        {
			            Id = t.From.Id,
			            Description = Translations.ET.GetResource(t.From.Description, t.From.Description)
			        };
			    }
			    if (t.To != null)
			    {
			        r.To = new StateDto
			        {
			            Id = t.To.Id,
			            Description = Translations.ET.GetResource(t.To.Description, t.To.Description)
			        };
			    }

			    yield return r;
			}
		}
		/// <summary>
		/// Lokalizálás végrehajtása a <see cref="ET.EnumerationTable{TKey, TEnumType}"/>-ből származtatott típusoknál 
		/// </summary>
		/// <param name="dramerexType">Lokanizálandó <see cref="DramerexType"/></param>
		/// <returns>Lokanizált <see cref="DramerexTypeDto"/></returns>
		public static DramerexTypeDto CreateLocalizedDto(this DramerexType dramerexType)
		{
			// The resource key is the type's Key, and Name is the fallback text.
			var retValue =
				new DramerexTypeDto
					{
						Id=dramerexType.Id, 
                        Key = dramerexType.Key,
                        Sorder = dramerexType.Sorder,
						Name = Translations.ET.GetResource(dramerexType.Key, dramerexType.Name)
					};
			return retValue;
		}

		/// <summary>
		/// Dramerex típusok lokalizálása
		/// </summary>
		public static DramerexTypeDto Localize(this DramerexTypeDto dto)
		{
			// Returns a new DTO; the input dto is not modified.
			var retValue = new DramerexTypeDto
			{
				Id = dto.Id,
                Key = dto.Key,
                Sorder = dto.Sorder,
				Name = Translations.ET.GetResource(dto.Key, dto.Name)
			};

			return retValue;
		}


		/// <summary>
		/// Lokalizálja a dto-k nevét
		/// </summary>
		/// <param name="list">Lokalizálandó beitypedto lista</param>
		/// <returns>Lokalizált lista</returns>
		public static IEnumerable<DramerexTypeDto> Localize(this IEnumerable<DramerexTypeDto> list)
		{
			// Lazy; each element is localized when it is enumerated.
			foreach (var dto in list)
			{
				yield return dto.Localize();
			}
		}

	}
}
