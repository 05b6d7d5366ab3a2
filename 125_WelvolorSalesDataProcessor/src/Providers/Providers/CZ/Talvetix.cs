/*
 * Extends the Fendenix reader with three required product-classification columns and one optional
 * processor column. FixColumnNames first renames header variants to the expected constants.
 * RequiredColumns then adds the new names to the base list, and populateSalesInputRow copies their
 * non-null values into Info3–Info6 after the base mapping has run.
 */
using System;
using System.Collections.Generic;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
    public class Talvetix : Fendenix
    {
        /// <summary>
        /// KOD_PRODUKTU 2 o.c.
        /// </summary>
        private const string KodProduktu2 = "KOD_PRODUKTU 2";
        private const string TypProdukce = "Typ produkce";
        /// <summary>
        /// Typ ZP
        /// </summary>
        private const string TypZP = "Typ ZP";
        private const string ZZZpracovatel = "ZZ Zpracovatel";

        /// <summary>
        /// The logger is tagged with the Fendenix context, not Talvetix.
        /// </summary>
        private static readonly ILogger log = Log.ForContext<Fendenix>();

        public Talvetix()
        {
        }

        /// <summary>
        /// Takes the base list and appends the three required names; "ZZ Zpracovatel" is left out,
        /// so files without it still pass.
        /// </summary>
        protected override List<string> RequiredColumns
        {
            get {
                List<string> result = base.RequiredColumns;
                result.Add(KodProduktu2);
                result.Add(TypProdukce);
                result.Add(TypZP);
                return result;
            }
        }

        /// <summary>
        /// A single alias group that lists only the exact "ZZ Zpracovatel" spelling.
        /// </summary>
        private readonly string[][] aliases = new[]
        {
            new[] { "ZZ Zpracovatel" }
        };
        protected override string[][] Aliases => aliases;

        protected override void populateSalesInputRow(System.Data.DataRow row, ref SalesInputRow parsed)
        {
            base.populateSalesInputRow(row, ref parsed);

            // These three columns are read without a Contains check because RequiredColumns
            // guarantees they exist. Non-null values are cast directly to string.
            var v = row[KodProduktu2];
            if (v != DBNull.Value)
            {
                parsed.Info3 = (string)v;
            }
            v = row[TypProdukce];
            if (v != DBNull.Value)
            {
                parsed.Info4 = (string)v;
            }
            v = row[TypZP];
            if (v != DBNull.Value)
            {
                parsed.Info5 = (string)v;
            }

            // The processor column is optional, so its presence is checked before indexing;
            // otherwise Info6 keeps whatever the base set.
            if (row.Table.Columns.Contains(ZZZpracovatel))
            {
                v = row[ZZZpracovatel];
                if (v != DBNull.Value)
                {
                    parsed.Info6 = (string)v;
                }
            }
        }

        /// <summary>
        /// Renaming runs after the base fixes. It maps the spaced "KOD PRODUKTU 2" to the
        /// underscored constant and strips the trailing space from "ZZ Zpracovatel ", so the
        /// lookups above find them.
        /// </summary>
        protected override void FixColumnNames(ref System.Data.DataTable dt)
        {
            base.FixColumnNames(ref dt);
            if (dt.Columns.Contains("KOD PRODUKTU 2"))
            {
                dt.Columns["KOD PRODUKTU 2"].ColumnName = KodProduktu2;
            }

            if (dt.Columns.Contains("ZZ Zpracovatel "))
            {
                dt.Columns["ZZ Zpracovatel "].ColumnName = ZZZpracovatel;
            }
        }
    }
}
