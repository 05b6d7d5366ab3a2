/*
 * Collects the outcome of a discount import: error and warning messages, a list of imported
 * discounts and a single discount. Success is derived from the error list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class ImportResultDto
    {
        /// <summary>
        /// Both lists are created once and marked readonly, so the properties always return the
        /// same instances and never null.
        /// </summary>
        private readonly List<string> errors = new List<string>();

        private readonly List<string> warnings = new List<string>();

        /// <summary>
        /// Exposed as IList, so callers add errors straight into the backing list. Warnings is
        /// exposed only as IEnumerable, which has no Add.
        /// </summary>
        public IList<string> Errors
        {
            get
            {
                return this.errors;
            }
        }

        public IEnumerable<string> Warnings
        {
            get
            {
                return this.warnings;
            }
        }

        /// <summary>
        /// Computed on each read. With zero errors it is true even when warnings exist, and one
        /// added error makes it false.
        /// </summary>
        public bool Succeeded
        {
            get
            {
                return !this.Errors.Any();
            }
        }

        public List<G2NDiscountDto> ImportedDiscounts
        {
            get;
            set;
        }

        public G2NDiscountDto Discount
        {
            get;
            set;
        }
    }
}
