/*
 * Tests the CLM strategies: major/minor version numbering, token-pattern job codes, and the
 * factory that resolves a strategy by bean name through a test locator, falling back to a second
 * name.
 */
using Dalnetix.Common.Service.Clm;
using Dalnetix.Common.Service.Contract.Clm;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.CommonService;

public class ClmStrategyTests
{
    [Fact]
    public void Drafts_count_from_the_last_major_in_sequence_order()
    {
        var numbering = new ClmMajorMinorVersionNumbering();
        // The versions are listed out of order. Sorted by sequence, the last major is 2.0 at 3,
        // followed by draft 2.1 at 4, so the next draft is 2.2 and the next major 3.0. With no
        // versions the first draft is 0.1.
        var ctx = new ClmVersionNumberingContext
        {
            ExistingVersions = [new(3, "2.0", true), new(1, "1.0", true), new(4, "2.1", false), new(2, "1.1", false)]
        };

        Assert.Equal("2.2", numbering.NextDraftNumber(ctx));
        Assert.Equal("3.0", numbering.NextMajorNumber(ctx));
        Assert.Equal("0.1", numbering.NextDraftNumber(new ClmVersionNumberingContext()));
    }

    [Fact]
    public void Job_codes_fill_the_pattern_collapse_empty_tokens_and_suffix_later_majors()
    {
        var strategy = new TokenPatternJobCodeStrategy();
        var now = new DateTime(2025, 3, 1);

        // The default pattern joins market, product, a four-digit sequence and the year. A missing
        // market drops its token together with its dash. A custom pattern with SequenceDigits 2
        // leaves 12 as is.
        Assert.Equal("CZ-ABC-0007-2025", strategy.NextJobCodeRoot(new ClmJobCodeContext { Market = "CZ", Product = "ABC", Sequence = 7, Now = now }));
        Assert.Equal("ABC-0007-2025", strategy.NextJobCodeRoot(new ClmJobCodeContext { Product = "ABC", Sequence = 7, Now = now }));
        Assert.Equal("2025/12", new TokenPatternJobCodeStrategy { SequenceDigits = 2 }.NextJobCodeRoot(new ClmJobCodeContext { Pattern = "{year}/{sequence}", Sequence = 12, Now = now }));
        // Version 1 keeps the bare root, and later versions get a '-v' suffix.
        Assert.Equal(("R", "R-v3"), (strategy.JobCodeForVersion("R", 1), strategy.JobCodeForVersion("R", 3)));
        Assert.Throws<ArgumentNullException>(() => strategy.NextJobCodeRoot(null));
    }

    [Fact]
    public void The_factory_falls_back_to_the_default_bean_and_fails_when_neither_is_registered()
    {
        var numbering = new ClmMajorMinorVersionNumbering();
        // Only the default name is registered, so the first lookup falls back to it, and the
        // second, with neither name present, throws.
        TestLocator.Register("clmDefaultNumbering", numbering);
        var factory = new ClmStrategyFactory();

        Assert.Same(numbering, factory.Get<IClmVersionNumberingStrategy>("clmMissing", "clmDefaultNumbering"));
        Assert.Throws<InvalidOperationException>(() => factory.Get<IClmVersionNumberingStrategy>("clmMissing", "clmMissingToo"));
    }
}
