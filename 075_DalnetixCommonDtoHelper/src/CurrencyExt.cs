/*
 * Maps a currency record to its transfer object, copying name, codes and the PrimaryFrom and
 * PrimaryTo values unchanged.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
	public static class CurrencyExt
	{
		public static CurrencyDto CreateDto(this Dalnetix.Common.Domain.Currency obj)
		{
			return new CurrencyDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// CurrencyDto
				Name = obj.Name,
				Abbrev = obj.Abbrev,
				Code = obj.Code,
				PrimaryFrom = obj.PrimaryFrom,
				PrimaryTo = obj.PrimaryTo,
			};
		}
	}
}
