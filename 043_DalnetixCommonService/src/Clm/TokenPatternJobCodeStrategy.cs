using Dalnetix.Common.Service.Contract.Clm;
using System;
using System.Text.RegularExpressions;

namespace Dalnetix.Common.Service.Clm
{
    /// <summary>
    /// Generuje korenovy JobCode kampane podle vzoru:
    /// vychozi vzor "{market}-{product}-{sequence}-{year}", tokeny {market} {product}
    /// {sequence} {year}. Sequence je zero-padded na SequenceDigits (default 4);
    /// dvojite pomlcky vzniklé z prazdneho tokenu se kolabuji a okrajove pomlcky orezavaji.
    /// Major verze N >= 2 dostava JobCode s suffixem "-vN", Major 1 koren beze zmeny.
    /// Stateless, thread-safe.
    /// </summary>
    public class TokenPatternJobCodeStrategy : IClmJobCodeStrategy
    {
        public const string DefaultPattern = "{market}-{product}-{sequence}-{year}";

        /// <summary>
        /// Konfigurovana sirka zero-paddingu {sequence}.
        /// </summary>
        public int SequenceDigits { get; set; } = 4;

        public string NextJobCodeRoot(ClmJobCodeContext ctx)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException(nameof(ctx));
            }

            // A blank pattern uses DefaultPattern.
            var pattern = string.IsNullOrWhiteSpace(ctx.Pattern) ? DefaultPattern : ctx.Pattern;

            // Replace is ordinal and case-sensitive, so unknown or differently cased tokens stay
            // literal. Sequence 7 with 4 digits becomes "0007", and longer numbers are not cut.
            var generated = pattern
                .Replace("{market}", ctx.Market ?? string.Empty)
                .Replace("{product}", ctx.Product ?? string.Empty)
                .Replace("{sequence}", ctx.Sequence.ToString(new string('0', SequenceDigits)))
                .Replace("{year}", ctx.Now.Year.ToString());

            // prazdne tokeny -> dvojite pomlcky se kolabuji, okraje se orezavaji
            generated = Regex.Replace(generated, "-{2,}", "-").Trim('-');

            return generated;
        }

        public string JobCodeForVersion(string root, int majorOrdinal)
        {
            if (string.IsNullOrWhiteSpace(root))
            {
                return root;
            }

            // Ordinal 2 gives "root-v2". Ordinal 1 or less returns the root unchanged, and a blank
            // root is returned as is.
            return majorOrdinal > 1 ? $"{root}-v{majorOrdinal}" : root;
        }
    }
}
