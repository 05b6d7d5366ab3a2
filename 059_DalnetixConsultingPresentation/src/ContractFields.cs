/*
 * Declares ContractFields, a class with no members beyond an empty parameterless constructor.
 */
namespace Dalnetix.Consulting.Presentation
{
    public class ContractFields
    {
        public ContractFields()
        {
        }
    }
}
