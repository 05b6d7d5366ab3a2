/*
 * Describes one product entry by identifier, units, unit price, value, bonus and bonus percentage,
 * plus an IsActual flag.
 */
using System;

namespace Dalnetix.BrandPromoter.Common;

public interface IPromoProductDto
{
   Guid Id { get; set; }

   int Units { get; set; }

   decimal BonusPerc { get; set; }

   decimal Bonus { get; set; }

   decimal UnitPrice { get; set; }
   decimal Value { get; set; }
   bool IsActual { get; set; }
}
