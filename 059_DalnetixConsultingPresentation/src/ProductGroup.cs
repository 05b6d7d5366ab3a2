/*
 * Wraps a product group value object for display, copying its id, name and description into
 * change-notifying properties at construction. It also owns a collection of CoField items that
 * starts empty and is never filled by this class.
 */
using System;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using Dalnetix.Consulting.Presentation.Utilities;



namespace Dalnetix.Consulting.Presentation
{
    public class ProductGroup : CoBaseViewModel
    {
        #region Fields

        private ProductGroupVO productGroup;
        private Guid id;
        private string name;
        private string description;
        /// <summary>
        /// Readonly, so bound views keep the same collection; AddRange fills it with one Reset
        /// notification rather than one per item.
        /// </summary>
        private readonly RangeObservableCollection<CoField> coFields = new RangeObservableCollection<CoField>();

        #endregion

        #region Constructors

        /// <summary>
        /// The value object must not be null, as its members are read straight away.
        /// </summary>
        public ProductGroup(ProductGroupVO productGroup)
        {
            this.productGroup = productGroup;

            Id = productGroup.Id;

            Name = productGroup.Name;

            Description = productGroup.Description;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Returns the value object that was passed in, not a copy.
        /// </summary>
        public ProductGroupVO ProductGroupVO
        {
            get { return productGroup; }
        }

        public override Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id == value)
                {
                    return;
                }
                id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            // Name and Description have private setters, so they change only through the
            // constructor, while Id stays publicly settable.
            private set
            {
                // Ordinal comparison treats case differences as a change and two nulls as equal.
                if (String.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            private set
            {
                if (String.Equals(description, value, StringComparison.Ordinal))
                {
                    return;
                }
                description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        public RangeObservableCollection<CoField> CoFields
        {
            get { return coFields; }
        }
        #endregion
    }
}
