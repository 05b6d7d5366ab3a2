/*
 * A form calculation contract; Calculate returns nothing, so results must go into the passed form.
 */
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Contract.Calculation
{
    public interface ICalculator
    {
        void Calculate(FormDto form);
    }
}
