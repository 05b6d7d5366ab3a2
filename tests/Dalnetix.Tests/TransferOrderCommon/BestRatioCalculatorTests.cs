/*
 * Drives BestRatioCalculator through transfer orders built from one product and one FSM type, with
 * settings faked so that type does or does not calculate best ratios. Ratios come from the
 * template item's AvailableRatios, and offers come from the order item's SpecialOffers. The
 * calculator writes free pieces, discount, price and totals back onto the same item objects, which
 * the tests then read. GetSpecialOffers is tested on its own as a filter over a given list.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Tests.Fakes;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TransferOrder.Common;

namespace Dalnetix.Tests.TransferOrderCommon;

public class BestRatioCalculatorTests
{
    /// <summary>
    /// Shared ids, so the settings, the template item and the order item all refer to the same FSM
    /// type and product.
    /// </summary>
    private static readonly Guid Fsm = Guid.NewGuid();
    private static readonly Guid Product = Guid.NewGuid();

    /// <summary>
    /// The fake answers only the Settings getter; calculate=false switches ratio calculation off
    /// for the FSM type every order uses.
    /// </summary>
    private static BestRatioCalculator Calculator(bool calculate = true) => new()
    {
        SettingsProvider = Fake.Of<ISettingsProvider<BestRatioSettings>>(("get_Settings", _ =>
            new BestRatioSettings { FSMtypes = [new FSMConfig { Id = Fsm, CalculateBestRatio = calculate }] }))
    };

    private static TransferOrderItemDto Item(decimal amount, decimal unitPrice = 10m) =>
        new() { Product = new ProductDto { Id = Product }, Amount = amount, UnitPrice = unitPrice };

    /// <summary>
    /// HasRatios is set only when ratios were passed, so Order(item) builds a template item that
    /// offers none.
    /// </summary>
    private static TransferOrderDto Order(TransferOrderItemDto item, params Ratio[] ratios) => new()
    {
        Institution = new InstitutionDto { Id = Guid.NewGuid() },
        DistributorId = Guid.NewGuid(),
        Date = DateTime.Today,
        Items = [item],
        Template = new TransferOrderTemplateDto
        {
            FSMType = new FSMConfigDto { Id = Fsm },
            Items = [new TransferOrderItemDto { Product = new ProductDto { Id = Product }, HasRatios = ratios.Length > 0, AvailableRatios = ratios }]
        }
    };

    private static SpecialOfferDetailDto Offer(int paid, int free, decimal? percentage = null) =>
        new() { Id = Guid.NewGuid(), ProductId = Product, Paid = paid, Free = free, Percentage = percentage, DistributorCode = "A" + paid };

    [Fact]
    public void The_ratio_giving_most_free_pieces_is_applied_and_totals_are_recomputed()
    {
        var item = Item(25);
        // On 25 pieces, 10+1 gives 2 free and 5+1 gives 5 free, so 5+1 wins. Total pieces become
        // 30, and the price stays 25 x 10 = 250 because free pieces are not charged.
        var order = Calculator().Calculate(Order(item, new Ratio { Paid = 10, Free = 1 }, new Ratio { Paid = 5, Free = 1 }));

        Assert.Equal(5, item.FreePieces);
        Assert.Equal(30, item.TotalPieces);
        Assert.Equal(250m, item.BruttoPrice);
        Assert.Equal(250m, order.TotalPrice);
        Assert.False(string.IsNullOrEmpty(order.OrderNumber) && order.Id != Guid.Empty);
    }

    [Fact]
    public void Offers_are_scored_by_free_pieces_plus_percentage_and_a_ratio_that_reaches_the_score_replaces_them()
    {
        var tenPlusOne = Offer(10, 1);
        var fivePercent = Offer(5, 0, 10m);
        var item = Item(20);
        item.SpecialOffers = [tenPlusOne, fivePercent];

        // 10+1 scores 2 free, 10 % of 20 pieces scores 2 too: the later offer wins the tie
        Calculator().Calculate(Order(item));
        // The 10 percent offer on a unit price of 10 sets Discount to 10 and Price to 9.
        Assert.Equal(fivePercent.Id, item.SalesDiscountId);
        Assert.Equal(10m, item.Discount);
        Assert.Equal(9m, item.Price);

        var item2 = Item(20);
        item2.SpecialOffers = [tenPlusOne, fivePercent];
        // A 10+2 ratio gives 4 free on 20 pieces, which reaches the offers' score of 2, so the
        // offer is dropped: no SalesDiscountId and a discount of 0.
        Calculator().Calculate(Order(item2, new Ratio { Paid = 10, Free = 2 }));
        Assert.Null(item2.SalesDiscountId);
        Assert.Equal((4m, 0m), (item2.FreePieces, item2.Discount));
    }

    [Fact]
    public void A_preferred_ratio_counts_whole_blocks_only()
    {
        var item = Item(23);
        item.PrefferedRatio = new Ratio { Paid = 10, Free = 2 };

        // With the preferred 10+2, the 23 pieces hold two whole blocks of 10, so 2 x 2 = 4 free;
        // the 3 left over earn nothing.
        Calculator().Calculate(Order(item, new Ratio { Paid = 10, Free = 2 }, new Ratio { Paid = 5, Free = 1 }));

        Assert.Equal(4, item.FreePieces);
    }

    [Fact]
    public void A_stored_percentage_offer_with_no_paid_pieces_gives_its_discount()
    {
        var tenPercent = Offer(0, 0, 10m);
        var item = Item(20);
        item.SpecialOffers = [tenPercent];
        // The stored offer has Paid 0 and a 10 percent discount, which is kept. The template lists
        // no ratios, so the preferred 10+1 adds no free pieces.
        item.SalesDiscountId = tenPercent.Id;
        item.PrefferedRatio = new Ratio { Paid = 10, Free = 1 };

        Calculator().Calculate(Order(item));

        Assert.Equal((tenPercent.Id, 10m, 0m), (item.SalesDiscountId, item.Discount, item.FreePieces));
    }

    [Fact]
    public void A_brisano_line_whose_product_is_not_on_the_template_is_priced_without_offers()
    {
        var item = new TransferOrderItemDto { Product = new ProductDto { Id = Guid.NewGuid() }, Amount = 5, UnitPrice = 10m };
        // Reuses a normal calculator's settings provider; Initilize is called before Calculate.
        var calculator = new BrisanoCZCalculator { SettingsProvider = Calculator().SettingsProvider };
        calculator.Initilize();

        calculator.Calculate(Order(item, new Ratio { Paid = 5, Free = 1 }));

        // The item's product differs from the template's, so the template ratio does not apply: no
        // free pieces, and 5 x 10 = 50.
        Assert.Equal((0m, 50m), (item.FreePieces, item.BruttoPrice));
    }

    [Fact]
    public void A_winning_offer_without_a_price_does_not_keep_a_losing_offers_price()
    {
        var priced = Offer(5, 0, 5m);
        priced.Price = 8m;
        var tenPlusOne = Offer(10, 1);
        var item = Item(20);
        item.SpecialOffers = [priced, tenPlusOne];

        Calculator().Calculate(Order(item));

        // The priced offer scores 5 percent of 20 = 1 and 10+1 scores 2 free, so 10+1 wins.
        // UnitPrice stays 10 instead of taking the loser's price of 8.
        Assert.Equal((tenPlusOne.Id, 10m), (item.SalesDiscountId, item.UnitPrice));
    }

    [Fact]
    public void No_ratio_runs_without_distributor_or_for_an_unconfigured_document_type()
    {
        var item = Item(25);
        var order = Order(item, new Ratio { Paid = 5, Free = 1 });
        order.DistributorId = null;
        // Without a distributor no ratio applies, leaving 25 x 10 = 250 and no free pieces. The
        // second order gives the same result for an FSM type configured not to calculate.
        Calculator().Calculate(order);
        Assert.Equal((0m, 250m), (item.FreePieces, order.TotalPrice));

        var item2 = Item(25);
        var order2 = Calculator(calculate: false).Calculate(Order(item2, new Ratio { Paid = 5, Free = 1 }));
        Assert.Equal((0m, 250m), (item2.FreePieces, order2.TotalPrice));
    }

    [Fact]
    public void Special_offers_are_filtered_by_institution_distributor_date_and_profile_key()
    {
        var inst = Guid.NewGuid();
        var keyType = Guid.NewGuid();
        var open = Offer(1, 0);
        var otherInstitution = Offer(2, 0); otherInstitution.InstitutionId = Guid.NewGuid();
        var future = Offer(3, 0); future.ValidFrom = DateTime.Today.AddDays(1);
        var profiled = Offer(4, 0); profiled.TargetKeyType = keyType; profiled.TargetKeys = ["GOLD"];
        var otherProfile = Offer(5, 0); otherProfile.TargetKeyType = keyType; otherProfile.TargetKeys = ["SILVER"];
        var filter = new SpecialOffersSearchFilterDto
        {
            InstitutionId = inst, ProductId = Product, Date = DateTime.Today,
            Profiles = [new DFItemValueDto { ItemId = keyType, Value = "gold" }]
        };

        // Kept are the unrestricted offer and the one whose key GOLD matches the profile value
        // gold regardless of case. Dropped are another institution's offer, one valid only from
        // tomorrow and one with a non-matching key.
        var found = Calculator().GetSpecialOffers(filter, [open, otherInstitution, future, profiled, otherProfile]);

        Assert.Equal([open, profiled], found);
    }
}
