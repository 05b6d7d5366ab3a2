/*
 * Wraps a manufacturer value object for display. Id reads and writes straight through to the value
 * object, while the name is copied once at construction. Equality and hashing use only Id, so two
 * suppliers over different value objects with the same id count as equal in lookups and sets.
 */
using System;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Consulting.Business;
using TelsaVio.Core.Values;



namespace Dalnetix.Consulting.Presentation
{
    public class Supplier : CoBaseViewModel
    {
        private readonly ManufacturerVO manufacturerVO;
        private string name;

        public Supplier(ManufacturerVO manufacturerVO)
        {
            this.manufacturerVO = manufacturerVO;
            Name = manufacturerVO.Name;
        }

        public override Guid Id
        {
            get
            {
                return manufacturerVO.Id;
            }
            // Writes the value object directly and raises no change notification.
            set
            {
                manufacturerVO.Id = value;
            }
        }

        public ManufacturerVO ManufacturerVO
        {
            get { return manufacturerVO; }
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

        public override bool Equals(object obj)
        {
            // The as cast yields null for any object that is not a Supplier, so those compare
            // unequal.
            var other = obj as Supplier;

            if (other == null)
            {
                return false;
            }

            return (Id == other.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
