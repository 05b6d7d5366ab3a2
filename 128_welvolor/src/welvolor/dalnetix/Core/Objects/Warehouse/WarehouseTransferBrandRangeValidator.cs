/*
 * Rejects a warehouse transaction when, for any brand with a configured limit, the amount in the
 * transaction alone exceeds that limit. It also rejects it when that amount plus what the target
 * has received since Since exceeds the limit. Limits are read once from module settings and cached
 * on the instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Core.Values;
using Spring.Validation;
using Serilog;

namespace welvolor.dalnetix.Core.Objects.Warehouse
{
	public class WarehouseTransferBrandRangeValidator : BaseSimpleValidator
	{
		/// <summary>
		/// Dictionary of brands and limit for it
		/// </summary>
		private Dictionary<Guid, int> _brandLimits;

		private static readonly ILogger Log = Serilog.Log.ForContext(typeof(WarehouseTransferBrandRangeValidator));

		public DateTime Since { get; set; }

		protected override bool Validate(object objectToValidate)
		{
			WarehouseTransactionBO trn = objectToValidate as WarehouseTransactionBO;
			if (trn == null)
				return false;
			
			// A failed load leaves the cache null, so the next call tries again, and every
			// transaction fails while it stays null.
			if (_brandLimits == null)
			{
				BrandTransactionLimitsModuleSetting limitsSetting = new BrandTransactionLimitsModuleSetting();
				if (!new ModuleSettingBO(limitsSetting).FindByKey(limitsSetting.SettingsKey))
				{
					return false;
				}
				try
				{
					_brandLimits = limitsSetting.BrandLimits;
				}
				catch (Exception e)
				{
					Log.Error(e, "Parsing brand limits module settings failed");
					return false;
				}
			}

			// Brands with no entry in the limits are not restricted. Example: a limit of 10, with
			// 4 in this transaction and 7 already counted for the target, gives 11, so it fails.
			foreach (var brandGroup in trn.Values.Items.GroupBy(i => i.ProductBatch.Product.Brand))
			{
				if (_brandLimits.ContainsKey(brandGroup.Key.Id))
				{
					int limit = _brandLimits[brandGroup.Key.Id];
					int cnt = brandGroup.Sum(i => i.Amount);

					if (cnt > limit)
						return false;

					if (trn.TargetBrandCount(brandGroup.Key, Since) + cnt > limit)
						return false;
				}
			}
			return true;
		}
	}
}
