using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Service
{
    /// <summary>
    /// Looks up and creates the mappings of distributor product codes to Dalnetix products, and
    /// finds the temporary products and pharmacies waiting for a mapping. The product mappings of
    /// a distributor are loaded once and cached until RemoveProductCache.
    /// </summary>
    public class ConversionDao
    {
        private const string ChangeActor = "SDP";
        private readonly ISession _session;
        private readonly ConcurrentDictionary<int, List<ProductConversion>> _productCache = new();

        public ConversionDao(ISession session)
        {
            _session = session;
        }

        /// <summary>
        /// The product a code (or, without a code, a name) of the distributor maps to on the date;
        /// a mapping counts until its ValidTo day ends. Null when there is none.
        /// </summary>
        public int? FindProductMapping(Distributor distributor, DateTime date, string code, string name)
        {
            var conversions = _productCache.GetOrAdd(distributor.Id, _ => _session.Query<ProductConversion>()
                .Where(c => c.Distributor.Id == distributor.Id).ToList());
            return conversions
                .Where(c => code != null ? c.Code == code : name != null && c.Code == null && c.Name == name)
                .Where(c => c.ValidTo == null || c.ValidTo.Value.Date >= date.Date)
                .OrderBy(c => c.ValidTo ?? DateTime.MaxValue)
                .Select(c => (int?)c.ProductDalnetixId)
                .FirstOrDefault();
        }

        /// <summary>
        /// Saves a mapping of the distributor's code and name to the product and returns the
        /// product id.
        /// </summary>
        public int? CreateProductMapping(int productId, Distributor distributor, DateTime date, string code, string name)
        {
            _session.Save(new ProductConversion
            {
                Code = code,
                Name = name,
                Distributor = distributor,
                ProductDalnetixId = productId,
                ModifiedActor = ChangeActor,
                ModifiedDate = DateTime.Now
            });
            _session.Flush();
            return productId;
        }

        public void RemoveProductCache(Distributor distributor)
        {
            _productCache.TryRemove(distributor.Id, out _);
        }

        /// <summary>
        /// The temporary product of the branch with this code and name, if one was already made.
        /// </summary>
        public TempProduct FindProduct(string code, string name, DistributorBranch branch)
        {
            return _session.Query<TempProduct>()
                .FirstOrDefault(p => p.Code == code && p.Name == name && p.DistributorBranch.Id == branch.Id);
        }

        /// <summary>
        /// The temporary pharmacy of the branch's distributor with this place code, if one was
        /// already made.
        /// </summary>
        public TempInstitution FindInstitution(string placeCode, DistributorBranch branch)
        {
            return _session.Query<TempInstitution>()
                .FirstOrDefault(i => i.Code == placeCode && i.Distributor.Id == branch.Distributor.Id);
        }
    }
}
