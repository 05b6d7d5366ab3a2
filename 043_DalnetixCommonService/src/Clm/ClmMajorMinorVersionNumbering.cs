using Dalnetix.Common.Service.Contract.Clm;
using System.Linq;

namespace Dalnetix.Common.Service.Clm
{
    /// <summary>
    /// Strategie MajorMinor: drafty jsou ve tvaru "M.N" (major.minor, napr. 1.0, 1.1, 1.2,
    /// 2.0, 2.1), teckou, bez prefixu. M = pocet major verzi; N = pocet verzi od
    /// posledniho major + 1. Zadna I/O. Stateless, thread-safe.
    /// </summary>
    public class ClmMajorMinorVersionNumbering : IClmVersionNumberingStrategy
    {
        /// <summary>
        /// Example: with no versions this gives "0.1". With one major and two later versions
        /// (ordered by Seq) it gives "1.3".
        /// </summary>
        public string NextDraftNumber(ClmVersionNumberingContext ctx)
        {
            var majorCount = MajorCount(ctx);
            var draftCount = DraftsSinceLastMajor(ctx) + 1;
            return $"{majorCount}.{draftCount}";
        }

        public string NextMajorNumber(ClmVersionNumberingContext ctx)
        {
            return $"{MajorCount(ctx) + 1}.0";
        }

        /// <summary>
        /// Pocet major verzi v kontextu (IsMajor == true nad ExistingVersions).
        /// </summary>
        private static int MajorCount(ClmVersionNumberingContext ctx)
        {
            // A null context or a null list counts as zero majors.
            return ctx?.ExistingVersions?.Count(v => v.IsMajor) ?? 0;
        }

        /// <summary>
        /// Kolik verzi existuje od posledniho major (porovnano poradim Seq v kontextu, ne datumem
        /// ani ciselnou hodnotou).
        /// </summary>
        private static int DraftsSinceLastMajor(ClmVersionNumberingContext ctx)
        {
            var versions = ctx?.ExistingVersions;
            if (versions == null || versions.Count == 0)
            {
                return 0;
            }

            var ordered = versions.OrderBy(v => v.Seq).ToList();
            // With no major, FindLastIndex returns -1, so every version counts as a draft.
            var lastMajorIdx = ordered.FindLastIndex(v => v.IsMajor);
            return ordered.Count - (lastMajorIdx + 1);
        }
    }
}
