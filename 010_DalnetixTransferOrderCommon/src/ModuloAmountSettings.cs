/*
 * Holds per-product modulo values, each with optional ValidFrom and ValidTo dates. The constructor
 * starts the list empty, so entries can be added without a null check.
 */
using Dalnetix.Core.Dao;
using Dalnetix.ModuleSettings;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Dalnetix.TransferOrder.Common
{
	public class ModuloAmountSettings
	{
		public List<ModuloAmount> ModuloList { get; set; }

		public ModuloAmountSettings()
		{
			ModuloList = new List<ModuloAmount>();
		}

		public class ModuloAmount
		{
			public DateTime? ValidFrom { get; set; }
			public DateTime? ValidTo { get; set; }
			public Guid ProductId { get; set; }
			public int Modulo { get; set; }
		}
	}
}
