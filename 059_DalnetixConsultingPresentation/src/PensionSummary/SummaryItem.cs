/*
 * Defines a summary item that carries its available variants and the chosen one, a Variant type
 * whose equality depends only on Key, and a plain record holding one chart bar's values.
 */
namespace Dalnetix.Consulting.Presentation.PensionSummary
{
    using dalnetix.Client.Presentation.Shared;
    using System.Linq;
    using System.Collections.Generic;
    using ReactiveUI;

    public class SummaryItem : DoubleValueItem
    {
        private Variant _selectedVariant;

        /// <summary>
        /// Variant equality is by Key, so assigning a different Variant object with the same Key
        /// counts as no change and the stored object is kept.
        /// </summary>
        public Variant SelectedVariant
        {
            get
            {
                return _selectedVariant;
            }
            set
            {
                if (object.Equals(_selectedVariant, value)) return;
                _selectedVariant = this.RaiseAndSetIfChanged(ref _selectedVariant, value);
                this.RaisePropertyChanged(nameof(SelectedVariant));
            }
        }

        IEnumerable<Variant> _availableVariants;

        /// <summary>
        /// HasVariants is derived from this list, so its change is announced together with the
        /// list's.
        /// </summary>
        public IEnumerable<Variant> AvailableVariants
        {
            get
            {
                return _availableVariants;
            }
            set
            {
                if (object.Equals(AvailableVariants, value)) return;
                _availableVariants = value;
                this.RaisePropertyChanged(nameof(HasVariants));
                this.RaisePropertyChanged(nameof(AvailableVariants));
            }
        }

        /// <summary>
        /// True only with two or more variants; Count() enumerates the sequence on each read.
        /// </summary>
        public bool HasVariants
        {
            get
            {
                return AvailableVariants != null && AvailableVariants.Count() > 1;
            }
        }
    }

    public class Variant
    {
        public string Key { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Name is ignored; GetHashCode also uses only Key, which keeps it consistent with this
        /// equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var equ = obj as Variant;
            if (equ == null) return false;
            return Key == equ.Key;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

    }

    public class PensionSerie
    {
        public double CurrentValue { get; set; }
        public double OptimalValue { get; set; }
        public double OfferedValue { get; set; }

        public bool IsCurrentValueVisible { get; set; }
        public bool IsOptimalValueVisible { get; set; }
        public bool IsOfferedValueVisible { get; set; }
    }


}
