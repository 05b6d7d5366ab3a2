/*
 * Wraps a product value object for display, copying its id and product name into change-notifying
 * properties when it is constructed.
 */
using System;
using Dalnetix.Consulting.Business;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;



namespace Dalnetix.Consulting.Presentation
{
    public class Product : CoBaseViewModel
    {
        #region Fields

        private ProductVO productVo;
        private Guid id;
        private string name;

        #endregion

        #region Constructors

        /// <summary>
        /// The argument must not be null because its Id and ProductName are read at once; later
        /// edits to the value object do not reach Id or Name, since they are copied.
        /// </summary>
        public Product(ProductVO product)
        {
            ProductVo = product;
            Id = ProductVo.Id;
            Name = ProductVo.ProductName;
        }

        #endregion

        #region Properties

        public ProductVO ProductVo
        {
            get
            {
                return productVo;
            }
            private set
            {
                if (Equals(productVo, value))
                {
                    return;
                }
                productVo = value;
                RaisePropertyChanged(nameof(ProductVo));
            }
        }

        public override Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                // Setters notify only on a real change; Name compares ordinally, so changing "abc"
                // to "Abc" raises a notification.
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
            set
            {
                if (String.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
        #endregion
    }


}
