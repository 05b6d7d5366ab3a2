/*
 * Declares the calculation contract and a base class that supplies an Id, an Order and an
 * initialization flag, with equality based on Id alone.
 */
namespace Dalnetix.Core.Calculation
{
    public interface ICalculation
    {
        string Id { get; set; }

        int Order { get; set; }

        bool IsInitialized { get; }

        void Initilize();

        void Eval(object o);
    }
}

namespace Dalnetix.Core.Calculation
{
    public abstract class SimpleCalculation : ICalculation
    {
        public abstract void Eval(object o);

        public string Id { get; set; }

        public int Order { get; set; }


        /// <summary>
        /// Only Initilize sets this flag, so overriding classes must call the base version for
        /// IsInitialized to become true.
        /// </summary>
        private bool m_init = false;
        public bool IsInitialized { get { return m_init; } }

        public virtual void Initilize()
        {
            m_init = true;
        }

        public override bool Equals(object obj)
        {
            ICalculation cal = obj as ICalculation;
            if (cal == null)
                return false;
            // Two calculations with the same Id are equal regardless of type, which matches
            // GetHashCode.
            return Id.Equals(cal.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
