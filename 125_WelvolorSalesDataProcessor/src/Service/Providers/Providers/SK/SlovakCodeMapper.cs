/*
 * Resolves Slovak external codes to CRM records through a lazily created DAO. Institution codes
 * are matched against Institution.Idno2 and product codes against Product.Idno1. Each lookup
 * returns null unless the code has the expected shape and exactly one active record matches.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;

internal static class SlovakCodeMapper
{
	private static readonly Lazy<IHibernateDaoSupportImpl> Dao = new(() =>
		global::Dalnetix.Core.ServiceLocator.Locator.Get<IHibernateDaoSupportImpl>("HibernateDaoSupportImpl"));

	public static Guid? GetInstitutionId(string code)
	{
		if (!IsPzsCode(code))
			return null;

		// Take(2) is enough to tell one match from several; both zero and two results give null.
		var guids = Dao.Value.GetActive<Institution>()
			.Where(i => i.Idno2 == code)
			.Take(2).Select(i => i.Id).ToList();
		if (guids.Count != 1)
			return null;
		return guids[0];
	}

	private static bool IsPzsCode(string code)
	{
		return Regex.IsMatch(code, "^[A-Z]\\d{11}");
	}

	private static bool IsAdcCode(string code)
	{
		return Guid.TryParse(code, out _);
	}

	public static int? GetProductSalesId(string code)
	{
		if (!IsAdcCode(code))
			return null;

		// Guid.TryParse accepts braced codes, so the braces are stripped before comparing with
		// Idno1.
		code = code.TrimStart('{').TrimEnd('}');
		var products = Dao.Value.GetActive<Product>()
			.Where(p => code == p.Idno1)
			.Take(2).Select(p => p.Product5000).ToList();
		if (products.Count != 1)
			return null; // No unique product found in CRM database with code {code}
		return products[0];
	}
}
