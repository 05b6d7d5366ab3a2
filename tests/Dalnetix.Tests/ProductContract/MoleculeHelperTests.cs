/*
 * Tests the molecule helpers. Ingredient names and strength texts are split on commas and paired
 * by position. Strengths are serialized with four decimals in name order. Display formatting trims
 * trailing zeros. Price keys compare by value.
 */
using System.Globalization;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;

namespace Dalnetix.Tests.ProductContract;

public class MoleculeHelperTests
{
    [Fact]
    public void Molecules_are_parsed_from_inns_and_strengths_paired_by_position()
    {
        // "2.5mg/5.0ml" splits at the slash into mass 2.5 mg and volume 5.0 ml.
        var ms = MoleculeHelper.GetMolecules("Ibuprofen, Codeine", "2.5mg/5.0ml,500mg").ToList();

        Assert.Equal(2, ms.Count);
        Assert.All(ms, m => Assert.True(m.IsPartial));
        Assert.Equal(("Ibuprofen", 2.5m, "mg", 5.0m, "ml"), (ms[0].Inn, ms[0].Mass, ms[0].MassUnit, ms[0].Volume, ms[0].VolumeUnit));
        // no decimal point: the regex fails and the whole text is kept as unit with mass 0
        Assert.Equal(("Codeine", 0m, "500mg"), (ms[1].Inn, ms[1].Mass, ms[1].MassUnit));
        // Fewer strengths than names still yields one molecule per name.
        Assert.Equal(2, MoleculeHelper.GetMolecules("A,B", "1.0mg").Count());
        // A blank name list with null strengths yields nothing.
        Assert.Empty(MoleculeHelper.GetMolecules(" ", null));
    }

    [Fact]
    public void Strengths_are_sorted_by_inn_and_skip_zero_mass_and_volume()
    {
        var ms = new[]
        {
            new MoleculeDto { Id = Guid.NewGuid(), Inn = "B", Mass = 2.5m, MassUnit = "mg", Volume = 5, VolumeUnit = "ml" },
            new MoleculeDto { Id = Guid.NewGuid(), Inn = "A", Mass = 1, MassUnit = "g" },
            new MoleculeDto { Id = Guid.NewGuid(), Inn = "C", Volume = 1, VolumeUnit = "ml" },
        };
        // Output follows names A, B, C. A zero mass drops the mass part, leaving "/1.0000ml"; a
        // zero volume drops the "/…" part.
        Assert.Equal("1.0000g,2.5000mg/5.0000ml,/1.0000ml", MoleculeHelper.GetStrengths(ms));
        Assert.Equal("A, B, C", new ProductDto { Molecules = ms }.Inns);
        // The ProductDto property differs here, keeping a zero mass as "0.0000".
        Assert.Equal("1.0000g,2.5000mg/5.0000ml,0.0000/1.0000ml", new ProductDto { Molecules = ms }.Strengths);
    }

    [Fact]
    public void FormatStrenght_prints_each_part_in_display_form()
    {
        var prev = CultureInfo.CurrentCulture;
        // Invariant culture makes the decimal separator a dot; the previous culture is restored in
        // finally.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            // 5.0 prints as 5. Each part puts a space between value and unit, and parts are joined
            // by ", ".
            Assert.Equal("2.5 mg/5 ml, 10.25 mg", MoleculeHelper.FormatStrenght("2.5mg/5.0ml,10.25mg"));
            Assert.Equal(string.Empty, MoleculeHelper.FormatStrenght(null));
        }
        finally { CultureInfo.CurrentCulture = prev; }
    }

    [Fact]
    public void Price_keys_are_equal_by_price_type_and_history_flag()
    {
        var t = Guid.NewGuid();
        var prices = new Dictionary<ProductPricesKey, int> { [new ProductPricesKey(t, true)] = 1 };
        Assert.True(prices.ContainsKey(new ProductPricesKey(t, true)));
        Assert.False(prices.ContainsKey(new ProductPricesKey(t, false)));
        // Equals(null) returns false rather than throwing.
        Assert.False(new ProductPricesKey(t, true).Equals(null));
    }
}
